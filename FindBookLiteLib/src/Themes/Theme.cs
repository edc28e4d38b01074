using System.Drawing;

namespace FindBookLiteLib.Themes
{
    /// <summary>
    /// The colours and flags the screens are drawn with. MainForm sets Current before any control
    /// is built, and the controls read it.
    /// </summary>
    public abstract class Theme
    {
        #region Current
        /// <summary>
        /// 目前使用中的配色
        /// </summary>
        public static Theme Current { get; set; }
        #endregion

        #region Public Properties
        //List
        public Color ListBackColor { get; set; }
        public Color ListForeColor { get; set; }
        public Color ListBorderColor { get; set; }

        //ListHeader
        public Color ListHeaderBackColor { get; set; }
        public Color ListHeaderForeColor { get; set; }

        // ListSelected
        public Color ListSelectedBackColor { get; set; }
        public Color ListSelectedForeColor { get; set; }

        //提示文字顔色
        public Color ListSecondaryForeColor { get; set; }
        public Color ListSecondarySelectedForeColor { get; set; }

        //TabHeader
        public Color TabHeaderBackColor { get; set; }
        public Color TabHeaderForeColor { get; set; }
        public Color TabHeaderButtonBackColor { get; set; }
        public Color TabHeaderButtonForeColor { get; set; }

        // Buttons
        public Color ButtonsBackColor { get; set; }
        public Color ButtonsForeColor { get; set; }
        public Color ButtonsButtonBackColor { get; set; }
        public bool ButtonsGradianted { get; set; }

        public Color ScrollbarBorderColor { get; set; }
        public Color ScrollbarColor { get; set; }

        //灰色顔色
        public Color GrayTextColor { get; set; }

        //itemバタン
        public Color ItemButtonColor { get; set; }

        //底部明細
        public Color ButtomSeemore { get; set; }
        #endregion
    }
}
