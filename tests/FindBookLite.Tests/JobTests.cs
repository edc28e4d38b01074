/*
 * Drives the whole program through Screen, which taps MainForm's controls, against the test
 * service that ServiceFixture runs. The "Service" collection shares that fixture among these tests
 * and keeps them from running in parallel with each other. Work that reaches the service is done
 * by a worker whose results go to the window's thread. So the tests first wait for the database to
 * change without running messages, check that the target list box still holds its old DataSource,
 * and only then wait with WaitFor for the page to turn. Tests that stop the service start it again
 * in finally.
 */
using System.Collections;
using System.Linq;
using System.Threading;
using FindBookLite.ListBoxes;
using FindBookLite.MPages;
using FindBookLiteLib.AppCode;
using FindBookLiteLib.DAO;
using FindBookLiteLib.ValueObject;
using Fluid.Controls;
using Xunit;

namespace FindBookLite.Tests
{
    /// <summary>
    /// Each job of the program, by taps on MainForm as the program joins it, against the service
    /// stand-in.
    /// </summary>
    [Collection("Service")]
    public class JobTests
    {
        /// <summary>
        /// Lets a test stop and start the service.
        /// </summary>
        private readonly ServiceFixture service;

        public JobTests(ServiceFixture service)
        {
            this.service = service;
            // Runs before each test, so the history and favourite lists hold only what that test
            // opens.
            TestData.ClearDatabase();
        }

        private static string[] Keys(FluidListBox list)
        {
            // The row kinds of a detail list, held as the ItemKey of each KeyValueItem.
            return list.DataSource.Cast<KeyValueItem>().Select(i => i.ItemKey).ToArray();
        }

        private static string[] ISBNs(FluidListBox list)
        {
            return list.DataSource.Cast<BookDetail>().Select(b => b.ISBN).ToArray();
        }

        private static ButtonPanel Buttons(Screen screen)
        {
            // Single also asserts that the browser holds exactly one ButtonPanel.
            return screen.Browser.Controls.OfType<ButtonPanel>().Single();
        }

        /// <summary>
        /// Taps today's row, a book not stored yet, and waits for its detail page: the worker stores
        /// the book and its history entry, and leaves the page to the window's thread.
        /// </summary>
        private static void OpenTodaysBook(Screen screen, int row)
        {
            PagesToday66Book pages = screen.Browser.pageToday66;
            IList shown = ((FluidListBox)pages.Pages[1].Control).DataSource;
            // Counted before the tap, so the wait below looks for exactly one new history row.
            long viewed = TestData.CountRows("tb_HistoryView");
            screen.TapRow((FluidListBox)pages.Pages[0].Control, row);
            // Waiting without running messages means the window's thread cannot yet have shown the
            // result.
            Assert.True(Screen.WaitWithoutMessages(() => TestData.CountRows("tb_HistoryView") == viewed + 1));
            // The detail list still holding its old DataSource shows that the worker did not
            // replace it itself.
            Assert.Same(shown, ((FluidListBox)pages.Pages[1].Control).DataSource);
            Assert.True(screen.WaitFor(() => pages.SelectedIndex == 1));
        }

        /// <summary>
        /// Taps 看更多簡介 at the end of the detail page and waits for the introduction page: the
        /// worker stores the introduction, and leaves the page to the window's thread.
        /// </summary>
        private static void OpenIntroduction(Screen screen, NavigationPanel pages, string isbn)
        {
            FluidListBox detail = (FluidListBox)pages.Pages[1].Control;
            IList shown = ((FluidListBox)pages.Pages[2].Control).DataSource;
            // Scrolls so that the last row, the one with the introduction button, is on screen.
            screen.ScrollToEnd(detail);
            // X is 120 pixels in from the list's left edge. Y is the list's bottom in host
            // coordinates (HostLocation.Y plus its height) less 15, so a list at host Y 40 that is
            // 300 high is tapped at Y 325.
            screen.Tap(detail.HostLocation.X + 120, detail.Bottom + detail.HostLocation.Y - detail.Top - 15);
            // The loading label is up straight after the tap, while the worker is still fetching.
            Assert.Equal("資料讀取中", screen.TopLabel);
            // A fresh DAO reads the database, so this waits until the full introduction is stored.
            Assert.True(Screen.WaitWithoutMessages(() => new FindBookDAO().getBookDetailByDB(isbn).FullIntroduction.Length > 0));
            Assert.Same(shown, ((FluidListBox)pages.Pages[2].Control).DataSource);
            Assert.True(screen.WaitFor(() => pages.SelectedIndex == 2));
        }

        [Fact]
        public void MainForm_ShowsTodaysBooksFromTheService()
        {
            // the worker's list reaches the list box on the window's thread, which runs no message
            // here
            using (new MainForm())
            {
                // The worker stores all seven of today's books while this first window exists.
                Assert.True(Screen.WaitWithoutMessages(() => TestData.CountRows("tb_today66book") == 7));
                // The list box still stays empty, because no message ran to hand the list over.
                Assert.Empty(((FluidListBox)BrowserClient.Instance.pageToday66.Pages[0].Control).DataSource);
            }

            using (Screen screen = new Screen())
            {
                FluidListBox today = (FluidListBox)screen.Browser.pageToday66.Pages[0].Control;
                Assert.IsType<Today66BookListBox>(today);
                // A second window, opened once the books are stored, holds all seven when checked
                // straight after it opens.
                Assert.Equal(7, today.DataSource.Count);
                Assert.Equal("山城小記", ((Book66Item)today.DataSource[0]).BookName);
                // Both menu captions are checked as set at start-up.
                Assert.Equal(new[] { "關 於", "瀏灠記錄" }, new[] { screen.Menu(0).Text, screen.Menu(1).Text });
            }
        }

        [Fact]
        public void TodaysBook_OpensItsDetail_ThenItsIntroduction_AndBackReturnsPageByPage()
        {
            using (Screen screen = new Screen())
            {
                PagesToday66Book pages = screen.Browser.pageToday66;
                // Row 1 of today's list is the book 9789869000028.
                OpenTodaysBook(screen, 1);

                FluidListBox detail = (FluidListBox)pages.Pages[1].Control;
                // The long title is shortened with "..." for the page title.
                Assert.Equal("給初學者的...", pages.Pages[1].Title);
                // These are the same rows RuleTests gets for a book with three stores.
                Assert.Equal(new[] { "BookbaseInfo", "SupplyStoreList", "SupplyStoreList", "IntroductionButton" }, Keys(detail));
                Assert.NotNull(new FindBookDAO().getBookDetailByDB("9789869000028"));
                // Opening the book made exactly one history entry.
                Assert.Equal(new[] { "9789869000028" }, new FindBookDAO().querySearchHistoryList().Select(b => b.ISBN));

                OpenIntroduction(screen, pages, "9789869000028");
                FluidListBox introduction = (FluidListBox)pages.Pages[2].Control;
                Assert.StartsWith("本書以日常的小問題為例", ((KeyValueItem)introduction.DataSource[0]).ItemValue);
                // bookDSPanel shows on the introduction page and is hidden again once Back leaves
                // that page.
                Assert.True(screen.Browser.bookDSPanel.Visible);
                Assert.NotEqual("資料讀取中", screen.TopLabel);

                // Each Back goes one page down: from 2 to 1, then from 1 to 0.
                screen.Tap(pages.BackButton);
                Assert.Equal(1, pages.SelectedIndex);
                Assert.False(screen.Browser.bookDSPanel.Visible);
                screen.Tap(pages.BackButton);
                Assert.Equal(0, pages.SelectedIndex);
            }
        }

        [Fact]
        public void Favourites_AreAddedFromDetailPages_ListedNewestFirst_AndRemoved()
        {
            using (Screen screen = new Screen())
            {
                PagesToday66Book today = screen.Browser.pageToday66;
                OpenTodaysBook(screen, 0);
                // On a detail page the first button adds the book to favourites, and a dialog
                // confirms it.
                screen.Tap(today.Pages[1].Buttons[0]);
                Assert.Equal("已加入我的收藏", screen.Dialog);
                // Answer dismisses the dialog before the next tap.
                screen.Answer();

                // from history too, a second later: CreateDateTime has whole seconds
                Thread.Sleep(1100);
                screen.Tap(today.BackButton);
                // Row 1 is opened, so the newest history entry is that book.
                OpenTodaysBook(screen, 1);
                screen.Menu(1).PerformClick();
                PagesSearchBookHistory history = screen.Browser.Controls.OfType<PagesSearchBookHistory>().Single();
                // History row 0, the newest, is the book just opened; adding it from history makes
                // the second favourite.
                screen.TapRow((FluidListBox)history.Pages[0].Control, 0);
                Assert.True(screen.WaitFor(() => history.SelectedIndex == 1));
                screen.Tap(history.Pages[1].Buttons[0]);
                Assert.Equal("已加入我的收藏", screen.Dialog);
                screen.Answer();

                // The third panel button opens the favourites.
                screen.Tap(Buttons(screen).Buttons[2]);
                PagesMyFaveBook favourites = screen.Browser.Controls.OfType<PagesMyFaveBook>().Single();
                FluidListBox list = (FluidListBox)favourites.Pages[0].Control;
                Assert.True(favourites.Visible);
                // Newest first: the book added second comes first.
                Assert.Equal(new[] { "9789869000028", "9789869000011" }, ISBNs(list));

                // read yesterday: the favourite's details are fetched again, and shown by the window's
                // thread
                TestData.Execute("Update tb_BookDetail Set CreateDateTime = '2000-01-01T00:00:00'");
                IList shown = ((FluidListBox)favourites.Pages[1].Control).DataSource;
                screen.TapRow(list, 0);
                // Waits until the detail is written again with a new date; the ?? keeps the wait
                // going if the row is missing for a moment.
                Assert.True(Screen.WaitWithoutMessages(() => (new FindBookDAO().getBookDetailByDB("9789869000028") ?? new BookDetail()).CreateDateTime.Year > 2000));
                // As with today's book, the worker does not replace the detail list itself.
                Assert.Same(shown, ((FluidListBox)favourites.Pages[1].Control).DataSource);
                Assert.True(screen.WaitFor(() => favourites.SelectedIndex == 1));
                OpenIntroduction(screen, favourites, "9789869000028");
                screen.Tap(favourites.BackButton);
                // On the favourites' detail page, the first button removes the book and goes back
                // to the list.
                screen.Tap(favourites.Pages[1].Buttons[0]);
                Assert.Equal(0, favourites.SelectedIndex);
                Assert.Equal(new[] { "9789869000011" }, ISBNs(list));
            }
        }

        [Fact]
        public void ISBNSearch_TakesDigitsFromThePad_AndChecksWhatIsEntered()
        {
            using (Screen screen = new Screen())
            {
                // The second panel button opens the ISBN form over the history pages.
                screen.Tap(Buttons(screen).Buttons[1]);
                ISBNNumberFormPanel form = screen.Host.Panels.OfType<ISBNNumberFormPanel>().Single();
                NumericPad pad = form.Controls.OfType<NumericPad>().Single();
                PagesSearchBookHistory history = screen.Browser.Controls.OfType<PagesSearchBookHistory>().Single();
                Assert.True(form.Visible && history.Visible);
                // The browser is hidden while the form is up.
                Assert.False(screen.Browser.Visible);

                // Digits map to pad indices. '1' to '9' are found in "123_456_789", where each
                // underscore holds the place of the non-digit key that ends a row, so '5' gives 5
                // and '9' gives 10; '0' is key 13.
                System.Action<string> type = digits =>
                {
                    foreach (char d in digits)
                    {
                        screen.Tap(pad.Buttons[d == '0' ? 13 : "123_456_789".IndexOf(d)]);
                    }
                };
                type("98601");
                Assert.Equal("98601", form.ISBN);
                // Key 3 clears the entry.
                screen.Tap(pad.Buttons[3]);
                Assert.Equal(string.Empty, form.ISBN);

                // Enter with nothing typed shows the empty-entry message.
                screen.Tap(pad.Buttons[7]);
                Assert.Equal("您尚未輸入 ISBN 碼", screen.Dialog);
                screen.Answer();
                type("98601");
                // Five digits are not a whole ISBN and give a different message.
                screen.Tap(pad.Buttons[7]);
                Assert.Equal("請輸入完整的 ISBN 碼", screen.Dialog);
                screen.Answer();

                screen.Tap(pad.Buttons[3]);
                // Ten digits of a book the service knows.
                type("9860000019");
                IList shown = ((FluidListBox)history.Pages[1].Control).DataSource;
                screen.Tap(pad.Buttons[7]);
                // the worker leaves the detail list to the window's thread, which runs no message here
                Assert.False(SpinWait.SpinUntil(() => ((FluidListBox)history.Pages[1].Control).DataSource != shown, 2000));
                Assert.True(screen.WaitFor(() => history.SelectedIndex == 1));
                // Finding the book closes the form and shows the browser again.
                Assert.True(screen.Browser.Visible);
                // A row's ItemValue3 carries the BookDetail itself.
                Assert.Equal("臺灣鐵道旅行", ((BookDetail)((KeyValueItem)((FluidListBox)history.Pages[1].Control).DataSource[0]).ItemValue3).BookName);

                screen.Tap(Buttons(screen).Buttons[1]);
                type(ServiceTests.UnknownISBN);
                screen.Tap(pad.Buttons[7]);
                // The not-found dialog comes from the worker, so the test waits for it.
                Assert.True(screen.WaitFor(() => screen.Dialog != null));
                Assert.Equal("查無此書籍", screen.Dialog);
                screen.Answer();

                screen.Tap(Buttons(screen).Buttons[1]);
                // Key 11 closes the form without searching.
                screen.Tap(pad.Buttons[11]);
                Assert.False(form.Visible);
                Assert.True(screen.Browser.Visible);
            }
        }

        [Fact]
        public void History_ListsTheBooksViewed_NewestFirst_AndOpensOneFromTheDatabase()
        {
            using (Screen screen = new Screen())
            {
                // Two books are opened a second apart, so their history times differ.
                foreach (int row in new[] { 0, 1 })
                {
                    OpenTodaysBook(screen, row);
                    screen.Tap(screen.Browser.pageToday66.BackButton);
                    Thread.Sleep(1100);
                }
                screen.Menu(1).PerformClick();
                PagesSearchBookHistory history = screen.Browser.Controls.OfType<PagesSearchBookHistory>().Single();
                FluidListBox list = (FluidListBox)history.Pages[0].Control;
                Assert.True(history.Visible);
                // Newest first: row 1's book comes before row 0's.
                Assert.Equal(new[] { "9789869000028", "9789869000011" }, ISBNs(list));

                service.Stop();
                try
                {
                    // With the service stopped, the older entry still opens at once, from the
                    // database.
                    screen.TapRow(list, 1);
                    Assert.Equal(1, history.SelectedIndex);
                }
                finally
                {
                    service.Start();
                }
                // Book 9789869000011 is the first of today's list, 山城小記.
                Assert.Equal("山城小記", ((BookDetail)((KeyValueItem)((FluidListBox)history.Pages[1].Control).DataSource[0]).ItemValue3).BookName);
                OpenIntroduction(screen, history, "9789869000011");
            }
        }

        [Fact]
        public void About_BlanksTheMenuWhileUp_AndContinueRestoresIt()
        {
            using (Screen screen = new Screen())
            {
                screen.Menu(0).PerformClick();
                // The about screen is the top panel, and both menu items are disabled and blank
                // while it is up.
                AboutmeScreen about = Assert.IsType<AboutmeScreen>(screen.Top);
                Assert.All(new[] { screen.Menu(0), screen.Menu(1) }, m => Assert.False(m.Enabled || m.Text != ""));

                // Its only button removes it and restores both the captions and the enabled state.
                screen.Tap(about.Controls.OfType<FluidButton>().Single());
                Assert.DoesNotContain(about, screen.Host.Panels);
                Assert.Equal(new[] { "關 於", "瀏灠記錄" }, new[] { screen.Menu(0).Text, screen.Menu(1).Text });
                Assert.True(screen.Menu(0).Enabled && screen.Menu(1).Enabled);
            }
        }

        [Fact]
        public void ClosingTheWindow_ClosesTheDatabaseConnection()
        {
            Screen screen = new Screen();
            // FindBookDAO's connection sits in a private static field, read here by reflection;
            // being static, it is one connection for every DAO object.
            System.Data.IDbConnection connection = (System.Data.IDbConnection)typeof(FindBookDAO)
                .GetField("sqlConn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            Assert.Equal(System.Data.ConnectionState.Open, connection.State);
            // Disposing the screen closes the window, and with it that connection.
            screen.Dispose();
            Assert.Equal(System.Data.ConnectionState.Closed, connection.State);
        }

        [Fact]
        public void WithTheServiceStopped_TodaysListStaysEmpty_AndASearchSaysTheNetworkFailed()
        {
            // Stopped before the window opens, so today's list is never filled.
            service.Stop();
            try
            {
                using (Screen screen = new Screen())
                {
                    Assert.Empty(((FluidListBox)screen.Browser.pageToday66.Pages[0].Control).DataSource);

                    screen.Tap(Buttons(screen).Buttons[1]);
                    ISBNNumberFormPanel form = screen.Host.Panels.OfType<ISBNNumberFormPanel>().Single();
                    // Set straight on the form, without using the pad.
                    form.ISBN = "9860000019";
                    screen.Tap(form.Controls.OfType<NumericPad>().Single().Buttons[7]);
                    Assert.True(screen.WaitFor(() => screen.Dialog != null));
                    // With no service, the search ends in the network-error message.
                    Assert.Equal("網路連線錯誤,請確定網路連線", screen.Dialog);
                    screen.Answer();

                    // The fourth panel button goes back to today's pages.
                    screen.Tap(Buttons(screen).Buttons[3]);
                    Assert.True(screen.Browser.pageToday66.Visible);
                }
            }
            finally
            {
                service.Start();
            }
        }
    }
}
