/*
 * Reads application settings through MobileConfiguration and turns them into typed values, with
 * fixed defaults for the two numeric ones when the stored text is not a number. The theme settings
 * are loaded once from Skin\DefaultTheme.xml beside the executing assembly and kept in a static
 * field. The SQLite connection string is rebuilt on every read from the assembly folder and a
 * file-name setting.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using MobileUtility;

namespace FindBookLiteLib
{
    public class Config
    {
        private static NameValueCollection _defaultThemeConfig;
        public static NameValueCollection DefaultThemeSettings
        {
            get
            {
                // If GetConfigFile returns null, the field stays null and the file is read again
                // on the next access.
                if (_defaultThemeConfig == null)
                {
                    string app_path = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
                    string conf_file = Path.Combine(app_path, @"Skin\DefaultTheme.xml");

                    _defaultThemeConfig=MobileConfiguration.GetConfigFile(conf_file);
                    
                }
                return _defaultThemeConfig;
            }
        }

   

        /// <summary>
        /// 數字鍵盤輸入是否須要震動
        /// </summary>
        public static bool NumberPadVibrate
        {                      
            get
            {
                // Case is ignored, so "True" and "TRUE" both turn vibration on; any other text
                // gives false.
                return MobileConfiguration.Settings["NumberPadVibrate"].ToString().ToLower() == "true";                 
            }
        }

        /// <summary>
        /// 震動時間
        /// </summary>
        public static int VibrateTime
        {            
            get
            {
                int iResult = 20;
                try
                {
                    // Any failure inside the try, such as the text "abc", drops to the catch and
                    // returns the default 20. HistoryItemCount below works the same way with a
                    // default of 10.
                    iResult = int.Parse(MobileConfiguration.Settings["VibrateTime"].ToString());
                    return iResult;
                      
                }
                catch 
                {
                    return iResult;                         
                }
            }
        }

        /// <summary>
        /// 查詢歷史顯示筆數
        /// </summary>
        public static int HistoryItemCount
        {
            get
            {
                int iResult = 10;
                try
                {
                    iResult = int.Parse(MobileConfiguration.Settings["HistoryItemCount"].ToString());
                    return iResult;

                }
                catch
                {
                    return iResult;
                }
            }
        }

        /// <summary>
        /// Web Service URL
        /// </summary>
        public static string WSURL
        {
            get
            {
                return MobileConfiguration.Settings["WSURL"].ToString();
            }
        }

        /// <summary>
        /// Sqlit Connection String
        /// </summary>
        public static string SqlitConn
        {
            get
            {
                string sWorkFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
                string sSqlitFileName = MobileConfiguration.Settings["SqlitConn"];
                // Example: with the assembly in \App and the setting "book.db", the result is
                // "URI=file:\App\Data\book.db".
                string sConnType = "URI=file:" + Path.Combine(Path.Combine(sWorkFolder, "Data"), sSqlitFileName); 


                 
                return sConnType; 
                
            }
        }

         
    }
}
