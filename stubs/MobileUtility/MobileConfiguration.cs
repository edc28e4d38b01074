// Stand-in for MobileUtility.MobileConfiguration, a library of the phone build that can't be had.
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Xml;

namespace MobileUtility
{
    /// <summary>
    /// Reads the program's settings and settings files of the same shape.
    /// </summary>
    public static class MobileConfiguration
    {
        /// <summary>
        /// The appSettings of the running program's own .config file.
        /// </summary>
        public static NameValueCollection Settings
        {
            get { return ConfigurationManager.AppSettings; }
        }

        /// <summary>
        /// Every &lt;add key="" value="" /&gt; entry of an XML file, read through a managed stream.
        /// </summary>
        public static NameValueCollection GetConfigFile(string path)
        {
            NameValueCollection settings = new NameValueCollection();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            using (FileStream stream = File.OpenRead(path))
            {
                xmlDoc.Load(stream);
            }
            foreach (XmlElement add in xmlDoc.GetElementsByTagName("add"))
            {
                settings[add.GetAttribute("key")] = add.GetAttribute("value");
            }
            return settings;
        }
    }
}
