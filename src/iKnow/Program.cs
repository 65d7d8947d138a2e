/*
 * The program starts as a single instance. With "/q" it asks a running window of class "iKnow" to
 * close and then exits. Otherwise it moves to the program folder, reads the Solution setting from
 * SettingConfig.json, exits if a window is already open, picks the UI language and runs FormMain
 * with the command-line arguments.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;
using Newtonsoft.Json.Linq;
using System.Security.Principal;

namespace iKnow
{
    internal static class Program
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // check existed iknow process
            var iknowHandle = FindWindow("iKnow", null);
            // Only an exact, case-sensitive first argument "/q" matches; any other arguments go on
            // to normal start-up and are passed to FormMain.
            if (args.Length > 0 && args[0] == "/q")
            {
                // close iKnow automatically while install
                if (iknowHandle != IntPtr.Zero)
                {
                    // 4025 is WM_USER (0x0400) plus 3001, matching FormMain's WM_IKNOW_CLOSE;
                    // SendMessage waits until that window has handled the message.
                    SendMessage(iknowHandle, 4025 /* WM_IKNOW_CLOSE */, IntPtr.Zero, IntPtr.Zero);
                }

                // This exit comes before the config file is read, so the close request works even
                // without SettingConfig.json.
                return;
            }

            // The shipped files lie beside the program, which a shortcut or startup entry may
            // start from another folder.
            Environment.CurrentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            #region Solution
            string solution = "";
            // The relative path resolves against the directory set above; a missing file or a
            // missing "Solution" key throws here.
            using (StreamReader r = new StreamReader(@"SettingConfig.json"))
            {
                string json = r.ReadToEnd();
                JObject config = JObject.Parse(json);

                solution = config["Solution"].ToString();
            }
            #endregion Solution

            #region Run as administrator
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            #endregion Run as administrator

            // This check comes after the config is read, so a second launch still needs a readable
            // config file before it exits silently.
            if (iknowHandle != IntPtr.Zero)
            {
                return;
            }
            else
            {
                #region Change language
                FormMain.m_ResLang = new ResourceManager("iKnow.LanguagePack", Assembly.GetExecutingAssembly());
                // System cultures in Chinese, Spanish or Vietnamese keep their own UI language;
                // any other, such as fr-FR, falls back to English.
                if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "zh" ||
                    Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "es" ||
                    Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "vi")
                {
                    Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                }
                else
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
                }
                // The "APMS" solution always uses English, overriding the choice above.
                if (solution == "APMS")
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
                }
                #endregion Change language

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FormMain(args));
            }
        }
    }
}
