/*
 * Gives every navigation panel the same look: a bold monospace header and a smaller back button,
 * both coloured from the current theme, with the back button labelled "返回".
 */
using System.Drawing;
using Fluid;
using Fluid.Controls;

namespace FindBookLite.MPages
{
    public class basePages : NavigationPanel
    {
        protected override void InitControl()
        {
            base.InitControl();
            // Color.Empty is used instead of a fixed background colour.
            this.BackColor = Color.Empty;

            // 設定Header風格
            this.Header.Font = new Font(FontFamily.GenericMonospace, 12, FontStyle.Bold);
            this.Header.BackColor = FindBookLiteLib.Themes.Theme.Current.TabHeaderBackColor;
            this.Header.ForeColor = FindBookLiteLib.Themes.Theme.Current.TabHeaderForeColor;

            // 設定Header BackButton 字體
            this.Header.BackButton.Font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
            this.Header.BackButton.BackColor = FindBookLiteLib.Themes.Theme.Current.TabHeaderButtonBackColor;
            this.Header.BackButton.ForeColor = FindBookLiteLib.Themes.Theme.Current.TabHeaderButtonForeColor;
            this.BackButton.Text = "返回";
        }
    }
}
