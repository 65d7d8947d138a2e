/*
 * Starts the main form and runs its background jobs. The constructor stops the process when any of
 * a fixed set of other programs is already running. Otherwise it builds the form, fills two
 * type-name tables and picks the highest-numbered database and JSON files in a data folder under
 * the common application data path, copying bundled files in beside them. It then opens SQLite
 * connections to those copies, registers device callbacks, warns when the certificate end date is
 * near, and loads the UI. The delete worker removes the selected rows' image files and database
 * records, and its progress handler refreshes the grid and reselects a row. The update worker
 * waits for m_bCanUpdateDB, stops scanning and copies tables from the old database into the new
 * one; its completion handler restarts scanning, and the myUI overloads run small UI changes on
 * the UI thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace iKnow
{
    public partial  class FormMain : Form
    {
        /// <summary>
        /// Scanner handle passed to the stop, property and start calls. IntPtr.Zero means no
        /// scanner is open, and the update completion handler then skips all scan setup.
        /// </summary>
        private IntPtr        m_hAviScanHnd = IntPtr.Zero;
        
        /// <summary>
        /// Indexed by m_nCurrentDevice. The selected entry's friendly name decides whether scanning
        /// restarts after a database update.
        /// </summary>
        private List<ST_DEVICE_INFO>  m_listActiveDeviceInfo = new List<ST_DEVICE_INFO>();
        /// <summary>
        /// One entry per ID type, indexed by m_nType, holding that type's controls, its database
        /// type name (szType) and its field order (arrOrder); Setting.InitUIandSetting fills it.
        /// </summary>
        public List<Setting.IDControl>         m_ListID = new List<Setting.IDControl>();
        public List<Setting.DeviceControl>     m_ListDeviceSupport = new List<Setting.DeviceControl>();
        public List<Setting.DeviceControl>     m_ListDeviceOnline = new List<Setting.DeviceControl>();
        
        /// <summary>
        /// When deletions empty a page that still has records after it, the selection moves to row
        /// m_nDGVPageSize - 1, the last row of a full page.
        /// </summary>
        public int                      m_nDGVPageSize = 10;

        public  string              m_szCombineData = "";
        public  string              m_szCode128 = "";
        public  string              m_szID = "";

        private List<string>        m_lsNotify = new List<string>();

        // Timeout
        public int timeout = 30000;
        private bool m_bSerialNum = true;
        public string SETTING_CFG_FILENAME = "SettingConfig.json";

        public bool     isRegSuccess = true;
        public string   ImportSzFolderPath = "";
        /// <summary>
        /// The Old names hold the file in the data folder whose name has the largest number; the
        /// New names hold the last match in the working directory. The update worker compares the
        /// parts after '_' in the two database names.
        /// </summary>
        public string   OldDbFileName = "";
        public string   NewDbFileName = "";
        public string   OldJsonFileName = "";
        public string   NewJsonFileName = "";
        public string   OldCustomFileName = "";
        public string   NewCustomFileName = "";
        /// <summary>
        /// Appended to the common application data folder to form m_tmpPath. The leading backslash
        /// is needed because the parts are joined by plain string concatenation.
        /// </summary>
        public string   BELMEZA_PATH = "\\Belmeza\\PMS Solution\\iKnow";
        /// <summary>
        /// TABLE_VERSION lists the table names that the update worker carries from the old database
        /// into the new one.
        /// </summary>
        public DB_VERSION_V16   DBVersion = new DB_VERSION_V16();
        private MessageReceiver m_MsgRecv = new MessageReceiver("iKnow");
        /// <summary>
        /// Each key maps to one or more comma-separated type names; for example, "CNID" maps to
        /// "CNIDF,CNID". Hashtable.Add throws on a repeated key, so each key can be added only
        /// once.
        /// </summary>
        public Hashtable        htTypePerm = new Hashtable();
        /// <summary>
        /// Front and back variants map to one type name; for example, both "TWID-F" and "TWID-B"
        /// give "TWNID".
        /// </summary>
        public Hashtable        htTypeJson = new Hashtable();
        private bool            bShowBox = true;

        /// <summary>
        /// Every step runs inside one try block. An exception at any point is written to the error
        /// log, and all later steps are skipped.
        /// </summary>
        public FormMain(string[] args)
        {
            try
            {
                String Proc_USERNAME = "";
                // The USERNAME entry is read from the StartInfo environment of each process named
                // iKnow. The last one read wins, and the value stays empty when no such process is
                // found.
                foreach (Process PROC in Process.GetProcessesByName("iKnow"))
                {
                    Proc_USERNAME = PROC.StartInfo.EnvironmentVariables["USERNAME"];
                }
                // WMI query for processes with any of a fixed set of other program names.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ObjectQuery("Select * from Win32_Process Where Name = 'DocAction II.exe' or Name = 'DocuAction.exe' or Name = 'Typist.exe' or Name = 'ePhoto.exe' or Name = 'SecureScan.exe'"));
                ManagementObjectCollection collection = searcher.Get();
                // With any match, one message is shown and the process exits. Both branches break
                // after the first object, so at most one message appears.
                if (collection.Count > 0)
                {
                    foreach (ManagementObject queryObj in collection)
                    {
                        String[] argList = new String[] { string.Empty, string.Empty };
                        // GetOwner writes the owning user into argList[0] and the domain into
                        // argList[1]; this is why the array has two slots.
                        int returnVal = Convert.ToInt32(queryObj.InvokeMethod("GetOwner", argList));
                        // When the owner matches the user found above, the _02 message text is
                        // used; otherwise the loop falls through to the _021 text.
                        if (!String.IsNullOrEmpty(Proc_USERNAME) & argList[0] == Proc_USERNAME)
                        {
                            MessageBox.Show(m_ResLang.GetString("MSG_DONT_OPEN_OTHER_APP_01") + queryObj["Name"].ToString() + m_ResLang.GetString("MSG_DONT_OPEN_OTHER_APP_02") + queryObj["Name"].ToString() + m_ResLang.GetString("MSG_DONT_OPEN_OTHER_APP_03"), "iKnow", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                        }
                        MessageBox.Show(m_ResLang.GetString("MSG_DONT_OPEN_OTHER_APP_01") + queryObj["Name"].ToString() + m_ResLang.GetString("MSG_DONT_OPEN_OTHER_APP_021") + queryObj["Name"].ToString() + m_ResLang.GetString("MSG_DONT_OPEN_OTHER_APP_03"), "iKnow", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    }
                    // The process ends here, before InitializeComponent, so no form is built.
                    Environment.Exit(Environment.ExitCode);
                }
                InitializeComponent();

                htTypePerm.Add("MRZ", "PASSPORT");
                htTypePerm.Add("TWID", "TWNID");
                htTypePerm.Add("TWHID", "TWNHID");
                htTypePerm.Add("CNID", "CNIDF,CNID");
                htTypePerm.Add("Check", "CHK");
                htTypePerm.Add("Receipt", "RECEIPT");
                htTypePerm.Add("VATInvoice", "VATINVOICE");
                htTypePerm.Add("GovDoc", "GOVDOC_NY");
                htTypePerm.Add("USDL", "US_CA_DL");
                htTypePerm.Add("IN_PASS0_B", "IN_PASS");

                htTypeJson.Add("P", "PASSPORT");
                htTypeJson.Add("TWID-F", "TWNID");
                htTypeJson.Add("TWID-B", "TWNID");
                htTypeJson.Add("TWHID", "TWNHID");
                htTypeJson.Add("CNID-F", "CNID");
                htTypeJson.Add("CNID-B", "CNID");
                htTypeJson.Add("VN_ID1_F", "VNID");
                htTypeJson.Add("USDL_B", "US_CA_DL");
                htTypeJson.Add("Ck", "CHK");
                htTypeJson.Add("VAT-Invoice", "VATINVOICE");


                CheckForWorkstationLocking checkforworkstationlocking = new CheckForWorkstationLocking();
                checkforworkstationlocking.Run();


                // Sends window messages received by m_MsgRecv to MsgRecv_WndProc.
                m_MsgRecv.m_wnd_custom_delegate = new MessageReceiver.WndProc(MsgRecv_WndProc);
                InitWorker();
                //檔案處理

                m_tmpPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                m_tmpPath += BELMEZA_PATH;

                // Creates any missing intermediate folders and does nothing when the folder
                // already exists.
                Directory.CreateDirectory( m_tmpPath );

                // Keeps the mrtds database whose name holds the largest number. The digits come
                // from the whole path, so "…\mrtds_15.db" gives 15 and "…\mrtds_16.db" gives 16,
                // and 16 wins. Because the test is >=, a later file with an equal number replaces
                // an earlier one. A digit run beyond the int range makes Convert.ToInt32 throw,
                // and the outer catch then ends startup.
                foreach (string TMP_FILE in Directory.GetFileSystemEntries(m_tmpPath, "mrtds*.db"))
                {
                    string Str_TMP_FILE = Regex.Replace(TMP_FILE, @"[^0-9]", "");
                    // The running best is re-read on each pass. An empty result becomes "0", so
                    // a file without digits ("mrtds.db") is taken while nothing better was found,
                    // and the first file with any digits wins over it.
                    string Str_OLD_DB_FILE = Regex.Replace(OldDbFileName, @"[^0-9]", "");
                    if (string.IsNullOrEmpty(Str_TMP_FILE))
                    {
                        Str_TMP_FILE = "0";
                    }

                    if (string.IsNullOrEmpty(Str_OLD_DB_FILE))
                    {
                        Str_OLD_DB_FILE = "0";
                    }

                    if (Convert.ToInt32(Str_TMP_FILE) >= Convert.ToInt32(Str_OLD_DB_FILE))
                    {
                        OldDbFileName = TMP_FILE;
                    }
                }
                
                // Takes the last mrtds*.db entry returned for the working directory, with no
                // number comparison. The name stays empty when there is none.
                foreach (string NEW_FILE in Directory.GetFileSystemEntries(Environment.CurrentDirectory, "mrtds*.db"))
                {
                    NewDbFileName = NEW_FILE;
                }

                // The same selection as for the database, but with a strict >. A name without
                // digits compares as 0 > 0 and is never chosen, and on a tie the first file is
                // kept.
                foreach (string TMP_FILE in Directory.GetFileSystemEntries(m_tmpPath, "UIandDevice*.json"))
                {
                    string Str_TMP_FILE = Regex.Replace(TMP_FILE, @"[^0-9]", "");
                    string Str_OLD_JSON_FILE = Regex.Replace(OldJsonFileName, @"[^0-9]", "");
                    if (string.IsNullOrEmpty(Str_TMP_FILE))
                    {
                        Str_TMP_FILE = "0";
                    }

                    if (string.IsNullOrEmpty(Str_OLD_JSON_FILE))
                    {
                        Str_OLD_JSON_FILE = "0";
                    }

                    if (Convert.ToInt32(Str_TMP_FILE) > Convert.ToInt32(Str_OLD_JSON_FILE))
                    {
                        OldJsonFileName = TMP_FILE;
                    }
                }

                foreach (string NEW_FILE in Directory.GetFileSystemEntries(Environment.CurrentDirectory, "UIandDevice*.json"))
                {
                    NewJsonFileName = NEW_FILE;
                }

                //File process
                if (!File.Exists(m_tmpPath + "\\" + Path.GetFileName(NewDbFileName)))
                {
                    // The bundled file is copied only when the data folder has no file of that
                    // name. A bundled file with a new number is added beside the old copy, which
                    // the update worker then reads. With no bundled database, the name is empty
                    // and File.Copy throws.
                    File.Copy(NewDbFileName, m_tmpPath + "\\" + Path.GetFileName(NewDbFileName));
                }

                if (!File.Exists(m_tmpPath + "\\" + Path.GetFileName(NewJsonFileName)))
                {
                    File.Copy(NewJsonFileName, m_tmpPath + "\\" + Path.GetFileName(NewJsonFileName));
                }

                // FileMode.Create truncates error.log on every start.
                m_fileStream    = new FileStream(m_tmpPath + "\\error.log", FileMode.Create);
                m_streamWriter  = new StreamWriter(m_fileStream);

                // Opens SQLite connection
                m_SqlConn       = new SQLiteConnection("Data source = " + m_tmpPath + "\\" + Path.GetFileName(NewDbFileName));
                m_SqlConn.Open();
                m_SqlCmd        = m_SqlConn.CreateCommand();
                
                m_szDBPath      = m_tmpPath + "\\" + Path.GetFileName(NewDbFileName);
                // The delete worker counts and removes records through this wrapper.
                m_DBConnecter   = new DBConnecter(m_SqlConn);
                m_DataTable     = new DataTable();


                // Find the custom DB file
                foreach (string NEW_FILE in Directory.GetFileSystemEntries(Environment.CurrentDirectory, "custom*.db"))
                {
                    NewCustomFileName = NEW_FILE;
                }


                // The custom database is optional. The connection, command, path and table below
                // are set only when a bundled custom*.db exists.
                if (!string.IsNullOrEmpty(NewCustomFileName))
                {

                    // The same highest-number selection.
                    foreach (string TMP_FILE in Directory.GetFileSystemEntries(m_tmpPath, "custom*.json"))
                    {
                        string Str_TMP_FILE = Regex.Replace(TMP_FILE, @"[^0-9]", "");
                        string Str_OLD_JSON_FILE = Regex.Replace(OldCustomFileName, @"[^0-9]", "");
                        if (string.IsNullOrEmpty(Str_TMP_FILE))
                        {
                            Str_TMP_FILE = "0";
                        }

                        if (string.IsNullOrEmpty(Str_OLD_JSON_FILE))
                        {
                            Str_OLD_JSON_FILE = "0";
                        }

                        if (Convert.ToInt32(Str_TMP_FILE) > Convert.ToInt32(Str_OLD_JSON_FILE))
                        {
                            OldCustomFileName = TMP_FILE;
                        }
                    }



                    //File process
                    if (!File.Exists(m_tmpPath + "\\" + Path.GetFileName(NewCustomFileName)))
                    {
                        File.Copy(NewCustomFileName, m_tmpPath + "\\" + Path.GetFileName(NewCustomFileName));
                    }

                    // Opens SQLite connection
                    m_SqlConnCustom = new SQLiteConnection("Data source = " + m_tmpPath + "\\" + Path.GetFileName(NewCustomFileName));
                    m_SqlConnCustom.Open();
                    m_SqlCmdCustom = m_SqlConnCustom.CreateCommand();

                    m_szDBPathCustom = m_tmpPath + "\\" + Path.GetFileName(NewCustomFileName);
                    m_DBConnecterCustom = new DBConnecter(m_SqlConnCustom);
                    m_DataTableCustom = new DataTable();
                }

 
                // The delegates are kept in fields so they stay referenced while native code holds
                // them; a delegate that is only a local could be collected while still in use.
                m_CBNotify      =   new DeviceWrapper.AVISP_NOTIFY_CALLBACK(fnNotifyCallback);
                m_CBEvent       =   new DeviceWrapper.AVISP_EVENT_NOTIFY_CALLBACK(Camera_fnDeviceEventCallback);
                m_CBStatus      =   new DeviceWrapper.AVISP_SCAN_STATUS_CALLBACK(Camera_fnScanStatusCallback);
                

                UpdateDatabase();
                SetUILanguage();
                InitDevices();

                StringBuilder szOutValue = null;
                int nLength = 0;
                // A two-call pattern: the first call with a null buffer returns the needed length,
                // and only a zero return with a positive length leads to the second call that
                // fills the buffer.
                if( DeviceWrapper.AviSP_GetCertificatePermission(null, out nLength, ENUM_PERMISSION_DATA_TYPE.AVISP_DATA_TYPE_REGINFO) == 0 && nLength > 0 )
                {
                    szOutValue = new StringBuilder(nLength);
                    DeviceWrapper.AviSP_GetCertificatePermission(szOutValue, out nLength, ENUM_PERMISSION_DATA_TYPE.AVISP_DATA_TYPE_REGINFO);
                }

                string szOutText = (szOutValue == null ? "" : szOutValue.ToString());
                // The registration info is comma-separated, and field index 3 must be a yyyy-MM-dd
                // end date. Any other format makes ParseExact throw, and the outer catch skips the
                // rest of startup.
                string [] arr_strOutput = szOutText.Split(',');

                if(!string.IsNullOrEmpty(szOutText) && arr_strOutput.Length > 3)
                {   
                    DateTime EndDate = DateTime.ParseExact(arr_strOutput[3], "yyyy-MM-dd", null);
                    // EndDate is at midnight, so its own day already counts partly as past. For
                    // example, 45.5 days left shows nothing, 12 days shows the ALERT1 text, and -3
                    // days shows the ALERT3 text.
                    double RemainingDays = new TimeSpan(EndDate.Ticks - DateTime.Now.Ticks).TotalDays;
                    if (RemainingDays < 30)
                    {
                        string SaveKeyMsg = m_ResLang.GetString("MSG_PERMISSION_DATE_ALERT1") + " " + EndDate.ToString("D") + " " + m_ResLang.GetString("MSG_PERMISSION_DATE_ALERT2");
                        // The qualification has expired
                        if (RemainingDays < 0)
                        {
                            SaveKeyMsg = m_ResLang.GetString("MSG_PERMISSION_DATE_ALERT3") + " " + EndDate.ToString("D") + " " + m_ResLang.GetString("MSG_PERMISSION_DATE_ALERT2");
                        }
                        FormMsgBox3 mf3 = new FormMsgBox3(this, SaveKeyMsg, 1);
                        mf3.ShowDialog();
                    }
                }

                // Builds the type list and its UI from the settings file and the data-folder copy
                // of the JSON.
                Setting.InitUIandSetting(ref m_ListDeviceSupport, ref m_ListID, SETTING_CFG_FILENAME, m_tmpPath + "\\" + Path.GetFileName(NewJsonFileName), this);

                this.TAB_CTRL.TabPages.Remove(this.sample_TAB);
                // Selects the first type and calls the tab handler directly with null arguments,
                // so that type's view loads without a user click.
                m_nType = 0;
                TAB_CTRL_SelectedIndexChanged( null, null );
                m_zoomRatio = 0;
                // Two CreateDirectory calls create the Belmeza folder and then its iKnow subfolder
                // under the common documents folder.
                m_szSavePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\Belmeza";
                Directory.CreateDirectory(m_szSavePath);
                m_szSavePath += "\\iKnow";
                Directory.CreateDirectory(m_szSavePath);
                this.KeyPreview = true;
                // Reading base.Handle creates the window handle if needed, so USB device
                // notifications can be registered from inside the constructor.
                UsbNotification.RegisterUsbDeviceNotification(base.Handle);

                m_stProcessInfo = default(ST_PROCESS_INFO);
                m_stDeviceInfo = default(ST_DEVICE_INFO);
                m_fileMapping = new FileMapping();
                m_fileMapping.Init(Constants.CLOUD_UPLOADER_MAP_FILE_NAME, Constants.CLOUD_UPLOADER_MAP_FILE_SIZE);
            }
            catch (Exception Ex)
            {
                WriteErrorLog(Ex.ToString());
            }
        }

        /// <summary>
        /// Runs on the worker thread but reads the current type's grid selection and shows the
        /// confirmation box itself. It reports progress only when deletion was attempted or nothing
        /// was selected.
        /// </summary>
        private void DeleteFilesWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // The combined, barcode and ID strings are cleared before any row is removed.
            m_szCombineData = "";
            m_szCode128 = "";
            m_szID = "";
            try
            {
                int nTmp = m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows.GetRowCount(DataGridViewElementStates.Selected);
                m_DBConnecter.GetDataNum(m_ListID[m_nType].szType);

                
                // Deletes only when at least one grid row is selected and the database holds at
                // least one record of this type.
                if (nTmp > 0 && m_DBConnecter.GetDataNum(m_ListID[m_nType].szType) > 0)
                {
                    // A single selected row is deleted without asking; two or more rows need a
                    // Yes.
                    if (nTmp >= 2)
                    {
                        DialogResult result = MessageBox.Show(m_ResLang.GetString("MSG_DELETE_1") + nTmp + m_ResLang.GetString("MSG_DELETE_2"), "iKnow", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        if (result == DialogResult.No)
                        {
                            // On No, the selection handler reloads the current row, and the return
                            // skips ReportProgress, so the progress handler does not run.
                            DATA_G_SelectionChanged( null, null );
                            return;
                        }
                        else if (result == DialogResult.Yes)
                        {
                            myUI(true, this.PANEL_PROCESSING);
                            // The processing panel is shown only for a confirmed multi-row delete.
                            // isDelete tells RunWorkerCompleted to hide it again.
                            isDelete = true;
                        }
                    }

                    int[]       arrDgvIndex  = new int[nTmp];
                    DataRow[]   arrDataRow;

                    // The bound DataRows are collected before anything is deleted, so the loop
                    // below works from a fixed list.
                    arrDataRow = new DataRow[nTmp];
                    for (int i = 0; i < nTmp; i++)
                    {
                        arrDataRow[i] = ((DataRowView)m_ListID[m_nType].UIControl.panelLeft.DataGV.SelectedRows[i].DataBoundItem).Row;
                        arrDgvIndex[i] = m_ListID[m_nType].UIControl.panelLeft.DataGV.SelectedRows[i].Index;
                    }

                    for (int i = 0; i < nTmp; i++)
                    {
                        try
                        {
                            // Finds the row in m_DataTable. If the row is not there, IndexOf
                            // returns -1, the indexer throws, and the catch logs the error and
                            // moves to the next row.
                            int tableIndex  = m_DataTable.Rows.IndexOf(arrDataRow[i]);
                            string szPath   = m_DataTable.Rows[tableIndex]["ImagePath"].ToString();
                            ArrayList arr   = new ArrayList();
                            // ImagePath holds ';'-separated file paths, and each one is deleted
                            // separately. A failed delete, including the empty entry from an empty
                            // path, is logged and the loop continues.
                            string[] aszFile= szPath.Split(new char[] { ';' });
                            
                            for (int k = 0; k < aszFile.Count(); k++)
                            {
                                try
                                {
                                    File.Delete(aszFile[k]);
                                }
                                catch (Exception Ep)
                                {
                                    WriteErrorLog(Ep.ToString());
                                }
                            }

                            // Face image files are deleted only when this type's field order
                            // contains FaceImage.
                            foreach (string KEY in m_ListID[m_nType].arrOrder)
                            {
                                if (KEY == "FaceImage")
                                {
                                    string[] aszFileFace = m_DataTable.Rows[tableIndex]["FaceImage"].ToString().Split( new char[] { ';' } );
                                    for (int k = 0; k < aszFileFace.Count(); k++)
                                    {
                                        try
                                        {
                                            File.Delete(aszFileFace[k]);
                                        }
                                        catch (Exception Ep2)
                                        {
                                            WriteErrorLog(Ep2.ToString());
                                        }
                                    }
                                }
                            }


                            // The record is removed by its ImagePath value after its files, so a
                            // record with an empty path stays in the database even though the
                            // delete was attempted.
                            if (!string.IsNullOrEmpty(szPath))
                            {
                                arr.Add(szPath);
                                m_DBConnecter.DeleteDBData(m_ListID[m_nType].szType, arr, "ImagePath");
                            }
                        }
                        catch (Exception Ep3)
                        {
                            WriteErrorLog(Ep3.ToString());
                        }                       
                    }
                }

                // Starts DeleteFilesWorker_ProgressChanged, which refreshes the grid and picks the
                // row to show.
                worker.ReportProgress(0, 1);
            }
            catch (Exception Ep)
            {
                // If reading the selection or counting records fails, the current row is reloaded
                // and no progress is reported.
                DATA_G_SelectionChanged(null, null); 
                WriteErrorLog(Ep.ToString());
            }
        }

        private void DeleteFilesWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            int nTmp = m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows.GetRowCount(DataGridViewElementStates.Selected);
            // Remembers the first selected row before the refresh changes the grid; it is 0 when
            // nothing is selected.
            int DGVNowRow = (nTmp == 0 ? 0 : m_ListID[m_nType].UIControl.panelLeft.DataGV.SelectedRows[0].Index);

            Refresh_DGV(m_nCurrentPageIdx);

            // The page is now empty. If the database has no records of this type, every view is
            // cleared; otherwise the last page is loaded.
            if (m_ListID[m_nType].UIControl.panelLeft.DataGV.RowCount == 0)
            {
                if( m_DBConnecter.GetDataNum(m_ListID[m_nType].szType) == 0 )
                {
                    for (int i = 0; i < m_ListID[m_nType].UIControl.panelLeft.panelImage.Picbxs.Count(); i++)
                    {
                        m_ListID[m_nType].UIControl.panelLeft.panelImage.Picbxs[i].Image = null;
                    }

                    // The right-hand picture is cleared on each pass and set to the default
                    // profile image once FaceImage is reached. Without a FaceImage key, it stays
                    // empty.
                    foreach (string KEY in m_ListID[m_nType].arrOrder)
                    {
                        m_ListID[m_nType].UIControl.panelRight.Picbox.Image = null;
                        if (KEY == "FaceImage")
                        {
                            // 默認圖片
                            m_ListID[m_nType].UIControl.panelRight.Picbox.Image = iKnow.Properties.Resources.ProfilePhoto_512x512;
                            break;
                        }
                    }

                    for (int i = 0; i < m_ListID[m_nType].UIControl.panelRight.listItemCtrl.Count; i++)
                    {
                        myUI("", m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].Textbox);


                        for (int j = 0; j < m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker.Length; j++)
                        {
                            // Date pickers are reset to a fixed early date instead of being left
                            // blank.
                            myUI(new DateTime(1912, 1, 1, 0, 0, 0), m_ListID[m_nType].UIControl.panelRight.listItemCtrl[i].DTPicker[j]);
                        }
                    }

                    m_ListID[m_nType].UIControl.panelLeft.panelPage.TxtDataNow.Text = "0";
                }
                else
                {
                    // Records remain on earlier pages, so the last page is loaded and its last row
                    // is aimed at; for example, a page size of 10 gives row 9, which is clamped
                    // below.
                    Refresh_End_DGV();
                    DGVNowRow = m_nDGVPageSize-1;
                }
            }
            else
            {
                // The page still has rows, so the selection moves one row up to the row before the
                // deleted one; row 0 stays at 0.
                if (DGVNowRow > 0)
                {
                    DGVNowRow--;
                }
            }

            if( m_DataTable.Rows.Count != 0)
            {
                // Clamps to the last existing row; for example, a target of row 9 with 4 rows
                // gives row 3.
                if (m_ListID[m_nType].UIControl.panelLeft.DataGV.RowCount <= DGVNowRow)
                {
                    DGVNowRow = m_ListID[m_nType].UIControl.panelLeft.DataGV.RowCount - 1;
                }
                // After deleting more than two rows, the top row is shown.
                if (nTmp > 2)
                {
                    DGVNowRow = 0;
                }
                
                m_ListID[m_nType].UIControl.panelLeft.DataGV.CurrentCell = m_ListID[m_nType].UIControl.panelLeft.DataGV.Rows[DGVNowRow].Cells[0];
                
                m_ListID[m_nType].UIControl.panelLeft.DataGV.Refresh();
                // ProgressChanged normally runs on the thread that started the worker; the Invoke
                // branch covers calls made from any other thread.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        UpdatePictureBox(DGVNowRow);
                        UpdateTextBox(DGVNowRow);
                        m_ListID[m_nType].UIControl.panelLeft.DataGV.HorizontalScrollingOffset = 0;//DGV Column First
                    }));
                }
                else
                {
                    UpdatePictureBox(DGVNowRow);
                    UpdateTextBox(DGVNowRow);
                    m_ListID[m_nType].UIControl.panelLeft.DataGV.HorizontalScrollingOffset = 0;//DGV Column First
                }
                
            }
            
        }

        private void DeleteFilesWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Hides the panel only when a confirmed multi-row delete showed it.
            if (this.isDelete == true)
            {
                myUI(false, this.PANEL_PROCESSING);
                this.isDelete = false;
            }
        }

        /// <summary>
        /// Copies table data from the old database copy into the new working copy. Any exception
        /// outside the inner catches ends DoWork and goes to RunWorkerCompleted in e.Error, which
        /// that handler does not read.
        /// </summary>
        private void UpdateDatabaseWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // Holds the worker here until m_bCanUpdateDB is true. RunWorkerCompleted sets it back
            // to false, so the next run waits again.
            do
            {
                
            } while (!m_bCanUpdateDB);

            // Scanning is stopped before the databases are touched; the completion handler
            // restarts it.
            DeviceWrapper.AviSP_StopScan(m_hAviScanHnd);

            // The busy control belongs to the UI thread, so it is set there.
            this.Invoke(new MethodInvoker(() =>
            {
                this.PROC_INDIC.Text = "Database \n Uploding...";
                this.PROC_INDIC.ShowText = true;
            }));

            myUI(true, this.PANEL_PROCESSING);

            // Split filename under the old database
            String[] OldDatabaseFileShow = Path.GetFileNameWithoutExtension(OldDbFileName).Split(new char[] { '_' });

            // Split filename under the new database
            String[] NewDatabaseFileShow = Path.GetFileNameWithoutExtension(NewDbFileName).Split(new char[] { '_' });

            // Upgrade Database
            if (OldDatabaseFileShow.Length < 2)
            {
                // Not found DB version
                for (int i = 0; i < DBVersion.TABLE_VERSION.Length; i++)
                {
                    try
                    {
                        // Delete duplicate data
                        if (DBVersion.TABLE_VERSION[i] == "IDID")
                        {
                            string sqlIDID = "delete From[IDID] Where rowid not In (Select Min(rowid) From [IDID] Group By ImagePath)";
                            SQLiteAction(OldDbFileName, sqlIDID);
                        }
                    }
                    catch (SQLiteException)
                    {
                        continue;
                    }

                    try
                    {
                        // Copies this table into the new working copy. An SQLiteException is
                        // ignored, so a table that fails is left as it is and the loop moves on.
                        InsertCmd_Values(m_tmpPath + "\\" + Path.GetFileName(NewDbFileName), DBVersion.TABLE_VERSION[i]);
                    }
                    catch (SQLiteException)
                    {
                    }
                }
                return;
            }

            // Found DB version
            if (OldDatabaseFileShow.Length == 2 && Convert.ToInt32(OldDatabaseFileShow[1]) < Convert.ToInt32(NewDatabaseFileShow[1]))
            {
                for (int i = 0; i < DBVersion.TABLE_VERSION.Length; i++)
                {
                    try
                    {
                        // Delete duplicate data
                        if (DBVersion.TABLE_VERSION[i] == "IDID")
                        {
                            string sqlIDID = "delete From[IDID] Where rowid not In (Select Min(rowid) From [IDID] Group By ImagePath)";
                            SQLiteAction(OldDbFileName, sqlIDID);
                        }
                    }
                    catch (SQLiteException)
                    {
                        continue;
                    }

                    try
                    {
                        InsertCmd_Values(m_tmpPath + "\\" + Path.GetFileName(NewDbFileName), DBVersion.TABLE_VERSION[i]);
                    }
                    catch (SQLiteException)
                    {
                    }
                }
            }
        }

        private void UpdateDatabaseWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread, so the indicator is reset directly without Invoke.
            myUI(false, this.PANEL_PROCESSING);

            this.PROC_INDIC.Text = "";
            this.PROC_INDIC.ShowText = false;

            if (m_hAviScanHnd != IntPtr.Zero)
            {
                // Belmeza SDK set setting
                m_pstScanPropertyIn = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ST_SCAN_PROPERTY)));
                Marshal.StructureToPtr(m_stScanProperty, m_pstScanPropertyIn, false);
                ENUM_AVISP_STATUS enStatus = ENUM_AVISP_STATUS.AVISP_STATUS_FAILED;

                IntPtr pScanProperty = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ST_SCAN_PROPERTY)));
                Marshal.StructureToPtr(m_stScanProperty, pScanProperty, false);
                enStatus = DeviceWrapper.AviSP_SetScanProperty(m_hAviScanHnd, pScanProperty, m_CBNotify, Handle);
                Marshal.FreeHGlobal(pScanProperty);
                Console.WriteLine("AviSP_SetScanProperty [Success]");

                // Scanning restarts for every device except one whose friendly name contains the
                // model string tested here.
                if (!m_listActiveDeviceInfo[m_nCurrentDevice].szFriendlyName.Contains("OpticSlim 550"))
                {
                    // Belmeza SDK Start Scan
                    enStatus = ENUM_AVISP_STATUS.AVISP_STATUS_FAILED;
                    
                    enStatus = DeviceWrapper.AviSP_StartScan(m_hAviScanHnd, m_CBStatus, Handle);
                    // When the start call fails, the flags are reset and the method returns before
                    // the grid refresh.
                    if (enStatus != ENUM_AVISP_STATUS.AVISP_STATUS_SUCCESS)
                    {
                        Console.WriteLine("AviSP_StartScan [Fail] : " + ((int)enStatus).ToString());
                        Cursor.Current = Cursors.Default;
                        m_bCanUpdateDB = false;
                        m_bUpdateDBEnd = true;
                        return;
                    }
                    Console.WriteLine("AviSP_StartScan [Success]");
                }
                Refresh_DGV(0);
            }
            // Both exit paths set m_bCanUpdateDB to false and m_bUpdateDBEnd to true.
            m_bCanUpdateDB = false;
            m_bUpdateDBEnd = true;
        }

        /// <summary>
        /// Rebinds or repaints a grid on the UI thread while keeping its column widths. bRefresh
        /// true only repaints; false sets DataSource to null and back to force a rebind. Columns
        /// are made unsortable each time.
        /// </summary>
        public void myUI(int nowRow, bool bRefresh, DataGridView datag)
        {
            try
            {
                MethodInvoker action = () =>
                {
                    int[] arrWidth = new int[datag.Columns.Count];
                    for (int i = 0; i < arrWidth.Length; i++)
                    {
                        arrWidth[i] = datag.Columns[i].Width;
                    }

                    if (bRefresh)
                    {
                        datag.Refresh();
                    }
                    else
                    {
                        object dataSource = datag.DataSource;
                        datag.DataSource = null;
                        datag.DataSource = dataSource;
                    }

                    for (int i = 0; i < arrWidth.Length; i++)
                    {
                        datag.Columns[i].Width = arrWidth[i];
                        datag.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                    }

                    try
                    {
                        // -1 leaves the current cell unchanged. A row index beyond the grid is
                        // ignored through the caught ArgumentOutOfRangeException.
                        if (nowRow != -1)
                        {
                            datag.CurrentCell = datag.Rows[nowRow].Cells[0];
                        }
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }
                    datag.AllowUserToAddRows = false;
                };

                if (this.InvokeRequired)
                {
                    this.Invoke(action);
                }
                else
                {
                    action();
                }
            }
            catch (Exception Ex)
            {
                WriteErrorLog(Ex.ToString());
            }
        }

        /// <summary>
        /// Sets a date picker's value on the UI thread and repaints it, logging any failure.
        /// </summary>
        public void myUI(DateTime datetime, DateTimePicker dtp)
        {
            try
            {
                MethodInvoker action = () =>
                {
                    dtp.Value = datetime;
                    dtp.Refresh();
                };

                if (this.InvokeRequired)
                {
                    this.Invoke(action);
                }
                else
                {
                    action();
                }
            }
            catch (Exception Ex)
            {
                WriteErrorLog(Ex.ToString());
            }
        }

        /// <summary>
        /// Shows or hides a panel on the UI thread and sets the other items' enabled state to the
        /// opposite. The visibility check runs on the caller's thread before any Invoke, and when
        /// the panel is already in the requested state, nothing changes.
        /// </summary>
        public void myUI(bool vis, Panel pan)
        {
            if (pan.Visible == vis)
            {
                return;
            }

            try
            {
                MethodInvoker action = () =>
                {
                    EnabledItem(!vis);
                    pan.Visible = vis;
                    pan.Refresh();
                };

                if (this.InvokeRequired)
                {
                    this.Invoke(action);
                }
                else
                {
                    action();
                }
            }
            catch (Exception Ex)
            {
                WriteErrorLog(Ex.ToString());
            }
        }

        /// <summary>
        /// Sets a toolbar button's checked state on the UI thread, logging any failure.
        /// </summary>
        public void myUI(bool bcheck, ToolStripButton tsb)
        {
            try
            {
                MethodInvoker action = () =>
                {
                    tsb.Checked = bcheck;
                };

                if (this.InvokeRequired)
                {
                    this.Invoke(action);
                }
                else
                {
                    action();
                }
            }
            catch (Exception Ex)
            {
                WriteErrorLog(Ex.ToString());
            }
        }
    }
}
