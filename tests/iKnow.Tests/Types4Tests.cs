/*
 * Scans one sheet per document type through the shared program and checks the stored row. Most
 * tests use ScanFront, which opens the type's tab and passes the JSON as the sheet's front
 * recognition. The two-sided cases pass a back JSON too, and one row then holds both image paths
 * joined by ';'. UnderApms switches the solution to APMS and gives UNID a local path. Under it, a
 * UNID front's path waits in m_szCombineData until a back arrives, and the back is joined into the
 * same row with ',' between the paths. ScanFailsLeavingNoImages puts in a sheet whose JSON is cut
 * short and expects an "Exception!" box, no new row, and as many files as before.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace iKnow.Tests
{
    /// <summary>
    /// The document types of AddMethods.ChinaUsVietnamColombia.cs and AddMethods.PeruJapanHongKongUN.cs, each scanned through the virtual
    /// scanner as a user would: put the sheet in with the type's tab open, see one stored row.
    /// </summary>
    [Collection("program")]
    public class Types4Tests
    {
        private readonly ProgramFixture p;

        public Types4Tests(ProgramFixture fixture)
        {
            p = fixture;
        }

        private DataRow ScanFront(string type, string viz, bool photo = false)
        {
            p.SelectType(type);
            // The photo flag makes the sheet also carry a face photo for the program to store.
            return p.Scan(type, () => p.PutSheet(null, viz, photo: photo));
        }

        [Fact]
        public void ChineseVatInvoiceStoresItsNumbersAndIssueDate()
        {
            DataRow row = ScanFront("CN_VAT_INVOICE", "{\"Type\":\"CN_VAT_INVOICE\",\"No\":\"01234567\",\"Code\":\"011002000111\",\"IssueDate\":\"2024年05月03日\",\"Amount\":\"100.00\",\"Tax\":\"13.00\"}");

            Assert.Equal("01234567", row["No"]);
            Assert.Equal("011002000111", row["Code"]);
            // 2024年05月03日 is read as 3 May 2024.
            Assert.Equal(new DateTime(2024, 5, 3), row["IssueDate"]);
            Assert.Equal("13.00", row["Tax"]);
        }

        [Fact]
        public void NewYorkLicenceFrontTurnsItsSlashedDatesIntoDates()
        {
            // New York dates are month first and may drop leading zeros. "1/31/1980" and
            // "01/31/2030" both parse.
            DataRow row = ScanFront("US_NY_DL", "{\"Type\":\"US_NYDL0_F\",\"id\":\"123456789\",\"first\":\"JOHN\",\"last\":\"DOE\",\"Address\":\"1 MAIN ST\",\"dob\":\"1/31/1980\",\"expires\":\"01/31/2030\"}");

            Assert.Equal("123456789", row["IDNumber"]);
            Assert.Equal("DOE", row["FamilyName"]);
            Assert.Equal("JOHN", row["FirstName"]);
            Assert.Equal(new DateTime(1980, 1, 31), row["DateOfBirth"]);
            Assert.Equal(new DateTime(2030, 1, 31), row["ExpirationDate"]);
        }

        [Fact]
        public void NewYorkLicenceBackIsReadFromItsBarcode()
        {
            // The back's IssueDate 02152021 is read as month, day, year, giving 15 February 2021.
            DataRow row = ScanFront("US_NY_DL", "{\"Type\":\"US_NYDL0_B\",\"PDF417\":{\"Raw\":\"@ANSI 636001\",\"Data\":{\"IDNumber\":\"987654321\",\"FamilyName\":\"ROE\",\"GivenNames\":\"JANE\",\"IssueDate\":\"02152021\",\"Sex\":\"F\"}}}");

            Assert.Equal("@ANSI 636001", row["Raw"]);
            Assert.Equal("987654321", row["IDNumber"]);
            Assert.Equal("JANE", row["FirstName"]);
            Assert.Equal(new DateTime(2021, 2, 15), row["IssueDate"]);
        }

        [Fact]
        public void VietnameseIdStoresBirthdayAndExpiryDates()
        {
            DataRow row = ScanFront("VNID", "{\"Type\":\"VN_ID1_F\",\"ID\":\"001090000001\",\"Name\":\"NGUYEN VAN A\",\"Birthday\":\"01/02/1990\",\"Sex\":\"Nam\",\"Nationality\":\"Việt Nam\",\"Address\":\"HA NOI\",\"ExpiredDate\":\"01/02/2030\"}");

            Assert.Equal("001090000001", row["ID"]);
            Assert.Equal("Việt Nam", row["Nationality"]);
            // Vietnamese dates are day first: "01/02/1990" is 1 February 1990.
            Assert.Equal(new DateTime(1990, 2, 1), row["Birthday"]);
            Assert.Equal(new DateTime(2030, 2, 1), row["ExpiredDate"]);
        }

        [Fact]
        public void ChineseInsuranceCardKeepsTheFacePhoto()
        {
            DataRow row = ScanFront("CN_INSURE", "{\"Type\":\"CN_INSURE0_F\",\"Data\":{\"Name\":\"张三\",\"ID\":\"110101199001020011\",\"BOD\":\"1990年01月02日\",\"CardNo\":\"A12345678\"}}", photo: true);

            Assert.Equal("张三", row["Name"]);
            Assert.Equal(new DateTime(1990, 1, 2), row["BOD"]);
            // The face photo's file name ends in _PHOTO.jpg, and the file must exist.
            Assert.EndsWith("_PHOTO.jpg", (string)row["FaceImage"]);
            Assert.True(File.Exists((string)row["FaceImage"]));
        }

        [Fact]
        public void ColombianIdJoinsBothSidesInOneRow()
        {
            p.SelectType("COID");
            int before = p.RowCount("COID");
            DataRow row = p.Scan("COID", () => p.PutSheet(null, "{\"Type\":\"COID_0\",\"Data\":{\"NUIP\":\"1020304050\",\"Surname\":\"PEREZ GOMEZ\",\"Name\":\"JUAN CARLOS\"}}",
                null, "{\"Type\":\"COID_1\",\"Data\":{\"DOB\":\"01-ENE-1990\",\"PlaceOfBirth\":\"BOGOTA D.C.\",\"Sex\":\"M\",\"Height\":\"1.75\"}}"));

            Assert.Equal(before + 1, p.RowCount("COID"));
            Assert.Equal("1020304050", row["NUIP"]);
            Assert.Equal("BOGOTA D.C.", row["PlaceOfBirth"]);
            string[] images = ((string)row["ImagePath"]).Split(';');
            Assert.Equal(2, images.Length);
            // Each side's image file is suffixed with its side: _0 for the first and _1 for the
            // second.
            Assert.EndsWith("_0.jpg", images[0]);
            Assert.EndsWith("_1.jpg", images[1]);
        }

        [Fact]
        public void PeruvianIdBothSidesAreStoredOnceFrontFirst()
        {
            p.SelectType("PEID");
            int before = p.RowCount("PEID");
            string front = "{\"Type\":\"PEID_0\",\"Data\":{\"DNI\":\"12345678\",\"Surname\":\"QUISPE MAMANI\",\"Name\":\"ROSA\"}}";
            string back = "{\"Type\":\"PEID_1\",\"Data\":{\"Address\":\"AV. LIMA 123\",\"Ubigeo\":\"150101\"}}";

            DataRow row = p.Scan("PEID", () => p.PutSheet(null, front, null, back));
            Assert.Equal(before + 1, p.RowCount("PEID"));
            Assert.Equal("12345678", row["DNI"]);
            Assert.Equal("AV. LIMA 123", row["Address"]);
            Assert.EndsWith("_0.jpg", ((string)row["ImagePath"]).Split(';')[0]);

            // The card put in back side up: the sides are swapped so the front still comes first.
            row = p.Scan("PEID", () => p.PutSheet(null, back, null, front));
            Assert.Equal(before + 2, p.RowCount("PEID"));
            Assert.Equal("12345678", row["DNI"]);
            Assert.EndsWith("_1.jpg", ((string)row["ImagePath"]).Split(';')[0]);
        }

        [Fact]
        public void JapaneseLicenceKeepsTheFacePhotoAndItsEraDatesAsText()
        {
            DataRow row = ScanFront("JP_DL", "{\"Type\":\"JP_DL0_F\",\"Data\":{\"Name\":\"山田 太郎\",\"Birthday\":\"昭和55年1月2日生\",\"Address\":\"東京都千代田区1-1\",\"LicenseNo\":\"123456789012\",\"ExpiryDate\":\"令和9年02月02日\"}}", photo: true);

            Assert.Equal("山田 太郎", row["Name"]);
            // Era dates such as 昭和55年 are kept as the text that was read. They are not turned into
            // dates.
            Assert.Equal("昭和55年1月2日生", row["Birthday"]);
            Assert.Equal("123456789012", row["LicenseNo"]);
            Assert.True(File.Exists((string)row["FaceImage"]));
        }

        [Fact]
        public void HongKongIdStoresItsBirthDate()
        {
            DataRow row = ScanFront("HKID", "{\"Type\":\"HKID\",\"Name\":\"CHAN, Tai Man\",\"ChineseName\":\"陳大文\",\"HKID\":\"A123456(7)\",\"BirthDate\":\"01-02-1990\",\"Sex\":\"M\"}");

            Assert.Equal("A123456(7)", row["HKID"]);
            Assert.Equal("陳大文", row["ChineseName"]);
            // Hong Kong dates are day first: 01-02-1990 is 1 February 1990.
            Assert.Equal(new DateTime(1990, 2, 1), row["BirthDate"]);
        }

        [Fact]
        public void UnIdBackAloneIsARowWithItsNumber()
        {
            string json = "{\"Type\":\"UNID0_B\",\"Data\":{\"UNID\":\"UN1234567\",\"Name\":\"JOHN DOE\",\"Nationality\":\"KEN\",\"ExpiryDate\":\"05 MAR 2030\"}}";
            DataRow row = ScanFront("UNID", json);

            // Outside APMS a back alone makes a full row. It has Type UNID, the raw JSON, and the
            // number copied into DocumentNo as well as UNID.
            Assert.Equal("UNID", row["Type"]);
            Assert.Equal(json, row["JSON"]);
            Assert.Equal("UN1234567", row["DocumentNo"]);
            Assert.Equal("UN1234567", row["UNID"]);
            Assert.Equal(new DateTime(2030, 3, 5), row["ExpiryDate"]);
            // Nothing is left waiting to be joined once the row is stored.
            Assert.Equal("", p.Form.m_szCombineData);
        }

        /// <summary>
        /// Runs a test as the program runs with "Solution": "APMS" in SettingConfig.json, whose
        /// scans are exported to the type's local path.
        /// </summary>
        private void UnderApms(Action test)
        {
            // The solution is a static setting shared by the whole program, so its value is saved
            // and restored in finally.
            string solution = Setting.m_szSolution;
            Setting.IDControl unid = p.Form.m_ListID.Find(t => t.szType == "UNID");
            try
            {
                Setting.m_szSolution = "APMS";
                // Under APMS, scans of the type are exported to this path. The temp folder keeps
                // the exports out of the data folder.
                unid.arrLocalPath = Path.GetTempPath();
                test();
            }
            finally
            {
                // The join starts the export before the scan ends; the type's path stays set until then.
                ProgramFixture.WaitFor(() => p.Ui(() => p.Form.PANEL_PROCESSING.Visible || p.Form.ExportBackgroundWorker.IsBusy) ? null : "");
                Setting.m_szSolution = solution;
                // Clearing the path and any pending front restores UNID to its state outside APMS
                // for the following tests.
                unid.arrLocalPath = "";
                p.Form.m_szCombineData = "";
            }
        }

        [Fact]
        public void UnIdUnderApmsJoinsTheBackToTheFrontRow()
        {
            UnderApms(() =>
            {
                DataRow front = ScanFront("UNID", "{\"Type\":\"UNID0_F\",\"Data\":{\"Name\":\"JANE DOE\"}}");
                int rows = p.RowCount("UNID");
                string frontPath = (string)front["ImagePath"];
                // The front's row is stored, and its image path waits in m_szCombineData for the
                // back.
                Assert.Equal(frontPath, p.Form.m_szCombineData);

                p.PutSheet(null, "{\"Type\":\"UNID0_B\",\"Data\":{\"UNID\":\"UN7654321\",\"Name\":\"JANE DOE\"}}");
                string joined = ProgramFixture.WaitFor(() =>
                {
                    // DBDataLastOne reads a column of the type's last row from the database. The
                    // wait ends when that path starts with the front's path followed by a comma.
                    string path = p.Form.m_DBConnecter.DBDataLastOne("UNID", "ImagePath");
                    return path.StartsWith(frontPath + ",") ? path : null;
                });

                // The back is joined into the front's row, so the row count stays the same.
                Assert.Equal(rows, p.RowCount("UNID"));
                Assert.Equal("UN7654321", p.Form.m_DBConnecter.DBDataLastOne("UNID", "DocumentNo"));
                Assert.Equal("", p.Form.m_szCombineData);
                // The text after the front's path and its comma is the path of the merged image.
                string merged = joined.Substring(frontPath.Length + 1);
                // The Bitmap is built from a copy of the bytes in memory, so it does not hold the
                // file open.
                using (Bitmap image = new Bitmap(new MemoryStream(File.ReadAllBytes(merged))))
                {
                    // The merged image is expected to be 1200 by 380 pixels.
                    Assert.Equal(1200, image.Width);
                    Assert.Equal(380, image.Height);
                }
            });
        }

        [Fact]
        public void UnIdUnderApmsJoinsAnUnreadBackWithoutANumber()
        {
            UnderApms(() =>
            {
                DataRow front = ScanFront("UNID", "{\"Type\":\"UNID0_F\",\"Data\":{\"Name\":\"JANE ROE\"}}");
                string frontPath = (string)front["ImagePath"];

                // A blank back gives no number. It still has to be joined to the waiting front.
                p.PutSheet(null, null);
                ProgramFixture.WaitFor(() => p.Form.m_DBConnecter.DBDataLastOne("UNID", "ImagePath").StartsWith(frontPath + ",") ? "" : null);

                // The joined row keeps an empty DocumentNo, and the pending front is cleared.
                Assert.Equal("", p.Form.m_DBConnecter.DBDataLastOne("UNID", "DocumentNo"));
                Assert.Equal("", p.Form.m_szCombineData);
            });
        }

        /// <summary>
        /// Puts a sheet in with the type's tab open, waits for the program's "Exception!" notice to
        /// come and go, and then for the save folder to hold as many files as before.
        /// </summary>
        private void ScanFailsLeavingNoImages(string type, Action putSheet)
        {
            p.SelectType(type);
            int rows = p.RowCount(type);
            // The save folder's file count is taken before the sheet goes in. The folder has to
            // come back to this count once the scan's images are removed.
            int files = Directory.GetFiles(ProgramFixture.SaveDir).Length;
            putSheet();
            // The program's exception box is recognised by a control whose text is "Exception!".
            Form box = p.WaitForDialog(f => f.Controls.Cast<Control>().Any(c => c.Text == "Exception!"));
            // Waits until the box has closed and the processing panel has gone. Only then are the
            // files counted.
            ProgramFixture.WaitFor(() => p.Ui(() => box.Visible || p.Form.PANEL_PROCESSING.Visible) ? null : "");
            ProgramFixture.WaitFor(() => Directory.GetFiles(ProgramFixture.SaveDir).Length == files ? "" : null);
            Assert.Equal(rows, p.RowCount(type));
        }

        [Fact]
        public void NewYorkLicenceTwoSidedSheetThatFailsLeavesNoImages()
        {
            // The first argument holds JSON cut short after "id":, and the sheet has a back side.
            // Reading it ends the scan.
            ScanFailsLeavingNoImages("US_NY_DL", () => p.PutSheet("{\"Type\":\"US_NYDL0_F\",\"id\":", null, back: true));
        }

        [Fact]
        public void NewYorkLicenceBackWithoutABarcodeIsKeptAsAFailedRecognition()
        {
            DataRow row = p.KeepingFailedScans(() => ScanFront("US_NY_DL", "{\"Type\":\"US_NYDL0_B\",\"PDF417\":null}"));

            Assert.True(File.Exists((string)row["ImagePath"]));
            Assert.Equal(DBNull.Value, row["IDNumber"]);
        }

        [Fact]
        public void ColombianIdBackWithoutDataKeepsTheFront()
        {
            p.SelectType("COID");
            DataRow row = p.Scan("COID", () => p.PutSheet(null, "{\"Type\":\"COID_0\",\"Data\":{\"NUIP\":\"1020304051\",\"Surname\":\"PEREZ\",\"Name\":\"ANA\"}}",
                null, "{\"Type\":\"COID_1\"}"));

            // A back with no Data leaves the front's values in place, but both images are still
            // listed.
            Assert.Equal("1020304051", row["NUIP"]);
            Assert.Equal(2, ((string)row["ImagePath"]).Split(';').Length);
        }

        [Fact]
        public void ColombianIdWithAnUnreadableBackEndsTheScanLeavingNoImages()
        {
            // The back's JSON stops after "Data":, so the scan ends with no row and no images
            // kept.
            ScanFailsLeavingNoImages("COID", () => p.PutSheet(null, "{\"Type\":\"COID_0\",\"Data\":{\"NUIP\":\"1020304052\"}}", null, "{\"Type\":\"COID_1\",\"Data\":"));
        }

        [Fact]
        public void PeruvianIdWhoseFrontHasNoDataIsARecognitionFailure()
        {
            // With failed recognitions not kept, a front without Data leaves no row.
            p.Form.m_FormSetting.m_bSaveRecgFail = false;
            p.SelectType("PEID");
            int before = p.RowCount("PEID");
            int files = Directory.GetFiles(ProgramFixture.SaveDir).Length;

            p.PutSheet(null, "{\"Type\":\"PEID_0\"}", null, "{\"Type\":\"PEID_1\",\"Data\":{\"Address\":\"AV. LIMA 123\"}}");
            // The recognition error box is found by a control showing the localised
            // MSG_ERR_RECOGNIZE text. The test waits for that box to go.
            Form box = p.WaitForDialog(f => f.Controls.Cast<Control>().Any(c => c.Text == FormMain.m_ResLang.GetString("MSG_ERR_RECOGNIZE")));
            ProgramFixture.WaitFor(() => p.Ui(() => box.Visible) ? null : "");

            Assert.Equal(before, p.RowCount("PEID"));
            Assert.False(p.Ui(() => p.Form.PANEL_PROCESSING.Visible));
            // Any images saved during the scan have to be removed, bringing the folder back to its
            // earlier count.
            ProgramFixture.WaitFor(() => Directory.GetFiles(ProgramFixture.SaveDir).Length == files ? "" : null);
        }

        [Fact]
        public void UnIdWithAnEmptyDataIsKeptAsAFailedScan()
        {
            // An empty string as Data counts as a failed scan. With failed scans kept, the row has
            // the image but a null JSON.
            DataRow row = p.KeepingFailedScans(() => ScanFront("UNID", "{\"Type\":\"UNID0_F\",\"Data\":\"\"}"));

            Assert.True(File.Exists((string)row["ImagePath"]));
            Assert.Equal(DBNull.Value, row["JSON"]);
        }

        [Fact]
        public void UnIdUnderApmsJoinsABackWhoseNumberWasNotRead()
        {
            UnderApms(() =>
            {
                DataRow front = ScanFront("UNID", "{\"Type\":\"UNID0_F\",\"Data\":{\"Name\":\"JOHN ROE\"}}");
                string frontPath = (string)front["ImagePath"];

                p.PutSheet(null, "{\"Type\":\"UNID0_B\",\"Data\":{\"Name\":\"JOHN ROE\"}}");
                // A back without UNID still joins its image to the front's row, leaving DocumentNo
                // empty.
                ProgramFixture.WaitFor(() => p.Form.m_DBConnecter.DBDataLastOne("UNID", "ImagePath").StartsWith(frontPath + ",") ? "" : null);

                Assert.Equal("", p.Form.m_DBConnecter.DBDataLastOne("UNID", "DocumentNo"));
                Assert.Equal("", p.Form.m_szCombineData);
            });
        }
    }
}
