/*
 * Drives the main form's toolbar search box and filter button as a user would, then checks the
 * messages, the rows shown and the page label that result. Rows are first made by scanning sheets
 * with unique markers, sometimes changed straight in the database, and each row's ImagePath then
 * serves as its identity. Actions that open modal windows are started through Start with
 * BeginInvoke, so the test thread can answer the dialogs and boxes and then wait on the returned
 * handle. Page sizes changed by a test are put back in finally blocks, since the form is shared by
 * the whole collection.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace iKnow.Tests
{
    [Collection("program")]
    public class SearchFilterTests
    {
        private readonly ProgramFixture p;

        public SearchFilterTests(ProgramFixture fixture)
        {
            p = fixture;
        }

        /// <summary>
        /// Toolbar items are looked up by field name through the fixture on each use.
        /// </summary>
        private ToolStripButton Search { get { return p.Field<ToolStripButton>("BTN_SEARCH"); } }

        private ToolStripButton Filter { get { return p.Field<ToolStripButton>("BTN_FILTER"); } }

        private ToolStripTextBox SearchBox { get { return p.Field<ToolStripTextBox>("TXT_SEARCH"); } }

        private static string Res(string name)
        {
            return FormMain.m_ResLang.GetString(name);
        }

        private static string Found(int n)
        {
            // The count sits between the two resource parts, so Found(2) is MSG_FOUND_1, then "2",
            // then MSG_FOUND_2.
            return Res("MSG_FOUND_1") + n + Res("MSG_FOUND_2");
        }

        /// <summary>Scans a sheet and returns the ImagePath of the row whose column holds value.</summary>
        private string ScanRow(string type, string column, string value, Action putSheet)
        {
            p.SelectType(type);
            p.Scan(type, putSheet);
            // All rows of the type are read from the database and the last one whose column equals
            // value is taken, in the order DBDataAll returns them; Last throws if none matches.
            // Its ImagePath is the key later updates and asserts use.
            return p.Form.m_DBConnecter.DBDataAll(type).Rows.Cast<DataRow>().Last(r => Convert.ToString(r[column]) == value)["ImagePath"].ToString();
        }

        private string ScanTwnHid(string name)
        {
            // Every TWNHID sheet has the same ID and birthday; only the name tells these rows
            // apart.
            return ScanRow("TWNHID", "Name", name, () => p.PutSheet(null, "{\"Type\":\"TWHID\",\"ID\":\"A123456789\",\"Name\":\"" + name + "\",\"Birthday\":\"民國70年01月02日\",\"CardNo\":\"000012345678\"}"));
        }

        private string ScanCheque(string number)
        {
            return ScanRow("CHK", "Number", number, () => p.PutSheet("{\"Type\":\"Ck\",\"Number\":\"" + number + "\",\"Transit\":\"AB1234567\",\"Account\":\"1234567890\",\"Amount\":\"1250\",\"MICR\":\"x\",\"NoteData\":\"n\"}", null));
        }

        private string ScanReceipt(string no, string issueDate)
        {
            return ScanRow("RECEIPT", "No", no, () => p.PutSheet(null, "{\"Type\":\"ElectronicInvoice\",\"No\":\"" + no + "\",\"IssueDate\":\"" + issueDate + "\",\"TaxExcluded\":\"1F4\",\"TaxIncluded\":\"20D\"}"));
        }

        private string ScanCnIdF(string authority, string expireDate)
        {
            return ScanRow("CNIDF", "Authority", authority, () => p.PutSheet(null, "{\"Type\":\"CNID-F\",\"Authority\":\"" + authority + "\",\"IssueDate\":\"20150101\",\"ExpireDate\":\"" + expireDate + "\"}"));
        }

        /// <summary>
        /// Runs a user action on the UI thread without waiting (it opens modal windows); the
        /// returned handle is set when the action has returned.
        /// </summary>
        private ManualResetEventSlim Start(Action action)
        {
            ManualResetEventSlim done = new ManualResetEventSlim();
            // BeginInvoke returns at once, so the test thread is not held while the action sits in
            // a modal loop.
            p.Form.BeginInvoke((Action)(() =>
            {
                try
                {
                    action();
                }
                finally
                {
                    // Set in finally so that a throwing action still releases a waiting test.
                    done.Set();
                }
            }));
            return done;
        }

        /// <summary>Closes the program's message box as a user would and returns its text.</summary>
        private string Answer()
        {
            Form box = p.WaitForDialog(f => f.GetType().Name == "MessageBoxForm");
            // The text is read on the UI thread before the box is closed.
            string text = p.Ui(() => ProgramFixture.MessageBoxText(box));
            p.Ui(() => box.Close());
            return text;
        }

        private static T Ctl<T>(Form form, string name)
        {
            // Reads a private instance field of the dialog's runtime type by name; a wrong name
            // makes GetField return null and GetValue throw NullReferenceException.
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private void Press(Form form, string button)
        {
            // PerformClick runs synchronously on the UI thread, so this suits buttons whose click
            // handler returns without opening a modal box of its own.
            p.Ui(() => Ctl<Button>(form, button).PerformClick());
        }

        private string[] Shown(string column)
        {
            // m_DataTable holds the rows of the page now shown, not the whole table.
            return p.Ui(() => p.Form.m_DataTable.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])).ToArray());
        }

        private string PageLabel()
        {
            // The label reads "/ " followed by the page count, as the tests below assert.
            return p.Ui(() => p.Form.m_ListID[p.Form.m_nType].UIControl.panelLeft.panelPage.LbDataAll.Text);
        }

        /// <summary>Opens the tab's filter dialog with the filter button and returns it.</summary>
        private Form OpenFilter(out ManualResetEventSlim done)
        {
            // Checking the button opens a modal dialog, so it goes through Start; done is set only
            // when the whole handler has returned, after the dialog and any result box.
            done = Start(() => Filter.Checked = true);
            // The dialog class differs by tab, hence the three types awaited.
            return p.WaitForDialog(f => f is FormFilter || f is FormFilterCheck || f is FormFilterReceipt);
        }

        private void Unfilter()
        {
            p.Ui(() => Filter.Checked = false);
        }

        [Fact]
        public void SearchWithEnterFindsTheRowsHoldingTheTextPagesThemAndUncheckingShowsAll()
        {
            // A random marker keeps this run's rows apart from rows left in the shared database.
            string name = "SRCH" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
            string first = ScanTwnHid(name + "ONE");
            // The marker sits at the start of one name and after a leading X in the other, so
            // matches are found anywhere in the text; NOBODY holds no marker.
            string second = ScanTwnHid("X" + name);
            ScanTwnHid("NOBODY");

            int pageSize = p.Form.m_nDGVPageSize;
            // Page size 1 puts each match on its own page, so two matches give "/ 2".
            p.Form.m_nDGVPageSize = 1;
            try
            {
                // The box is where a click on the toolbar reaches it; its keys are typed into it
                // (WM_CHAR each, then WM_KEYDOWN Enter).
                ToolStripTextBox box = SearchBox;
                Assert.Same(box, p.Ui(() => box.Owner.GetItemAt(box.Bounds.X + box.Bounds.Width / 2, box.Bounds.Y + box.Bounds.Height / 2)));
                IntPtr hwnd = p.Ui(() => box.Control.Handle);
                foreach (char c in name)
                    p.Post(hwnd, 0x0102, (IntPtr)c);
                p.Post(hwnd, 0x0100, (IntPtr)Keys.Enter);
                // Enter runs the search and its box reports two matches.
                Assert.Equal(Found(2), Answer());

                Assert.True(Search.Checked);
                Assert.Equal(new[] { first }, Shown("ImagePath"));
                Assert.Equal("/ 2", PageLabel());
                // Paging down shows the second match, not the next row of the whole table.
                p.Click("BTN_DOWN_PAGE_Click");
                Assert.Equal(new[] { second }, Shown("ImagePath"));

                p.Ui(() => Search.Checked = false);
                Assert.False(p.Form.m_bSearchMode);
                // Unchecking ends search mode, and with one row per page the label counts every
                // TWNHID row again.
                Assert.Equal("/ " + p.RowCount("TWNHID"), PageLabel());
            }
            finally
            {
                // Restored even when an assert fails, since the form is shared.
                p.Form.m_nDGVPageSize = pageSize;
                p.Ui(() => Search.Checked = false);
            }
        }

        [Fact]
        public void SearchThatFindsNothingOrHasNoTextSaysSoAndLeavesAllRows()
        {
            string cheque = ScanCheque("0077001");
            string bank = "BANK" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // The bank name is written straight to the database on the row keyed by its ImagePath.
            p.Form.m_DBConnecter.UpdateDBData("CHK", new ArrayList { "ImagePath", "BankName" }, new ArrayList { cheque, bank }, new ArrayList { 0, 0 }, "ImagePath");
            string page = PageLabel();

            // A cheque's bank name is not searched; a text in no field; an empty box.
            string[] texts = { bank, "NO-SUCH-TEXT-" + bank, "" };
            string[] messages = { Res("MSG_NOT_FOUND"), Res("MSG_NOT_FOUND"), Res("MSG_SEARCH_NULL") };
            for (int i = 0; i < texts.Length; i++)
            {
                p.Ui(() => SearchBox.Text = texts[i]);
                // The search goes through Start because its result box is modal.
                ManualResetEventSlim done = Start(() => Search.Checked = true);
                Assert.Equal(messages[i], Answer());
                // After the box is closed the handler returns, the button has unchecked itself,
                // search mode is off and the page label is unchanged.
                Assert.True(done.Wait(10000));
                Assert.False(p.Ui(() => Search.Checked));
                Assert.False(p.Form.m_bSearchMode);
                Assert.Equal(page, PageLabel());
            }
        }

        [Fact]
        public void FilterOnExpiryDateShowsTheRowsInTheRangeAndOffersOnlyTheTabsDates()
        {
            // Only the first expiry date, 15 Mar 2091, falls in the range set below; 15 Mar 2092
            // lies a year past it.
            string inRange = ScanCnIdF("SRCHIN", "20910315");
            ScanCnIdF("SRCHOUT", "20920315");

            ManualResetEventSlim done;
            Form dialog = OpenFilter(out done);
            Assert.True(p.Ui(() => Ctl<CheckBox>(dialog, "CHECK_EXPIRE_DATE").Enabled));
            p.Ui(() =>
            {
                Ctl<CheckBox>(dialog, "CHECK_EXPIRE_DATE").Checked = true;
                // The check-in date is unchecked so that the expiry range alone decides.
                Ctl<CheckBox>(dialog, "CHECK_CHECKIN_DATE").Checked = false;
                Ctl<DateTimePicker>(dialog, "DTP_EXPIRE_DATE_F").Value = new DateTime(2091, 1, 1);
                // The upper bound is the in-range row's own date, so the range includes its end
                // day.
                Ctl<DateTimePicker>(dialog, "DTP_EXPIRE_DATE_T").Value = new DateTime(2091, 3, 15);
            });
            // OK closes the dialog; the found box then comes from the filter button's handler
            // started in OpenFilter.
            Press(dialog, "BTN_OK");
            Assert.Equal(Found(1), Answer());
            Assert.True(done.Wait(10000));
            Assert.Equal(new[] { inRange }, Shown("ImagePath"));
            Unfilter();
            Assert.False(p.Form.m_bFilterMode);

            // TWNHID has a check-in date but no expiry date.
            p.SelectType("TWNHID");
            dialog = OpenFilter(out done);
            // TWNHID rows are expected to offer the check-in date but not the expiry date.
            Assert.False(p.Ui(() => Ctl<CheckBox>(dialog, "CHECK_EXPIRE_DATE").Enabled), "expiry box enabled on TWNHID");
            Assert.True(p.Ui(() => Ctl<CheckBox>(dialog, "CHECK_CHECKIN_DATE").Enabled));
            // Closing through the title bar leaves the filter button unchecked and filter mode
            // off.
            Press(dialog, "BTN_TITLEBAR_CLOSE");
            Assert.True(done.Wait(10000));
            Assert.False(p.Ui(() => Filter.Checked), "filter still on after closing");
            Assert.False(p.Form.m_bFilterMode);
        }

        [Fact]
        public void ChequeFilterSeparatesDueFromNotYetDue()
        {
            string due = ScanCheque("0077002");
            string notDue = ScanCheque("0077003");
            // Only the first cheque gets a due date, yesterday; the second is left as scanned and
            // is expected among the rows not yet due.
            p.Form.m_DBConnecter.UpdateDBData("CHK", new ArrayList { "ImagePath", "DueDate" }, new ArrayList { due, DateTime.Today.AddDays(-1) }, new ArrayList { 0, 1 }, "ImagePath");
            p.Click("BTN_FIRST_DATA_Click");

            string[] boxes = { "CB_ExpiredCheck", "CB_UnexpiredCheck" };
            foreach (string boxName in boxes)
            {
                int pageSize = p.Form.m_nDGVPageSize;
                // A page size of 1000 lets every filtered row fit on the one page Shown reads.
                p.Form.m_nDGVPageSize = 1000;
                try
                {
                    ManualResetEventSlim done;
                    Form dialog = OpenFilter(out done);
                    p.Ui(() => Ctl<CheckBox>(dialog, boxName).Checked = true);
                    Press(dialog, "BTN_OK_CHECK");
                    // The found count depends on rows left by earlier tests, so the box is closed
                    // without checking its text.
                    Answer();
                    Assert.True(done.Wait(10000));
                    DateTime[] dueDates = p.Ui(() => p.Form.m_DataTable.Rows.Cast<DataRow>().Select(r => Convert.ToDateTime(r["DueDate"]).Date).ToArray());
                    string[] shown = Shown("ImagePath");
                    if (boxName == "CB_ExpiredCheck")
                    {
                        // Expired means a due date before today; not yet due means today or later.
                        Assert.All(dueDates, d => Assert.True(d < DateTime.Today));
                        Assert.Contains(due, shown);
                        Assert.DoesNotContain(notDue, shown);
                    }
                    else
                    {
                        Assert.All(dueDates, d => Assert.True(d >= DateTime.Today));
                        Assert.Contains(notDue, shown);
                        Assert.DoesNotContain(due, shown);
                    }
                    Unfilter();
                }
                finally
                {
                    p.Form.m_nDGVPageSize = pageSize;
                }
            }
        }

        [Fact]
        public void ReceiptFilterShowsTheIssueDateRangeAndRefusesAReversedOne()
        {
            // Minguo dates: 1010115 is 15 Jan 2012 (101 + 1911) and 1010320 is 20 Mar 2012, so
            // only the first lies in January 2012.
            string january = ScanReceipt("SR00000001", "1010115");
            ScanReceipt("SR00000002", "1010320");
            string page = PageLabel();

            ManualResetEventSlim done;
            Form dialog = OpenFilter(out done);
            SetRange(dialog, new DateTime(2012, 1, 1), new DateTime(2012, 1, 31));
            Press(dialog, "BTN_OK");
            Assert.Equal(Found(1), Answer());
            Assert.True(done.Wait(10000));
            Assert.Equal(new[] { january }, Shown("ImagePath"));
            Unfilter();

            // A reversed range is refused and the dialog stays; closing it then (after the OK
            // above) filters nothing.
            dialog = OpenFilter(out done);
            SetRange(dialog, new DateTime(2012, 3, 31), new DateTime(2012, 3, 1));
            // BTN_OK goes through Start here because its refusal box opens inside the click
            // handler, which Press would wait on.
            ManualResetEventSlim refused = Start(() => Ctl<Button>(dialog, "BTN_OK").PerformClick());
            Assert.Equal(Res("MSG_ER_TIME"), Answer());
            Assert.True(refused.Wait(10000));
            Assert.True(p.Ui(() => dialog.Visible));
            // The refusal handler has returned, but the dialog is still open, so the filter
            // handler started by OpenFilter has not.
            Assert.False(done.IsSet);
            Press(dialog, "BTN_TITLEBAR_CLOSE");
            Assert.True(done.Wait(10000));
            Assert.False(p.Ui(() => Filter.Checked));
            Assert.False(p.Form.m_bFilterMode);
            // Nothing was filtered, so the page label matches the one taken before the first
            // filter.
            Assert.Equal(page, PageLabel());
        }

        private void SetRange(Form dialog, DateTime from, DateTime to)
        {
            // Sets both issue-date pickers on the UI thread.
            p.Ui(() =>
            {
                Ctl<DateTimePicker>(dialog, "DTP_ISSUE_DATE_F").Value = from;
                Ctl<DateTimePicker>(dialog, "DTP_ISSUE_DATE_T").Value = to;
            });
        }

        [Fact]
        public void PagingDownAChequeSearchStaysWithinItsMatches()
        {
            string text = "PGX" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
            string match = ScanCheque("0077004");
            string other = ScanCheque("0077005");
            // Only the matching cheque holds the marker in NoteData; the other holds it inside its
            // bank name.
            p.Form.m_DBConnecter.UpdateDBData("CHK", new ArrayList { "ImagePath", "NoteData" }, new ArrayList { match, text }, new ArrayList { 0, 0 }, "ImagePath");
            p.Form.m_DBConnecter.UpdateDBData("CHK", new ArrayList { "ImagePath", "BankName" }, new ArrayList { other, "BANK" + text }, new ArrayList { 0, 0 }, "ImagePath");

            int pageSize = p.Form.m_nDGVPageSize;
            p.Form.m_nDGVPageSize = 1;
            try
            {
                // The other cheque holds the text only in its bank name, which is not searched.
                p.Ui(() => SearchBox.Text = text);
                ManualResetEventSlim done = Start(() => Search.Checked = true);
                Assert.Equal(Found(1), Answer());
                Assert.True(done.Wait(10000));
                // A single page, since page size is 1 and only one row matches.
                Assert.Equal("/ 1", PageLabel());
                p.Click("BTN_DOWN_PAGE_Click");
                // Paging down from the last page stays on page index 0 and keeps showing the match
                // rather than the other cheque.
                Assert.Equal(0, p.Field<int>("m_nCurrentPageIdx"));
                Assert.Equal(new[] { match }, Shown("ImagePath"));
            }
            finally
            {
                p.Form.m_nDGVPageSize = pageSize;
                p.Ui(() => Search.Checked = false);
                // The box is emptied so later searches do not start with this marker.
                p.Ui(() => SearchBox.Text = "");
            }
        }
    }
}
