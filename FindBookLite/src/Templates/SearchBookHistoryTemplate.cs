/*
 * A list row template that only sets its bounds to 240 by 50 when initialised.
 */
using System.Text;
using System.Drawing;
using Fluid.Controls;
using FindBookLiteLib.ValueObject;
using Fluid;
using System.Windows.Forms;

namespace FindBookLite.Templates
{
    /// <summary>
    /// 歷史搜尋頁面
    /// </summary>
    public class SearchBookHistoryTemplate : FluidTemplate
    {
        private FluidButton btnBookImage;
        private FluidLabel lblISBN;
        private StringBuilder sBuilder = new StringBuilder(); 
        private const int fontSizeHeight = 30;//文字size
        public SearchBookHistoryTemplate()//初始化
        {
        }

        protected override void InitControl()//呼叫其父類別的方法,實現控制
        {
            base.InitControl();
            // Fixed at 240 wide and 50 high; the row draws no content of its own.
            Bounds = new Rectangle(0, 0, 240, 50);
        }

        protected override void OnBindValue(object value)
        {
        }
    }
}
