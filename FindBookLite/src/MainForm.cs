/*
 * The application's main form. It fills its client area with a Fluid host, creates the shared
 * ListBuilder and BrowserClient, and offers "about" and "history" menu items. The static Instance
 * is set first because the page workers construct their BackgroundWorker with MainForm.Instance
 * and update controls through its Invoke. Opening the about screen blanks and disables both menu
 * items until the screen raises Continue. Closing the form closes the ListBuilder.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FindBookLite.AppCode;
using FindBookLiteLib.Themes;
using Fluid.Controls;
using Fluid;




namespace FindBookLite
{
    /// <summary>
    /// 主視窗
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        #region 初始化視窗
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private Fluid.Controls.FluidHost Host;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        public BrowserClient Browser;

        public static MainForm Instance;//main的格式的初始化

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)//消失
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
       
        #region Windows Form Designer generated code初始化主介面
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()//視窗初始化
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.Host = new Fluid.Controls.FluidHost();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            // 
            // menuItem1
            //
            this.menuItem1.Text = "關 於";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "瀏灠記錄";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // Host
            // 
            this.Host.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Host.Location = new System.Drawing.Point(0, 0);
            this.Host.Name = "Host";
            this.Host.Size = new System.Drawing.Size(240, 268);
            this.Host.TabIndex = 0;
            this.Host.Text = "fluidHost1";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.Host);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Text = "FindBookLite";
            this.Closed += new System.EventHandler(this.MainForm_Closed);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
        //設置MainForm
        public MainForm()//建構函式
        {
            onInitForm();
        }
        private void onInitForm()
        {
            // Set before any control is built, so code that reaches MainForm.Instance afterwards
            // finds this form.
            Instance = this;
            FindBookLiteLib.Themes.Theme.Current = new FindBookLiteLib.Themes.DefaultTheme();
            InitializeComponent();//設置畫面
            Host.Bounds = Host.ClientBounds;
            // Grows the designer's 240x268 client area to 240x300, matching the bounds given to
            // Browser below.
            this.ClientSize = new Size(240, 300);
            Host.BackColor = Color.Red;//設置底下主視窗背景為紅色,且為其本身的素材

 
            // Replaces any earlier ListBuilder before BrowserClient and its pages are created.
            ListBuilder.Instance = new ListBuilder();//重新初始化一個採集物件
           

            Browser = new BrowserClient();//初始化browerClient
            Browser.Bounds = new Rectangle(0, 0, 240, 300);
            Browser.ShowMaximized(ShowTransition.FromBottom);//show畫面
        }
        private void MainForm_Closed(object sender, EventArgs e)//關閉後close採集物件
        {
            ListBuilder.Instance.Close();
            // Collects and waits for finalizers after closing the ListBuilder, so pending
            // finalizers run before the form finishes closing.
            GC.Collect();
            GC.WaitForPendingFinalizers();

        }


        private void menuItem2_Click(object sender, EventArgs e)
        {
            BrowserClient.Instance.ShowHistoryView();
        }

        private void menuItem1_Click(object sender, EventArgs e)
        {
            // Blanks and disables both menu items while the about screen is open; aboutme_Continue
            // restores them.
            RightMenuItem(false);

            AboutmeScreen aboutme = new AboutmeScreen();
            aboutme.Continue += new EventHandler(this.aboutme_Continue);
            aboutme.ShowMaximized(ShowTransition.FromBottom);

        }
        private void aboutme_Continue(object sender, EventArgs e)
        {
            RightMenuItem(true);
        }


        /// <summary>
        /// 設置上方選單的開關
        /// </summary>
        public void RightMenuItem(bool bView)
        {
            // true restores the same labels the designer sets; false empties them. Enabled always
            // follows bView.
            if (bView == true)
            {
                this.menuItem2.Text = "瀏灠記錄";
                this.menuItem1.Text = "關 於";
            }
            else
            {
                this.menuItem2.Text = "";
                this.menuItem1.Text = "";
            }
            this.menuItem2.Enabled = bView;
            this.menuItem1.Enabled = bView;
        }
     

    }
}
