/*
 * Applies the current theme's list colours to a Fluid list box and repaints every item with those
 * colours. Subclasses add items and override NavigateForward, which returns false here.
 */
using System.Windows.Forms;
using Fluid;
using Fluid.Controls;
using FindBookLiteLib.Themes;

namespace FindBookLite.ListBoxes
{
    /// <summary>
    /// 系統基礎的ListBoxDetailBase
    /// 從Fluid.Controls去繼承過來
    /// 可以自行新增項目
    /// 但請繼承實作較方便
    /// </summary>
    public class ListBoxDetailBase : FluidListBox
    {
        Theme theme;
        protected override void InitControl()
        {
            base.InitControl();

            // 設定 UI 控制項相關資料
            this.EnableDoubleBuffer = true;
            // The Theme instance is read once here, and OnPaintItem reuses this captured reference
            // for every item.
            this.theme = Theme.Current;
            this.BackColor = theme.ListBackColor;
            this.BorderColor = this.BackColor;
            this.ForeColor = theme.ListForeColor;
        }

        protected override void OnPaintItem(Fluid.Controls.ListBoxItemPaintEventArgs e)
        {
            // Each item's colours are overwritten before the base painting runs, so all rows use
            // the theme's list colours.
            e.BackColor = theme.ListBackColor;
            e.ForeColor = theme.ListForeColor;

            base.OnPaintItem(e);
        }

        public virtual bool NavigateForward()
        {
            return false;
        }
    }
}
