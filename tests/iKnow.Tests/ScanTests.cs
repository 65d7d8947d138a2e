/*
 * Each test picks a tab, feeds the program's virtual scanner one or more sheets whose recognition
 * results are given as JSON, and checks the stored row that p.Scan returns along with what the
 * tab's fields and previews show. The shared ProgramFixture carries the running form, so tests in
 * the "program" collection run one at a time against the same database and save folder. Dates,
 * amounts and codes are checked after the program has converted them, not as they are typed in the
 * JSON.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace iKnow.Tests
{
    /// <summary>
    /// Sheets put into the virtual scanner end as rows of their type, shown in its tab, for the
    /// types of AddMethods.cs and PASSPORT.
    /// </summary>
    [Collection("program")]
    public class ScanTests
    {
        /// <summary>
        /// Shared by every test of the collection, so rows and files left by one test are still
        /// there for the next.
        /// </summary>
        private readonly ProgramFixture p;

        public ScanTests(ProgramFixture fixture)
        {
            p = fixture;
        }

        private Image[] Previews()
        {
            // Reads the images of the picture boxes in the current tab's left image panel on the
            // UI thread; index 0 is the first preview.
            return p.Ui(() => p.Form.m_ListID[p.Form.m_nType].UIControl.panelLeft.panelImage.Picbxs.Select(b => b.Image).ToArray());
        }

        [Fact]
        public void PassportIsStoredAndShownWithItsPhoto()
        {
            // The TWNHID tab is selected, yet the passport is awaited in the PASSPORT table, so
            // the tab chosen before a scan does not decide where the row is stored.
            p.SelectType("TWNHID");
            // photo: true is what yields the FaceImage file checked below.
            DataRow row = p.Scan("PASSPORT", () => p.PutSheet(
                "{\"Type\":\"P\",\"FamilyName\":\"ERIKSSON\",\"GivenName\":\"ANNA MARIA\",\"DocumentNo\":\"L898902C3\",\"Nationality\":\"UTO\",\"Birthday\":\"740812\",\"Sex\":\"F\",\"ExpiryDate\":\"340415\",\"IssuingCountry\":\"UTO\"}",
                "{\"Type\":\"P\",\"FamilyNameNative\":\"ERIKSSONNA\",\"IssueDate\":\"240416\"}", photo: true));

            Assert.Equal("L898902C3", row["DocumentNo"]);
            // Six-digit dates read as year, month and day: 740812 becomes 12 Aug 1974 and 340415
            // becomes 15 Apr 2034, so the two two-digit years land in different centuries.
            Assert.Equal(new DateTime(1974, 8, 12), row["Birthday"]);
            Assert.Equal(new DateTime(2034, 4, 15), row["ExpiryDate"]);
            Assert.True(File.Exists(row["ImagePath"].ToString()));
            Assert.True(File.Exists(row["FaceImage"].ToString()));
            // The shown full name puts the given names before the family name.
            Assert.Equal("ANNA MARIA ERIKSSON", p.FieldText("FullName"));
            Assert.Equal("L898902C3", p.FieldText("DocumentNo"));
            Assert.NotNull(Previews()[0]);
        }

        [Fact]
        public void TaiwanHealthCardBirthdayIsReadFromItsMinguoYear()
        {
            p.SelectType("TWNHID");
            // The birthday is a Minguo date: year 70 plus 1911 gives 1981, so the row holds 2 Jan
            // 1981.
            DataRow row = p.Scan("TWNHID", () => p.PutSheet(null,
                "{\"Type\":\"TWHID\",\"ID\":\"A123456789\",\"Name\":\"WANG\",\"Birthday\":\"民國70年01月02日\",\"CardNo\":\"000012345678\"}"));

            Assert.Equal("A123456789", row["ID"]);
            Assert.Equal(new DateTime(1981, 1, 2), row["Birthday"]);
            // The card number keeps its leading zeros in the field.
            Assert.Equal("000012345678", p.FieldText("CardNo"));
        }

        [Fact]
        public void IndonesianCardWithoutExpiryShowsLifelong()
        {
            p.SelectType("IDID");
            // Birthday is day, month, year, so 17081985 gives 17 Aug 1985; an expiry of all zeros
            // is shown as the text SEUMUR HIDUP.
            DataRow row = p.Scan("IDID", () => p.PutSheet(null,
                "{\"Type\":\"IDID\",\"NIK\":\"3171234567890001\",\"Name\":\"BUDI\",\"Birthday\":\"17081985\",\"ExpiryDate\":\"00000000\"}"));

            Assert.Equal(new DateTime(1985, 8, 17), row["Birthday"]);
            Assert.Equal("SEUMUR HIDUP", p.FieldText("ExpiryDate"));
        }

        [Fact]
        public void ChineseCardKeepsOnlyThePhotoSideOfTwo()
        {
            p.SelectType("CNID");
            // One scan carries two sheets, the CNID-B one with name, birthday parts and ID, then
            // the CNID-F one; only one image is kept for the row.
            DataRow row = p.Scan("CNID", () => p.PutSheet(null,
                "{\"Type\":\"CNID-B\",\"Name\":\"ZHANG\",\"BirthdayYear\":\"1990\",\"BirthdayMonth\":\"1\",\"BirthdayDay\":\"2\",\"ID\":\"110101199001020011\"}",
                null, "{\"Type\":\"CNID-F\",\"Authority\":\"X\",\"IssueDate\":\"20150101\",\"ExpireDate\":\"20350101\"}"));

            // The parts 1990, 1 and 2 are combined into a single date.
            Assert.Equal(new DateTime(1990, 1, 2), row["Birthday"]);
            string kept = row["ImagePath"].ToString();
            Assert.True(File.Exists(kept));
            // The other side's image, named like the kept one with _1.jpg in place of _0.jpg, must
            // not be on disk.
            Assert.False(File.Exists(kept.Replace("_0.jpg", "_1.jpg")));
        }

        [Fact]
        public void ChineseCardFrontIsStoredOnItsOwnTab()
        {
            p.SelectType("CNIDF");
            // A CNID-F sheet scanned alone goes to its own CNIDF table, with 20350101 read as
            // year, month, day.
            DataRow row = p.Scan("CNIDF", () => p.PutSheet(null,
                "{\"Type\":\"CNID-F\",\"Authority\":\"BEIJING\",\"IssueDate\":\"20150101\",\"ExpireDate\":\"20350101\"}"));

            Assert.Equal("BEIJING", row["Authority"]);
            Assert.Equal(new DateTime(2035, 1, 1), row["ExpireDate"]);
        }

        [Fact]
        public void TwoSidedChequeIsMergedIntoOneImageWithItsBankNames()
        {
            // A Bank row with code 123 and branch 4567 matches the transit AB1234567, whose digits
            // split into those two codes; this is where BankName and BranchName come from.
            p.Form.m_DBConnecter.AddDBData("Bank", new ArrayList { "BankCode", "BranchCode", "BankName", "BranchName" },
                new ArrayList { "123", "4567", "TEST BANK", "MAIN BRANCH" }, new ArrayList { 0, 0, 0, 0 });
            p.SelectType("PASSPORT");
            // The PASSPORT tab is selected but the cheque is still stored in CHK; back: true gives
            // the sheet a back side as well.
            DataRow row = p.Scan("CHK", () => p.PutSheet(
                "{\"Type\":\"Ck\",\"Number\":\"0012345\",\"Transit\":\"AB1234567\",\"Account\":\"1234567890\",\"Amount\":\"1250\",\"MICR\":\"x\",\"NoteData\":\"n\"}",
                null, back: true));

            string image = row["ImagePath"].ToString();
            // The merged image takes the _00.jpg name, and the single-side _0.jpg and _1.jpg files
            // are gone.
            Assert.EndsWith("_00.jpg", image);
            Assert.True(File.Exists(image));
            Assert.False(File.Exists(image.Replace("_00.jpg", "_0.jpg")));
            Assert.False(File.Exists(image.Replace("_00.jpg", "_1.jpg")));
            // Backslashes become forward slashes before loading, and the using block releases the
            // file; a height of 2 * 380 means the two sides are stacked one above the other.
            using (Image merged = Image.FromFile(image.Replace('\\', '/')))
                Assert.Equal(2 * 380, merged.Height);
            Assert.Equal("1250", row["Amount"].ToString());
            Assert.Equal("TEST BANK", row["BankName"]);
            Assert.Equal("MAIN BRANCH", p.FieldText("BranchName"));
            // Transit is shown with dashes between the prefix, the bank code and the branch code.
            Assert.Equal("AB-123-4567", p.FieldText("Transit"));
        }

        [Fact]
        public void ReceiptIssueDateIsReadFromItsMinguoYearAndTaxFromHex()
        {
            p.SelectType("RECEIPT");
            // IssueDate 1130503 is Minguo year 113 plus 1911, giving 3 May 2024; the tax fields
            // are hexadecimal, 1F4 = 500 and 20D = 525, and are stored as decimal text.
            DataRow row = p.Scan("RECEIPT", () => p.PutSheet(null,
                "{\"Type\":\"ElectronicInvoice\",\"No\":\"AB12345678\",\"IssueDate\":\"1130503\",\"TaxExcluded\":\"1F4\",\"TaxIncluded\":\"20D\"}"));

            Assert.Equal(new DateTime(2024, 5, 3), row["IssueDate"]);
            Assert.Equal("500", row["TaxExcluded"]);
            Assert.Equal("525", row["TaxIncluded"]);
        }

        [Fact]
        public void FailedRecognitionIsDroppedOrKeptAsImageOnlyRowBySetting()
        {
            p.SelectType("TWNHID");
            int before = p.RowCount("TWNHID");
            int files = Directory.GetFiles(ProgramFixture.SaveDir).Length;
            // With saving of failed recognitions off, an unreadable sheet must leave neither a row
            // nor a file.
            p.Form.m_FormSetting.m_bSaveRecgFail = false;
            p.PutSheet(null, "no recognition here");
            // The error box is recognised by a control whose text is the MSG_ERR_RECOGNIZE
            // resource.
            Form box = p.WaitForDialog(f => f.Controls.Cast<Control>().Any(c => c.Text == FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE")));
            // The lambda yields null while the box is visible, so this waits until it has gone.
            ProgramFixture.WaitFor(() => p.Ui(() => box.Visible) ? null : "");
            Assert.Equal(before, p.RowCount("TWNHID"));
            // The save folder is polled until it holds as many files as before the scan.
            ProgramFixture.WaitFor(() => Directory.GetFiles(ProgramFixture.SaveDir).Length == files ? "" : null);

            // With KeepingFailedScans the same sheet gives a row with its image but no recognised
            // ID.
            DataRow row = p.KeepingFailedScans(() => p.Scan("TWNHID", () => p.PutSheet(null, "no recognition here")));
            Assert.True(File.Exists(row["ImagePath"].ToString()));
            Assert.Equal(DBNull.Value, row["ID"]);
        }

        [Fact]
        public void InsertPictureReadsAChosenImageThroughTheScanner()
        {
            p.SelectType("TWNHID");
            string dir = Path.Combine(Path.GetTempPath(), "iknow-insert");
            Directory.CreateDirectory(dir);
            string image = Path.Combine(dir, "card.jpg");
            ProgramFixture.SaveImage(image, Color.Wheat, 500, 320);
            // The ID checked below appears only in card.viz, so the result must come from this
            // file beside the image, sharing its base name.
            File.WriteAllText(Path.Combine(dir, "card.viz"), "{\"Type\":\"TWHID\",\"ID\":\"B222333444\",\"Name\":\"LIN\"}");

            DataRow row = p.Scan("TWNHID", () =>
            {
                // The click is not awaited because its handler opens a file dialog; ChooseFile
                // answers it, and the box then showing the image path is closed here.
                p.ClickAsync("BTN_INSERTPICTURE_Click");
                p.ChooseFile(image);
                Form shown = p.WaitForDialog(f => ProgramFixture.MessageBoxText(f) == image);
                p.Ui(() => shown.Close());
            });

            Assert.Equal("B222333444", row["ID"]);
            Assert.True(File.Exists(row["ImagePath"].ToString()));
        }

        [Fact]
        public void CancellingInsertPictureReadsNothing()
        {
            p.SelectType("TWNHID");
            // Started without waiting; the IAsyncResult tells when the handler has returned.
            IAsyncResult click = p.ClickAsync("BTN_INSERTPICTURE_Click");
            Form dialog = p.WaitForDialog(f => f.GetType().Name == "DialogForm" && f.CancelButton != null);
            p.Ui(() => ((Button)dialog.CancelButton).PerformClick());

            // The handler is given up to five seconds to return after the cancel.
            bool returned = click.AsyncWaitHandle.WaitOne(5000);
            if (!returned)
            {
                // If it has not returned, a message box is expected to be open; its text is read
                // and the box closed so the UI thread is free, and the test fails showing that
                // text.
                Form box = p.WaitForDialog(f => f.GetType().Name == "MessageBoxForm");
                string text = ProgramFixture.MessageBoxText(box);
                p.Ui(() => box.Close());
                Assert.True(returned, "a box after the cancel: " + text);
            }
            // No image is being read once the cancel is done.
            Assert.False(p.Form.m_bReadImg);
        }

        [Fact]
        public void ChequeAmountWithCentsIsStoredAsAWholeNumber()
        {
            p.SelectType("PASSPORT");
            // Amount 1250.75 is cut to its whole part, 1250, not rounded to 1251, both in Amount
            // and in OriginalCurrency.
            DataRow row = p.Scan("CHK", () => p.PutSheet(
                "{\"Type\":\"Ck\",\"Number\":\"0054321\",\"Transit\":\"12345678\",\"Account\":\"9876543210\",\"Amount\":\"1250.75\",\"MICR\":\"x\",\"NoteData\":\"n\"}", null));

            Assert.Equal("0054321", row["Number"]);
            Assert.Equal("1250", row["Amount"].ToString());
            Assert.Equal("1250", row["OriginalCurrency"].ToString());
        }

        [Fact]
        public void IndonesianCardKeepsANumberThatContains1912()
        {
            p.SelectType("IDID");
            // The NIK holding 1912 is stored whole, digit for digit, with the name beside it.
            DataRow row = p.Scan("IDID", () => p.PutSheet(null,
                "{\"Type\":\"IDID\",\"NIK\":\"3171234567891912\",\"Name\":\"SITI\",\"Birthday\":\"01021990\"}"));

            Assert.Equal("3171234567891912", row["NIK"]);
            Assert.Equal("SITI", row["Name"]);
        }
    }
}
