/*
 * Runs the program's export and import paths end to end on the shared window. Each test scans a
 * sheet through the virtual scanner, calls a main-window handler by reflection, answers the file
 * or folder dialog that handler opens, and waits for the matching BackgroundWorker to go idle. The
 * exported CSV, XLSX or image files are then read back from disk, with XLSX read through NPOI, and
 * compared with the database and the type's column settings. The database is shared with other
 * tests, so counts are taken relative to the rows already there. Settings a test changes are put
 * back in finally blocks so later tests see the defaults.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace iKnow.Tests
{
    /// <summary>
    /// The "program" collection shares one ProgramFixture, so these tests act on the same window
    /// and database as RecordsTests and do not run in parallel with them.
    /// </summary>
    [Collection("program")]
    public class ExportImportTests
    {
        /// <summary>
        /// The passport front text; the import test expects its DocumentNo back, and its Birthday
        /// 740812 back as 1974-08-12.
        /// </summary>
        private const string PassportMrz = "{\"Type\":\"P\",\"FamilyName\":\"ERIKSSON\",\"GivenName\":\"ANNA\",\"DocumentNo\":\"L898902C3\",\"Nationality\":\"UTO\",\"Birthday\":\"740812\",\"Sex\":\"F\",\"ExpiryDate\":\"340415\",\"IssuingCountry\":\"UTO\"}";
        /// <summary>
        /// The cheque front text; the collection-list tests look for its Number, Account, Amount
        /// and NoteData in the exported row.
        /// </summary>
        private const string ChequeMrz = "{\"Type\":\"Ck\",\"Number\":\"0012345\",\"Transit\":\"AB1234567\",\"Account\":\"1234567890\",\"Amount\":\"1250\",\"MICR\":\"x\",\"NoteData\":\"n\"}";

        private readonly ProgramFixture p;
        private readonly string dir;

        public ExportImportTests(ProgramFixture fixture)
        {
            p = fixture;
            // A GUID-named folder for each test instance, so export files and Images- folders of
            // different tests never mix.
            dir = Path.Combine(Path.GetTempPath(), "iknow-export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
        }

        private DataRow ScanPassport()
        {
            // The tab is selected first because Scan waits for the current tab's grid to show the
            // new last row of the given type.
            p.SelectType("PASSPORT");
            return p.Scan("PASSPORT", () => p.PutSheet(PassportMrz, null));
        }

        /// <summary>Exports the passports without a dialog, under the type's local path; returns the file.</summary>
        private string ExportUnderLocalPath()
        {
            Setting.IDControl id = p.Form.m_ListID.Find(t => t.szType == "PASSPORT");
            // With a local path set, the export writes without asking, so the synchronous Click is
            // enough; the returned path assumes the file is named after the type.
            id.arrLocalPath = dir;
            try
            {
                p.Click("BTN_EXPORT_Click");
                WaitIdle("ExportBackgroundWorker");
            }
            finally
            {
                // Cleared even when the export throws, so later exports go through the Save dialog
                // again.
                id.arrLocalPath = "";
            }
            return Path.Combine(dir, "PASSPORT.csv");
        }

        /// <summary>
        /// Deletes a scanned passport and its image, then imports the file through the Open
        /// dialog; returns how many other rows the import takes as new (see LostImages).
        /// </summary>
        private int DeleteAndImport(string image, string csv)
        {
            // Counted before the delete, while the scanned passport's image still exists, so that
            // record is not among the lost ones.
            int lost = LostImages();
            p.Form.m_DBConnecter.DeleteDBData("PASSPORT", new ArrayList { image }, "ImagePath");
            File.Delete(image);
            // The import handler opens a modal Open dialog, so it is started without waiting; its
            // handle is signalled only after ChooseFile answers the dialog and the handler
            // returns.
            IAsyncResult click = p.ClickAsync("BTN_IMPORT_Click");
            p.ChooseFile(csv);
            click.AsyncWaitHandle.WaitOne();
            WaitIdle("ImportBackgroundWorker");
            return lost;
        }

        /// <summary>Passport rows none of whose images other tests left in the save folder: an import takes them as new.</summary>
        private int LostImages()
        {
            // Worked case: ImagePath "a.jpg;b.jpg" and FaceImage "f.jpg" split into three names;
            // the row counts only if none of them exists by file name in m_szSavePath. A row with
            // no image names at all also counts.
            return p.Form.m_DBConnecter.DBDataAll("PASSPORT").Rows.Cast<DataRow>().Count(r => !(r["ImagePath"] + ";" + r["FaceImage"])
                .Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Any(s => File.Exists(p.Form.m_szSavePath + "\\" + Path.GetFileName(s))));
        }

        /// <summary>
        /// Picks a folder in the open folder dialog and presses OK (the dialog's tree reaches only
        /// folders under its root, so the pick is set on the dialog, as a click in the tree does).
        /// </summary>
        private void ChooseFolder(string path)
        {
            // The folder dialog is told apart by the TreeView it holds.
            Form dlg = p.WaitForDialog(f => f.Controls.OfType<TreeView>().Any());
            p.Ui(() =>
            {
                TreeView tree = dlg.Controls.OfType<TreeView>().First();
                // The tree's private parentDialog field gives the FolderBrowserDialog itself;
                // setting its SelectedPath before the accept button is pressed makes that folder
                // the result.
                FolderBrowserDialog owner = (FolderBrowserDialog)tree.GetType().GetField("parentDialog", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tree);
                owner.SelectedPath = path;
                ((Button)dlg.AcceptButton).PerformClick();
            });
        }

        private void WaitIdle(string worker)
        {
            BackgroundWorker w = p.Field<BackgroundWorker>(worker);
            // IsBusy is read on the UI thread; "" stands for done because WaitFor polls every 100
            // ms until its probe returns a non-null reference, and throws after 30 s.
            ProgramFixture.WaitFor(() => p.Ui(() => w.IsBusy ? null : ""));
        }

        private static ISheet ReadSheet(string file)
        {
            // The stream is closed on return; the sheet comes from the workbook loaded in the
            // constructor.
            using (FileStream stream = File.OpenRead(file))
                return new XSSFWorkbook(stream).GetSheetAt(0);
        }

        /// <summary>Presses the collection-list button, saves it under this name and reads its sheet.</summary>
        private ISheet ExportCollectionList(string name)
        {
            string xlsx = Path.Combine(dir, name);
            // The handler opens a modal Save dialog, so it is started without waiting, answered
            // with the path, and then its worker is awaited.
            IAsyncResult click = p.ClickAsync("BTN_BANKLIST_Click");
            p.ChooseFile(xlsx);
            click.AsyncWaitHandle.WaitOne();
            WaitIdle("ExportBankListBackgroundWorker");
            return ReadSheet(xlsx);
        }

        [Fact]
        public void ExportUnderTheLocalPathIsReadBackByImport()
        {
            DataRow row = ScanPassport();
            string image = row["ImagePath"].ToString();
            string csv = ExportUnderLocalPath();
            string[] lines = File.ReadAllLines(csv);
            // The CSV is tab-separated, and its header names columns as type_column, starting with
            // PASSPORT_ImagePath.
            Assert.Equal("PASSPORT_ImagePath", lines[0].Split('\t')[0]);
            // The images go to an Images-<type> folder beside the CSV, here Images-PASSPORT.
            Assert.True(File.Exists(Path.Combine(dir, "Images-PASSPORT", Path.GetFileName(image))));

            // The scanned record goes; the import brings it back with its image, and leaves out
            // as a conflict every other row whose image is still in the save folder.
            int before = p.RowCount("PASSPORT");
            int lost = DeleteAndImport(image, csv);

            // Worked case: with before = 10 and lost = 2, the delete leaves 9, and the import adds
            // the passport and the 2 lost rows, giving 12.
            Assert.Equal(before + lost, p.RowCount("PASSPORT"));
            Assert.Equal(1 + lost, p.Form.nImportNum);
            // Every non-empty line but the header, the passport and the lost rows is a conflict;
            // 12 non-empty lines with lost = 2 give 12 - 2 - 2 = 8.
            Assert.Equal(lines.Count(l => l != "") - 2 - lost, p.Form.IndexConflict.Length);
            Assert.True(File.Exists(image));
            DataRow last = p.Form.m_DBConnecter.DBDataAll("PASSPORT").Rows.Cast<DataRow>().Last();
            Assert.Equal(image, last["ImagePath"].ToString());
            Assert.Equal("L898902C3", last["DocumentNo"].ToString());
            Assert.Equal(new DateTime(1974, 8, 12), (DateTime)last["Birthday"]);
            // The import also leaves the imported record shown in the right-hand panel.
            Assert.Equal("L898902C3", p.FieldText("DocumentNo"));
        }

        [Fact]
        public void XlsxExportHoldsTheCheckedColumnsOfEveryRecord()
        {
            DataRow row = ScanPassport();
            Setting.IDControl id = p.Form.m_ListID.Find(t => t.szType == "PASSPORT");
            int sex = Array.IndexOf(id.arrOrder, "Sex");
            id.arrCheck[sex] = false;
            // Sex is unchecked before this, so the expected header is arrOrder filtered by
            // arrCheck, in arrOrder's order.
            string[] expected = id.arrOrder.Where((c, i) => id.arrCheck[i]).ToArray();
            string xlsx = Path.Combine(dir, "passports.xlsx");
            try
            {
                // The handle is not awaited; the test waits for the file to appear and then for
                // the worker.
                p.ClickAsync("BTN_EXPORT_Click");
                p.ChooseFile(xlsx);
                ProgramFixture.WaitFor(() => File.Exists(xlsx) ? "" : null);
                WaitIdle("ExportBackgroundWorker");
            }
            finally
            {
                id.arrCheck[sex] = true;
            }

            ISheet sheet = ReadSheet(xlsx);
            Assert.Equal("PASSPORT", sheet.SheetName);
            string[] header = sheet.GetRow(0).Cells.Select(c => c.StringCellValue).ToArray();
            Assert.Equal(expected, header);
            // LastRowNum is zero-based and row 0 is the header, so it equals the record count: 5
            // records fill rows 0 to 5.
            Assert.Equal(p.RowCount("PASSPORT"), sheet.LastRowNum);
            IRow last = sheet.GetRow(sheet.LastRowNum);
            Assert.Equal("ERIKSSON", last.GetCell(Array.IndexOf(header, "FamilyName")).StringCellValue);
            // The image folder is named after the chosen file without its extension, here
            // Images-passports.
            Assert.True(File.Exists(Path.Combine(dir, "Images-passports", Path.GetFileName(row["ImagePath"].ToString()))));
        }

        [Fact]
        public void CollectionListWritesTheChequesToTheBankSheet()
        {
            p.SelectType("CHK");
            p.Scan("CHK", () => p.PutSheet(ChequeMrz, null));
            ISheet sheet = ExportCollectionList("collection.xlsx");
            int cheques = p.RowCount("CHK");
            Assert.Equal("Bank", sheet.SheetName);
            // Row 0 begins with fixed text and the current year minus 1911; for example, 2025
            // gives 114.
            Assert.StartsWith("託收日期：" + (DateTime.Now.Year - 1911) + "年", sheet.GetRow(0).GetCell(0).StringCellValue);
            // The n-th cheque sits at row 5 + n, so the last one is at row 5 + cheques, with its
            // sequence number in cell 0; the total row follows it.
            IRow last = sheet.GetRow(5 + cheques);
            Assert.Equal(cheques.ToString(), last.GetCell(0).StringCellValue);
            Assert.Equal("0012345", last.GetCell(1).StringCellValue);
            Assert.Equal("1234567890", last.GetCell(2).StringCellValue);
            Assert.Equal((DateTime.Now.Year - 1911).ToString(), last.GetCell(4).StringCellValue);
            Assert.Equal("1250", last.GetCell(7).StringCellValue);
            Assert.Equal("n", last.GetCell(8).StringCellValue);
            Assert.Equal("合計", sheet.GetRow(6 + cheques).GetCell(0).StringCellValue);
        }

        [Fact]
        public void MergedPictureStacksTheFrontAboveTheBack()
        {
            // A Taiwan ID's front and then its back, as two sheets, make one record of both images.
            string id = "M" + Guid.NewGuid().ToString("N").Substring(0, 9).ToUpper();
            p.SelectType("TWNID");
            p.Scan("TWNID", () => p.PutSheet(null, "{\"Type\":\"TWID-F\",\"ID\":\"" + id + "\",\"code128\":\"\",\"Name\":\"林美\"}"));
            // The back sheet repeats the front's ID in its code128. The back is light green and
            // the front keeps the default light blue, so the merged picture's halves can be told
            // apart by colour.
            p.PutSheet(null, "{\"Type\":\"TWID-B\",\"ID\":\"\",\"code128\":\"" + id + "\",\"Address\":\"高雄市1號\"}", frontColor: Color.LightGreen);
            // Waits until the record with this ID holds two ';'-separated image paths, the front
            // first.
            string[] images = ProgramFixture.WaitFor(() => p.Form.m_DBConnecter.DBDataAll("TWNID").Rows.Cast<DataRow>()
                .Where(r => r["ID"].ToString() == id).Select(r => r["ImagePath"].ToString().Split(';')).FirstOrDefault(a => a.Length == 2));

            ToolStripButton button = p.Field<ToolStripButton>("BTN_TWNIDIMGEXPORT");
            Assert.True(p.Ui(() => button.Visible));
            // BeginInvoke is used because the button opens a modal folder dialog that ChooseFolder
            // must answer.
            IAsyncResult click = p.Form.BeginInvoke(new MethodInvoker(button.PerformClick));
            ChooseFolder(dir);
            click.AsyncWaitHandle.WaitOne();
            WaitIdle("ExportTWNIDPICBackgroundWorker");

            // The stored path uses backslashes; replacing them lets Path.GetFileName find the name
            // where '/' separates folders.
            using (Bitmap image = new Bitmap(Path.Combine(dir, Path.GetFileName(images[0].Replace('\\', '/')))))
            {
                // 600 x 760 is two 600 x 380 sheets stacked.
                Assert.Equal(new Size(600, 760), image.Size);
                // Light blue has more blue than light green, so a bluer pixel near the top than
                // near the bottom puts the front above the back.
                Assert.True(image.GetPixel(300, 100).B > image.GetPixel(300, 600).B);
            }
            // One file for each record that has both images, named after its front.
            string[] fronts = p.Form.m_DBConnecter.DBDataAll("TWNID").Rows.Cast<DataRow>().Select(r => r["ImagePath"].ToString().Split(';'))
                .Where(a => a.Length == 2 && a.All(File.Exists)).Select(a => Path.GetFileName(a[0].Replace('\\', '/'))).ToArray();
            // Every record in the table with both image files present gets a file, whatever test
            // made it; dir belongs to this test alone, so it holds nothing else.
            Assert.Equal(fronts.OrderBy(f => f), Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f));
        }

        [Fact]
        public void LocalColumnNamesAreReadBackAndAFileOfAnotherTypeIsRefused()
        {
            DataRow row = ScanPassport();
            string image = row["ImagePath"].ToString();
            Setting.IDControl passport = p.Form.m_ListID.Find(t => t.szType == "PASSPORT");
            // With local column names on, the header uses each field's display name; it is
            // switched off again in the finally block.
            p.Form.m_FormSetting.m_bLocalColumnName = true;
            string csv;
            try
            {
                csv = ExportUnderLocalPath();
            }
            finally
            {
                p.Form.m_FormSetting.m_bLocalColumnName = false;
            }
            // The expected header is the Name of the right-panel field for each checked column, in
            // arrOrder's order.
            string[] names = passport.arrOrder.Where((c, i) => passport.arrCheck[i])
                .Select(c => passport.UIControl.panelRight.listItemCtrl.Find(item => item.DBName == c).Name).ToArray();
            Assert.Equal(names, File.ReadAllLines(csv)[0].Split('\t'));

            // Field names are read back as well as database names.
            int lost = DeleteAndImport(image, csv);
            Assert.Equal(1 + lost, p.Form.nImportNum);
            Assert.True(File.Exists(image));

            // The passport file does not fit the cheque tab: nothing is added.
            p.SelectType("CHK");
            int cheques = p.RowCount("CHK");
            p.ClickAsync("BTN_IMPORT_Click");
            p.ChooseFile(csv);
            // After the file is chosen on the cheque tab, a box titled "iKnow" appears; its text
            // is read from Mono's own field before the box is closed.
            Form box = p.WaitForDialog(f => f.Text == "iKnow");
            string text = ProgramFixture.MessageBoxText(box);
            p.Ui(() => box.Close());
            Assert.Equal(FormMain.m_ResLang.GetString("MSG_ER_FILE_FORMAT"), text);
            WaitIdle("ImportBackgroundWorker");
            // The cheque table keeps its count, so nothing from the passport file was added.
            Assert.Equal(cheques, p.RowCount("CHK"));
        }

        [Fact]
        public void CollectionListTotalIncludesAnAmountWithCents()
        {
            p.SelectType("CHK");
            DataRow row = p.Scan("CHK", () => p.PutSheet(ChequeMrz, null));
            // An imported cheque may carry cents.
            p.Form.m_DBConnecter.UpdateDBData("CHK", new ArrayList { "ImagePath", "OriginalCurrency" }, new ArrayList { row["ImagePath"].ToString(), "1500.5" }, new ArrayList { 0, 0 }, "ImagePath");
            decimal total = 0, amount;
            foreach (DataRow cheque in p.Form.m_DBConnecter.DBDataAll("CHK").Rows)
            {
                // The expected total sums every cheque in the table, including other tests'
                // cheques, and skips amounts that do not parse as a decimal.
                if (decimal.TryParse(cheque["OriginalCurrency"].ToString(), out amount))
                    total += amount;
            }
            ISheet sheet = ExportCollectionList("cents.xlsx");
            int cheques = p.RowCount("CHK");
            Assert.Equal("1500.5", sheet.GetRow(5 + cheques).GetCell(7).StringCellValue);
            // Worked case: with only this test's cheques, 1250 and 1500.5, the total row reads
            // "2750.5" in the amount column, cell 7.
            Assert.Equal(total.ToString(), sheet.GetRow(6 + cheques).GetCell(7).StringCellValue);
        }
    }
}
