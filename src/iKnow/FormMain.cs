/*
 * Drives a document-scanning workflow from native scanner events through to stored records, with
 * the form holding the device state, UI controls, database handles and background workers. The
 * native callbacks are static, and each receives the form's window handle as its user parameter
 * and gets the form back with Control.FromHandle. A button or paper-detected event prepares the
 * UI, arms a one-shot timeout timer and, for the button case, pushes scan properties and starts
 * the scan. An image-done notification copies the image attributes into a new ThreadAddData worker
 * thread. AddData picks the ID tab that matches the recognised document type and calls that type's
 * add method with one or both sides. Off the UI thread, UI updates go through Invoke.
 */
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using ProgressControls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Windows.Forms;

using System.Text;
using System.Data.SQLite;

namespace iKnow
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Scan settings kept in managed form; the button event sets the scan area and rotation
        /// here before marshalling them to the device.
        /// </summary>
        private ST_SCAN_PROPERTY m_stScanProperty;
        private ST_DEVICE_CAPABILITY m_stDeviceCap;
        private ST_DEVICE_EXT_CAPABILITY m_stDeviceExtCap;
        private ST_TWAIN_CAPABILITY m_stTwainCap;
        private IntPtr m_enaButtonType;
        private ST_DEVICE_INFO m_stDeviceInfo;
        public string m_szSavePath;
        public string m_tmpPath;
        public string m_tmpPathZip;
        /// <summary>
        /// These delegates are handed to the native scan API. Static fields keep the delegate
        /// objects reachable, so the garbage collector does not reclaim them while native code may
        /// still call them.
        /// </summary>
        private static DeviceWrapper.AVISP_NOTIFY_CALLBACK m_CBNotify;
        private static DeviceWrapper.AVISP_EVENT_NOTIFY_CALLBACK m_CBEvent;
        private static DeviceWrapper.AVISP_SCAN_STATUS_CALLBACK m_CBStatus;
        /// <summary>
        /// Unmanaged copy of m_stScanProperty that the button event overwrites before each scan.
        /// </summary>
        private IntPtr m_pstScanPropertyIn;
        /// <summary>
        /// Index into m_ListDeviceOnline and m_listActiveDeviceInfo for the selected device.
        /// </summary>
        public int m_nCurrentDevice;
        public string m_szCurrentDevice;
        /// <summary>
        /// Index into m_ListID of the current ID type. AddData dispatches on m_ListID[m_nType], and
        /// tab pages are selected by the same position.
        /// </summary>
        public int m_nType;
        public static ResourceManager m_ResLang;
        public bool m_bIsInstallABBYY;
        public FormSetting m_FormSetting;
        public FormFilter m_FormFilter;
        public FormFilterCheck m_FormFilterCheck;
        public FormFilterReceipt m_FormFilterReceipt;
        public FormFullScreen m_FormFullScreen;
        public FormCustom m_FormCustom;
        public FormHistory m_FormHistory;
        public FormMsgBox m_FormMsgBox;
        public FormMsgBox2 m_FormMsgBox2;
        public FormMsgBox3 m_FormMsgBox3;
        public FormMsgBox5 m_FormMsgBox5;
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        //显示弹出消息框1
        public void TimeOutCallBack(object o)
        {
            // Callback of the one-shot timer created when a scan starts; it runs on a thread-pool
            // thread after the timeout and hides the busy panel.
            myUI(false, PANEL_PROCESSING);
            MessageBox.Show(m_ResLang.GetString("MESSAGE_LB_TIMEOUT"), "iKnow");
            return;
        }
        public string m_szFormCustom;
        public string m_szFormHistoryName;
        public string m_szFormHistoryID;
        public string m_szDBColumnName;
        public ArrayList m_alAllCBKeyBorrow;
        public ArrayList m_alAllCBKeyReturn;

        public SQLiteConnection m_SqlConn;
        public SQLiteCommand m_SqlCmd;
        public string m_szDBPath;
        public DBConnecter m_DBConnecter;
        public DataTable m_DataTable;
        public bool m_bSearchMode;
        public bool m_bFilterMode;
        public int m_nCurrentPageIdx;

        public SQLiteConnection m_SqlConnCustom;
        public SQLiteCommand m_SqlCmdCustom;
        public string m_szDBPathCustom;
        public DBConnecter m_DBConnecterCustom;
        public DataTable m_DataTableCustom;

        public DataTable m_DataTableHistory;

        /// <summary>
        /// One-shot timeout timer, replaced each time a scan starts; the missing-calibration
        /// handler may dispose it.
        /// </summary>
        public System.Threading.Timer timer;
        public bool m_bCanUpdateDB;
        public bool m_bUpdateDBEnd;

        /// <summary>
        /// While true, a missing-calibration status neither prompts again nor starts another
        /// calibration run.
        /// </summary>
        public bool m_bCalibration;
        /// <summary>
        /// Cleared at the end of AddData; while it is set, the missing-calibration handler leaves
        /// the timeout timer running.
        /// </summary>
        public bool m_bReadImg;

        public BackgroundWorker ExportBackgroundWorker;
        public BackgroundWorker ImportBackgroundWorker;
        public BackgroundWorker UpdateDatabaseWorker;
        public BackgroundWorker DeleteFilesWorker;
        public bool isExport;
        public bool isImport;
        public bool isTwoSide;
        public int nImportNum;
        public bool isDataConflict;
        public bool isDelete;
        public bool IS_FILLIN_LOCALPATH;
        public int[] IndexConflict;
        public int count;
        public List<string> Input;
        public BackgroundWorker RefreshDeviceWorker;
        public BackgroundWorker ExportBankListBackgroundWorker;
        public BackgroundWorker ExportTWNIDPICBackgroundWorker;
        /// <summary>
        /// Worker object for the most recent processed image, replaced on each image-done
        /// notification.
        /// </summary>
        public ThreadAddData thrAddData = null;
        Thread thrAddMethod = null;
        public BackgroundWorker CalibrationBackgroundWorker;

        public BackgroundWorker DeleteAllFilesWorker;
        public BackgroundWorker RefreshDevicesWorker;

        #region 按鈕處理相關function
        private int m_zoomRatio = 0;
        private bool m_bDragging = false;
        private int m_xPos, m_yPos;
        private int nPicBoxHeight = 0;
        #endregion

        public int m_nLastTab = 0;
        public bool m_bClkSaveBtn = false;

        //攝影機相關
        private ST_IMAGE_ATTRIBUTE stImageAttr1;

        private ST_IMAGE_ATTRIBUTE stImageAttr2;

        private static StreamWriter m_streamWriter;
        private static FileStream m_fileStream;

        #region 投影片相關
        //投影片相關
        FileMapping m_fileMapping;
        ST_PROCESS_INFO m_stProcessInfo;
        string m_ftpFilename;
        bool m_bConnected;


        //全螢幕
        int nOldWndLeft;
        int nOldWndTop;
        int nClickX;
        int nClickY;
        #endregion

        private System.ComponentModel.IContainer components;
        #region Toolbar Buttons
        private ToolStripButton BTN_IMPORT;
        private ToolStripButton BTN_EXPORT;
        private ToolStripButton BTN_SAVE;
        private ToolStripButton BTN_DELETE;
        private ToolStripButton BTN_SETTING;
        private ToolStripButton BTN_FIRST_DATA;
        public ToolStripButton BTN_PREV_DATA;
        private ToolStripButton BTN_NEXT_DATA;
        private ToolStripButton BTN_LAST_DATA;
        private ToolStripButton BTN_UPLOAD;
        private ToolStripButton BTN_ABOUT;
        private Panel PANEL_UP;
        public Panel PANEL_PROCESSING;
        private ProgressIndicator PROC_INDIC;
        private ToolStripButton BTN_SEARCH;
        private ToolStripButton BTN_FILTER;
        private ToolStripButton BTN_COPY;
        #endregion
        public TabControl TAB_CTRL;
        private Button BTN_DEVICE_REFRESH;
        private ComboBox COMBO_DEVICE_LIST;

        #region Generic Tab Contorls
        public TabPage sample_TAB;
        public Panel sample_CRIGHT;
        public TextBox sample_TXT2;
        public TextBox sample_TXT1;
        public Label sample_LB2;
        public Label sample_LB1;
        public Button sample_BTN_SAVE;
        public DateTimePicker sample_DTP_TIME;
        public DateTimePicker sample_DTP_DATE;
        public Label sample_LB3;
        public DateTimePicker sample_DTP;
        public Panel sample_CLEFT;
        public Panel sample_CIMG;
        public PictureBox sample_PIC;
        public Panel sample_CZOOM;
        public Button sample_BTN_ZOOM_IN;
        public Button sample_BTN_ZOOM_OUT;
        public Panel sample_CPAGE;
        public Label sample_LB_DATA_ALL;
        public Button sample_BTN_PAGE_DOWN;
        public TextBox sample_TXT_NOW_DATA;
        public Button sample_BTN_PAGE_UP;
        public DataGridView sample_DATAGV;
        public ToolStripButton BTN_INSERTPICTURE;
        public PictureBox sample_PB1;
        public ComboBox sample_ComboBox1;
        public Label sample_LB4;
        public Button sample_ComboBox1_BTN;
        #endregion
        private ToolStripButton BTN_CUSTOM;
        private ToolStripButton BTN_STAFF;
        private ToolStripButton BTN_BANKLIST;
        private ToolStripButton BTN_TWNIDIMGEXPORT; 
        private ToolStripButton BTN_CALIBRATION;
        private ToolStripButton BTN_LICENSETOOL;
        private CheckBox CB_ABBYY;
        private ListBox LsB_Notification;
        private CheckBox CB_STAPLES;
        private Panel PANEL_TitleBar;
        private ToolStripTextBox TXT_SEARCH;
        private ToolStripTextBox TXT_SPACE;
        private Button BTN_TITLEBAR_CLOSE;
        private Button BTN_TITLEBAR_MIN;
        private Button BTN_TITLEBAR_MAX;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private ToolStripButton BTN_DELETEALL;
        public DateTimePicker sample_DTPT;
        public Label label1;
        #region Win32
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, int flags);
        #endregion
        #region External
        [DllImport("kernel32.dll")]
        private static extern bool AttachConsole(int dwProcessId);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern internal int FreeConsole();

        [DllImport("kernel32")]
        private static extern bool AllocConsole();
        #endregion

        /// <summary>
        /// Copies a struct into a byte array through a temporary unmanaged buffer sized by
        /// Marshal.SizeOf, so the result is exactly the marshalled size. For example, a struct that
        /// marshals to 12 bytes yields a 12-byte array. fDeleteOld is false because the buffer is
        /// freshly allocated and holds nothing to release.
        /// </summary>
        public static byte[] SerializeMessage<T>(T msg) where T : struct
        {
            // 创建一个 byte数组存放序列化后的信息
            int iRawsize = Marshal.SizeOf(typeof(T));
            byte[] arrRawdatas = new byte[iRawsize];
            IntPtr iBuffer = Marshal.AllocHGlobal(iRawsize);

            Marshal.StructureToPtr(msg, iBuffer, false);
            Marshal.Copy(iBuffer, arrRawdatas, 0, iRawsize);
            Marshal.FreeHGlobal(iBuffer);
            return arrRawdatas;
        }

        /// <summary>
        /// Does the reverse of SerializeMessage: it copies the first Marshal.SizeOf(T) bytes of
        /// data into unmanaged memory and marshals them back into a struct. data must be at least
        /// that long or Marshal.Copy throws, and any extra trailing bytes are ignored.
        /// </summary>
        public static T DeserializeMsg<T>(byte[] data) where T : struct
        {
            // 分配结构体内存空间
            int rawSize = Marshal.SizeOf(typeof(T));
            IntPtr buffer = Marshal.AllocHGlobal(rawSize);

            // 将byte数组拷到分配好的内存空间
            Marshal.Copy(data, 0, buffer, rawSize);

            // 将内存空间转换为目标结构体
            T temp = (T)Marshal.PtrToStructure(buffer, typeof(T));

            // 释放内存空间
            Marshal.FreeHGlobal(buffer);
            return temp;
        }
        /// <summary>
        /// Sets a text box from any thread. Off the UI thread, Invoke blocks until the UI thread
        /// has applied the text, and Refresh forces an immediate repaint. Exceptions, such as one
        /// from a disposed control, are logged and not rethrown.
        /// </summary>
        public void myUI(string myStr, TextBox txtb)
        {
            try
            {
                if (InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(delegate ()
                    {
                        txtb.Text = myStr;
                        txtb.Refresh();
                    }));
                }
                else
                {
                    txtb.Text = myStr;
                    txtb.Refresh();
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }
        public void myUI(string myStr, Label lb)
        {
        }
        /// <summary>
        /// Stores one scanned document. It first switches to the tab whose type matches the
        /// recognised data, then calls the current type's fnAddMethod with one or both image names
        /// and refreshes the grid. It returns 1 on every path, including after a logged exception,
        /// so failure shows only in the log and the message box.
        /// </summary>
        public int AddData(string szMRZ, string szVIZ1, string fileName1, string szVIZ2, string fileName2, string szPhotoPath)
        {
            try
            {

                string szInputPath1 = "";
                string szInputPath2 = "";
                // With save path C:\Scan and fileName1 "A001", the first path is C:\Scan\A001.jpg.
                // These paths are used only to delete the image side that is not kept.
                szInputPath1 = m_szSavePath + "\\" + fileName1 + ".jpg";
                szInputPath2 = m_szSavePath + "\\" + fileName2 + ".jpg";
                // Reset before each add; nothing in this method sets it again.
                m_ListID[m_nType].bDropData = false;
                // Switching by recognised type happens only when sdkenSBIR is 1; otherwise the
                // record goes to the current type unchanged.
                if (m_ListID[m_nType].sdkenSBIR == 1)
                {
                    string szCheckData;
                    // Priority for the type check is the MRZ first, then the front VIZ, then the
                    // back VIZ. When there is an MRZ and the device is single-sided, both VIZ
                    // strings are dropped so the MRZ alone drives the branches below.
                    if (!string.IsNullOrEmpty(szMRZ))
                    {
                        szCheckData = szMRZ;
                        if (m_ListDeviceOnline[m_nCurrentDevice].sdkenDuplex == (int)sdk_app.sdkenDuplex.TWN_Single)
                        {
                            szVIZ1 = "";
                            szVIZ2 = "";
                        }
                    }
                    else if (!string.IsNullOrEmpty(szVIZ1))
                    {
                        szCheckData = szVIZ1;
                    }
                    else
                    {
                        szCheckData = szVIZ2;
                    }

                    if (!string.IsNullOrEmpty(szCheckData))
                    {
                        string szType;
                        // The chosen string is JSON with a Type field; a parse error is caught by
                        // the outer handler.
                        JObject joData = JObject.Parse(szCheckData);
                        try
                        {
                            // Codes of at most two characters that start with I, C, P or V, except
                            // "Ck", count as PASSPORT. For example, "P" and "ID" map to PASSPORT,
                            // while "Ck" and longer codes are looked up in htTypeJson.
                            if (joData["Type"].ToString().Length <= 2 && (joData["Type"].ToString().StartsWith("I") || joData["Type"].ToString().StartsWith("C") || joData["Type"].ToString().StartsWith("P") || joData["Type"].ToString().StartsWith("V")) && joData["Type"].ToString() != "Ck")
                                szType = "PASSPORT";
                            else
                                szType = htTypeJson[joData["Type"].ToString()].ToString();
                        }
                        catch (Exception ex)
                        {
                            // If the lookup throws, the raw Type string is used as the type.
                            szType = joData["Type"].ToString();
                        }
                        // A type with no matching ID control falls back to the current tab's type,
                        // and all recognised text is discarded, so the record is added with empty
                        // fields.
                        bool bMatch = false;
                        foreach (Setting.IDControl element in m_ListID)
                        {
                            if (szType == element.szType)
                                bMatch = true;
                        }
                        if (bMatch == false)
                        {
                            szType = m_ListID[m_nType].szType;
                            szMRZ = "";
                            szVIZ1 = "";
                            szVIZ2 = "";
                        }
                        // Selects the tab at the same position as the matching m_ListID entry, so
                        // tab pages must be in m_ListID order. Tab selection is done on the UI
                        // thread, hence the Invoke.
                        if (InvokeRequired)
                        {
                            this.Invoke(new MethodInvoker(delegate
                            {
                                for (int i = 0; i < m_ListID.Count(); i++)
                                {
                                    if (m_ListID[i].szType == szType)
                                    {
                                        TAB_CTRL.SelectedTab = TAB_CTRL.TabPages[i];
                                    }
                                }
                            }));
                        }
                        else
                        {
                            for (int i = 0; i < m_ListID.Count(); i++)
                            {
                                if (m_ListID[i].szType == szType)
                                {
                                    TAB_CTRL.SelectedTab = TAB_CTRL.TabPages[i];
                                }
                            }
                        }
                    }
                }

                int nRet = 0;

                // Two file names mean two sides were captured. The branch is chosen from
                // m_ListID[m_nType], which is read again here after any tab switch above.
                if (fileName1 != "" && fileName2 != "")
                {
                    // These types add front and back as two calls, with false then true as the
                    // third argument. isRegSuccess is false only when all three recognition
                    // strings are empty.
                    if (m_ListID[m_nType].szType == "TWNID" || m_ListID[m_nType].szType == "TWNID_EDU" || m_ListID[m_nType].szType == "MXID")
                    {
                        isTwoSide = true;
                        isRegSuccess = !(string.IsNullOrEmpty(szVIZ1) && string.IsNullOrEmpty(szVIZ2) && string.IsNullOrEmpty(szMRZ));
                        nRet = m_ListID[m_nType].fnAddMethod(fileName1, szVIZ1, false, szPhotoPath, this);
                        nRet = m_ListID[m_nType].fnAddMethod(fileName2, szVIZ2, true, szPhotoPath, this);
                    }
                    else if (m_ListID[m_nType].szType == "CHK")
                    {
                        // Checks pass both image names and the MRZ in a single call, and success
                        // depends only on a non-empty MRZ.
                        isTwoSide = true;
                        isRegSuccess = !string.IsNullOrEmpty(szMRZ);
                        nRet = m_ListID[m_nType].fnAddMethod(fileName1, fileName2, szMRZ, szPhotoPath, this);
                    }
                    else if (m_ListID[m_nType].szType == "CNID")
                    {
                        // If one side is recognised as the CNID-B layout, only that side is kept
                        // and the other image file is deleted; otherwise both sides are added as a
                        // pair. CNIDF below follows the same rule with CNID-F.
                        isTwoSide = false;
                        if (szVIZ1.Contains("CNID-B"))
                        {
                            File.Delete(szInputPath2);
                            nRet = m_ListID[m_nType].fnAddMethod(fileName1, szVIZ1, false, szPhotoPath, this);
                        }
                        else if (szVIZ2.Contains("CNID-B"))
                        {
                            File.Delete(szInputPath1);
                            nRet = m_ListID[m_nType].fnAddMethod(fileName2, szVIZ2, false, szPhotoPath, this);
                        }
                        else
                        {
                            isTwoSide = true;
                            nRet = m_ListID[m_nType].fnAddMethod(fileName1, szVIZ1, false, szPhotoPath, this);
                            nRet = m_ListID[m_nType].fnAddMethod(fileName2, szVIZ2, true, szPhotoPath, this);
                        }
                    }
                    else if (m_ListID[m_nType].szType == "CNIDF")
                    {
                        isTwoSide = false;
                        if (szVIZ1.Contains("CNID-F"))
                        {
                            File.Delete(szInputPath2);
                            nRet = m_ListID[m_nType].fnAddMethod(fileName1, szVIZ1, false, szPhotoPath, this);
                        }
                        else if (szVIZ2.Contains("CNID-F"))
                        {
                            File.Delete(szInputPath1);
                            nRet = m_ListID[m_nType].fnAddMethod(fileName2, szVIZ2, false, szPhotoPath, this);
                        }
                        else
                        {
                            isTwoSide = true;
                            nRet = m_ListID[m_nType].fnAddMethod(fileName1, szVIZ1, false, szPhotoPath, this);
                            nRet = m_ListID[m_nType].fnAddMethod(fileName2, szVIZ2, true, szPhotoPath, this);
                        }
                    }
                    else if (m_ListID[m_nType].szType == "US_CA_DL")
                    {
                        isTwoSide = true;
                        // The second file name comes first in the comma-joined list: fileName1 "a"
                        // and fileName2 "b" give "b,a". Only the MRZ text is passed.
                        nRet = m_ListID[m_nType].fnAddMethod(fileName2 + "," + fileName1, szMRZ, null, szPhotoPath, this);
                    }
                    else if (m_ListID[m_nType].szType == "PEID")
                    {
                        // The side marked _0, or the pair whose second side is marked _1, is
                        // passed in captured order; otherwise names and VIZ strings are swapped,
                        // so a marked front leads. COID below uses the same rule.
                        isTwoSide = true;
                        if (szVIZ1.Contains("PEID_0") || szVIZ2.Contains("PEID_1"))
                        {
                            nRet = m_ListID[m_nType].fnAddMethod(fileName1 + "," + fileName2, szVIZ1, szVIZ2, szPhotoPath, this);
                        }
                        else
                        {
                            nRet = m_ListID[m_nType].fnAddMethod(fileName2 + "," + fileName1, szVIZ2, szVIZ1, szPhotoPath, this);
                        }
                    }
                    else if (m_ListID[m_nType].szType == "COID")
                    {
                        isTwoSide = true;
                        if (szVIZ1.Contains("COID_0") || szVIZ2.Contains("COID_1"))
                        {
                            nRet = m_ListID[m_nType].fnAddMethod(fileName1 + "," + fileName2, szVIZ1, szVIZ2, szPhotoPath, this);
                        }
                        else
                        {
                            nRet = m_ListID[m_nType].fnAddMethod(fileName2 + "," + fileName1, szVIZ2, szVIZ1, szPhotoPath, this);
                        }
                    }
                    else
                    {
                        // If one side has text and the other is empty, only the recognised side is
                        // kept and the other image is deleted. When both or neither have text, an
                        // MRZ or a PASSPORT type stores one record with both names, second name
                        // first; otherwise each side is added separately.
                        isTwoSide = false;
                        if (szVIZ1 != "" && szVIZ2 == "")
                        {
                            File.Delete(szInputPath2);

                            nRet = m_ListID[m_nType].fnAddMethod(fileName1, szVIZ1, false, szPhotoPath, this);
                        }
                        else if (szVIZ1 == "" && szVIZ2 != "")
                        {
                            File.Delete(szInputPath1);
                            nRet = m_ListID[m_nType].fnAddMethod(fileName2, szVIZ2, false, szPhotoPath, this);
                        }
                        else
                        {
                            if (szMRZ != "" || m_ListID[m_nType].szType == "PASSPORT")
                            {
                                nRet = m_ListID[m_nType].fnAddMethod(fileName2 + "," + fileName1, szMRZ, false, szPhotoPath, this);
                            }
                            else
                            {
                                isTwoSide = true;
                                nRet = m_ListID[m_nType].fnAddMethod(fileName1, szVIZ1, false, szPhotoPath, this);
                                nRet = m_ListID[m_nType].fnAddMethod(fileName2, szVIZ2, true, szPhotoPath, this);
                            }
                        }
                    }

                }
                else
                {
                    // With one image, passports pass the MRZ and the VIZ, checks pass an empty
                    // string and then the MRZ, and other types pass the front VIZ.
                    isTwoSide = false;
                    if (m_ListID[m_nType].szType == "PASSPORT")
                        nRet = m_ListID[m_nType].fnAddMethod(fileName1, szMRZ, szVIZ1, szPhotoPath, this);
                    else if (m_ListID[m_nType].szType == "CHK")
                        nRet = m_ListID[m_nType].fnAddMethod(fileName1, "", szMRZ, szPhotoPath, this);
                    else
                        nRet = m_ListID[m_nType].fnAddMethod(fileName1, szVIZ1, false, szPhotoPath, this);
                }

                // A result of -1 skips the refresh. With two-sided adds, only the second call's
                // result reaches this test.
                if (nRet != -1)
                {
                    if (InvokeRequired)
                        this.Invoke(new MethodInvoker(delegate ()
                        {
                            Refresh_End_DGV();
                        }));
                    else
                        Refresh_End_DGV();
                    DATA_G_SelectionChanged(null, null);
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
                MessageBoxEx.Show("Exception!", "iKnow", 2000);
            }
            // Cleared on every exit, whether the add succeeded or an exception was logged, so the
            // calibration handler can then dispose the timeout timer.
            m_bReadImg = false;
            return 1;
        }
        /// <summary>
        /// Native device-event callback; cbParam is the form's window handle. Every path returns
        /// EVENTRET_Stop, whether the scan started, failed or was never attempted.
        /// </summary>
        public static EVENT_RETID Camera_fnDeviceEventCallback(EVENT_ID_EX iEvent, int iParam, IntPtr cbParam)
        {
            FormMain frmMain = System.Windows.Forms.Control.FromHandle(cbParam) as FormMain;

            if (iEvent == EVENT_ID_EX.EVENTID_EX_Button)
            {
                // Only button code 3 on a device whose friendly name contains the listed model
                // string starts a scan from here; other buttons and devices fall through to the
                // final return.
                if (iParam == 3 && frmMain.m_listActiveDeviceInfo[frmMain.m_nCurrentDevice].szFriendlyName.Contains("OpticSlim 550"))
                {
                    frmMain.myUI(false, frmMain.BTN_SEARCH);
                    frmMain.myUI(false, frmMain.BTN_FILTER);
                    if (frmMain.m_bSerialNum)
                        frmMain.myUI(true, frmMain.PANEL_PROCESSING);
                    // A period of -1 makes the timer fire once, after frmMain.timeout
                    // milliseconds.
                    frmMain.timer = new System.Threading.Timer(frmMain.TimeOutCallBack, null, frmMain.timeout, -1);
                    // Reads the selected source's capability struct from unmanaged memory to get
                    // the first lens's maximum scan size.
                    SCANAPI_SOURCE_CAPABILITY source = (SCANAPI_SOURCE_CAPABILITY)Marshal.PtrToStructure(frmMain.m_stDeviceCap.pSourceCaps[frmMain.m_ListDeviceOnline[frmMain.m_nCurrentDevice].sdkenScanSource], typeof(SCANAPI_SOURCE_CAPABILITY));
                    {
                        // The scan area starts at the top-left corner, spans the full width, and
                        // covers half the maximum height plus 0.6 inch. A 6.0 by 8.0 inch maximum
                        // gives an area 6.0 inches wide and 4.6 inches tall.
                        frmMain.m_stScanProperty.stScanArea.dInch_Left = 0.0f;
                        frmMain.m_stScanProperty.stScanArea.dInch_Top = 0.0f;
                        frmMain.m_stScanProperty.stScanArea.dInch_Right = source.lensinfo[0].xyMaxScanSize.x;
                        frmMain.m_stScanProperty.stScanArea.dInch_Bottom = (source.lensinfo[0].xyMaxScanSize.y / 2) + 0.6;
                        // Passport recognition on the third image-processing entry turns on a
                        // 180-degree rotation. Any other recognition type turns rotation off, so
                        // an earlier passport setting does not carry over.
                        if(frmMain.m_stScanProperty.stIPProperty[2].stGeneralConfig.Save.Recognition.enType == ENUM_AVIIP_RECOGNIZE_TYPE.AVIIP_RECOGNIZE_PASSPORT)
                        {
                            frmMain.m_stScanProperty.stIPProperty[2].stAdvancedConfig.Rotate.nEnable = 1;
                            frmMain.m_stScanProperty.stIPProperty[2].stAdvancedConfig.Rotate.dValue = 180.0f;
                        }
                        else
                        {
                            frmMain.m_stScanProperty.stIPProperty[2].stAdvancedConfig.Rotate.nEnable = 0;
                        }
                        // With fDeleteOld true, m_pstScanPropertyIn must already hold a marshalled
                        // ST_SCAN_PROPERTY, because the old contents are released first.
                        Marshal.StructureToPtr(frmMain.m_stScanProperty, frmMain.m_pstScanPropertyIn, true);

                        //scan setting
                        ENUM_AVISP_STATUS enStatus = ENUM_AVISP_STATUS.AVISP_STATUS_FAILED;
                        // A separate temporary copy is passed to AviSP_SetScanProperty and freed
                        // as soon as the call returns. The call also registers m_CBNotify, with
                        // the form handle as its user parameter.
                        IntPtr pScanProperty = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ST_SCAN_PROPERTY)));
                        Marshal.StructureToPtr(frmMain.m_stScanProperty, pScanProperty, false);
                        enStatus = DeviceWrapper.AviSP_SetScanProperty(frmMain.m_hAviScanHnd, pScanProperty, m_CBNotify, frmMain.Handle);
                        Marshal.FreeHGlobal(pScanProperty);
                        if (enStatus != ENUM_AVISP_STATUS.AVISP_STATUS_SUCCESS)
                        {
                            Console.WriteLine("AviSP_SetScanProperty [Fail] : " + (int)enStatus);
                            return EVENT_RETID.EVENTRET_Stop;
                        }
                        else
                        {
                            Console.WriteLine("AviSP_SetScanProperty [Success]");

                            //set callback for status
                            enStatus = ENUM_AVISP_STATUS.AVISP_STATUS_FAILED;

                            // Scanning starts only after the properties are accepted; status codes
                            // arrive through m_CBStatus with the same handle.
                            enStatus = DeviceWrapper.AviSP_StartScan(frmMain.m_hAviScanHnd, m_CBStatus, frmMain.Handle);

                            if (enStatus != ENUM_AVISP_STATUS.AVISP_STATUS_SUCCESS)
                            {
                                Console.WriteLine("AviSP_StartScan [Fail] : " + (int)enStatus);
                                return EVENT_RETID.EVENTRET_Stop;
                            }
                            else
                                Console.WriteLine("AviSP_StartScan [Success]");
                        }
                    }
                }
            }
            else if (iEvent == EVENT_ID_EX.EVENTID_EX_PaperDetected)
            {
                // With auto-scan on and m_bSerialNum set, paper detection only prepares the UI: it
                // disables search and filter, shows the busy panel, arms the timer and hides the
                // third message box. It does not call AviSP_StartScan here.
                if (frmMain.m_stScanProperty.bAutoScan == 1)
                {
                    if (frmMain.m_bSerialNum)
                    {
                        frmMain.myUI(false, frmMain.BTN_SEARCH);
                        frmMain.myUI(false, frmMain.BTN_FILTER);
                        frmMain.myUI(true, frmMain.PANEL_PROCESSING);
                        frmMain.timer = new System.Threading.Timer(frmMain.TimeOutCallBack, null, frmMain.timeout, -1);
                        // Hiding happens on the UI thread, and isShow is cleared before Hide so it
                        // already reads false once the box is gone.
                        if (frmMain.m_FormMsgBox3.isShow)
                        {
                            if (frmMain.InvokeRequired)
                            {
                                frmMain.Invoke(new MethodInvoker(delegate ()
                                {
                                    frmMain.m_FormMsgBox3.isShow = false;
                                    frmMain.m_FormMsgBox3.Hide();
                                }));
                            }
                            else
                            {

                                frmMain.m_FormMsgBox3.isShow = false;
                                frmMain.m_FormMsgBox3.Hide();
                            }
                        }
                    }
                }
            }
            return EVENT_RETID.EVENTRET_Stop;
        }
        /// <summary>
        /// Image-processing notification from the native library; pUserDefParamOut carries the form
        /// handle. Exceptions are logged instead of propagating back into native code.
        /// </summary>
        public static void fnNotifyCallback
        (
            IntPtr hSPDevHndOut,
            ENUM_AVISP_NOTIFY_CODE enNotifyCodeOut,
            ENUM_AVIIP_EXCEPTION_CODE enExcCodeOut,
            ref ENUM_AVIIP_EXC_OPT enExcOpIn,
            string pImageDefParam1Out,
            string pImageDefParam2Out,
            IntPtr pUserDefParamOut,
            IntPtr pNewImgAttr1Out,
            IntPtr pNewImgAttr2Out,
            ENUM_AVIWRAPPERIP_PREVIEW_EXC_OPT enExcPreviewOut,
            IntPtr pResultConfig
        )
        {
            FormMain frmMain = System.Windows.Forms.Control.FromHandle(pUserDefParamOut) as FormMain;
            try
            {
                switch (enNotifyCodeOut)
                {
                    case ENUM_AVISP_NOTIFY_CODE.AVISP_NOTIFY_IP_IMAGE_DONE:
                        // Images are handed on only when recognition is enabled for the third
                        // processing entry. The second attribute struct is read only when its
                        // parameter string is non-empty; otherwise the worker gets null for both
                        // second-side values.
                        if (frmMain.m_stScanProperty.stIPProperty[2].stGeneralConfig.Save.Recognition.nEnable != 0)
                        {
                            frmMain.stImageAttr1 = (ST_IMAGE_ATTRIBUTE)Marshal.PtrToStructure(pNewImgAttr1Out, typeof(ST_IMAGE_ATTRIBUTE));
                            if (!string.IsNullOrEmpty(pImageDefParam2Out))
                            {
                                frmMain.stImageAttr2 = (ST_IMAGE_ATTRIBUTE)Marshal.PtrToStructure(pNewImgAttr2Out, typeof(ST_IMAGE_ATTRIBUTE));
                                frmMain.thrAddData = new ThreadAddData(frmMain, frmMain.stImageAttr1, pImageDefParam1Out, frmMain.stImageAttr2, pImageDefParam2Out);
                            }
                            else
                            {
                                frmMain.thrAddData = new ThreadAddData(frmMain, frmMain.stImageAttr1, pImageDefParam1Out, null, null);
                            }
                            // Each image gets a new thread, and thrAddMethod keeps only the newest
                            // one, which the end notification checks.
                            frmMain.thrAddMethod = new Thread(new ThreadStart(frmMain.thrAddData.ThreadAdd));
                            frmMain.thrAddMethod.Start();
                        }
                        break;
                    case ENUM_AVISP_NOTIFY_CODE.AVISP_NOTIFY_IP_END:
                        // At the end of processing, a full collection is forced only if the newest
                        // add thread has already finished.
                        if (frmMain.thrAddMethod != null && !frmMain.thrAddMethod.IsAlive)
                        {
                            GC.Collect();
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex.ToString());
            }
        }
        /// <summary>
        /// Only the missing-calibration status is handled; every other code is ignored.
        /// </summary>
        public static void Camera_fnScanStatusCallback(AVISCANAPI_STATUS_CODE cbCode, IntPtr cbData, IntPtr cbParam)
        {
            FormMain frmMain = System.Windows.Forms.Control.FromHandle(cbParam) as FormMain;
            if (cbCode == AVISCANAPI_STATUS_CODE.AVISCANAPI_STATUS_NO_CALIBRATION_DATA)
            {
                // While calibration is already running, the prompt, timer disposal and restart are
                // all skipped.
                if (!frmMain.m_bCalibration)
                {
                    MessageBox.Show(FormMain.m_ResLang.GetString("MSG_NOTIFICATION_NO_CALIBRATION"));
                    frmMain.myUI(false, frmMain.PANEL_PROCESSING);
                    // While an image is still being read, the timeout timer is left running. There
                    // is no timer yet when no sheet was detected since the start.
                    if (!frmMain.m_bReadImg && frmMain.timer != null)
                        frmMain.timer.Dispose();
                    // IsBusy guards RunWorkerAsync, which throws if the worker is still running.
                    if (!frmMain.CalibrationBackgroundWorker.IsBusy)
                        frmMain.CalibrationBackgroundWorker.RunWorkerAsync();
                }
            }
        }
    }
}
