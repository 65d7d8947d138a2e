/*
 * Checks how the main form upgrades an older database and how it reacts to the scanner going away,
 * coming back and lacking calibration data. PlaceOlderDatabase seeds an older-named database
 * before start, so the start-up upgrade has rows to carry. Other tests force an upgrade by setting
 * OldDbFileName and the two flags, then invoking the private UpdateDatabase on the form's thread.
 * Unplugging is a move of the fixture's scanner folder, and WM_DEVICECHANGE messages are passed
 * straight to WndProc. Waits poll ProgramFixture.WaitFor, whose lambda returns "" when done and
 * null to keep waiting.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace iKnow.Tests
{
    [Collection("program")]
    public class DevicesTests
    {
        private const int WM_DEVICECHANGE = 0x219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const int DBT_DEVNODES_CHANGED = 0x0007;

        /// <summary>
        /// Shared by the whole "program" collection, so the database and scanner state left by one
        /// test is what the next test starts from.
        /// </summary>
        private readonly ProgramFixture p;

        public DevicesTests(ProgramFixture fixture)
        {
            p = fixture;
        }

        /// <summary>
        /// Called by the fixture before the program starts: an older database without a version
        /// number in its name, made from the shipped one, with two KWID rows and two IDID rows of
        /// the same image.
        /// </summary>
        internal static void PlaceOlderDatabase(string dataDir, string programDir)
        {
            Directory.CreateDirectory(dataDir);
            string file = Path.Combine(dataDir, "mrtds.db");
            // Copies one of the shipped mrtds*.db files under the name mrtds.db, which carries no
            // version number.
            File.Copy(Directory.GetFiles(programDir, "mrtds*.db").Last(), file);
            Execute(file, "INSERT INTO KWID (ImagePath, ID, Name) VALUES ('old-1.jpg', 'KW-OLD-1', 'OLD ONE'), ('old-2.jpg', 'KW-OLD-2', 'OLD TWO')");
            // Two identical IDID rows for one image; the start-up test expects a single one after
            // the upgrade.
            Execute(file, "INSERT INTO IDID (ImagePath, NIK) VALUES ('old-3.jpg', 'ID-OLD'), ('old-3.jpg', 'ID-OLD')");
        }

        private static void Execute(string file, string sql)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data source = " + file))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                    cmd.ExecuteNonQuery();
            }
        }

        private long Count(string table, string column, string value)
        {
            // Counts in the database now in use: the file name of NewDbFileName taken inside the
            // fixture's data folder. The value is bound as a parameter, while the table and column
            // are bracketed into the SQL text.
            using (SQLiteConnection conn = new SQLiteConnection("Data source = " + Path.Combine(ProgramFixture.DataDir, Path.GetFileName(p.Form.NewDbFileName))))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT COUNT(*) FROM [" + table + "] WHERE [" + column + "] = @v", conn))
                {
                    cmd.Parameters.AddWithValue("@v", value);
                    return (long)cmd.ExecuteScalar();
                }
            }
        }

        private void WaitUpgradeEnd()
        {
            // Done only when the form marks the upgrade ended and its worker is idle;
            // WaitNoUpgrade checks the worker alone, for tests that just must not overlap a
            // running upgrade.
            ProgramFixture.WaitFor(() => p.Form.m_bUpdateDBEnd && !p.Form.UpdateDatabaseWorker.IsBusy ? "" : null);
        }

        private void WaitNoUpgrade()
        {
            ProgramFixture.WaitFor(() => !p.Form.UpdateDatabaseWorker.IsBusy ? "" : null);
        }

        [Fact]
        public void StartUpgradesAnOlderDatabaseAndKeepsItsRows()
        {
            WaitUpgradeEnd();
            Assert.Equal(1, Count("KWID", "ID", "KW-OLD-1"));
            Assert.Equal(1, Count("KWID", "ID", "KW-OLD-2"));
            // Rows of one image in IDID are kept once.
            Assert.Equal(1, Count("IDID", "NIK", "ID-OLD"));
            // The old file is still present after its rows were carried over.
            Assert.True(File.Exists(Path.Combine(ProgramFixture.DataDir, "mrtds.db")));
        }

        [Fact]
        public void UpgradeCopiesOnlyFromASmallerVersion()
        {
            WaitNoUpgrade();
            // Each file is a copy of the current database with one extra KWID row, so the counts
            // below show which file was read: only mrtds_15.db's row may arrive.
            foreach (string version in new[] { "15", "20" })
            {
                string file = Path.Combine(ProgramFixture.DataDir, "mrtds_" + version + ".db");
                // Overwrite is set, so a file of the same name left in the data folder does not
                // make the copy throw.
                File.Copy(p.Form.NewDbFileName, file, true);
                Execute(file, "INSERT INTO KWID (ImagePath, ID) VALUES ('v.jpg', 'KW-V" + version + "')");
                // As at a start that found this file: the scanner is ready, then the upgrade runs.
                p.Form.OldDbFileName = file;
                p.Form.m_bUpdateDBEnd = false;
                p.Form.m_bCanUpdateDB = true;
                // UpdateDatabase is private, so it is invoked by reflection, on the form's thread.
                p.Ui(() => typeof(FormMain).GetMethod("UpdateDatabase", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(p.Form, null));
                WaitUpgradeEnd();
                File.Delete(file);
            }
            Assert.Equal(1, Count("KWID", "ID", "KW-V15"));
            Assert.Equal(0, Count("KWID", "ID", "KW-V20"));
        }

        private void DeviceChange(int wParam)
        {
            MethodInfo wndProc = typeof(FormMain).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            // Builds the notice with the form's own handle and a zero lParam, and hands it to the
            // private WndProc as if Windows had sent it.
            p.Ui(() => wndProc.Invoke(p.Form, new object[] { Message.Create(p.Form.Handle, WM_DEVICECHANGE, (IntPtr)wParam, IntPtr.Zero) }));
        }

        private bool ScannerShown()
        {
            // Shown needs all three: the list visible, the refresh button hidden and a non-zero
            // scanner handle, so waiting for not shown ends as soon as any one of them fails.
            return p.Ui(() => p.Field<ComboBox>("COMBO_DEVICE_LIST").Visible && !p.Field<Button>("BTN_DEVICE_REFRESH").Visible
                && p.Field<IntPtr>("m_hAviScanHnd") != IntPtr.Zero);
        }

        private void WaitScanner(bool shown)
        {
            // Both refresh workers must be idle too, so a refresh still running cannot change what
            // was seen after the wait ends.
            ProgramFixture.WaitFor(() => ScannerShown() == shown && !p.Form.RefreshDevicesWorker.IsBusy && !p.Form.RefreshDeviceWorker.IsBusy ? "" : null);
        }

        private void Unplug()
        {
            // Directory.Move throws if the folder is already away, so Unplug and Plug must
            // alternate.
            Directory.Move(p.ScannerDir, p.ScannerDir + "-away");
        }

        private void Plug()
        {
            Directory.Move(p.ScannerDir + "-away", p.ScannerDir);
        }

        /// <summary>
        /// Static and raised with Interlocked, so every passport sheet gets a new document number:
        /// DV1, DV2 and so on.
        /// </summary>
        private static int s_nSheet;

        private static string PassportMrz()
        {
            return "{\"Type\":\"P\",\"FamilyName\":\"DEVICE\",\"GivenName\":\"TEST\",\"DocumentNo\":\"DV" + Interlocked.Increment(ref s_nSheet) + "\"}";
        }

        /// <summary>Does what is given, then waits until a passport sheet put in before or after is scanned.</summary>
        private void Scanned(Action action = null)
        {
            p.Scan("PASSPORT", action ?? (() => p.PutSheet(PassportMrz(), null)));
        }

        [Fact]
        public void UnplugAndPlugNoticesCloseAndOpenTheScanner()
        {
            WaitNoUpgrade();
            p.SelectType("PASSPORT");
            Unplug();
            DeviceChange(DBT_DEVICEREMOVECOMPLETE);
            WaitScanner(false);
            Assert.True(p.Ui(() => p.Field<Button>("BTN_DEVICE_REFRESH").Visible));

            Plug();
            DeviceChange(DBT_DEVICEARRIVAL);
            WaitScanner(true);
            // The device list shows the scanner under the name "Virtual Scanner" again after it is
            // plugged back in.
            Assert.Equal("Virtual Scanner", p.Ui(() => (string)p.Field<ComboBox>("COMBO_DEVICE_LIST").SelectedItem));
            Scanned();
        }

        [Fact]
        public void RefreshButtonFindsTheScannerOnlyOnceItIsBack()
        {
            WaitNoUpgrade();
            p.SelectType("PASSPORT");
            Unplug();
            DeviceChange(DBT_DEVICEREMOVECOMPLETE);
            WaitScanner(false);
            p.Click("BTN_DEVICE_REFRESH_Click");
            // A refresh while the folder is away leaves the scanner closed.
            WaitScanner(false);

            Plug();
            // Other device notices change nothing.
            DeviceChange(DBT_DEVNODES_CHANGED);
            // Gives the notice time to act before asserting that it did nothing.
            Thread.Sleep(500);
            Assert.False(ScannerShown());
            p.Click("BTN_DEVICE_REFRESH_Click");
            WaitScanner(true);
            Scanned();
        }

        /// <summary>Waits for the program's message box with this text and presses one of its buttons.</summary>
        private void Answer(string key, string button)
        {
            // The box is matched on its message, looked up in the program's resources, which it
            // reads from the private msgbox_text field of a form whose type is named
            // MessageBoxForm.
            string text = FormMain.m_ResLang.GetString(key);
            FieldInfo textField = null;
            Form box = p.WaitForDialog(f =>
            {
                if (f.GetType().Name != "MessageBoxForm")
                    return false;
                textField = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                return (string)textField.GetValue(f) == text;
            });
            // The button is found by its text and pressed on the box's own thread.
            box.Invoke(new Action(() => box.Controls.OfType<Button>().First(b => b.Text == button).PerformClick()));
        }

        private string Marker
        {
            // A file in the scanner folder that a successful calibration deletes, as the asserts
            // check.
            get { return Path.Combine(p.ScannerDir, "nocalibration"); }
        }

        [Fact]
        public void NoCalibrationDataStartsCalibrationAndThenScanning()
        {
            WaitNoUpgrade();
            p.SelectType("PASSPORT");
            File.WriteAllText(Marker, "");
            // As after a start at which no sheet was detected yet: no timeout timer.
            p.Form.timer = null;
            // The scanner plugged in starts scanning and has no calibration data.
            DeviceChange(DBT_DEVICEARRIVAL);
            // Each Answer waits for its box before the next is looked for, so the three prompts
            // must come in this order.
            Answer("MSG_NOTIFICATION_NO_CALIBRATION", "OK");
            Answer("MSG_NOTIFICATION_PUT_CALIBRATION_PAPER", "OK");
            Answer("MSG_NOTIFICATION_CALIBRATION_SECCESS", "OK");
            ProgramFixture.WaitFor(() => !p.Form.CalibrationBackgroundWorker.IsBusy ? "" : null);
            Assert.False(File.Exists(Marker));
            // The calibration flag is cleared once calibration ends, and a following sheet is
            // scanned again.
            Assert.False(p.Form.m_bCalibration);
            Scanned();
        }

        [Fact]
        public void CancelledCalibrationLeavesScanningStoppedUntilTheButtonCalibrates()
        {
            WaitNoUpgrade();
            p.SelectType("PASSPORT");
            File.WriteAllText(Marker, "");
            DeviceChange(DBT_DEVICEARRIVAL);
            Answer("MSG_NOTIFICATION_NO_CALIBRATION", "OK");
            Answer("MSG_NOTIFICATION_PUT_CALIBRATION_PAPER", "Cancel");
            ProgramFixture.WaitFor(() => !p.Form.CalibrationBackgroundWorker.IsBusy ? "" : null);
            // With calibration cancelled, one second later the scanner folder still holds exactly
            // one subfolder and the marker is still there.
            p.PutSheet(PassportMrz(), null);
            Thread.Sleep(1000);
            Assert.Single(Directory.GetDirectories(p.ScannerDir));
            Assert.True(File.Exists(Marker));

            MethodInfo click = typeof(FormMain).GetMethod("BTN_CALIBRATION_Click", BindingFlags.Instance | BindingFlags.NonPublic);
            Scanned(() =>
            {
                // BeginInvoke queues the button handler without waiting, so this thread stays free
                // to answer the two boxes it shows.
                p.Form.BeginInvoke(new Action(() => click.Invoke(p.Form, new object[] { null, EventArgs.Empty })));
                Answer("MSG_NOTIFICATION_PUT_CALIBRATION_PAPER", "OK");
                Answer("MSG_NOTIFICATION_CALIBRATION_SECCESS", "OK");
            });
            Assert.False(File.Exists(Marker));
        }

        [Fact]
        public void UpgradeSetsItsBusyTextOnTheWindowsThread()
        {
            WaitNoUpgrade();
            string file = Path.Combine(ProgramFixture.DataDir, "mrtds_15.db");
            File.Copy(p.Form.NewDbFileName, file, true);
            Execute(file, "INSERT INTO KWID (ImagePath, ID) VALUES ('t.jpg', 'KW-THREAD')");
            p.Form.OldDbFileName = file;
            p.Form.m_bUpdateDBEnd = false;
            p.Form.m_bCanUpdateDB = true;
            // As Windows does: a control touched from another thread than its window's throws.
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                // With the check on, the upgrade has to finish and carry the row without touching
                // any control from another thread.
                p.Ui(() => typeof(FormMain).GetMethod("UpdateDatabase", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(p.Form, null));
                WaitUpgradeEnd();
            }
            finally
            {
                // Switched back off whether or not the upgrade throws, so later tests in the
                // shared program run without the check; the test's copy is removed as well.
                Control.CheckForIllegalCrossThreadCalls = false;
                File.Delete(file);
            }
            Assert.Equal(1, Count("KWID", "ID", "KW-THREAD"));
        }
    }
}
