/*
 * Drives the settings dialog and the upload path of the running main window through reflection,
 * using the program fixture the collection shares. A handler is started with BeginInvoke so the
 * test thread stays free to find the modal dialog or message box it opens. The test acts on that
 * dialog through Ui and then calls EndInvoke on the handler. The settings test edits the dialog,
 * reads the types' JSON file back, opens a fresh dialog, checks the grid and scans a blank sheet.
 * It then restores the settings through the dialog and rewrites the file's text. The upload tests
 * stand in for the uploader: they write a progress record into the shared mapping, post the
 * notice, and read back the zip name the program writes into the same mapping.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using Xunit;

namespace iKnow.Tests
{
    /// <summary>
    /// The "program" collection makes xUnit run this class serially with the other classes of that
    /// collection. xUnit also passes all of them the same ProgramFixture, so they act on one
    /// running main window.
    /// </summary>
    [Collection("program")]
    public class SettingsTests
    {
        private readonly ProgramFixture p;

        public SettingsTests(ProgramFixture fixture)
        {
            p = fixture;
        }

        /// <summary>
        /// Looks the key up in the main form's resource set, so controls and messages are matched
        /// by the text the program itself shows in its current language.
        /// </summary>
        private static string Res(string key)
        {
            return FormMain.m_ResLang.GetString(key);
        }

        /// <summary>
        /// Reads a field of the dialog by name, public or not, and casts it to T. For an unknown
        /// name GetField returns null, so the GetValue call throws. A wrong T throws on the cast.
        /// </summary>
        private static T Ctl<T>(FormSetting dlg, string name)
        {
            return (T)typeof(FormSetting).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(dlg);
        }

        /// <summary>Starts a handler of the main window on its thread without waiting for it.</summary>
        private IAsyncResult Begin(string handler)
        {
            // BindingFlags.NonPublic limits the lookup to non-public instance methods, so the name
            // must be one of FormMain's non-public handlers.
            MethodInfo method = typeof(FormMain).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
            // The handler runs on the window's thread with a null sender and EventArgs.Empty.
            // BeginInvoke returns at once, which matters when the handler shows a modal dialog:
            // the test must be able to find and close that dialog before the handler can end.
            return p.Form.BeginInvoke((Action)(() => method.Invoke(p.Form, new object[] { null, EventArgs.Empty })));
        }

        /// <summary>Waits for a message box showing text, and closes it as its button would.</summary>
        private void CloseMessage(string text)
        {
            // Looks up the non-public nested form type of MessageBox and its text field by name.
            // The text is what tells one message box from another.
            FieldInfo field = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic).GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            // Matches on exact equality of the text, so the message must be passed exactly as the
            // program shows it.
            Form box = p.WaitForDialog(f => field.DeclaringType.IsInstanceOfType(f) && (string)field.GetValue(f) == text);
            // Closing the box on the UI thread lets the handler's pending message box call return
            // and go on.
            p.Ui(() => box.Close());
        }

        /// <summary>Opens the settings from the toolbar, lets change edit the dialog, and presses OK.</summary>
        private void EditSettings(Action<FormSetting> change)
        {
            // The settings handler shows FormSetting modally, so it is started without waiting,
            // and the dialog is then found among the open forms.
            IAsyncResult done = Begin("BTN_SETTING_Click");
            FormSetting dlg = (FormSetting)p.WaitForDialog(f => f is FormSetting);
            p.Ui(() =>
            {
                // The edits and the OK click run in one UI call, so every change is in place when
                // OK reads the controls.
                change(dlg);
                Ctl<Button>(dlg, "BTN_OK").PerformClick();
            });
            // Blocks until the handler has finished, including whatever it does after the dialog
            // closes, before the test reads files or controls.
            p.Form.EndInvoke(done);
        }

        [Fact]
        public void SettingsAreKeptInTheUserFileAndTakeEffect()
        {
            p.SelectType("PASSPORT");
            // The text read here is written back at the end of the finally block, after the dialog
            // has restored the settings, so the file ends with the same text it started with.
            string jsonPath = Path.Combine(ProgramFixture.DataDir, "UIandDevice_16.json");
            string original = File.ReadAllText(jsonPath);
            // The grid is captured before any edit. The same object is checked after the finally
            // block, at the end of the test.
            DataGridView grid = p.Form.m_ListID[p.Form.m_nType].UIControl.panelLeft.DataGV;
            try
            {
                EditSettings(dlg =>
                {
                    Ctl<CheckBox>(dlg, "CB_SAVE_RECG_FAIL").Checked = true;
                    Ctl<NumericUpDown>(dlg, "NUD_YEAR_UNDER").Value = 18;
                    // Selects the second tab before the field list is changed.
                    dlg.TAB_SETTING.SelectedIndex = 1;
                    CheckedListBox fields = Ctl<CheckedListBox>(dlg, "LIST_FIELDS");
                    fields.SetItemChecked(fields.Items.IndexOf(Res("MAIN_LB_SEX")), false);
                    // Trace: with ImagePath, FaceImage and DocumentNo at positions 0, 1 and 2, the
                    // two moves up bring DocumentNo to the top. The file then records this as
                    // Order 2, 0, 1, 3, and arrOrder starts with DocumentNo, ImagePath, FaceImage.
                    fields.SelectedIndex = fields.Items.IndexOf(Res("MAIN_LB_DOCUMENT_NO"));
                    Ctl<Button>(dlg, "BTN_UP").PerformClick();
                    Ctl<Button>(dlg, "BTN_UP").PerformClick();
                    Ctl<TextBox>(dlg, "TXT_LOCAL_PATH").Text = "/srv/exports";
                    Ctl<TextBox>(dlg, "TXT_FTP_ADDR").Text = "ftp.example.org";
                    Ctl<TextBox>(dlg, "TXT_FTP_USER").Text = "scan";
                    Ctl<TextBox>(dlg, "TXT_FTP_PASSWORD").Text = "pass word";
                    Ctl<ComboBox>(dlg, "COMBO_ENCRYPT").SelectedIndex = 1;
                });

                JObject json = JObject.Parse(File.ReadAllText(jsonPath));
                JToken settings = json["PASSPORT"]["Settings"];
                // Only the first four entries of Order are compared. The rest of the saved order
                // is not checked.
                Assert.Equal(new[] { 2, 0, 1, 3 }, settings["Order"].Take(4).Select(t => (int)t));
                // Entry 10 of CheckStatus is the state this test cleared when it unchecked the sex
                // field.
                Assert.False((bool)settings["CheckStatus"][10]);
                Assert.Equal("/srv/exports", (string)settings["LocalPath"]);
                // The FTP and advanced settings are checked under the CHK and CNID entries, while
                // order, check states and local path are checked under PASSPORT. FtpInfo holds
                // address, an empty entry, user, password, another empty entry, and the encryption
                // index as the text "1".
                Assert.Equal(new[] { "ftp.example.org", "", "scan", "pass word", "", "1" }, json["CHK"]["Settings"]["FtpInfo"].Select(t => (string)t));
                // The first two Advance values are the save-failed check box and the under-age
                // year set above. The other five are expected to stay False.
                Assert.Equal("True,18,False,False,False,False,False", string.Join(",", json["CNID"]["Settings"]["Advance"].Select(t => (string)t)));

                // At start the dialog takes its values from what the types read from the file.
                FormSetting restarted = p.Ui(() => new FormSetting(p.Form));
                Assert.True(restarted.m_bSaveRecgFail);
                Assert.Equal(18, restarted.m_nYearUnderAlert);
                Assert.Equal("pass word", restarted.ftp_info.szPassword);
                Assert.Equal(1, restarted.ftp_info.nEncrypt);
                p.Ui(() => restarted.Dispose());

                // OK lays the fields out again in the new order, the sex hidden.
                Assert.Equal(new[] { "DocumentNo", "ImagePath", "FaceImage" }, p.Form.m_ListID[p.Form.m_nType].arrOrder.Take(3));
                Assert.False(p.Ui(() => grid.Columns["Sex"].Visible));
                Assert.False(p.Ui(() => p.Form.m_ListID[p.Form.m_nType].UIControl.panelRight.listItemCtrl.Find(c => c.DBName == "Sex").Textbox.Visible));

                // A sheet the recogniser cannot read is now kept as an image-only record.
                DataRow row = p.Scan("PASSPORT", () => p.PutSheet(null, null));
                Assert.NotEqual("", row["ImagePath"].ToString());
                Assert.Equal("", row["DocumentNo"].ToString());
            }
            finally
            {
                // The settings are undone through the dialog as well, so the main form's in-memory
                // settings and layout return to their earlier state, not just the file.
                EditSettings(dlg =>
                {
                    Ctl<CheckBox>(dlg, "CB_SAVE_RECG_FAIL").Checked = false;
                    Ctl<NumericUpDown>(dlg, "NUD_YEAR_UNDER").Value = 0;
                    dlg.TAB_SETTING.SelectedIndex = 1;
                    CheckedListBox fields = Ctl<CheckedListBox>(dlg, "LIST_FIELDS");
                    fields.SetItemChecked(fields.Items.IndexOf(Res("MAIN_LB_SEX")), true);
                    // DocumentNo is now at position 0. Two moves down put it back at position 2,
                    // behind ImagePath and FaceImage.
                    fields.SelectedIndex = 0;
                    Ctl<Button>(dlg, "BTN_DOWN").PerformClick();
                    Ctl<Button>(dlg, "BTN_DOWN").PerformClick();
                    foreach (string name in new[] { "TXT_LOCAL_PATH", "TXT_FTP_ADDR", "TXT_FTP_USER", "TXT_FTP_PASSWORD" })
                        Ctl<TextBox>(dlg, name).Text = "";
                    Ctl<ComboBox>(dlg, "COMBO_ENCRYPT").SelectedIndex = 0;
                });
                // Written after the dialog's own save, so the file's last content is the text read
                // at start.
                File.WriteAllText(jsonPath, original);
            }
            // These checks run after the finally block and confirm that the restore also reached
            // the grid and the field order in memory.
            Assert.True(p.Ui(() => grid.Columns["Sex"].Visible));
            Assert.Equal("ImagePath", p.Form.m_ListID[p.Form.m_nType].arrOrder[0]);
        }

        [Fact]
        public void UploadWithoutServerOpensTheSettingsOnTheUploadTab()
        {
            // With no server configured, the upload handler first shows an error message and then
            // opens the settings dialog.
            IAsyncResult done = Begin("BTN_UPLOAD_Click");
            // The message has to be closed before the settings dialog appears, because the handler
            // shows them one after the other.
            CloseMessage(Res("MSG_ER_NO_INFO"));
            FormSetting dlg = (FormSetting)p.WaitForDialog(f => f is FormSetting);
            // The dialog has to open on the upload tab, with focus in the FTP address box.
            Assert.Same(dlg.TABP_UPLOAD, p.Ui(() => dlg.TAB_SETTING.SelectedTab));
            Assert.Same(Ctl<TextBox>(dlg, "TXT_FTP_ADDR"), p.Ui(() => dlg.ActiveControl));
            // Cancel closes the dialog without saving, so no setting is changed.
            p.Ui(() => Ctl<Button>(dlg, "BTN_CANCEL").PerformClick());
            p.Form.EndInvoke(done);
        }

        /// <summary>
        /// Writes the uploader's ST_PROCESS_INFO into the "UploadsMF" mapping and posts its notice
        /// 0xBC9 to the main window, as the uploader does from its own process on Windows.
        /// </summary>
        private void Notice(int nPage, int nPercent, int nErrorMessage)
        {
            // Page, percent and error code are three little-endian ints at offsets 0, 4 and 8. The
            // text that WaitForZip reads starts at offset 16 and takes 260 bytes, so 16 plus 260
            // fills the 276-byte buffer.
            byte[] buf = new byte[276];
            BitConverter.GetBytes(nPage).CopyTo(buf, 0);
            BitConverter.GetBytes(nPercent).CopyTo(buf, 4);
            BitConverter.GetBytes(nErrorMessage).CopyTo(buf, 8);
            p.Field<FileMapping>("m_fileMapping").Write(buf, 0, buf.Length);
            // The window handle is read on the UI thread. The notice carries no parameter, so the
            // program has to read the details from the mapping.
            p.Post(p.Ui(() => p.Form.Handle), 0xBC9, IntPtr.Zero);
        }

        /// <summary>Waits for the zip name the program writes back to the mapping, and returns the zip's path.</summary>
        private string WaitForZip()
        {
            // WaitFor keeps polling until the lambda returns a non-null value, and then returns
            // that value.
            Match name = ProgramFixture.WaitFor(() =>
            {
                byte[] buf = new byte[276];
                p.Field<FileMapping>("m_fileMapping").Read(ref buf, 0, buf.Length);
                // The text is decoded as UTF-8 from offset 16, with trailing NULs trimmed. The
                // regex needs the text to end in ",zip," followed by digits and hyphens. For
                // example, text ending in ",zip,123-45" yields 123-45, and the path becomes
                // 123-45.zip in the temp folder.
                Match m = Regex.Match(Encoding.UTF8.GetString(buf, 16, 260).TrimEnd('\0'), @",zip,([-0-9]+)$");
                return m.Success ? m : null;
            });
            return Path.Combine(Path.GetTempPath(), "Belmeza", "iKnow", name.Groups[1].Value + ".zip");
        }

        [Fact]
        public void UploadNoticeZipsTheRecordsAndReportsTheEnd()
        {
            p.SelectType("PASSPORT");
            DataRow row = p.Scan("PASSPORT", () => p.PutSheet("{\"Type\":\"P\",\"DocumentNo\":\"U7654321\",\"FamilyName\":\"UPLOAD\",\"GivenName\":\"ANNA\"}", null));
            // Takes the first path of the semicolon-separated list. Backslashes are turned into
            // slashes so that GetFileName splits the name correctly on either platform.
            string image = Path.GetFileName(row["ImagePath"].ToString().Split(';')[0].Replace('\\', '/'));

            // Page 0, percent 0 and no error. The program answers this notice by building the zip
            // and writing its name back to the mapping.
            Notice(0, 0, 0);
            string zipPath = WaitForZip();
            // The zip's base name also names the image folder and the CSV inside it.
            string ts = Path.GetFileNameWithoutExtension(zipPath);
            using (ZipFile zip = ZipFile.Read(zipPath))
            {
                Assert.Contains("Images-" + ts + "/" + image, zip.EntryFileNames);
                using (MemoryStream csv = new MemoryStream())
                {
                    zip["iKnow_" + ts + ".csv"].Extract(csv);
                    // The CSV is decoded as UTF-16 (Encoding.Unicode) before the document number
                    // is searched for.
                    Assert.Contains("U7654321", Encoding.Unicode.GetString(csv.ToArray()));
                }
            }

            // Page 1 at 100 percent with no error marks the end of the upload. The program then
            // shows the success message, deletes the zip and disconnects.
            Notice(1, 100, 0);
            CloseMessage(Res("MSG_UP_OK"));
            // Returns null while the zip still exists, so the wait lasts until the program has
            // deleted it.
            ProgramFixture.WaitFor(() => File.Exists(zipPath) ? null : "");
            Assert.False(p.Field<bool>("m_bConnected"));
        }

        [Fact]
        public void UploadErrorsReportFailureAndDropTheZip()
        {
            // A refused connection ends the upload before anything is zipped.
            Notice(0, 0, 530);
            CloseMessage(Res("MSG_UP_FAIL"));

            // A transfer error after the zip was made deletes it.
            Notice(0, 0, 0);
            string zipPath = WaitForZip();
            // Error 426 at 40 percent on page 1, after the zip was built. The zip is then expected
            // to be deleted.
            Notice(1, 40, 426);
            CloseMessage(Res("MSG_UP_FAIL"));
            ProgramFixture.WaitFor(() => File.Exists(zipPath) ? null : "");
            Assert.False(p.Field<bool>("m_bConnected"));
        }
    }
}
