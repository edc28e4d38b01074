// Stand-in for MobileUtility.ObjectBinaryFormate, a library of the phone build that can't be had.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace MobileUtility
{
    public static class ObjectBinaryFormate
    {
        /// <summary>
        /// The object that BinaryFormatter wrote into the bytes.
        /// </summary>
        public static object ChangeBytesToObject(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
