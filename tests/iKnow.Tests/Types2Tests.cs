/*
 * Scans VAT invoice, Taiwanese ID and health card, government document, Californian licence and
 * Indian passport sheets through the shared program, and checks the row each one leaves. xUnit
 * builds a new instance per test, so the constructor turns off save-failed, naming rule, expiry
 * alert, under-age alert and duplex merge on the shared settings form before every test. Tests
 * that need one of these set it themselves. Results are read through LastRow, which waits on the
 * UI thread until the grid's last row of the type matches and the processing panel is hidden, and
 * returns a detached copy of that row.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace iKnow.Tests
{
    /// <summary>
    /// The document types of AddMethods.TaiwanInvoiceEdu.cs and AddMethods.MexicoUsIndia.cs, scanned through the virtual scanner.
    /// </summary>
    [Collection("program")]
    public class Types2Tests
    {
        private readonly ProgramFixture p;

        public Types2Tests(ProgramFixture fixture)
        {
            p = fixture;
            p.Form.m_FormSetting.m_bSaveRecgFail = false;
            p.Form.m_FormSetting.m_bNamingRule_1 = false;
            p.Form.m_FormSetting.m_bExpiredAlert = false;
            p.Form.m_FormSetting.m_nYearUnderAlert = 0;
            p.Form.m_FormSetting.m_bDuplexMerge = false;
        }

        private static string Unique()
        {
            // Eight upper-case hex digits from a new GUID, such as 3F2A9C1B. A row can then be
            // told apart from rows earlier runs left in the same database.
            return Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
        }

        /// <summary>
        /// The grid's current (last) row of the shown type once it satisfies done and the scan has ended.
        /// </summary>
        private DataRow LastRow(string type, Func<DataRow, bool> done)
        {
            // The grid is read on the UI thread, and WaitFor repeats the check until a copied row
            // is returned.
            return ProgramFixture.WaitFor(() => p.Ui(() =>
            {
                var id = p.Form.m_ListID[p.Form.m_nType];
                DataGridViewRow row = id.UIControl.panelLeft.DataGV.CurrentRow;
                // Keeps waiting while another type's tab is shown, while there is no current row,
                // while the current row is not the last one, or while the processing panel is
                // still visible.
                if (id.szType != type || row == null || row.Index != id.UIControl.panelLeft.DataGV.Rows.Count - 1 || p.Form.PANEL_PROCESSING.Visible)
                    return null;
                DataRow data = ((DataRowView)row.DataBoundItem).Row;
                if (!done(data))
                    return null;
                // A copy, because the grid's table is filled anew on the next refresh.
                DataTable copy = data.Table.Clone();
                copy.ImportRow(data);
                return copy.Rows[0];
            }));
        }

        /// <summary>A message box of the program (MessageBox.Show) whose text contains text.</summary>
        private Form WaitForMessage(string text)
        {
            // Accepts any form that has a msgbox_text field, and matches by substring. This way a
            // message with a value appended, such as the under-age text followed by 18, is still
            // found.
            return p.WaitForDialog(f =>
            {
                FieldInfo field = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                return field != null && ((string)field.GetValue(f)).Contains(text);
            });
        }

        private static void CloseDialog(Form f)
        {
            // Close runs through Invoke on the form's own thread, which lets the program's pending
            // Show call return.
            f.Invoke(new Action(f.Close));
        }

        [Fact]
        public void VatInvoiceScanStoresNumberDateAndAmount()
        {
            string no = "AB" + Unique();
            p.SelectType("VATINVOICE");
            // The second argument of PutSheet carries the front's recognition JSON. The first
            // argument is left null.
            p.Scan("VATINVOICE", () => p.PutSheet(null, "{\"Type\":\"VAT-Invoice\",\"No\":\"" + no + "\",\"IssueDate\":\"20240503\",\"Amount\":\"1000\"}"));
            DataRow row = LastRow("VATINVOICE", r => r["No"].ToString() == no);

            // "20240503" is read as year, month and day, giving 3 May 2024.
            Assert.Equal(new DateTime(2024, 5, 3), row["IssueDate"]);
            Assert.Equal("1000", row["Amount"]);
            // FieldText reads the value shown in the right-hand panel's field of that name.
            Assert.Equal(no, p.FieldText("No"));
            Assert.True(File.Exists(row["ImagePath"].ToString()));
        }

        [Fact]
        public void VatInvoiceNamingRuleNamesTheImageByNumberAndNumbersRepeats()
        {
            string no = "NR" + Unique();
            p.SelectType("VATINVOICE");
            p.Form.m_FormSetting.m_bNamingRule_1 = true;
            string json = "{\"Type\":\"VAT-Invoice\",\"No\":\"" + no + "\",\"IssueDate\":\"20240503\"}";
            try
            {
                p.Scan("VATINVOICE", () => p.PutSheet(null, json));
                DataRow first = LastRow("VATINVOICE", r => r["No"].ToString() == no);
                p.Scan("VATINVOICE", () => p.PutSheet(null, json));
                // The condition also requires a different ImagePath, so the first scan's row is
                // not returned a second time.
                DataRow second = LastRow("VATINVOICE", r => r["No"].ToString() == no && r["ImagePath"].ToString() != first["ImagePath"].ToString());

                // The first image takes the invoice number as its name, and the repeat gets the
                // suffix -001 before .jpg.
                Assert.Equal(no + ".jpg", Path.GetFileName(first["ImagePath"].ToString().Replace('\\', '/')));
                Assert.Equal(no + "-001.jpg", Path.GetFileName(second["ImagePath"].ToString().Replace('\\', '/')));
                Assert.True(File.Exists(second["ImagePath"].ToString()));
            }
            finally
            {
                p.Form.m_FormSetting.m_bNamingRule_1 = false;
            }
        }

        [Fact]
        public void EduHealthIdScanStoresFieldsAndPhotoAndARepeatedIdOpensTheHistory()
        {
            string id = "H" + Unique();
            // The birthday is in the Minguo calendar: year 70 plus 1911 gives 1981, so the
            // expected date is 2 January 1981.
            string json = "{\"Type\":\"TWHID\",\"ID\":\"" + id + "\",\"Name\":\"王小明\",\"Birthday\":\"民國70年01月02日\"}";
            p.SelectType("TWNHID_EDU");
            p.Scan("TWNHID_EDU", () => p.PutSheet(null, json, photo: true));
            DataRow row = LastRow("TWNHID_EDU", r => r["ID"].ToString() == id);
            Assert.Equal("王小明", row["Name"]);
            Assert.Equal(new DateTime(1981, 1, 2), row["Birthday"]);
            Assert.True(File.Exists(row["FaceImage"].ToString()));

            int before = p.RowCount("TWNHID_EDU");
            // The same ID is put in again without Scan. This time the program opens FormHistory
            // for that ID instead of storing a new row.
            p.PutSheet(null, json);
            Form history = p.WaitForDialog(f => f is FormHistory);
            // The history dialog's first grid is bound to a DataTable. That table has to hold
            // exactly the one earlier row for the ID.
            DataTable shown = p.Ui(() => (DataTable)history.Controls.OfType<DataGridView>().First().DataSource);
            Assert.Equal(id, p.Form.m_szFormHistoryID);
            Assert.Equal(id, Assert.Single(shown.Rows.Cast<DataRow>())["ID"]);
            CloseDialog(history);
            // Waits for the processing panel to go away before counting, so the count is taken
            // after the scan has ended.
            ProgramFixture.WaitFor(() => p.Ui(() => p.Form.PANEL_PROCESSING.Visible ? null : ""));
            Assert.Equal(before, p.RowCount("TWNHID_EDU"));
        }

        [Fact]
        public void EduTaiwanIdTwoSidedSheetJoinsBothSidesIntoOneRow()
        {
            string id = "A" + Unique();
            p.SelectType("TWNID_EDU");
            int before = p.RowCount("TWNID_EDU");
            // The front carries the ID and the dates. The back carries the ID only in code128,
            // along with the address. The row appears once both sides have been merged.
            p.Scan("TWNID_EDU", () => p.PutSheet(null,
                "{\"Type\":\"TWID-F\",\"ID\":\"" + id + "\",\"code128\":\"\",\"Name\":\"王小明\",\"Birthday\":\"民國70年1月2日\",\"IssueDate\":\"民國105年3月4日\"}",
                null,
                "{\"Type\":\"TWID-B\",\"ID\":\"\",\"code128\":\"" + id + "\",\"Address\":\"臺北市中正區1號\"}"));
            DataRow row = LastRow("TWNID_EDU", r => r["Address"].ToString() != "" && r["ID"].ToString() == id);

            Assert.Equal(before + 1, p.RowCount("TWNID_EDU"));
            string[] images = row["ImagePath"].ToString().Split(';');
            Assert.Equal(2, images.Length);
            Assert.All(images, f => Assert.True(File.Exists(f)));
            Assert.Equal(new DateTime(1981, 1, 2), row["Birthday"]);
            // Minguo year 105 plus 1911 gives 2016.
            Assert.Equal(new DateTime(2016, 3, 4), row["IssueDate"]);
            // The code128 value read from the back side ends up in the joined row.
            Assert.Equal(id, row["code128"]);
        }

        [Fact]
        public void EduTaiwanIdUnreadableBackStillJoinsItsImageToTheReadFront()
        {
            string id = "C" + Unique();
            p.SelectType("TWNID_EDU");
            int before = p.RowCount("TWNID_EDU");
            // The back side's text cannot be read as JSON. Its image still has to be joined to the
            // front's row.
            p.Scan("TWNID_EDU", () => p.PutSheet(null, "{\"Type\":\"TWID-F\",\"ID\":\"" + id + "\",\"code128\":\"\",\"Name\":\"陳一\"}", null, "unreadable"));
            DataRow row = LastRow("TWNID_EDU", r => r["ID"].ToString() == id && r["ImagePath"].ToString().Contains(";"));

            Assert.Equal(before + 1, p.RowCount("TWNID_EDU"));
            Assert.Equal("陳一", row["Name"]);
            Assert.All(row["ImagePath"].ToString().Split(';'), f => Assert.True(File.Exists(f)));
        }

        [Fact]
        public void TaiwanIdFrontThenBackAsTwoSheetsJoinByTheIdOnTheBarcode()
        {
            string id = "B" + Unique();
            p.SelectType("TWNID");
            int before = p.RowCount("TWNID");
            p.Scan("TWNID", () => p.PutSheet(null, "{\"Type\":\"TWID-F\",\"ID\":\"" + id + "\",\"code128\":\"\",\"Name\":\"林美\"}"));
            DataRow front = LastRow("TWNID", r => r["ID"].ToString() == id);

            // The back is put in as a separate sheet, without Scan. It has to update the front's
            // row, found through the ID on the barcode, and not add a new row.
            p.PutSheet(null, "{\"Type\":\"TWID-B\",\"ID\":\"\",\"code128\":\"" + id + "\",\"Address\":\"高雄市1號\"}");
            DataRow row = LastRow("TWNID", r => r["ID"].ToString() == id && r["Address"].ToString() == "高雄市1號");

            Assert.Equal(before + 1, p.RowCount("TWNID"));
            // The joined ImagePath is the front's path, then ';', then the back's path.
            Assert.StartsWith(front["ImagePath"] + ";", row["ImagePath"].ToString());
            Assert.Equal("林美", row["Name"]);
        }

        [Fact]
        public void MexicanIdTwoSidedSheetIsOneRowWithTheListsJoined()
        {
            string ocr = Unique();
            p.SelectType("MXID");
            int before = p.RowCount("MXID");
            // Name and Address arrive as lists. The front and back JSON both have Type MXID and
            // have to be merged into one row.
            p.Scan("MXID", () => p.PutSheet(null,
                "{\"Type\":\"MXID\",\"Name\":[\"JUAN\",\"PEREZ\",\"LOPEZ\"],\"CURP\":[\"PELJ800101HDFRPN09\"],\"Address\":[\"C SOL 1\",\"COL CENTRO 06000\"],\"ESTADO\":[\"09\"],\"VIGENCIA\":[\"2020 2030\"]}",
                null,
                "{\"Type\":\"MXID\",\"OCRCardID\":[\"" + ocr + "\"]}"));
            DataRow row = LastRow("MXID", r => r["OCRCardID"].ToString() == ocr);

            Assert.Equal(before + 1, p.RowCount("MXID"));
            // The list items are joined with single spaces.
            Assert.Equal("JUAN PEREZ LOPEZ", row["Name"]);
            Assert.Equal("C SOL 1 COL CENTRO 06000", row["Address"]);
            // The VIGENCIA text is stored whole in VIGENCIA_HASTA.
            Assert.Equal("2020 2030", row["VIGENCIA_HASTA"]);
            string[] images = row["ImagePath"].ToString().Split(';');
            Assert.Equal(2, images.Length);
            Assert.Equal("PELJ800101HDFRPN09", p.FieldText("CURP"));
        }

        [Fact]
        public void GovDocScanReadsBothCalendarDates()
        {
            string agent = "王" + Unique();
            p.SelectType("GOVDOC_NY");
            // Both the 中華民國113 and the 113 forms are read as Minguo year 113, which is 2024.
            p.Scan("GOVDOC_NY", () => p.PutSheet(null, "{\"Type\":\"GovDoc\",\"PublishDate\":\"中華民國113年5月3日\",\"DescDate\":\"113年5月10日\",\"Agent\":\"" + agent + "\"}"));
            DataRow row = LastRow("GOVDOC_NY", r => r["Agent"].ToString() == agent);

            Assert.Equal(new DateTime(2024, 5, 3), row["PublishDate"]);
            Assert.Equal(new DateTime(2024, 5, 10), row["DescDate"]);
        }

        /// <summary>
        /// Builds the barcode JSON of a licence back. Birth and expiry dates are given as month,
        /// day, year, so 01311980 is 31 January 1980. The Raw text ends with the number, which one
        /// test checks.
        /// </summary>
        private static string DrivingLicence(string number, string birth, string expiry)
        {
            return "{\"Type\":\"USDL_B\",\"PDF417\":{\"Raw\":\"ANSI 636014080102DL00410278ZC03190008DLDAQ" + number + "\",\"Data\":{\"IDNumber\":\"" + number +
                   "\",\"FamilyName\":\"DOE\",\"GivenNames\":\"JOHN\",\"DateOfBirth\":\"" + birth + "\",\"ExpirationDate\":\"" + expiry +
                   "\",\"IssueDate\":\"01312020\",\"AddressStreet1\":\"1 MAIN ST\",\"AddressCity\":\"SACRAMENTO\",\"AddressJurisdictionCode\":\"CA\",\"Sex\":\"1\"}}}";
        }

        [Fact]
        public void CaliforniaLicenceTwoSidedSheetStoresTheBarcodeWithBothImages()
        {
            string number = "D" + Unique();
            p.SelectType("US_CA_DL");
            // The licence JSON is passed as the third argument, with the second and fourth left
            // null. The stored row still has to list two images.
            p.Scan("US_CA_DL", () => p.PutSheet(null, null, DrivingLicence(number, "01311980", "01312030"), null));
            DataRow row = LastRow("US_CA_DL", r => r["IDNumber"].ToString() == number);

            Assert.Equal("JOHN", row["FirstName"]);
            Assert.Equal(new DateTime(1980, 1, 31), row["DateOfBirth"]);
            Assert.Equal(new DateTime(2030, 1, 31), row["ExpirationDate"]);
            Assert.EndsWith(number, row["Raw"].ToString());
            string[] images = row["ImagePath"].ToString().Split(';');
            Assert.Equal(2, images.Length);
            Assert.All(images, f => Assert.True(File.Exists(f)));
        }

        [Fact]
        public void CaliforniaLicenceExpiredAndUnderAgeRaiseTheirAlertsAndTheRowIsStored()
        {
            string number = "E" + Unique();
            p.SelectType("US_CA_DL");
            p.Form.m_FormSetting.m_bExpiredAlert = true;
            p.Form.m_FormSetting.m_nYearUnderAlert = 18;
            int before = p.RowCount("US_CA_DL");
            // Born 2015 and expired 2020, the sheet triggers both alerts. It is put in without
            // Scan because the alerts are modal and have to be closed first.
            p.PutSheet(null, null, DrivingLicence(number, "01312015", "01312020"), null);

            // The expiry alert is closed before the under-age alert, whose text ends with the
            // configured 18.
            CloseDialog(WaitForMessage(FormMain.m_ResLang.GetString("MESSAGE_LB_EXPIRE")));
            CloseDialog(WaitForMessage(FormMain.m_ResLang.GetString("MESSAGE_LB_UNDER") + "18"));
            // Once both alerts are closed, the row is stored all the same.
            DataRow row = LastRow("US_CA_DL", r => r["IDNumber"].ToString() == number);
            Assert.Equal(before + 1, p.RowCount("US_CA_DL"));
            Assert.Equal(new DateTime(2020, 1, 31), row["ExpirationDate"]);
        }

        [Fact]
        public void CaliforniaLicenceMergeAsksToTurnTheCardAndJoinsTheFrontToTheBarcodeRow()
        {
            string number = "M" + Unique();
            p.SelectType("US_CA_DL");
            // With duplex merge on, a scanned barcode side leaves a prompt open asking for the
            // other side.
            p.Form.m_FormSetting.m_bDuplexMerge = true;
            p.Scan("US_CA_DL", () => p.PutSheet(null, DrivingLicence(number, "01311980", "01312030")));
            DataRow back = LastRow("US_CA_DL", r => r["IDNumber"].ToString() == number);
            Assert.True(p.Ui(() => p.Form.m_FormMsgBox3.Visible && p.Form.m_FormMsgBox3.isShow));

            int before = p.RowCount("US_CA_DL");
            // The blank sheet is taken as the front. It is joined to the barcode row instead of
            // becoming a new row.
            p.PutSheet(null, null);
            DataRow row = LastRow("US_CA_DL", r => r["IDNumber"].ToString() == number && r["ImagePath"].ToString().Contains(";"));

            Assert.Equal(before, p.RowCount("US_CA_DL"));
            // The joined path is the front's path, then ';', then the barcode side's path. After
            // the join, the prompt is hidden again.
            Assert.EndsWith(";" + back["ImagePath"], row["ImagePath"].ToString());
            Assert.False(p.Ui(() => p.Form.m_FormMsgBox3.Visible || p.Form.m_FormMsgBox3.isShow));
        }

        [Fact]
        public void IndianPassportBackScanStoresItsNames()
        {
            string file = "DL" + Unique();
            p.SelectType("IN_PASS");
            p.Scan("IN_PASS", () => p.PutSheet(null, "{\"Type\":\"IN_PASS0_B\",\"FatherName\":\"RAM KUMAR\",\"MotherName\":\"SITA DEVI\",\"SpouseName\":\"\",\"Address\":\"12 MG ROAD DELHI\",\"FileNo\":\"" + file + "\"}"));
            DataRow row = LastRow("IN_PASS", r => r["FileNo"].ToString() == file);

            Assert.Equal("RAM KUMAR", row["FatherName"]);
            Assert.Equal("12 MG ROAD DELHI", p.FieldText("Address"));
        }

        [Fact]
        public void CaliforniaLicenceWithoutABarcodeIsKeptAsAFailedRecognition()
        {
            p.SelectType("US_CA_DL");
            // KeepingFailedScans runs the scan with failed recognitions kept. A null PDF417 leaves
            // nothing to read, so the row has an image but no IDNumber.
            DataRow row = p.KeepingFailedScans(() => p.Scan("US_CA_DL", () => p.PutSheet(null, "{\"Type\":\"USDL_B\",\"PDF417\":null}")));

            Assert.True(File.Exists(row["ImagePath"].ToString()));
            Assert.Equal(DBNull.Value, row["IDNumber"]);
        }
    }
}
