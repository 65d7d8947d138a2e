using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using iKnow;
using Xunit;

namespace iKnow.Tests
{
    /// <summary>
    /// Starts the program once, as Program.Main does, from the shipped files in this folder, with a
    /// clean data folder and the virtual scanner's folder; the tests act on its window through its
    /// own thread.
    /// </summary>
    public sealed class ProgramFixture
    {
        public const string DataDir = "/usr/share/Belmeza/PMS Solution/iKnow";
        public const string SaveDir = "/Belmeza/iKnow";
        public readonly string ScannerDir = Path.Combine(Path.GetTempPath(), "iknow-test-scanner");
        public readonly string ProgramDir = Path.GetDirectoryName(typeof(ProgramFixture).Assembly.Location);
        public FormMain Form;

        public ProgramFixture()
        {
            Environment.CurrentDirectory = ProgramDir;
            foreach (string dir in new[] { DataDir, SaveDir, ScannerDir })
            {
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
            Directory.CreateDirectory(ScannerDir);
            DevicesTests.PlaceOlderDatabase(DataDir, ProgramDir);
            Environment.SetEnvironmentVariable("IKNOW_SCANNER_DIR", ScannerDir);
            // Mono's file dialogs remember their last folder across runs (~/.mono/mwf_config); one
            // that is gone makes them stop on an error box, so they start in this folder.
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue", BindingFlags.Static | BindingFlags.Public)
                .Invoke(null, new object[] { "FileDialog", "LastFolder", ProgramDir });

            MethodInfo main = typeof(FormMain).Assembly.GetType("iKnow.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            Exception failure = null;
            Thread ui = new Thread(() =>
            {
                try
                {
                    main.Invoke(null, new object[] { new string[0] });
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Form = WaitFor(() =>
            {
                if (failure != null)
                    throw failure;
                return Application.OpenForms.OfType<FormMain>().FirstOrDefault(f => f.IsHandleCreated && f.Visible);
            });
        }

        public static T WaitFor<T>(Func<T> probe, int timeoutMs = 30000) where T : class
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end)
            {
                T value = probe();
                if (value != null)
                    return value;
                Thread.Sleep(100);
            }
            throw new TimeoutException("waited in vain");
        }

        public void Ui(Action action)
        {
            Form.Invoke(action);
        }

        public T Ui<T>(Func<T> func)
        {
            return (T)Form.Invoke(func);
        }

        /// <summary>
        /// Puts a sheet into the virtual scanner: its image(s), made here, and the recognition
        /// texts given (null leaves a text out; the front is light blue unless a colour is given).
        /// The sheet is moved in whole, as the scanner wants.
        /// </summary>
        public void PutSheet(string frontMrz, string frontViz, string backMrz = null, string backViz = null, bool back = false, bool photo = false, Color? frontColor = null)
        {
            string name = Guid.NewGuid().ToString("N");
            string stage = Path.Combine(Path.GetTempPath(), "iknow-stage-" + name);
            Directory.CreateDirectory(stage);
            SaveImage(Path.Combine(stage, "front.jpg"), frontColor ?? Color.LightBlue, 600, 380);
            if (back || backMrz != null || backViz != null)
                SaveImage(Path.Combine(stage, "back.jpg"), Color.LightGreen, 600, 380);
            if (photo)
                SaveImage(Path.Combine(stage, "front.photo.jpg"), Color.Pink, 120, 160);
            string[] texts = { frontMrz, frontViz, backMrz, backViz };
            string[] files = { "front.mrz", "front.viz", "back.mrz", "back.viz" };
            for (int i = 0; i < texts.Length; i++)
            {
                if (texts[i] != null)
                    File.WriteAllText(Path.Combine(stage, files[i]), texts[i]);
            }
            Directory.Move(stage, Path.Combine(ScannerDir, name));
        }

        public static void SaveImage(string path, Color color, int width, int height)
        {
            using (Bitmap image = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(image))
                    g.Clear(color);
                image.Save(path, ImageFormat.Jpeg);
            }
            // A scanner's JPEG carries its resolution; Mono writes none, so the JFIF header gets 300 dpi.
            byte[] jpeg = File.ReadAllBytes(path);
            jpeg[13] = 1;
            jpeg[14] = jpeg[16] = 1;
            jpeg[15] = jpeg[17] = 44;
            File.WriteAllBytes(path, jpeg);
        }

        /// <summary>Shows the tab of a document type, as a click on it would.</summary>
        public void SelectType(string type)
        {
            int index = Form.m_ListID.FindIndex(id => id.szType == type);
            Ui(() => Form.TAB_CTRL.SelectedIndex = index);
        }

        public int RowCount(string type)
        {
            return Form.m_DBConnecter.GetDataNum(type);
        }

        /// <summary>
        /// Puts a sheet in, waits until the type's table has one row more and the program has shown
        /// it, and returns that last row as the grid holds it.
        /// </summary>
        public DataRow Scan(string type, Action putSheet)
        {
            int before = RowCount(type);
            putSheet();
            WaitFor(() => RowCount(type) > before ? "" : null);
            return WaitFor(() => Ui(() =>
            {
                var id = Form.m_ListID[Form.m_nType];
                var row = id.UIControl.panelLeft.DataGV.CurrentRow;
                if (id.szType != type || row == null || row.Index != id.UIControl.panelLeft.DataGV.Rows.Count - 1 || Form.PANEL_PROCESSING.Visible
                    || ((DataRowView)row.DataBoundItem).Row["ImagePath"].ToString() != Form.m_DBConnecter.DBDataLastOne(type, "ImagePath"))
                    return null;
                // A copy: the grid's table is refilled by the next refresh.
                DataTable copy = ((DataRowView)row.DataBoundItem).Row.Table.Clone();
                copy.ImportRow(((DataRowView)row.DataBoundItem).Row);
                return copy.Rows[0];
            }));
        }

        /// <summary>Runs scan with the setting that keeps a failed recognition as an image-only row.</summary>
        public T KeepingFailedScans<T>(Func<T> scan)
        {
            Form.m_FormSetting.m_bSaveRecgFail = true;
            try
            {
                return scan();
            }
            finally
            {
                Form.m_FormSetting.m_bSaveRecgFail = false;
            }
        }

        /// <summary>The text the right-hand panel shows for a field of the current type.</summary>
        public string FieldText(string dbName)
        {
            return Ui(() => Form.m_ListID[Form.m_nType].UIControl.panelRight.listItemCtrl.Find(c => c.DBName == dbName).Textbox.Text);
        }

        /// <summary>A private field or control of the main window.</summary>
        public T Field<T>(string name)
        {
            return (T)typeof(FormMain).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(Form);
        }

        /// <summary>Calls a handler of the main window on its thread, as a click would.</summary>
        public void Click(string handler)
        {
            MethodInfo method = typeof(FormMain).GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Ui(() => method.Invoke(Form, new object[] { null, EventArgs.Empty }));
        }

        /// <summary>
        /// Starts a handler that opens a modal dialog, without waiting for it; the result is
        /// signalled when the handler has returned.
        /// </summary>
        public IAsyncResult ClickAsync(string handler)
        {
            MethodInfo method = typeof(FormMain).GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return Form.BeginInvoke(new MethodInvoker(() => method.Invoke(Form, new object[] { null, EventArgs.Empty })));
        }

        /// <summary>Types a full path into the open file dialog and presses its Open/Save button.</summary>
        public void ChooseFile(string path)
        {
            Form dialog = WaitForDialog(f => f.GetType().Name == "DialogForm" && f.AcceptButton != null && f.Controls.OfType<ComboBox>().Any(c => c.DropDownStyle == ComboBoxStyle.DropDown));
            Ui(() =>
            {
                dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                ((Button)dialog.AcceptButton).PerformClick();
            });
        }

        /// <summary>Posts a window message to a window of the program, as another window or the keyboard does.</summary>
        public void Post(IntPtr hwnd, int message, IntPtr wParam)
        {
            Type xplat = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
            Type msg = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
            MethodInfo post = xplat.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
            post.Invoke(null, new object[] { hwnd, Enum.ToObject(msg, message), wParam, IntPtr.Zero });
        }

        /// <summary>The text of an open message box (Mono draws it itself, from this field).</summary>
        public static string MessageBoxText(Form box)
        {
            FieldInfo field = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return field == null ? null : (string)field.GetValue(box);
        }

        /// <summary>Waits for an open window other than the main one whose text contains text, and returns it.</summary>
        public Form WaitForDialog(Func<Form, bool> match, int timeoutMs = 30000)
        {
            return WaitFor(() => Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != Form && f.Visible && match(f))), timeoutMs);
        }
    }

    [CollectionDefinition("program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
