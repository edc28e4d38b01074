/*
 * Loads images from a "Resources" folder beside the module of the executing assembly. Each image
 * property caches its image in a static field on first read. getImage returns null when the file
 * does not exist and rethrows any load error. A missing file leaves the cache null, so the
 * property tries the disk again on every read until the file appears.
 */
using System;
using System.Drawing;
using System.IO;

namespace FindBookLite
{
    public static class ImageResource
    {
        private const string ResourceFolder = "Resources";

        /// <summary>
        /// Computed once when the type is first used: the directory of the first module's fully
        /// qualified path.
        /// </summary>
        static readonly string mobileAppPath
            = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);//取得應用程式目前的路徑

        public static Image getImage(string fileName)//取得照片
        {
            // Built by plain concatenation. For "01.gif" the path is <application
            // folder>\Resources\01.gif; subfolders are not searched.
            string filePath = mobileAppPath + "\\" + ResourceFolder + "\\" + fileName;
            Image img = null;
            // Checks existence first, so a missing file returns null instead of raising an error.
            if (File.Exists(filePath))
            {
                try
                {
                    img = MobileUtility.MobileImage.FromFile(filePath);//將照片轉成image
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    throw ex;
                }
            }
            else
                return null;
            return img ;
        }

        //以下依檔名取出圖片
        private static Image _checked24 = null;
        private static Image _check24 = null;
        private static Image _itemCheck16 = null;
        private static Image _itemChecked16 = null;
        private static Image _search24 = null;
        private static Image _minus = null;
        private static Image _funBtn01 = null;
        private static Image _funBtn02 = null;
        private static Image _funBtn03 = null;
        private static Image _funBtn04 = null;
        private static Image _help24 = null;
        private static Image _demoBookEmptyS = null;
        private static Image _addnew = null;

        public static Image AddNew
        {
            get
            {
                // Loads on the first read and reuses the same Image object afterwards; callers
                // share that instance.
                if (_addnew == null)
                {
                    _addnew = getImage("untitled1.png");
                }
                return _addnew;
            }
        }

        public static Image DemoBookEmptyS //設定demo無書目錄顯示的圖片
        {
            get
            {
                if (_demoBookEmptyS == null)
                {
                    _demoBookEmptyS = getImage("DemoEmpty.jpg");
                }
                return _demoBookEmptyS;
            }
        }
        public static Image Minus
        {
            get
            {
                if (_minus == null)
                {
                    _minus = getImage("minus.png");
                }
                return _minus;
            }
        }
        /// <summary>
        /// FunBtn01 to FunBtn04 follow the same lazy pattern for 01.gif to 04.gif.
        /// </summary>
        public static Image FunBtn01
        {
            get
            {
                if (_funBtn01 == null)
                {
                    _funBtn01 = getImage("01.gif");
                }
                return _funBtn01;
            }
        }
        public static Image FunBtn02
        {
            get
            {
                if (_funBtn02 == null)
                {
                    _funBtn02 = getImage("02.gif");
                }
                return _funBtn02;
            }
        }
        public static Image FunBtn03
        {
            get
            {
                if (_funBtn03 == null)
                {
                    _funBtn03 = getImage("03.gif");
                }
                return _funBtn03;
            }
        }
        public static Image FunBtn04
        {
            get
            {
                if (_funBtn04 == null)
                {
                    _funBtn04 = getImage("04.gif");
                }
                return _funBtn04;
            }
        }
    }
}
