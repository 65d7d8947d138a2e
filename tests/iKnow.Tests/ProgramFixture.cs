using System;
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
            Environment.SetEnvironmentVariable("IKNOW_SCANNER_DIR", ScannerDir);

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
