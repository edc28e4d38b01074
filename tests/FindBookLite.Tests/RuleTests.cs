/*
 * Checks, without a window, how BookDetailListBox turns a book into rows and what its template
 * shows. It also checks how names are shortened in the today row and the small detail panel, how
 * StringUtil.offSetString cuts and breaks text, and when NotifyList raises ModifyChanged. Each
 * test starts with DefaultTheme as Theme.Current.
 */
using System;
using System.Linq;
using FindBookLite.ListBoxes;
using FindBookLite.Templates;
using FindBookLiteLib.AppCode;
using FindBookLiteLib.Themes;
using FindBookLiteLib.ValueObject;
using Fluid.Controls;
using Xunit;

namespace FindBookLite.Tests
{
    /// <summary>
    /// The rules the screens rest on: the detail rows, shortened names, text cutting and the
    /// list's modified flag.
    /// </summary>
    public class RuleTests
    {
        public RuleTests()
        {
            Theme.Current = new DefaultTheme();
        }

        private static string[] ShownTexts(FluidTemplate template)
        {
            // Only visible labels with text, in control order, so hidden or empty labels don't
            // shift the expected lists.
            return template.Controls.OfType<FluidLabel>().Where(c => c.Visible && c.Text.Length > 0).Select(c => c.Text).ToArray();
        }

        [Fact]
        public void DetailRows_HoldTwoStoresEach_AndTheIntroductionFillsAnOddCountsLastRow()
        {
            BookDetailListBox list = new BookDetailListBox();
            string[][] keys = new string[4][];
            // Store counts run from 0 to 3, two stores per row. With an odd count, the last store
            // row also shows the short introduction and a button row follows; with an even count,
            // an Introduction row ends the list.
            for (int count = 0; count < 4; count++)
            {
                list.SetDataSource(TestData.Book("1", count));
                keys[count] = list.DataSource.Cast<KeyValueItem>().Select(i => i.ItemKey).ToArray();
            }
            Assert.Equal(new[] { "BookbaseInfo", "Introduction" }, keys[0]);
            Assert.Equal(new[] { "BookbaseInfo", "SupplyStoreList", "IntroductionButton" }, keys[1]);
            Assert.Equal(new[] { "BookbaseInfo", "SupplyStoreList", "Introduction" }, keys[2]);
            Assert.Equal(new[] { "BookbaseInfo", "SupplyStoreList", "SupplyStoreList", "IntroductionButton" }, keys[3]);

            FluidTemplate row = list.Template;
            row.Bind(list.DataSource[1]);
            // Each store shows its name, its total, and its price with freight: 250 + 30 = 280.
            Assert.Equal(new[] { "Store0", "280", "售價 250 ; 運費 30", "Store1", "281", "售價 251 ; 運費 30" }, ShownTexts(row));
            row.Bind(list.DataSource[2]);
            // The short introduction is broken after 17 characters.
            Assert.Equal(new[] { "Store2", "282", "售價 252 ; 運費 30", "簡介 : \nShort introductio\nn" }, ShownTexts(row));
            row.Bind(list.DataSource[3]);
            Assert.Equal(new[] { "看更多簡介" }, ShownTexts(row));
        }

        [Fact]
        public void LongNames_AreShortened_InTheTodayRowAndTheSmallPanel()
        {
            Today66BookTemplate today = new Today66BookTemplate();
            Book66Item item = new Book66Item();
            item.ISBN = ServiceTests.UnknownISBN;
            item.Author = "A";
            item.StorePrice = "S 1";
            foreach (string name in new[] { new string('x', 20), new string('y', 21) })
            {
                item.BookName = name;
                today.Bind(item);
                // A 20-character name is unchanged; at 21, "..." is added after the whole name.
                Assert.Equal(name.Length == 20 ? name : new string('y', 21) + "...", ShownTexts(today)[0].Split('\n')[0]);
            }

            BookDetailSmallPanel panel = new BookDetailSmallPanel();
            panel.SetDataSource(null, new string('x', 27));
            Assert.Equal(new string('x', 27), ((FluidLabel)panel.Controls[1]).Text);
            panel.SetDataSource(null, new string('y', 28));
            // The panel's label keeps 27 characters; 28 are cut to 26 plus "...".
            Assert.Equal(new string('y', 26) + "...", ((FluidLabel)panel.Controls[1]).Text);
        }

        [Fact]
        public void OffSetString_CutsAfterTheMaximum_AndBreaksEveryRow()
        {
            // The text is cut after 4 characters with "..", then broken into rows of 3, each
            // ending in a newline: "abcd.." becomes "abc\nd..\n".
            Assert.Equal("abc\nd..\n", StringUtil.offSetString("abcdefg", 3, 4));
            // A row length of 0 gives the text back unchanged, even past the maximum.
            Assert.Equal("abcde", StringUtil.offSetString("abcde", 0, 4));
            // A maximum of 0 cuts nothing.
            Assert.Equal("abc\ndef\n", StringUtil.offSetString("abcdef", 3, 0));
        }

        [Fact]
        public void NotifyList_IsModifiedByEveryChange_AndByItsItems()
        {
            NotifyList list = new NotifyList();
            int raised = 0;
            list.ModifyChanged += delegate { raised++; };

            KeyValueItem item = new KeyValueItem();
            list.Add(item);
            // Adding a KeyValueItem sets its List to the list.
            Assert.Same(list, item.List);
            Assert.True(list.Modified);
            Assert.Equal(1, raised);

            list.Modified = false;
            // Setting Modified to false raises nothing.
            Assert.Equal(1, raised);
            item.Modify();
            Assert.True(list.Modified);
            list.Modified = true;
            // item.Modify marks the list and raises once; setting Modified to true while it is
            // already true raises once more, 3 in all.
            Assert.Equal(3, raised);

            list.Add("plain");
            list.RemoveAt(0);
            // Adding a plain object and removing an item raise once each.
            Assert.Equal(5, raised);
            // An item never added has no list.
            Assert.Null(new KeyValueItem().List);
        }
    }
}
