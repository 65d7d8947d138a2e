/*
 * Drives the running program through a shared fixture. Each test picks a document type and feeds
 * recognition JSON to the virtual scanner. It waits for the grid's current row to change, then
 * checks the stored columns, the shown field text or the dialog that follows. ScanViz is the
 * common path; it compares the current row's ImagePath before and after the scan, so a row left
 * from an earlier scan is not returned. Certificate and Vaccination build the UVCI payload from
 * string pieces, and PassBoxText reads and closes the box a UVCI scan opens.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace iKnow.Tests
{
    /// <summary>
    /// The document types of AddMethods.EastAfrica.cs and AddMethods.GermanyAustraliaUvci.cs, scanned through the virtual
    /// scanner: the recognition text goes in as the front's VIZ, as the scanner hands it on.
    /// </summary>
    [Collection("program")]
    public class Types6Tests : IDisposable
    {
        /// <summary>
        /// Shared by the KEDL test and the merge test. The dates are day first, so BOD 01.02.1990
        /// is expected back as 1 February 1990, and the whole string is expected unchanged in the
        /// JSON column.
        /// </summary>
        private const string Kedl = "{\"Type\":\"KEDL0_F\",\"Data\":{\"LicenseNo\":\"ABC123456\",\"Surname\":\"OTIENO\",\"OtherNames\":\"JOHN OMONDI\",\"BOD\":\"01.02.1990\",\"DOI\":\"01.02.2020\",\"DOE\":\"01.02.2030\"}}";

        /// <summary>
        /// One fixture serves the whole "program" collection, so every test here works on the same
        /// form; any setting a test changes has to be put back before it ends.
        /// </summary>
        private readonly ProgramFixture p;

        public Types6Tests(ProgramFixture fixture)
        {
            p = fixture;
        }

        // These types remember the last stored image as a pending front side; a later failed
        // scan of another test would be merged into it. KEDL, RWID, SSDL and UGDL also start the
        // export after a scan, which asks for a file when the type has no local path: the
        // question is cancelled as a user would.
        public void Dispose()
        {
            p.Form.m_szCombineData = "";
            // As used here, WaitFor keeps polling while the lambda returns null. An idle export
            // worker returns "" and ends the wait, while a busy one closes the open dialogs and
            // polls again, so a dialog that appears later is also closed.
            ProgramFixture.WaitFor(() => p.Ui(() =>
            {
                if (!p.Form.ExportBackgroundWorker.IsBusy)
                    return "";
                // ToList copies the forms first, because closing a form changes
                // Application.OpenForms while it is being enumerated; the main form and non-modal
                // or hidden forms are left open.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != p.Form && f.Visible && f.Modal).ToList())
                    dialog.Close();
                return null;
            }));
        }

        /// <summary>
        /// photo is passed on to PutSheet; the tests that check a stored face image set it.
        /// </summary>
        private DataRow ScanViz(string type, string viz, bool photo = false)
        {
            p.SelectType(type);
            // Scan can see the row count grow before the grid shows the new row (the processing
            // panel is hidden inside AddData), so the row it returns must be a new one.
            Func<DataRow> current = () => p.Ui(() => ((DataRowView)p.Form.m_ListID[p.Form.m_nType].UIControl.panelLeft.DataGV.CurrentRow?.DataBoundItem)?.Row);
            // before is null when the grid has no current row yet, and then any row with a
            // non-null ImagePath counts as the new one.
            object before = current()?["ImagePath"];
            p.Scan(type, () => p.PutSheet(null, viz, photo: photo));
            return ProgramFixture.WaitFor(() =>
            {
                DataRow row = current();
                return row != null && !Equals(row["ImagePath"], before) ? row : null;
            });
        }

        private static DateTime Date(DataRow row, string column)
        {
            // Only the date part is compared, so the time of day the program stores does not
            // matter.
            return ((DateTime)row[column]).Date;
        }

        [Fact]
        public void KedlScanIsStored()
        {
            DataRow row = ScanViz("KEDL", Kedl);
            Assert.Equal("KEDL", row["Type"]);
            Assert.Equal("OTIENO JOHN OMONDI", row["Names"]);
            Assert.Equal(new DateTime(1990, 2, 1), Date(row, "BOD"));
            Assert.Equal(new DateTime(2030, 2, 1), Date(row, "DOE"));
            Assert.Equal(Kedl, row["JSON"]);
            Assert.Equal("ABC123456", p.FieldText("DocumentNo"));
        }

        [Fact]
        public void RwidScanIsStored()
        {
            // The slash dates are read day first: 01/02/1990 is expected as 1 February 1990.
            DataRow row = ScanViz("RWID", "{\"Type\":\"RWID1_F\",\"Data\":{\"IDNO\":\"1199080012345678\",\"Name\":\"MUGISHA JEAN\",\"DOB\":\"01/02/1990\",\"Sex\":\"M\",\"Expiry\":\"01/02/2030\"}}");
            Assert.Equal("1199080012345678", row["DocumentNo"]);
            Assert.Equal(new DateTime(2030, 2, 1), Date(row, "ExpiryDate"));
            Assert.Equal(new DateTime(1990, 2, 1), Date(row, "DOB"));
            Assert.Equal("MUGISHA JEAN", p.FieldText("Name"));
        }

        [Fact]
        public void RwandaDrivingLicenceTakesItsNumberAndExpiryFromTheLicenceMembers()
        {
            // A licence JSON scanned under the RWID type: the number must come from DLNO rather
            // than IDNO, and 03/04/2031 in DOE becomes 3 April 2031.
            DataRow row = ScanViz("RWID", "{\"Type\":\"RWDL0_F\",\"Data\":{\"IDNO\":\"1199080012345678\",\"DLNO\":\"RW-DL-778\",\"Name\":\"MUGISHA JEAN\",\"DOE\":\"03/04/2031\"}}");
            Assert.Equal("RWID", row["Type"]);
            Assert.Equal("RW-DL-778", row["DocumentNo"]);
            Assert.Equal(new DateTime(2031, 4, 3), Date(row, "ExpiryDate"));
        }

        [Fact]
        public void SsdlScanIsStored()
        {
            DataRow row = ScanViz("SSDL", "{\"Type\":\"SSDL0_F\",\"Data\":{\"LicenceNO\":\"SS1234567\",\"Name\":\"JOHN\",\"Surname\":\"DENG\",\"DOB\":\"01.02.1990\",\"DOI\":\"01.02.2020\",\"DOE\":\"01.02.2030\"}}");
            Assert.Equal("SS1234567", row["DocumentNo"]);
            Assert.Equal("JOHN DENG", row["Names"]);
            Assert.Equal(new DateTime(2020, 2, 1), Date(row, "DOI"));
            Assert.Equal("JOHN DENG", p.FieldText("Names"));
        }

        [Fact]
        public void UgdlScanTakesTheExpiryFromTheSecondDateOfValidity()
        {
            // Only the part after " - " counts: 05/06/2030, read day first, is 5 June 2030.
            DataRow row = ScanViz("UGDL", "{\"Type\":\"UGDL0_F\",\"Data\":{\"PermitNO\":\"UG1234567\",\"Name\":\"OKELLO PETER\",\"BOD\":\"01.02.1990\",\"Validity\":\"01/02/2020 - 05/06/2030\"}}");
            Assert.Equal("UG1234567", row["DocumentNo"]);
            Assert.Equal(new DateTime(2030, 6, 5), Date(row, "ExpiryDate"));
            Assert.Equal(new DateTime(1990, 2, 1), Date(row, "BOD"));
            Assert.Equal("OKELLO PETER", p.FieldText("Name"));
        }

        [Fact]
        public void DedlScanJoinsSurnameLinesAndAuthorityAndWidensTwoDigitYears()
        {
            // Two-digit years are widened differently: 64 becomes 1964 and 35 becomes 2035. The
            // surname array and the two authority members are each joined with a space.
            DataRow row = ScanViz("DEDL", "{\"Type\":\"DEDL0_F\",\"Data\":{\"Surname\":[\"MUSTERMANN\",\"GABLER\"],\"GivenName\":\"ERIKA\",\"BOD\":\"12.08.64\",\"DateIssue\":\"01.02.20\",\"DateExpiry\":\"01.02.35\",\"IssueAuth1\":\"Stadt\",\"IssueAuth2\":\"Köln\",\"LicenseNo\":\"B072RRE2I55\"}}", true);
            Assert.Equal("MUSTERMANN GABLER", row["Surname"]);
            Assert.Equal("Stadt Köln", row["IssueAuth"]);
            Assert.Equal(new DateTime(1964, 8, 12), Date(row, "BOD"));
            Assert.Equal(new DateTime(2035, 2, 1), Date(row, "DateExpiry"));
            Assert.True(File.Exists((string)row["FaceImage"]));
            Assert.Equal("B072RRE2I55", p.FieldText("LicenseNo"));
        }

        [Fact]
        public void DeidScanReadsTheMrzAndJoinsTheAddress()
        {
            // MRZ dates are YYMMDD: 640812 becomes 12 August 1964, and 310831 becomes 31 August
            // 2031. The two address lines are joined with a space.
            DataRow row = ScanViz("DEID", "{\"Type\":\"DEID0_B\",\"MRZ\":{\"DocumentNo\":\"T22000129\",\"Surname\":\"MUSTERMANN\",\"GivenName\":\"ERIKA\",\"Nationality\":\"D\",\"Birthday\":\"640812\",\"Sex\":\"F\",\"Dateofexpiry\":\"310831\"},\"Data\":{\"Addr\":[\"HEIDESTRASSE 17\",\"51147 KÖLN\"]}}");
            Assert.Equal("T22000129", row["DocumentNo"]);
            Assert.Equal("HEIDESTRASSE 17 51147 KÖLN", row["Address"]);
            Assert.Equal(new DateTime(1964, 8, 12), Date(row, "Birthday"));
            Assert.Equal(new DateTime(2031, 8, 31), Date(row, "Dateofexpiry"));
            Assert.Equal("MUSTERMANN", p.FieldText("Surname"));
        }

        [Fact]
        public void DeidWithAOneLineAddressIsStoredWithoutAddress()
        {
            // With a single address line the Address column stays DBNull while the MRZ number is
            // still stored.
            DataRow row = ScanViz("DEID", "{\"Type\":\"DEID0_B\",\"MRZ\":{\"DocumentNo\":\"T22000130\",\"Surname\":\"MUSTERMANN\"},\"Data\":{\"Addr\":[\"HEIDESTRASSE 17\"]}}");
            Assert.Equal("T22000130", row["DocumentNo"]);
            Assert.Equal(DBNull.Value, row["Address"]);
        }

        /// <summary>
        /// Both layouts must give the same dates: AUDL writes them as 01-02-1990, and AUID as 01
        /// Feb 1990 with the month name in either letter case.
        /// </summary>
        [Theory]
        [InlineData("{\"Type\":\"AUDL0_F\",\"Data\":{\"Name\":\"JOHN CITIZEN\",\"LicenceNo\":\"123456789\",\"Address\":[\"1 GEORGE ST\",\"SYDNEY NSW 2000\"],\"DOB\":\"01-02-1990\",\"ExpiryDate\":\"03-04-2030\"}}")]
        [InlineData("{\"Type\":\"AUID0_F\",\"Data\":{\"Name\":\"JOHN CITIZEN\",\"LicenceNo\":\"123456789\",\"Address\":[\"1 GEORGE ST\",\"SYDNEY NSW 2000\"],\"DOB\":\"01 Feb 1990\",\"ExpiryDate\":\"03 APR 2030\"}}")]
        public void AuidScanReadsTheDatesInTheLayoutOfItsType(string viz)
        {
            DataRow row = ScanViz("AUID", viz);
            Assert.Equal("1 GEORGE ST SYDNEY NSW 2000", row["Address"]);
            Assert.Equal(new DateTime(1990, 2, 1), Date(row, "DOB"));
            Assert.Equal(new DateTime(2030, 4, 3), Date(row, "ExpiryDate"));
            Assert.Equal("JOHN CITIZEN", p.FieldText("Name"));
        }

        private static string Certificate(params string[] vaccinations)
        {
            // Every certificate carries the same name and birth date. The stored Name is expected
            // as given name then family name, "Erika Mustermann", and dob 1964-08-12 as 12 August
            // 1964.
            return "{\"1\":\"AT\",\"4\":1735689600,\"6\":1622505600,\"-260\":{\"1\":{\"ver\":\"1.3.0\",\"nam\":{\"fn\":\"Mustermann\",\"gn\":\"Erika\"},\"dob\":\"1964-08-12\",\"v\":[" + string.Join(",", vaccinations) + "]}}}";
        }

        private static string Vaccination(int dose, string date)
        {
            // dn is the dose number and dt the vaccination date; the other members are fixed, and
            // vp is what later appears in the TypeN column.
            return "{\"tg\":\"840539006\",\"vp\":\"1119349007\",\"mp\":\"EU/1/20/1528\",\"dn\":" + dose + ",\"sd\":2,\"dt\":\"" + date + "\"}";
        }

        /// <summary>Waits for the vaccination-pass box and returns its text, then closes it.</summary>
        private string PassBoxText()
        {
            // The text is read from label1 and the box is closed through its title-bar close
            // button, both on the UI thread.
            Form box = p.WaitForDialog(f => f is FormMsgBox5);
            string text = p.Ui(() => box.Controls.Find("label1", true)[0].Text);
            p.Ui(() => box.Controls.Find("BTN_TITLEBAR_CLOSE", true).OfType<Button>().First().PerformClick());
            return text;
        }

        [Fact]
        public void UvciScanStoresEachVaccinationAndShowsThePassBox()
        {
            // Two vaccinations fill the Dose and Date columns 1 and 2, and column set 3 stays
            // DBNull.
            DataRow row = ScanViz("UVCI", Certificate(Vaccination(1, "2021-05-01"), Vaccination(2, "2021-05-29")), true);
            Assert.Equal("Erika Mustermann", row["Name"]);
            Assert.Equal(new DateTime(1964, 8, 12), Date(row, "DOB"));
            Assert.Equal("2", row["Dose2"]);
            Assert.Equal(new DateTime(2021, 5, 29), Date(row, "Date2"));
            Assert.Equal(DBNull.Value, row["Type3"]);
            Assert.Equal(FormMain.m_ResLang.GetString("MESSAGE_LB_UVCI_PASS"), PassBoxText());
        }

        [Theory]
        [InlineData(true, 1, "MESSAGE_LB_UVCI_DOSE")]
        [InlineData(true, 2, "MESSAGE_LB_UVCI_PASS")]
        public void UvciPassBoxFollowsTheDoseAlert(bool doseAlert, int dose, string message)
        {
            p.Form.m_FormSetting.m_bDoseAlert = doseAlert;
            try
            {
                ScanViz("UVCI", Certificate(Vaccination(dose, "2021-05-01")));
                Assert.Equal(FormMain.m_ResLang.GetString(message), PassBoxText());
            }
            finally
            {
                // Set back to false in finally, so later tests run with the alert off even when an
                // assertion fails.
                p.Form.m_FormSetting.m_bDoseAlert = false;
            }
        }

        [Fact]
        public void UvciScanEndsTheScanTimeout()
        {
            int timeout = p.Form.timeout;
            // A short timeout of 1000 ms, put back in finally as soon as the scan row is found.
            p.Form.timeout = 1000;
            try
            {
                ScanViz("UVCI", Certificate(Vaccination(2, "2021-05-01")));
            }
            finally
            {
                p.Form.timeout = timeout;
            }
            // The pass box is closed first, then the sleep gives the 1000 ms timeout twice its
            // length to fire.
            PassBoxText();
            Thread.Sleep(2000);
            // A visible form other than the main one titled "iKnow" is taken as the timeout
            // message.
            Form timedOut = p.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != p.Form && f.Visible && f.Text == "iKnow"));
            if (timedOut != null)
                timedOut.Invoke(new MethodInvoker(timedOut.Close));
            Assert.Null(timedOut);
        }

        [Fact]
        public void UvciVaccinationWithAMissingMemberKeepsTheOtherColumns()
        {
            // This vaccination has no tg and no dt. The name and Type1, taken from vp, must still
            // be stored, and Date1 stays DBNull.
            DataRow row = ScanViz("UVCI", Certificate("{\"vp\":\"1119349007\",\"mp\":\"EU/1/20/1528\",\"dn\":1}"));
            Assert.Equal("Erika Mustermann", row["Name"]);
            Assert.Equal("1119349007", row["Type1"]);
            Assert.Equal(DBNull.Value, row["Date1"]);
            PassBoxText();
        }

        [Fact]
        public void FailedScanAfterAStoredFrontIsMergedIntoItAsTheBack()
        {
            DataRow front = ScanViz("KEDL", Kedl);
            string frontPath = (string)front["ImagePath"];

            // A sheet with no VIZ acts as a failed scan, coming right after the KEDL front that
            // was left pending.
            p.PutSheet(null, null);
            // ImagePath holds comma-separated paths; the merged row has two, with the stored front
            // first.
            string[] paths = ProgramFixture.WaitFor(() => p.Ui(() => p.Form.m_DataTable.Rows.Cast<DataRow>()
                .Select(r => ((string)r["ImagePath"]).Split(',')).FirstOrDefault(a => a.Length == 2 && a[0] == frontPath)));
            // The back image is named after the front file without its extension plus "0.jpg".
            // Backslashes are replaced so the name is split the same way whichever separator the
            // stored path uses.
            Assert.EndsWith(Path.GetFileNameWithoutExtension(frontPath.Replace('\\', '/')) + "0.jpg", paths[1]);
            using (Bitmap image = new Bitmap(paths[1].Replace('\\', '/')))
                Assert.Equal(new Size(1200, 380), image.Size);
            // After the merge no front data is left pending.
            Assert.Equal("", p.Form.m_szCombineData);
        }
    }
}
