using System.Linq;
using FindBookLite.ListBoxes;
using FindBookLiteLib.ValueObject;
using Fluid.Controls;
using Xunit;

namespace FindBookLite.Tests
{
    [Collection("Service")]
    public class MainFormTests
    {
        public MainFormTests()
        {
            TestData.ClearDatabase();
        }

        [Fact]
        public void MainForm_ShowsTodaysBooksFromTheService()
        {
            using (Screen screen = new Screen())
            {
                FluidListBox today = (FluidListBox)screen.Browser.pageToday66.Pages[0].Control;
                Assert.IsType<Today66BookListBox>(today);
                Assert.True(screen.WaitFor(() => today.DataSource != null && today.DataSource.Count == 7));
                Assert.Equal("山城小記", ((Book66Item)today.DataSource[0]).BookName);
                Assert.Equal(new[] { "關 於", "瀏灠記錄" }, screen.Form.Menu.MenuItems.Cast<System.Windows.Forms.MenuItem>().Select(m => m.Text));
            }
        }
    }
}
