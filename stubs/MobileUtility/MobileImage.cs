// Stand-in for MobileUtility.MobileImage, a library of the phone build that can't be had.
using System.Drawing;
using System.IO;

namespace MobileUtility
{
    public static class MobileImage
    {
        /// <summary>
        /// Loads an image through a managed stream, so the file is not held open afterwards.
        /// </summary>
        public static Image FromFile(string path)
        {
            return ByteConvertToImage(File.ReadAllBytes(path));
        }

        public static Image ByteConvertToImage(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                // A copy, because a Bitmap needs its stream for as long as it lives.
                using (Image image = Image.FromStream(stream))
                {
                    return new Bitmap(image);
                }
            }
        }
    }
}
