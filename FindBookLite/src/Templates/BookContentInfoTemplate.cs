/*
 * A list row that shows the ItemValue of a bound KeyValueItem in a single bold label. Rows are
 * 240x35, and the label sits at (3,3) with a size of 240x30, anchored to all four sides.
 * PagesMyFaveBook binds a one-item list with the book's introduction to the list that uses it.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using Fluid.Controls;
using FindBookLiteLib.ValueObject;
using FindBookLiteLib.AppCode;
using Fluid;

namespace FindBookLite.Templates
{/// <summary>
/// 詳細頁面會用到的container
/// </summary>
    public class BookContentInfoTemplate : FluidTemplate
    {
        private FluidLabel lblItem;

        // 呼叫其父類別的方法,實現控制
        protected override void InitControl()
        {
            // 用來設置控件的大小和位置，以及設置筆的字型    
            base.InitControl();
            // 設置控件的尺寸和位置
            Bounds = new Rectangle(0, 0, 240, 35);
            this.lblItem = new FluidLabel(string.Empty, 3, 3, 240, 30);
            lblItem.Alignment = StringAlignment.Near;
            // NoClip lets the label draw text past its own bounds instead of cutting it at the
            // edge.
            lblItem.Format = new StringFormat(StringFormatFlags.NoClip);
            lblItem.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblItem.Font
                = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Bold);
            Controls.Add(lblItem);
        }

        protected override void OnBindValue(object value)
        {
            KeyValueItem item = value as KeyValueItem;
            // Values that are not KeyValueItem are ignored, and the label keeps whatever text it
            // had before.
            if (item != null)
            {
                lblItem.Text = item.ItemValue;
            }
        }

        private string getContentString(string sContent)//處理文章內容字串格式
        {
            int streamLength = 15;
            StringBuilder resultStr = new StringBuilder();
            int startIndex = 0;
            while (startIndex < sContent.Length)
            {
                streamLength = 15;
                streamLength = (startIndex + streamLength > sContent.Length) ? sContent.Length - startIndex : streamLength;

                string newS = sContent.Substring(startIndex, streamLength);
                if (newS.IndexOf("\n") > -1)
                {
                    streamLength = newS.IndexOf("\n") + 1;
                }
                resultStr.Append(sContent.Substring(startIndex, streamLength) + "\n");
                startIndex = startIndex + streamLength;

            }
            return resultStr.ToString();
        }
    }
}
