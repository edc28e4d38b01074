/*
 * Builds the color theme by reading each color from Config.DefaultThemeSettings through getColor.
 * If any read throws, it falls back to a built-in palette. A setting holds either a single color
 * or two colors plus a blend amount.
 */
using System;
using System.Drawing;
using MobileUtility;

namespace FindBookLiteLib.Themes
{
    using FindBookLiteLib.AppCode;

    public class DefaultTheme : Theme
    {
        #region Constructors
        public DefaultTheme()
        {
            try
            {
                this.LoadConfigFileColor();
            }
            catch (Exception)
            {
                // This assigns every property the loader sets, so colors loaded before the failure
                // are overwritten. The theme never mixes configured and built-in colors.
                this.InitDefaultColorStyle();
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// 初始化配色
        /// </summary>
        private void InitDefaultColorStyle()
        {
            //List
            this.ListBackColor = Color.White;
            this.ListForeColor = Color.Black;

            //TabHeader
            this.TabHeaderBackColor = Color.SlateGray;

            //ListHeader
            this.ListHeaderBackColor = Color.LightSteelBlue;
            this.ListHeaderForeColor = Color.White;

            // ListSelected    
            this.ListSelectedBackColor = Color.Orange;
            this.ListSelectedForeColor = Color.Black;

            // Buttons    
            this.ButtonsBackColor = Color.SlateGray;
            this.ButtonsForeColor = Color.White;
            this.ButtonsGradianted = true;

            // TabHeaderButton    
            this.TabHeaderButtonBackColor = MobileColor.AlphaBlendColor(
                Color.Black,
                Color.SlateGray,
                200
                );
            this.ButtonsButtonBackColor = MobileColor.AlphaBlendColor(
                Color.Black,
                Color.SlateGray,
                200
                );
            this.TabHeaderButtonForeColor = Color.White;

            // TabHeader    
            this.TabHeaderForeColor = Color.White;

            this.ListBorderColor = Color.Silver;


            this.ScrollbarBorderColor = Color.Silver;
            this.ScrollbarColor = Color.Black;

            //提示文字顔色
            this.ListSecondaryForeColor = Color.SteelBlue;
            this.ListSecondarySelectedForeColor = MobileColor.AlphaBlendColor(Color.Black,
                Color.DarkOrange,
                160);

            //灰色顔色
            this.GrayTextColor = Color.Gray;

            //itemバタン
            this.ItemButtonColor = Color.SlateGray;

            //底部明細
            this.ButtomSeemore = Color.Orange;

            // These override the SlateGray and blended values assigned above, so the fallback
            // button backgrounds end up Black.
            this.ButtonsBackColor = Color.Black;
            this.ButtonsButtonBackColor = Color.Black;
        }
        /// <summary>
        /// Looks up colorKey and parses the value. Text without a comma is one color. Text like
        /// "A,B,200" splits into colors A and B and the integer 200, which AlphaBlendColor
        /// combines. Only the third part is trimmed, and parts after the third are ignored.
        /// </summary>
        private Color getColor(string colorKey)
        {
            string rgbString = Config.DefaultThemeSettings[colorKey];
            if (rgbString.IndexOf(",") != -1)
            {
                string[] rgbs = rgbString.Split(',');
                // A non-integer third part makes int.Parse throw, and a value with only two parts
                // throws an index exception. Either one aborts LoadConfigFileColor and triggers
                // the constructor's fallback.
                return MobileColor.AlphaBlendColor(
                    MobileColor.GetColor(rgbs[0]),
                    MobileColor.GetColor(rgbs[1]),
                    int.Parse(rgbs[2].Trim()));
            }
            else
            {
                return MobileColor.GetColor(rgbString);
            }
        }
        /// <summary>
        /// 配置ファイルから配置調査を読み込む。
        /// </summary>
        private void LoadConfigFileColor()
        {
            // Set unconditionally, so no configuration key turns gradients off.
            ButtonsGradianted = true;

            //背景取得
            this.ListBackColor = getColor("ListBackColor");
            this.ListForeColor = getColor("ListForeColor");
            this.TabHeaderBackColor = getColor("TabHeaderBackColor");
            this.TabHeaderForeColor = getColor("TabHeaderForeColor");
            this.TabHeaderButtonForeColor = getColor("TabHeaderButtonForeColor");
            this.TabHeaderButtonBackColor = getColor("TabHeaderButtonBackColor");
            this.ListHeaderBackColor = getColor("ListHeaderBackColor");
            this.ListHeaderForeColor = getColor("ListHeaderForeColor");
            this.ListSelectedBackColor = getColor("ListSelectedBackColor");
            this.ListSelectedForeColor = getColor("ListSelectedForeColor");
            this.ButtonsBackColor = getColor("ButtonsBackColor");
            this.ButtonsForeColor = getColor("ButtonsForeColor");
            this.ListBorderColor = getColor("ListBorderColor");
            this.ScrollbarBorderColor = getColor("ScrollbarBorderColor");
            this.ScrollbarColor = getColor("ScrollbarColor");

            //提示文字顔色
            this.ListSecondaryForeColor = getColor("ListSecondaryForeColor");
            //灰色顔色
            this.GrayTextColor = getColor("GrayTextColor");
            //itemバタン
            this.ItemButtonColor = getColor("ItemButtonColor");

            //底部明細
            this.ButtonsBackColor = getColor("ButtonsBackColor");
            // ButtonsBackColor, just above, repeats an earlier read of the same key and gets the
            // same color.
            this.ButtonsButtonBackColor = getColor("ButtonsButtonBackColor");
            this.ButtomSeemore = getColor("ButtomSeemore");

            this.ListSecondarySelectedForeColor = getColor("ListSecondarySelectedForeColor");
        }
        #endregion Private Methods
    }
}
