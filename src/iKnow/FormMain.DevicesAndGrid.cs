/*
 * The main form's background workers are wired here, the scanners are set up, and the paged record
 * grid is run. InitDevices lists the scanners through DeviceWrapper, pairs each with its
 * supported-device settings and opens the selected one. OpenDevice registers the callbacks, and
 * StartScanning sends the current type's recognition settings, so device changes and tab changes
 * both end in StartScanning. Refresh_DGV loads one page of the current type: all rows, a search or
 * a filter. GetPageCount counts the rows in the same mode, and a selection change loads that row's
 * images and fields. Smaller helpers write the error log, copy rows of an old database, pick
 * export columns and read bitmap pixels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace iKnow
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// One lock for every thread that writes the log, since both workers and the UI thread call
        /// WriteErrorLog.
        /// </summary>
        private static readonly object m_logLock = new object();

        /// <summary>
        /// Appends a time-stamped line to error.log. Before the log is opened the line is dropped.
        /// </summary>
        public static void WriteErrorLog(string szError)
        {
            lock (m_logLock)
            {
                // The null check sits inside the lock, so the writer is tested and used under the
                // same lock.
                if (m_streamWriter == null)
                    return;
                m_streamWriter.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + szError);
                // Each line is flushed at once, so the log on disk is current even if the process
                // ends suddenly.
                m_streamWriter.Flush();
            }
        }

        public string getSolution()
        {
            return Setting.m_szSolution;
        }

        /// <summary>
        /// Creates every worker and attaches its handlers; this must run before any worker is
        /// started. RefreshDeviceWorker and RefreshDevicesWorker share both handlers, the two
        /// export-file workers share one completion handler, and CalibrationBackgroundWorker has
        /// only DoWork.
        /// </summary>
        private void InitWorker()
        {
            ExportBackgroundWorker = new BackgroundWorker();
            ImportBackgroundWorker = new BackgroundWorker();
            RefreshDeviceWorker = new BackgroundWorker();
            ExportBankListBackgroundWorker = new BackgroundWorker();
            ExportTWNIDPICBackgroundWorker = new BackgroundWorker();
            CalibrationBackgroundWorker = new BackgroundWorker();
            DeleteAllFilesWorker = new BackgroundWorker();
            DeleteAllFilesWorker.DoWork += DeleteAllFilesWorker_DoWork;
            DeleteAllFilesWorker.RunWorkerCompleted += DeleteAllFilesWorker_RunWorkerCompleted;
            RefreshDevicesWorker = new BackgroundWorker();
            RefreshDeviceWorker.DoWork += RefreshDeviceWorker_DoWork;
            RefreshDeviceWorker.RunWorkerCompleted += RefreshDeviceWorker_RunWorkerCompleted;
            RefreshDevicesWorker.DoWork += RefreshDeviceWorker_DoWork;
            RefreshDevicesWorker.RunWorkerCompleted += RefreshDeviceWorker_RunWorkerCompleted;
            CalibrationBackgroundWorker.DoWork += CalibrationBackgroundWorker_DoWork;

            UpdateDatabaseWorker = new BackgroundWorker();
            // Only this worker and DeleteFilesWorker accept CancelAsync.
            UpdateDatabaseWorker.WorkerSupportsCancellation = true;
            UpdateDatabaseWorker.DoWork += UpdateDatabaseWorker_DoWork;
            UpdateDatabaseWorker.RunWorkerCompleted += UpdateDatabaseWorker_RunWorkerCompleted;

            DeleteFilesWorker = new BackgroundWorker();
            // DeleteFilesWorker alone reports progress, through DeleteFilesWorker_ProgressChanged.
            DeleteFilesWorker.WorkerReportsProgress = true;
            DeleteFilesWorker.WorkerSupportsCancellation = true;
            DeleteFilesWorker.DoWork += DeleteFilesWorker_DoWork;
            DeleteFilesWorker.ProgressChanged += DeleteFilesWorker_ProgressChanged;
            DeleteFilesWorker.RunWorkerCompleted += DeleteFilesWorker_RunWorkerCompleted;

            ExportBackgroundWorker.DoWork += ExportBackgroundWorker_DoWork;
            ExportBackgroundWorker.RunWorkerCompleted += ExportBackgroundWorker_RunWorkerCompleted;
            ImportBackgroundWorker.DoWork += ImportBackgroundWorker_DoWork;
            ImportBackgroundWorker.RunWorkerCompleted += ImportBackgroundWorker_RunWorkerCompleted;
            ExportBankListBackgroundWorker.DoWork += ExportBankListBackgroundWorker_DoWork;
            ExportBankListBackgroundWorker.RunWorkerCompleted += ExportFileWorker_RunWorkerCompleted;
            ExportTWNIDPICBackgroundWorker.DoWork += ExportTWNIDPICBackgroundWorker_DoWork;
            ExportTWNIDPICBackgroundWorker.RunWorkerCompleted += ExportFileWorker_RunWorkerCompleted;
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // The dialogs are created once here and reused for the life of the form; several take
            // this form to read its fields.
            m_FormSetting = new FormSetting(this);
            m_FormFilter = new FormFilter(this);
            m_FormFilterCheck = new FormFilterCheck(this);
            m_FormFilterReceipt = new FormFilterReceipt(this);
            m_FormFullScreen = new FormFullScreen();
            m_FormCustom = new FormCustom(this);
            m_FormHistory = new FormHistory(this);
            m_FormMsgBox = new FormMsgBox(this);
            m_FormMsgBox2 = new FormMsgBox2(this);
            m_FormMsgBox3 = new FormMsgBox3(this, m_ResLang.GetString("MSG_DUPLEX_MERGE"), 0);
            m_FormMsgBox5 = new FormMsgBox5(this);
            // Mono lays out a ToolStripTextBox that does not size itself at width 0; its box's
            // minimum size keeps the designed width.
            TXT_SEARCH.Control.MinimumSize = TXT_SEARCH.Size;

            // The supported devices are known only once the settings are read, and the save
            // folder only after the first tab was laid out, so the scanner is set up again here.
            InitDevices();
            // This is set only after the scanner setup above has run.
            m_bCanUpdateDB = true;
        }

        /// <summary>
        /// An upgrade is due when the data folder holds an older main database than the shipped one.
        /// </summary>
        private void UpdateDatabase()
        {
            // Only the file names are compared. An old "a.db" beside a new "b.db" starts the
            // upgrade worker, and an empty OldDbFileName means there is no old database to
            // upgrade.
            if (!string.IsNullOrEmpty(OldDbFileName) && Path.GetFileName(OldDbFileName) != Path.GetFileName(NewDbFileName))
            {
                UpdateDatabaseWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Each call opens its own connection to szDbFile and closes it when done; m_SqlConn and
        /// its lock are not involved.
        /// </summary>
        private void SQLiteAction(string szDbFile, string szSql)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data source = " + szDbFile))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(szSql, conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Copies every row of szTable from the old database into the same table of szNewDbFile,
        /// one INSERT ... VALUES per row, over the columns the old table has.
        /// </summary>
        private void InsertCmd_Values(string szNewDbFile, string szTable)
        {
            // The whole old table is read into memory, and the old connection is closed before the
            // new one opens.
            DataTable dtOld = new DataTable();
            using (SQLiteConnection conn = new SQLiteConnection("Data source = " + OldDbFileName))
            {
                conn.Open();
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter("SELECT * FROM [" + szTable + "]", conn))
                {
                    adapter.Fill(dtOld);
                }
            }

            using (SQLiteConnection conn = new SQLiteConnection("Data source = " + szNewDbFile))
            {
                conn.Open();
                // For old columns ID and Name the statement lists [ID],[Name] with values @p0,@p1.
                // The new table must have each old column, and its other columns get their
                // defaults.
                string szColumns = string.Join(",", dtOld.Columns.Cast<DataColumn>().Select(c => "[" + c.ColumnName + "]"));
                string szValues = string.Join(",", dtOld.Columns.Cast<DataColumn>().Select(c => "@p" + c.Ordinal));
                // All rows are committed together. If an insert throws, the transaction is
                // disposed without Commit, and none of the rows are kept.
                using (SQLiteTransaction trans = conn.BeginTransaction())
                {
                    foreach (DataRow row in dtOld.Rows)
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO [" + szTable + "] (" + szColumns + ") VALUES (" + szValues + ")", conn, trans))
                        {
                            foreach (DataColumn col in dtOld.Columns)
                            {
                                // Parameters are bound by column ordinal, matching the
                                // placeholders built above.
                                cmd.Parameters.AddWithValue("@p" + col.Ordinal, row[col]);
                            }
                            cmd.ExecuteNonQuery();
                        }
                    }
                    trans.Commit();
                }
            }
        }

        private void SetUILanguage()
        {
            BTN_IMPORT.ToolTipText = m_ResLang.GetString("MAIN_TIP_IMPORT");
            BTN_EXPORT.ToolTipText = m_ResLang.GetString("MAIN_TIP_EXPORT");
            BTN_SAVE.ToolTipText = m_ResLang.GetString("MAIN_BTN_SAVE");
            BTN_DELETE.ToolTipText = m_ResLang.GetString("MAIN_TIP_DELETE");
            BTN_SETTING.ToolTipText = m_ResLang.GetString("MAIN_TIP_SETTING");
            BTN_FIRST_DATA.ToolTipText = m_ResLang.GetString("MAIN_TIP_FIRST");
            BTN_PREV_DATA.ToolTipText = m_ResLang.GetString("MAIN_TIP_PREV");
            BTN_NEXT_DATA.ToolTipText = m_ResLang.GetString("MAIN_TIP_NEXT");
            BTN_LAST_DATA.ToolTipText = m_ResLang.GetString("MAIN_TIP_LAST");
            BTN_UPLOAD.ToolTipText = m_ResLang.GetString("MAIN_TIP_UPLOAD");
            BTN_COPY.ToolTipText = m_ResLang.GetString("MAIN_TIP_COPY");
            BTN_FILTER.ToolTipText = m_ResLang.GetString("MAIN_TIP_FILTER");
            BTN_SEARCH.ToolTipText = m_ResLang.GetString("MAIN_TIP_SEARCH");
            BTN_INSERTPICTURE.ToolTipText = m_ResLang.GetString("MAIN_TIP_INSERTPICTURE");
            BTN_CUSTOM.ToolTipText = m_ResLang.GetString("MAIN_TIP_CUSTOM");
            BTN_STAFF.ToolTipText = m_ResLang.GetString("MAIN_TIP_STAFF");
            BTN_BANKLIST.ToolTipText = m_ResLang.GetString("MAIN_TIP_BANKLIST");
            BTN_TWNIDIMGEXPORT.ToolTipText = m_ResLang.GetString("MAIN_TIP_TWNIDIMGEXPORT");
            BTN_CALIBRATION.ToolTipText = m_ResLang.GetString("MAIN_TIP_CALIBRATION");
            BTN_LICENSETOOL.ToolTipText = m_ResLang.GetString("MAIN_TIP_LICENSETOOL");
            BTN_DELETEALL.ToolTipText = m_ResLang.GetString("MAIN_TIP_DELETEALL");
            BTN_ABOUT.ToolTipText = m_ResLang.GetString("MAIN_TIP_ABOUT");
            this.Text = m_ResLang.GetString("MAIN_TITLE");
        }

        /// <summary>
        /// Lists the scanners, matches each with its entry of SettingConfig.json "Devices" and opens
        /// the current one. With no scanner the refresh button takes the device list's place.
        /// </summary>
        private void InitDevices()
        {
            // Any open scanner is stopped and released first; with no open scanner, CloseDevice
            // returns at once.
            CloseDevice();
            ST_DEVICE_INFO[] devices;
            DeviceWrapper.AviSP_GetDeviceList(out devices);
            m_listActiveDeviceInfo = new List<ST_DEVICE_INFO>(devices);
            m_ListDeviceOnline = new List<Setting.DeviceControl>();
            foreach (ST_DEVICE_INFO info in devices)
            {
                // A scanner is matched to SettingConfig.json by VID and PID. One with no entry
                // gets a DeviceControl built from its IDs, so m_ListDeviceOnline stays
                // index-aligned with devices.
                Setting.DeviceControl dev = m_ListDeviceSupport.Find(d => d.VID == info.usVID && d.PID == info.usPID);
                m_ListDeviceOnline.Add(dev ?? new Setting.DeviceControl(info.usVID, info.usPID, 0, 0));
            }

            COMBO_DEVICE_LIST.Items.Clear();
            // The items are added in device order, so a combo index is also an index into
            // m_listActiveDeviceInfo.
            COMBO_DEVICE_LIST.Items.AddRange(devices.Select(d => (object)d.szFriendlyName).ToArray());
            COMBO_DEVICE_LIST.Visible = devices.Length > 0;
            BTN_DEVICE_REFRESH.Visible = devices.Length == 0;
            if (devices.Length == 0)
                return;

            // If the saved index is past the end after an unplug, the first scanner is used. For
            // example, index 2 with two scanners left becomes 0.
            if (m_nCurrentDevice >= devices.Length)
                m_nCurrentDevice = 0;
            // Setting the index raises SelectedIndexChanged. That handler returns because the
            // index equals m_nCurrentDevice, so the device is opened only by the call below.
            COMBO_DEVICE_LIST.SelectedIndex = m_nCurrentDevice;
            OpenDevice();
        }

        private void OpenDevice()
        {
            m_szCurrentDevice = m_listActiveDeviceInfo[m_nCurrentDevice].szFriendlyName;
            // CloseDevice later tests and clears the handle stored here.
            DeviceWrapper.AviSP_OpenDevice(m_listActiveDeviceInfo[m_nCurrentDevice], out m_hAviScanHnd);
            // The form's window handle is passed with the event callback.
            DeviceWrapper.AviSP_SetEventCallback(m_hAviScanHnd, m_CBEvent, Handle);
            // Three image-processing entries are allocated once; StartScanning fills entry 2.
            if (m_stScanProperty.stIPProperty == null)
                m_stScanProperty.stIPProperty = new ST_IP_PROPERTY[3];
            // This unmanaged copy is made once and is not freed in this method.
            if (m_pstScanPropertyIn == IntPtr.Zero)
            {
                m_pstScanPropertyIn = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ST_SCAN_PROPERTY)));
                Marshal.StructureToPtr(m_stScanProperty, m_pstScanPropertyIn, false);
            }
            StartScanning();
        }

        private void CloseDevice()
        {
            if (m_hAviScanHnd == IntPtr.Zero)
                return;
            DeviceWrapper.AviSP_StopScan(m_hAviScanHnd);
            DeviceWrapper.AviSP_CloseDevice(m_hAviScanHnd);
            // The handle is cleared, so a later CloseDevice returns at once.
            m_hAviScanHnd = IntPtr.Zero;
        }

        /// <summary>
        /// Sends the current type's scan settings to the open scanner and starts scanning.
        /// </summary>
        private void StartScanning()
        {
            // Before the save folder is known the scanner would have nowhere to put its images.
            if (m_hAviScanHnd == IntPtr.Zero || m_ListID.Count == 0 || m_szSavePath == null)
                return;

            // The recognition settings come from the type of the current tab.
            Setting.IDControl id = m_ListID[m_nType];
            m_stScanProperty.bAutoScan = 1;
            m_stScanProperty.stIPProperty[2].stGeneralConfig.Save.nEnable = 2;
            m_stScanProperty.stIPProperty[2].stGeneralConfig.Save.szFolder = m_szSavePath;
            m_stScanProperty.stIPProperty[2].stGeneralConfig.Save.Recognition.nEnable = 1;
            m_stScanProperty.stIPProperty[2].stGeneralConfig.Save.Recognition.enType = (ENUM_AVIIP_RECOGNIZE_TYPE)id.sdkenType;
            m_stScanProperty.stIPProperty[2].stGeneralConfig.Save.Recognition.nNation = id.sdkenNation;
            m_stScanProperty.stIPProperty[2].stGeneralConfig.Save.Recognition.nReceiptType = id.sdkenReceiptType;
            m_stScanProperty.stIPProperty[2].stGeneralConfig.Save.Recognition.szGeneralProfile = id.sdkeszGeneralProfile;
            m_stScanProperty.stIPProperty[2].stGeneralConfig.Save.Recognition.nSBIR = id.sdkenSBIR;

            // A fresh unmanaged copy is built for each call. DestroyStructure frees the memory
            // marshalled for its fields, such as szFolder, before FreeHGlobal frees the block.
            IntPtr pProperty = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ST_SCAN_PROPERTY)));
            Marshal.StructureToPtr(m_stScanProperty, pProperty, false);
            ENUM_AVISP_STATUS status = DeviceWrapper.AviSP_SetScanProperty(m_hAviScanHnd, pProperty, m_CBNotify, Handle);
            Marshal.DestroyStructure(pProperty, typeof(ST_SCAN_PROPERTY));
            Marshal.FreeHGlobal(pProperty);
            // If the settings are rejected, scanning is not started.
            if (status != ENUM_AVISP_STATUS.AVISP_STATUS_SUCCESS)
            {
                WriteErrorLog("AviSP_SetScanProperty [Fail] : " + (int)status);
                return;
            }
            // Devices whose name contains "OpticSlim 550" scan on their button instead.
            if (!m_szCurrentDevice.Contains("OpticSlim 550"))
            {
                status = DeviceWrapper.AviSP_StartScan(m_hAviScanHnd, m_CBStatus, Handle);
                if (status != ENUM_AVISP_STATUS.AVISP_STATUS_SUCCESS)
                    WriteErrorLog("AviSP_StartScan [Fail] : " + (int)status);
            }
        }

        private void COMBO_DEVICE_LIST_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is -1 while Items.Clear runs. An index equal to m_nCurrentDevice comes
            // from InitDevices, whose scanner is already open.
            if (COMBO_DEVICE_LIST.SelectedIndex < 0 || COMBO_DEVICE_LIST.SelectedIndex == m_nCurrentDevice)
                return;
            CloseDevice();
            m_nCurrentDevice = COMBO_DEVICE_LIST.SelectedIndex;
            OpenDevice();
        }

        // Opening the list changes nothing: a choice is handled by SelectedIndexChanged, and the
        // list is kept current by the plug and unplug notice (WM_DEVICECHANGE in WndProc).
        private void COMBO_DEVICE_LIST_Click(object sender, EventArgs e)
        {
        }

        // Nothing fills m_lsNotify or shows this list, so a click on it has nothing to act on.
        private void LsB_Notification_Click(object sender, EventArgs e)
        {
        }

        private void BTN_SETTING_Click(object sender, EventArgs e)
        {
            // OK may have changed the current type's field order and checks.
            if (m_FormSetting.ShowDialog() == DialogResult.OK)
                UpdateTXT_BOXES();
        }

        /// <summary>
        /// Property management; afterwards the borrow and return drop-downs are filled again.
        /// </summary>
        private void BTN_CUSTOM_Click(object sender, EventArgs e)
        {
            m_szFormCustom = "Assets";
            m_szDBColumnName = "AssetsNo";
            m_FormCustom.ShowDialog();
            UpdateTXT_BOXES();
        }

        private void BTN_STAFF_Click(object sender, EventArgs e)
        {
            m_szFormCustom = "Staff";
            m_szDBColumnName = "ID";
            m_FormCustom.ShowDialog();
            UpdateTXT_BOXES();
        }

        private void TAB_CTRL_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This ignores indexes with no matching type in m_ListID.
            if (TAB_CTRL.SelectedIndex < 0 || TAB_CTRL.SelectedIndex >= m_ListID.Count)
                return;

            m_nType = TAB_CTRL.SelectedIndex;
            m_nLastTab = m_nType;
            // Switching tabs always leaves search and filter mode, so the new tab starts with all
            // its rows.
            m_bSearchMode = false;
            m_bFilterMode = false;
            BTN_SEARCH.Checked = false;
            BTN_FILTER.Checked = false;
            // The bank-list export applies only to CHK and the ID-image export only to TWNID.
            BTN_BANKLIST.Visible = m_ListID[m_nType].szType == "CHK";
            BTN_TWNIDIMGEXPORT.Visible = m_ListID[m_nType].szType == "TWNID";

            Refresh_DGV(0);
            UpdateTXT_BOXES();
            // The scanner is given the new type's recognition settings.
            StartScanning();
        }

        /// <summary>
        /// The columns searched on the current tab: its fields, less a cheque's bank and branch names.
        /// </summary>
        private string[] SearchColumns()
        {
            // For a CHK tab with fields A, BankName and B, the result is A and B; other types keep
            // all their fields.
            return m_ListID[m_nType].UIControl.panelRight.listItemCtrl.Select(c => c.DBName)
                .Where(n => m_ListID[m_nType].szType != "CHK" || (n != "BankName" && n != "BranchName" && n != "TWNCHName")).ToArray();
        }

        private string[] FilterExpression()
        {
            // The first non-null expression wins, checked in the order FormFilter,
            // FormFilterCheck, FormFilterReceipt. "Name=X" splits into the column "Name" and the
            // value "X", and callers use only the first two parts.
            string szExpression = m_FormFilter.m_filterExpression ?? m_FormFilterCheck.m_filterExpression ?? m_FormFilterReceipt.m_filterExpression;
            return szExpression.Split('=');
        }

        /// <summary>
        /// How many pages the current type has in the current mode (all rows, search or filter).
        /// </summary>
        private int GetPageCount()
        {
            int nRows;
            // Here the count is the first cell of the table that DBDataSearch returns for a page
            // size of 0.
            if (m_bSearchMode)
                nRows = Convert.ToInt32(m_DBConnecter.DBDataSearch(m_ListID[m_nType].szType, TXT_SEARCH.Text, SearchColumns(), 0).Rows[0][0]);
            else if (m_bFilterMode)
                nRows = Convert.ToInt32(m_DBConnecter.DBDataSearch(m_ListID[m_nType].szType, FilterExpression()[0], FilterExpression()[1], 0).Rows[0][0]);
            else
                nRows = m_DBConnecter.GetDataNum(m_ListID[m_nType].szType);
            // This is a ceiling division with a minimum of one page. 45 rows at size 20 give
            // (45+19)/20 = 3 pages, and 0 rows give 1 page.
            return Math.Max(1, (nRows + m_nDGVPageSize - 1) / m_nDGVPageSize);
        }

        /// <summary>
        /// Loads page nPageIdx of the current type (all rows, the search or the filter) into
        /// m_DataTable and shows it in the tab's grid.
        /// </summary>
        public void Refresh_DGV(int nPageIdx)
        {
            if (m_ListID.Count == 0)
                return;

            string szType = m_ListID[m_nType].szType;
            DataTable dtPage;
            if (m_bSearchMode)
            {
                // The offset is the page size times the page index; page 2 at size 20 starts at
                // row 40.
                dtPage = m_DBConnecter.DBDataSearch(szType, TXT_SEARCH.Text, SearchColumns(), m_nDGVPageSize, m_nDGVPageSize * nPageIdx);
            }
            else if (m_bFilterMode)
            {
                string[] filter = FilterExpression();
                dtPage = m_DBConnecter.DBDataSearch(szType, filter[0], filter[1], m_nDGVPageSize, m_nDGVPageSize * nPageIdx);
            }
            else
            {
                dtPage = new DataTable();
                // ORDER BY rowid keeps the pages in insertion order. m_SqlCmd is reused, so its
                // parameters are cleared before new ones are added.
                m_SqlCmd.CommandText = "SELECT * FROM [" + szType + "] ORDER BY rowid LIMIT @limit OFFSET @offset";
                m_SqlCmd.Parameters.Clear();
                m_SqlCmd.Parameters.AddWithValue("@limit", m_nDGVPageSize);
                m_SqlCmd.Parameters.AddWithValue("@offset", m_nDGVPageSize * nPageIdx);
                // Other threads use m_SqlConn under the same lock, for example the delete-all
                // worker.
                lock (m_SqlConn)
                {
                    using (SQLiteDataReader reader = m_SqlCmd.ExecuteReader())
                    {
                        dtPage.Load(reader);
                    }
                }
            }

            // The grid keeps its column layout while it shows the same table; a newly bound
            // table is laid out by UpdateTXT_BOXES.
            DataGridView dgv = m_ListID[m_nType].UIControl.panelLeft.DataGV;
            // If the grid already shows m_DataTable with the same number of columns, the rows are
            // replaced in place and the grid keeps its column layout.
            if (dgv.DataSource == m_DataTable && m_DataTable.Columns.Count == dtPage.Columns.Count)
            {
                m_DataTable.Clear();
                m_DataTable.Merge(dtPage);
            }
            else
            {
                // Otherwise the page becomes the new bound table. Header clicks are turned off, so
                // the rows stay in rowid order.
                m_DataTable = dtPage;
                dgv.DataSource = m_DataTable;
                foreach (DataGridViewColumn column in dgv.Columns)
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            m_nCurrentPageIdx = nPageIdx;
            // The page box is 1-based: index 0 shows "1".
            m_ListID[m_nType].UIControl.panelLeft.panelPage.TxtDataNow.Text = (nPageIdx + 1).ToString();
            // The total is counted in the same mode as the page just loaded.
            m_ListID[m_nType].UIControl.panelLeft.panelPage.LbDataAll.Text = "/ " + GetPageCount();
        }

        /// <summary>
        /// Shows the last page and selects its last row.
        /// </summary>
        public void Refresh_End_DGV()
        {
            if (m_ListID.Count == 0)
                return;

            // The last page's index is the page count minus one, which is 0 for an empty table.
            Refresh_DGV(GetPageCount() - 1);
            DataGridView dgv = m_ListID[m_nType].UIControl.panelLeft.DataGV;
            if (dgv.Rows.Count > 0)
            {
                // The last row's first cell becomes the current cell.
                dgv.CurrentCell = dgv.Rows[dgv.Rows.Count - 1].Cells[0];
            }
        }

        public void DATA_G_SelectionChanged(object sender, EventArgs e)
        {
            // The handler may be called from other threads, so it runs itself again on the UI
            // thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => DATA_G_SelectionChanged(sender, e)));
                return;
            }

            try
            {
                if (m_ListID.Count == 0)
                    return;
                DataGridView dgv = m_ListID[m_nType].UIControl.panelLeft.DataGV;
                // The selected row is preferred, then the current row, then row 0.
                int nRow = (dgv.SelectedRows.Count > 0 ? dgv.SelectedRows[0].Index : (dgv.CurrentRow == null ? 0 : dgv.CurrentRow.Index));
                UpdatePictureBox(nRow);
                UpdateTextBox(nRow);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }

        /// <summary>
        /// Reads an image without keeping its file open, so that it can still be deleted.
        /// A record copy ("X-copy-003.jpg", "X-copy-003_PHOTO.jpg") shows the image of its original
        /// ("X.jpg", "X_PHOTO.jpg").
        /// </summary>
        private static Image LoadImage(string szPath)
        {
            // Only "-copy-" plus digits right before ".jpg" or "_PHOTO.jpg" at the end is removed;
            // other names pass through unchanged.
            szPath = Regex.Replace(szPath, @"-copy-\d+(?=(_PHOTO)?\.jpg$)", "");
            if (string.IsNullOrEmpty(szPath) || !File.Exists(szPath))
                return null;
            // The file is read into memory and closed before decoding. The image is decoded from a
            // MemoryStream that is left open, as GDI+ needs its stream for the image's lifetime.
            return Image.FromStream(new MemoryStream(File.ReadAllBytes(szPath)));
        }

        public void UpdatePictureBox(int nRow)
        {
            PictureBox[] picbxs = m_ListID[m_nType].UIControl.panelLeft.panelImage.Picbxs;
            DataGridView dgv = m_ListID[m_nType].UIControl.panelLeft.DataGV;
            for (int i = 0; i < picbxs.Length; i++)
            {
                // All boxes are cleared first, so an invalid row leaves none of the previous row's
                // images.
                picbxs[i].Image = null;
            }
            if (nRow < 0 || nRow >= dgv.Rows.Count)
                return;

            // The paths may be split by ';' or ','. "a.jpg;b.jpg" with three boxes fills the first
            // two; paths beyond the box count are ignored.
            string[] aszPath = Convert.ToString(dgv.Rows[nRow].Cells["ImagePath"].Value).Split(new char[] { ';', ',' });
            for (int i = 0; i < picbxs.Length && i < aszPath.Length; i++)
            {
                picbxs[i].Image = LoadImage(aszPath[i]);
            }

            if (dgv.Columns.Contains("FaceImage"))
            {
                // A face path that is empty or points to no file shows the default photo.
                m_ListID[m_nType].UIControl.panelRight.Picbox.Image = LoadImage(Convert.ToString(dgv.Rows[nRow].Cells["FaceImage"].Value))
                    ?? iKnow.Properties.Resources.ProfilePhoto_512x512;
            }
        }

        public void EnabledItem(bool bEnable)
        {
            PANEL_UP.Enabled = bEnable;
            TAB_CTRL.Enabled = bEnable;
        }

        /// <summary>
        /// Keeps the columns checked for export, in the type's field order.
        /// </summary>
        public void SelectTableColumn(DataTable dt, string[] arrOrder, bool[] arrCheck)
        {
            // arrOrder and arrCheck are read pairwise, and each named column must exist in dt.
            // Order A,B,C with checks true,false,true removes B, then puts A at 0 and C at 1.
            for (int i = 0; i < arrOrder.Length; i++)
            {
                if (!arrCheck[i])
                    dt.Columns.Remove(arrOrder[i]);
            }
            int nOrdinal = 0;
            for (int i = 0; i < arrOrder.Length; i++)
            {
                if (arrCheck[i])
                    dt.Columns[arrOrder[i]].SetOrdinal(nOrdinal++);
            }
        }

        public void ExportImage(string szSource, string szTarget)
        {
            // An existing target file is overwritten.
            File.Copy(szSource, szTarget, true);
        }

        /// <summary>
        /// Copies the pixels as 24-bit BGR rows into buffer and returns the row stride.
        /// </summary>
        internal static int IL_GetBuffer(Bitmap image, ref byte[] buffer)
        {
            // A null image returns 0 and leaves buffer as it was.
            if (image == null)
                return 0;
            // LockBits delivers 24-bit BGR whatever the source format. Each row is padded to a
            // multiple of 4 bytes: width 10 gives 30 bytes of pixels and a stride of 32.
            BitmapData data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            buffer = new byte[data.Stride * image.Height];
            Marshal.Copy(data.Scan0, buffer, 0, buffer.Length);
            image.UnlockBits(data);
            // The stride is read from the BitmapData, which keeps it after UnlockBits.
            return data.Stride;
        }

        /// <summary>
        /// The mean of all pixels' channel means, 0 to 255.
        /// </summary>
        internal static double IL_AvgBrightness(Bitmap image)
        {
            byte[] buffer = null;
            int stride = IL_GetBuffer(image, ref buffer);
            double dSum = 0;
            for (int i = 0; i < image.Height; i++)
            {
                // Only Width*3 bytes of each row are summed, which skips the padding up to the
                // stride.
                for (int j = 0; j < image.Width * 3; j++)
                {
                    dSum += buffer[i * stride + j];
                }
            }
            // Two pixels, black (0,0,0) and white (255,255,255), sum to 765; 765 / 6 = 127.5.
            return dSum / (3.0 * image.Width * image.Height);
        }

        internal static void SaveJpeg(string szPath, Bitmap image)
        {
            // The image is saved as JPEG with the encoder's default settings.
            image.Save(szPath, ImageFormat.Jpeg);
        }
    }
}
