using System;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.Permissions;
using MobileUtility;
using System.Drawing.Imaging;

namespace FindBookLite
{
    static class Program
    {
        #region Main method
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {



            // Run blocks until MainForm closes, and the process then ends.
            Application.Run(new MainForm());

        }
        #endregion
    }
}
