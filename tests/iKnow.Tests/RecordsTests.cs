/*
 * Tests the main window's work on stored passports: switching tabs, paging, zoom and drag,
 * editing, deleting, copying and the About box. Handlers are called by reflection on the UI
 * thread, and results are read back from the grid, the right-hand panel and the database.
 * ScanPassport gives each new passport a distinct document number from a static counter, so its
 * row can be found again with DataTable.Select. Handlers that open modal boxes are started through
 * BeginInvoke, so the test thread can find the box with WaitForDialog and press a button.
 * Deletions finish on workers, which are awaited by polling IsBusy and the row count. Rows from
 * other tests stay present, so assertions use counts and page sizes read at run time.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace iKnow.Tests
{
    /// <summary>
    /// The main window's jobs on stored records, on passports scanned by the virtual scanner.
    /// </summary>
    [Collection("program")]
    public class RecordsTests
    {
        private const string Mrz = "{\"Type\":\"P\",\"FamilyName\":\"ERIKSSON\",\"GivenName\":\"ANNA\",\"DocumentNo\":\"L898902C3\",\"Nationality\":\"UTO\",\"Birthday\":\"740812\",\"Sex\":\"F\",\"ExpiryDate\":\"340415\",\"IssuingCountry\":\"UTO\"}";
        /// <summary>
        /// Static so the numbers stay distinct across the separate instances xUnit makes for each
        /// test; the third scan gives L00000003.
        /// </summary>
        private static int s_nScan;
        private readonly ProgramFixture p;

        public RecordsTests(ProgramFixture fixture)
        {
            p = fixture;
            // Every test starts on the passport tab, since the helpers read the current type's
            // controls.
            p.SelectType("PASSPORT");
        }

        /// <summary>Scans a passport whose document number is told apart by a counter.</summary>
        private DataRow ScanPassport()
        {
            string szDocNo = "L" + (++s_nScan).ToString("00000000");
            p.Scan("PASSPORT", () => p.PutSheet(Mrz.Replace("L898902C3", szDocNo), null, photo: true));
            // Single throws if no row, or more than one row, carries the number.
            return p.Form.m_DBConnecter.DBDataAll("PASSPORT").Select("DocumentNo = '" + szDocNo + "'").Single();
        }

        private DataGridView Grid
        {
            // The grid of whichever tab is current; like the other control properties, it is read
            // inside p.Ui.
            get { return p.Form.m_ListID[p.Form.m_nType].UIControl.panelLeft.DataGV; }
        }

        private Setting.CPAGE Page
        {
            get { return p.Form.m_ListID[p.Form.m_nType].UIControl.panelLeft.panelPage; }
        }

        private PictureBox Picture
        {
            // Picbxs[0] is the picture box whose size and position the zoom and drag tests check.
            get { return p.Form.m_ListID[p.Form.m_nType].UIControl.panelLeft.panelImage.Picbxs[0]; }
        }

        private int CurrentRow()
        {
            return p.Ui(() => Grid.CurrentRow.Index);
        }

        private string CurrentCell(string column)
        {
            return p.Ui(() => Grid.CurrentRow.Cells[column].Value.ToString());
        }

        private void Key(Keys keys)
        {
            MethodInfo method = typeof(FormMain).GetMethod("FormMain_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
            // The private key handler is called directly with the form as sender, as a key press
            // on the window would call it.
            p.Ui(() => method.Invoke(p.Form, new object[] { p.Form, new KeyEventArgs(keys) }));
        }

        /// <summary>Runs a handler that opens a modal box, without waiting for the box.</summary>
        private void ClickLater(string handler)
        {
            MethodInfo method = typeof(FormMain).GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            p.Form.BeginInvoke(new MethodInvoker(() => method.Invoke(p.Form, new object[] { null, EventArgs.Empty })));
        }

        /// <summary>Clicks a button of a dialog on the dialog's own thread (a worker's box has its own).</summary>
        private void PressButton(Form dialog, string text)
        {
            // The button is found among all nested controls by its exact text; First throws if
            // none matches.
            dialog.Invoke(new MethodInvoker(() => AllControls(dialog).OfType<Button>().First(b => b.Text == text).PerformClick()));
        }

        /// <summary>The text of a message box (Mono draws it, no control holds it) or of a dialog's controls.</summary>
        private static bool Shows(Form dialog, string text)
        {
            FieldInfo field = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            string szText = field == null ? null : (string)field.GetValue(dialog);
            // A match in either the message box text or any control's text counts; the match is on
            // a substring.
            return (szText != null && szText.Contains(text)) || AllControls(dialog).Any(c => c.Text.Contains(text));
        }

        private static Control[] AllControls(Control parent)
        {
            // Depth first: each control comes before its children.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c))).ToArray();
        }

        private void SelectRows(params int[] rows)
        {
            p.Ui(() =>
            {
                // The current cell moves to the first given row before the selection is cleared
                // and rebuilt, so CurrentRow is rows[0] and exactly the given rows are selected.
                Grid.CurrentCell = Grid.Rows[rows[0]].Cells[0];
                Grid.ClearSelection();
                foreach (int row in rows)
                    Grid.Rows[row].Selected = true;
            });
        }

        /// <summary>Scans until there are two pages or more and the last holds at least n rows.</summary>
        private void ScanUntilLastPageHolds(int n)
        {
            ScanPassport();
            // Worked case with a page size of 10: 21 rows leave (20 % 10) + 1 = 1 row on the last
            // page, so for n = 2 scanning goes on to 22 rows.
            while (p.RowCount("PASSPORT") <= p.Form.m_nDGVPageSize || (p.RowCount("PASSPORT") - 1) % p.Form.m_nDGVPageSize + 1 < n)
                ScanPassport();
        }

        private static string[] Files(DataRow row)
        {
            // Each ';'-separated image path, plus the face image path.
            return row["ImagePath"].ToString().Split(';').Concat(new[] { row["FaceImage"].ToString() }).ToArray();
        }

        [Fact]
        public void SwitchingTabShowsThatTypeAndEndsSearch()
        {
            ScanPassport();
            p.Ui(() =>
            {
                p.Field<ToolStripTextBox>("TXT_SEARCH").Text = "ERIKSSON";
                // Checking the search button opens a modal found box, so it is set through
                // BeginInvoke rather than inside the blocking Ui call.
                p.Form.BeginInvoke(new MethodInvoker(() => p.Field<ToolStripButton>("BTN_SEARCH").Checked = true));
            });
            PressButton(p.WaitForDialog(f => Shows(f, FormMain.m_ResLang.GetString("MSG_FOUND_1"))), "OK");
            Assert.True(p.Field<bool>("m_bSearchMode"));

            // Switching tabs must leave search mode and show the new type's own columns, such as
            // CardNo.
            p.SelectType("TWNHID");
            Assert.Equal("TWNHID", p.Form.m_ListID[p.Form.m_nType].szType);
            Assert.False(p.Field<bool>("m_bSearchMode"));
            Assert.True(p.Ui(() => Grid.Columns.Contains("CardNo")));

            p.SelectType("PASSPORT");
            // Back on passports, the grid shows page 1 of the whole table, so no more than a page
            // of rows.
            Assert.Equal(Math.Min(p.RowCount("PASSPORT"), p.Form.m_nDGVPageSize), p.Ui(() => Grid.Rows.Count));
            Assert.Equal("1", p.Ui(() => Page.TxtDataNow.Text));
            Assert.False(p.Ui(() => p.Field<ToolStripButton>("BTN_SEARCH").Checked));
        }

        [Fact]
        public void PagingAndSelectingShowsEachRecord()
        {
            ScanUntilLastPageHolds(2);
            // Ceiling division: 23 rows at 10 a page give (23 + 9) / 10 = 3 pages.
            int nPages = (p.RowCount("PASSPORT") + p.Form.m_nDGVPageSize - 1) / p.Form.m_nDGVPageSize;

            // Ctrl+Up goes to the first page and its first row.
            Key(Keys.Control | Keys.Up);
            Assert.Equal("1", p.Ui(() => Page.TxtDataNow.Text));
            Assert.Equal(0, CurrentRow());
            Assert.Equal(CurrentCell("DocumentNo"), p.FieldText("DocumentNo"));

            p.Click("BTN_NEXT_DATA_Click");
            Assert.Equal(1, CurrentRow());
            Assert.Equal(CurrentCell("DocumentNo"), p.FieldText("DocumentNo"));
            p.Click("BTN_PREV_DATA_Click");
            Assert.Equal(0, CurrentRow());

            p.Click("BTN_DOWN_PAGE_Click");
            Assert.Equal("2", p.Ui(() => Page.TxtDataNow.Text));
            // Going up a page puts the cursor on that page's last row, index m_nDGVPageSize - 1.
            p.Click("BTN_UP_PAGE_Click");
            Assert.Equal("1", p.Ui(() => Page.TxtDataNow.Text));
            Assert.Equal(p.Form.m_nDGVPageSize - 1, CurrentRow());
            Assert.Equal(CurrentCell("DocumentNo"), p.FieldText("DocumentNo"));

            p.Ui(() =>
            {
                Page.TxtDataNow.Text = "2";
                // m_nCurrentPageIdx is zero-based, so typing 2 and Enter gives 1.
                p.Form.TXT_DATA_NUMBER_KeyDown(Page.TxtDataNow, new KeyEventArgs(Keys.Enter));
            });
            Assert.Equal(1, p.Field<int>("m_nCurrentPageIdx"));

            // Ctrl+Down goes to the last page and its last row, the newest record, whose image is
            // shown.
            Key(Keys.Control | Keys.Down);
            Assert.Equal(nPages.ToString(), p.Ui(() => Page.TxtDataNow.Text));
            Assert.Equal("/ " + nPages, p.Ui(() => Page.LbDataAll.Text));
            Assert.Equal(p.Ui(() => Grid.Rows.Count) - 1, CurrentRow());
            Assert.Equal(p.Form.m_DBConnecter.DBDataLastOne("PASSPORT", "DocumentNo"), p.FieldText("DocumentNo"));
            Assert.NotNull(p.Ui(() => Picture.Image));
        }

        [Fact]
        public void PageBoxTakesDigitsOnlyAndSendsAWrongPageToPageOne()
        {
            ScanPassport();
            KeyPressEventArgs letter = new KeyPressEventArgs('x');
            // A letter is marked Handled, so it never reaches the box.
            p.Ui(() => p.Form.TXT_DATA_NUMBER_KeyPress(Page.TxtDataNow, letter));
            Assert.True(letter.Handled);

            p.Ui(() =>
            {
                Page.TxtDataNow.Text = "999";
                // A page past the end opens a modal MSG_ER_NUMBER box, so Enter is sent through
                // BeginInvoke; once OK is pressed, the box text goes back to 1 and the page index
                // to 0.
                p.Form.BeginInvoke(new MethodInvoker(() => p.Form.TXT_DATA_NUMBER_KeyDown(Page.TxtDataNow, new KeyEventArgs(Keys.Enter))));
            });
            Form box = p.WaitForDialog(f => Shows(f, FormMain.m_ResLang.GetString("MSG_ER_NUMBER")));
            PressButton(box, "OK");
            ProgramFixture.WaitFor(() => p.Ui(() => Page.TxtDataNow.Text) == "1" ? "" : null);
            Assert.Equal(0, p.Field<int>("m_nCurrentPageIdx"));
        }

        [Fact]
        public void ImagesZoomDragAndShowFullScreen()
        {
            ScanPassport();
            int nWidth = p.Ui(() => Picture.Width);
            p.Ui(() => p.Form.m_ListID[p.Form.m_nType].UIControl.panelLeft.panelZoom.BtnZoomIn.PerformClick());
            // One zoom-in doubles the picture's width.
            Assert.Equal(nWidth * 2, p.Ui(() => Picture.Width));

            int nLeft = p.Ui(() => Picture.Left);
            int nTop = p.Ui(() => Picture.Top);
            p.Ui(() =>
            {
                // A drag from (50, 50) to (30, 40) moves the picture by the difference, 20 left
                // and 10 up.
                p.Form.PIC_PREVIEW_MouseDown(Picture, new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0));
                p.Form.PIC_PREVIEW_MouseMove(Picture, new MouseEventArgs(MouseButtons.Left, 0, 30, 40, 0));
                p.Form.PIC_PREVIEW_MouseUp(Picture, new MouseEventArgs(MouseButtons.Left, 1, 30, 40, 0));
            });
            Assert.Equal(nLeft - 20, p.Ui(() => Picture.Left));
            Assert.Equal(nTop - 10, p.Ui(() => Picture.Top));

            p.Ui(() => p.Form.m_ListID[p.Form.m_nType].UIControl.panelLeft.panelZoom.BtnZoomOut.PerformClick());
            Assert.Equal(nWidth, p.Ui(() => Picture.Width));

            int nRow = CurrentRow();
            // A double click on a grid cell opens the full-screen window on the same Image object,
            // not a copy.
            p.Ui(() => p.Form.DATA_G_CellDoubleClick(Grid, new DataGridViewCellEventArgs(0, nRow)));
            Assert.True(p.Ui(() => p.Form.m_FormFullScreen.Visible));
            PictureBox full = p.Ui(() => p.Form.m_FormFullScreen.Controls.OfType<PictureBox>().First());
            Assert.Same(p.Ui(() => Picture.Image), p.Ui(() => full.Image));
            p.Ui(() => p.Form.m_FormFullScreen.Close());
            Assert.False(p.Ui(() => p.Form.m_FormFullScreen.Visible));

            // The closed full-screen window opens again on a double click on the picture, and is
            // hidden at the end so later tests start without it.
            p.Ui(() => p.Form.PIC_PREVIEW_DoubleClick(Picture, EventArgs.Empty));
            Assert.True(p.Ui(() => p.Form.m_FormFullScreen.Visible));
            p.Ui(() => p.Form.m_FormFullScreen.Hide());
        }

        [Fact]
        public void ZoomStopsAfterTwoStepsEachWay()
        {
            ScanPassport();
            Button zoomIn = p.Ui(() => p.Form.m_ListID[p.Form.m_nType].UIControl.panelLeft.panelZoom.BtnZoomIn);
            Button zoomOut = p.Ui(() => p.Form.m_ListID[p.Form.m_nType].UIControl.panelLeft.panelZoom.BtnZoomOut);
            int nWidth = p.Ui(() => Picture.Width);
            // Three zoom-ins give only four times the width, so zoom-in stops after two doublings;
            // three zoom-outs from there give back the base width, not less.
            for (int i = 0; i < 3; i++)
                p.Ui(() => zoomIn.PerformClick());
            Assert.Equal(nWidth * 4, p.Ui(() => Picture.Width));
            for (int i = 0; i < 3; i++)
                p.Ui(() => zoomOut.PerformClick());
            Assert.Equal(nWidth, p.Ui(() => Picture.Width));
        }

        [Fact]
        public void EditedFieldsAreSavedAndShown()
        {
            DataRow scanned = ScanPassport();
            string szImagePath = scanned["ImagePath"].ToString();
            int nRow = CurrentRow();
            Setting.CITEM family = p.Form.m_ListID[p.Form.m_nType].UIControl.panelRight.listItemCtrl.Find(c => c.DBName == "FamilyName");
            Setting.CITEM expiry = p.Form.m_ListID[p.Form.m_nType].UIControl.panelRight.listItemCtrl.Find(c => c.DBName == "ExpiryDate");
            p.Ui(() =>
            {
                family.Textbox.Text = "SMITH";
                // DTPicker[0] is the date control the expiry field is saved from.
                expiry.DTPicker[0].Value = new DateTime(2036, 2, 3);
                p.Form.m_ListID[p.Form.m_nType].UIControl.panelRight.BtnSave.PerformClick();
            });
            // The row is found by its ImagePath, which the edit leaves as it was.
            DataRow saved = p.Form.m_DBConnecter.DBDataAll("PASSPORT").Select("ImagePath = '" + szImagePath + "'").Single();
            Assert.Equal("SMITH", saved["FamilyName"].ToString());
            // Only the date part is compared, whatever time of day is stored.
            Assert.Equal(new DateTime(2036, 2, 3), Convert.ToDateTime(saved["ExpiryDate"]).Date);
            Assert.Equal("SMITH", p.Ui(() => Grid.Rows[nRow].Cells["FamilyName"].Value.ToString()));
            Assert.Equal("SMITH", p.FieldText("FamilyName"));

            // Mono's grid does not select a whole row through one of its cells, so the row the
            // save selects again is clicked once more before Ctrl+S.
            SelectRows(nRow);
            p.Ui(() => family.Textbox.Text = "JONES");
            // Ctrl+S saves the panel as the Save button does; the row keeps its index and its
            // image path.
            Key(Keys.Control | Keys.S);
            Assert.Equal("JONES", p.Ui(() => Grid.Rows[nRow].Cells["FamilyName"].Value.ToString()));
            Assert.Equal(szImagePath, p.Ui(() => Grid.Rows[nRow].Cells["ImagePath"].Value.ToString()));
        }

        [Fact]
        public void DeletingSelectedRowsRemovesThemAndTheirImages()
        {
            ScanPassport();
            ScanPassport();
            DataRow last = ScanPassport();
            Assert.All(Files(last), f => Assert.True(File.Exists(f)));
            int nBefore = p.RowCount("PASSPORT");

            // With only the current row, Ctrl+Delete deletes at once. The image files go on
            // DeleteFilesWorker, so the test waits for both the count to drop and the worker to
            // finish.
            Key(Keys.Control | Keys.Delete);
            ProgramFixture.WaitFor(() => p.RowCount("PASSPORT") == nBefore - 1 && !p.Form.DeleteFilesWorker.IsBusy ? "" : null);
            Assert.All(Files(last), f => Assert.False(File.Exists(f)));

            // Two rows or more are deleted only after a Yes.
            Key(Keys.Control | Keys.Up);
            SelectRows(0, 1);
            p.Click("BTN_DELETE_Click");
            // Answering No leaves the count where the single delete left it.
            PressButton(p.WaitForDialog(f => Shows(f, FormMain.m_ResLang.GetString("MSG_DELETE_2"))), "No");
            ProgramFixture.WaitFor(() => !p.Form.DeleteFilesWorker.IsBusy ? "" : null);
            Assert.Equal(nBefore - 1, p.RowCount("PASSPORT"));
        }

        [Fact]
        public void DeletingTheLastRowsOfAPageSelectsTheRowLeftLast()
        {
            ScanUntilLastPageHolds(3);
            Key(Keys.Control | Keys.Down);
            int nBefore = p.RowCount("PASSPORT");
            int nRows = p.Ui(() => Grid.Rows.Count);
            // A snapshot taken before the delete; its last rows in table order are taken as the
            // last rows of the last page.
            DataTable all = p.Form.m_DBConnecter.DBDataAll("PASSPORT");
            SelectRows(nRows - 2, nRows - 1);

            p.Click("BTN_DELETE_Click");
            PressButton(p.WaitForDialog(f => Shows(f, FormMain.m_ResLang.GetString("MSG_DELETE_2"))), "Yes");
            // Rows and files go first; PANEL_PROCESSING then stays visible until the grid is
            // refilled, so both are awaited.
            ProgramFixture.WaitFor(() => !p.Form.DeleteFilesWorker.IsBusy && p.RowCount("PASSPORT") == nBefore - 2 ? "" : null);
            ProgramFixture.WaitFor(() => p.Ui(() => !p.Form.PANEL_PROCESSING.Visible) ? "" : null);

            Assert.All(Files(all.Rows[nBefore - 1]).Concat(Files(all.Rows[nBefore - 2])), f => Assert.False(File.Exists(f)));
            Assert.Equal(nRows - 2, p.Ui(() => Grid.Rows.Count));
            // Worked case: with 5 rows on the page, deleting rows 3 and 4 leaves 3 rows with row 2
            // current, showing the record third from the end.
            Assert.Equal(nRows - 3, CurrentRow());
            Assert.Equal(all.Rows[nBefore - 3]["DocumentNo"].ToString(), p.FieldText("DocumentNo"));
        }

        [Fact]
        public void DeleteAllAsksForTheWordAndEmptiesTheType()
        {
            DataRow scanned = ScanPassport();
            ClickLater("BTN_DELETEALL_Click");
            FormMsgBox2 box = (FormMsgBox2)p.WaitForDialog(f => f is FormMsgBox2);
            p.Ui(() => box.textBox1.Text = "Delete");
            PressButton(box, FormMain.m_ResLang.GetString("FILTER_BTN_OK"));
            // "Delete" with a capital is refused: the box stays open and no rows go. Only "delete"
            // is accepted.
            Assert.True(p.Ui(() => box.Visible));
            Assert.True(p.RowCount("PASSPORT") > 0);

            p.Ui(() => box.textBox1.Text = "delete");
            PressButton(box, FormMain.m_ResLang.GetString("FILTER_BTN_OK"));
            ProgramFixture.WaitFor(() => p.RowCount("PASSPORT") == 0 && !p.Form.DeleteAllFilesWorker.IsBusy ? "" : null);
            ProgramFixture.WaitFor(() => p.Ui(() => !p.Form.PANEL_PROCESSING.Visible) ? "" : null);

            Assert.All(Files(scanned), f => Assert.False(File.Exists(f)));
            Assert.Equal(0, p.Ui(() => Grid.Rows.Count));
            // With the type empty, the grid, the picture and the fields are cleared, the page box
            // reads 0 and PANEL_UP is enabled.
            Assert.Null(p.Ui(() => Picture.Image));
            Assert.Equal("", p.FieldText("DocumentNo"));
            Assert.Equal("0", p.Ui(() => Page.TxtDataNow.Text));
            Assert.True(p.Ui(() => p.Field<Control>("PANEL_UP").Enabled));
        }

        [Fact]
        public void CopyAddsARowWithNumberedImageNames()
        {
            DataRow scanned = ScanPassport();
            // For an image "x.jpg", copies are named "x-copy-001.jpg" with face image
            // "x-copy-001_PHOTO.jpg", and the next copy is "x-copy-002.jpg".
            string szStem = scanned["ImagePath"].ToString().Replace(".jpg", "");
            p.Click("BTN_COPY_Click");
            Assert.Equal(szStem + "-copy-001.jpg", CurrentCell("ImagePath"));
            Assert.Equal(szStem + "-copy-001_PHOTO.jpg", CurrentCell("FaceImage"));
            Assert.Equal(scanned["DocumentNo"].ToString(), CurrentCell("DocumentNo"));
            // No file is copied: the copy shows its original's image and face photo.
            Assert.NotNull(p.Ui(() => Picture.Image));
            // 120 is the width of the face photo PutSheet makes, so the copy shows the original's
            // photo.
            Assert.Equal(120, p.Ui(() => p.Form.m_ListID[p.Form.m_nType].UIControl.panelRight.Picbox.Image.Width));

            p.Click("BTN_COPY_Click");
            Assert.Equal(szStem + "-copy-002.jpg", CurrentCell("ImagePath"));
        }

        [Fact]
        public void CopyRefusesTwoRowsAndALostOriginal()
        {
            ScanPassport();
            DataRow scanned = ScanPassport();
            int nBefore = p.RowCount("PASSPORT");
            int nRows = p.Ui(() => Grid.Rows.Count);
            SelectRows(nRows - 2, nRows - 1);
            // With two rows selected, the copy is refused with MSG_ER_COPY_ONE.
            ClickLater("BTN_COPY_Click");
            Form box = p.WaitForDialog(f => Shows(f, FormMain.m_ResLang.GetString("MSG_ER_COPY_ONE")));
            PressButton(box, "OK");

            SelectRows(nRows - 1);
            // With its image file gone, the original cannot be copied, and MSG_ER_ORI_IMAGE_LOST
            // appears; the count stays as it was.
            File.Delete(scanned["ImagePath"].ToString());
            ClickLater("BTN_COPY_Click");
            box = p.WaitForDialog(f => Shows(f, FormMain.m_ResLang.GetString("MSG_ER_ORI_IMAGE_LOST")));
            PressButton(box, "OK");
            Assert.Equal(nBefore, p.RowCount("PASSPORT"));
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            ClickLater("BTN_ABOUT_Click");
            FormMsgBox box = (FormMsgBox)p.WaitForDialog(f => f is FormMsgBox);
            // The box must show "Version. " followed by the program assembly's FileVersion.
            string version = FileVersionInfo.GetVersionInfo(typeof(FormMain).Assembly.Location).FileVersion;
            Assert.Contains(p.Ui(() => AllControls(box).Select(c => c.Text).ToArray()), t => t == "Version. " + version);
            PressButton(box, FormMain.m_ResLang.GetString("FILTER_BTN_OK"));
            ProgramFixture.WaitFor(() => p.Ui(() => !box.Visible) ? "" : null);
        }

        [Fact]
        public void CopyCountsOnlyTheCopiesOfItsOwnImage()
        {
            DataRow scanned = ScanPassport();
            string szStem = scanned["ImagePath"].ToString().Replace(".jpg", "");
            // An imported record whose image is numbered on from the same name ("..._0", "..._02").
            File.Copy(scanned["ImagePath"].ToString(), szStem + "2.jpg");
            // A row holding only ImagePath and DocumentNo, added straight to the database.
            p.Form.m_DBConnecter.AddDBData("PASSPORT", new System.Collections.ArrayList { "ImagePath", "DocumentNo" },
                new System.Collections.ArrayList { szStem + "2.jpg", "IMPORTED2" }, new System.Collections.ArrayList { 0, 0 });

            p.Click("BTN_COPY_Click");
            // The name "<stem>2.jpg" is not counted as a copy, so the first copy is still numbered
            // 001.
            Assert.Equal(szStem + "-copy-001.jpg", CurrentCell("ImagePath"));
            Assert.Equal(scanned["DocumentNo"].ToString(), CurrentCell("DocumentNo"));
        }
    }
}
