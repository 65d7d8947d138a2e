// Virtual scanner standing in for the scanner SDK (the document scanner and its native library are
// not here). It recognises nothing: the images and the recognition text come from files given to it.
//
// The scanner's folder is named by the environment variable IKNOW_SCANNER_DIR; the scanner is present
// (listed by AviSP_GetDeviceList) only while that folder exists. A sheet is a sub-folder moved whole
// into the scanner folder, holding:
//   front.jpg (required), back.jpg (optional)      the scanned sides
//   front.mrz, front.viz, back.mrz, back.viz       UTF-8 recognition text of each side (missing = "")
//   front.photo.jpg (optional)                     the face photo cut from the front
// A file named "nocalibration" in the scanner folder stands for a scanner without calibration data:
// AviSP_StartScan then reports AVISCANAPI_STATUS_NO_CALIBRATION_DATA instead of scanning, and
// AviSP_Calibrate / AviSP_CameraCalibrate remove it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

public static class DeviceWrapper
{
    public delegate void AVISP_NOTIFY_CALLBACK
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
    );

    public delegate EVENT_RETID AVISP_EVENT_NOTIFY_CALLBACK(EVENT_ID_EX iEvent, int iParam, IntPtr cbParam);

    public delegate void AVISP_SCAN_STATUS_CALLBACK(AVISCANAPI_STATUS_CODE cbCode, IntPtr cbData, IntPtr cbParam);

    private const string SCANNER_DIR_VARIABLE = "IKNOW_SCANNER_DIR";
    private const string FRIENDLY_NAME = "Virtual Scanner";
    private const ushort VID = 0xFFFF;
    private const ushort PID = 0x0001;
    private const string NO_CALIBRATION_MARKER = "nocalibration";
    private const int POLL_MILLISECONDS = 200;

    /// <summary>
    /// State of one open handle. Fields are read and written under m_lock.
    /// </summary>
    private class VirtualDevice
    {
        public bool m_bHasProperty;
        public ST_SCAN_PROPERTY m_stScanProperty;
        public AVISP_NOTIFY_CALLBACK m_CBNotify;
        public IntPtr m_pNotifyUser;
        public AVISP_EVENT_NOTIFY_CALLBACK m_CBEvent;
        public IntPtr m_pEventUser;
        /// <summary>
        /// Bumped by every start and stop; a scan thread runs only while the value it started with is current.
        /// </summary>
        public int m_nScanGeneration;
        public bool m_bScanning;
        /// <summary>
        /// Lets only one scan thread at a time take a sheet (an old thread may still be finishing one).
        /// </summary>
        public readonly object m_sheetLock = new object();
    }

    private static readonly object m_lock = new object();
    private static readonly Dictionary<IntPtr, VirtualDevice> m_devices = new Dictionary<IntPtr, VirtualDevice>();
    private static int m_nLastHandle = 0x1000;
    private static string m_szLastStamp = "";

    private static string ScannerFolder()
    {
        string szDir = Environment.GetEnvironmentVariable(SCANNER_DIR_VARIABLE);
        if (string.IsNullOrEmpty(szDir) || !Directory.Exists(szDir))
        {
            return null;
        }
        return szDir;
    }

    private static VirtualDevice FindDevice(IntPtr hDevice)
    {
        lock (m_lock)
        {
            VirtualDevice device;
            return m_devices.TryGetValue(hDevice, out device) ? device : null;
        }
    }

    public static ENUM_AVISP_STATUS AviSP_GetDeviceList(out ST_DEVICE_INFO[] pDevices)
    {
        if (ScannerFolder() == null)
        {
            pDevices = new ST_DEVICE_INFO[0];
        }
        else
        {
            ST_DEVICE_INFO stDevice = new ST_DEVICE_INFO();
            stDevice.szFriendlyName = FRIENDLY_NAME;
            stDevice.usVID = VID;
            stDevice.usPID = PID;
            pDevices = new ST_DEVICE_INFO[] { stDevice };
        }
        return ENUM_AVISP_STATUS.AVISP_STATUS_SUCCESS;
    }

    public static ENUM_AVISP_STATUS AviSP_OpenDevice(ST_DEVICE_INFO stDevice, out IntPtr hDevice)
    {
        hDevice = IntPtr.Zero;
        if (ScannerFolder() == null || stDevice.usVID != VID || stDevice.usPID != PID)
        {
            return ENUM_AVISP_STATUS.AVISP_STATUS_FAILED;
        }
        lock (m_lock)
        {
            m_nLastHandle++;
            hDevice = new IntPtr(m_nLastHandle);
            m_devices[hDevice] = new VirtualDevice();
        }
        return ENUM_AVISP_STATUS.AVISP_STATUS_SUCCESS;
    }

    public static ENUM_AVISP_STATUS AviSP_CloseDevice(IntPtr hDevice)
    {
        lock (m_lock)
        {
            VirtualDevice device;
            if (!m_devices.TryGetValue(hDevice, out device))
            {
                return ENUM_AVISP_STATUS.AVISP_STATUS_NOT_YET_OPEN_DEVICE;
            }
            device.m_nScanGeneration++;
            device.m_bScanning = false;
            m_devices.Remove(hDevice);
        }
        return ENUM_AVISP_STATUS.AVISP_STATUS_SUCCESS;
    }

    public static ENUM_AVISP_STATUS AviSP_SetEventCallback(IntPtr hDevice, AVISP_EVENT_NOTIFY_CALLBACK cb, IntPtr pUserParam)
    {
        VirtualDevice device = FindDevice(hDevice);
        if (device == null)
        {
            return ENUM_AVISP_STATUS.AVISP_STATUS_NOT_YET_OPEN_DEVICE;
        }
        lock (m_lock)
        {
            device.m_CBEvent = cb;
            device.m_pEventUser = pUserParam;
        }
        return ENUM_AVISP_STATUS.AVISP_STATUS_SUCCESS;
    }

    public static ENUM_AVISP_STATUS AviSP_SetScanProperty(IntPtr hDevice, IntPtr pstScanProperty, AVISP_NOTIFY_CALLBACK cb, IntPtr pUserParam)
    {
        VirtualDevice device = FindDevice(hDevice);
        if (device == null)
        {
            return ENUM_AVISP_STATUS.AVISP_STATUS_NOT_YET_OPEN_DEVICE;
        }
        if (pstScanProperty == IntPtr.Zero)
        {
            return ENUM_AVISP_STATUS.AVISP_STATUS_FAILED;
        }
        ST_SCAN_PROPERTY stProperty = (ST_SCAN_PROPERTY)Marshal.PtrToStructure(pstScanProperty, typeof(ST_SCAN_PROPERTY));
        lock (m_lock)
        {
            device.m_stScanProperty = stProperty;
            device.m_bHasProperty = true;
            device.m_CBNotify = cb;
            device.m_pNotifyUser = pUserParam;
        }
        return ENUM_AVISP_STATUS.AVISP_STATUS_SUCCESS;
    }

    public static ENUM_AVISP_STATUS AviSP_StartScan(IntPtr hDevice, AVISP_SCAN_STATUS_CALLBACK cb, IntPtr pUserParam)
    {
        VirtualDevice device = FindDevice(hDevice);
        if (device == null)
        {
            return ENUM_AVISP_STATUS.AVISP_STATUS_NOT_YET_OPEN_DEVICE;
        }
        int nGeneration;
        lock (m_lock)
        {
            if (!device.m_bHasProperty)
            {
                return ENUM_AVISP_STATUS.AVISP_STATUS_FAILED;
            }
            device.m_nScanGeneration++;
            device.m_bScanning = true;
            nGeneration = device.m_nScanGeneration;
        }
        Thread thread = new Thread(delegate () { ScanLoop(hDevice, device, nGeneration, cb, pUserParam); });
        thread.IsBackground = true;
        thread.Name = "Virtual scanner";
        thread.Start();
        return ENUM_AVISP_STATUS.AVISP_STATUS_SUCCESS;
    }

    public static void AviSP_StopScan(IntPtr hDevice)
    {
        VirtualDevice device = FindDevice(hDevice);
        if (device == null)
        {
            return;
        }
        lock (m_lock)
        {
            device.m_nScanGeneration++;
            device.m_bScanning = false;
        }
    }

    public static ENUM_AVISP_STATUS AviSP_Calibrate(IntPtr hDevice)
    {
        if (FindDevice(hDevice) == null)
        {
            return ENUM_AVISP_STATUS.AVISP_STATUS_NOT_YET_OPEN_DEVICE;
        }
        string szDir = ScannerFolder();
        if (szDir != null)
        {
            File.Delete(Path.Combine(szDir, NO_CALIBRATION_MARKER));
        }
        return ENUM_AVISP_STATUS.AVISP_STATUS_OK;
    }

    public static ENUM_AVISP_STATUS AviSP_CameraCalibrate(IntPtr hDevice, IntPtr hWnd)
    {
        return AviSP_Calibrate(hDevice);
    }

    /// <summary>
    /// Processes one image file as a scanned side: saved under a new name, its texts read from
    /// &lt;path without extension&gt;.mrz / .viz and its photo from &lt;path without extension&gt;.photo.jpg.
    /// The notify callback comes from another thread; this returns without waiting for it.
    /// </summary>
    public static ENUM_AVISP_STATUS AviSP_ReadImageAndIPProcess(IntPtr hDevice, string szImagePath)
    {
        VirtualDevice device = FindDevice(hDevice);
        if (device == null || string.IsNullOrEmpty(szImagePath) || !File.Exists(szImagePath))
        {
            return ENUM_AVISP_STATUS.AVISP_STATUS_FAILED;
        }
        lock (m_lock)
        {
            if (!device.m_bHasProperty)
            {
                return ENUM_AVISP_STATUS.AVISP_STATUS_FAILED;
            }
        }
        string szBase = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(szImagePath)), Path.GetFileNameWithoutExtension(szImagePath));
        Thread thread = new Thread(delegate ()
        {
            try
            {
                ProcessSides(hDevice, device, szImagePath, szBase, null, null, szBase + ".photo.jpg");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Virtual scanner: " + ex);
            }
        });
        thread.IsBackground = true;
        thread.Name = "Virtual scanner read image";
        thread.Start();
        return ENUM_AVISP_STATUS.AVISP_STATUS_SUCCESS;
    }

    /// <summary>
    /// Licence check. The stand-in has no licence to give: it always refuses and writes nothing.
    /// </summary>
    public static int AviSP_GetCertificatePermission(StringBuilder pData, out int nLength, ENUM_PERMISSION_DATA_TYPE enType)
    {
        nLength = 0;
        return (int)ENUM_AVISP_STATUS.AVISP_STATUS_FAILED;
    }

    private static bool IsCurrent(VirtualDevice device, int nGeneration)
    {
        lock (m_lock)
        {
            return device.m_bScanning && device.m_nScanGeneration == nGeneration;
        }
    }

    private static void ScanLoop(IntPtr hDevice, VirtualDevice device, int nGeneration, AVISP_SCAN_STATUS_CALLBACK cbStatus, IntPtr pStatusUser)
    {
        string szDir = ScannerFolder();
        if (szDir != null && File.Exists(Path.Combine(szDir, NO_CALIBRATION_MARKER)))
        {
            lock (m_lock)
            {
                if (device.m_nScanGeneration == nGeneration)
                {
                    device.m_bScanning = false;
                }
            }
            if (cbStatus != null)
            {
                try
                {
                    cbStatus(AVISCANAPI_STATUS_CODE.AVISCANAPI_STATUS_NO_CALIBRATION_DATA, IntPtr.Zero, pStatusUser);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Virtual scanner: " + ex);
                }
            }
            return;
        }

        while (IsCurrent(device, nGeneration))
        {
            string szSheet = OldestSheet();
            if (szSheet == null)
            {
                Thread.Sleep(POLL_MILLISECONDS);
                continue;
            }
            lock (device.m_sheetLock)
            {
                if (!IsCurrent(device, nGeneration) || !Directory.Exists(szSheet))
                {
                    continue;
                }
                try
                {
                    ScanSheet(hDevice, device, szSheet);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Virtual scanner: " + ex);
                }
                finally
                {
                    try
                    {
                        Directory.Delete(szSheet, true);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Virtual scanner: " + ex);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The sheet that arrived first (a sub-folder of the scanner folder holding front.jpg), or null.
    /// </summary>
    private static string OldestSheet()
    {
        string szDir = ScannerFolder();
        if (szDir == null)
        {
            return null;
        }
        try
        {
            return Directory.GetDirectories(szDir)
                .Where(d => File.Exists(Path.Combine(d, "front.jpg")))
                .OrderBy(d => Directory.GetLastWriteTimeUtc(d))
                .ThenBy(d => d, StringComparer.Ordinal)
                .FirstOrDefault();
        }
        catch (IOException)
        {
            return null;
        }
    }

    private static void ScanSheet(IntPtr hDevice, VirtualDevice device, string szSheet)
    {
        AVISP_EVENT_NOTIFY_CALLBACK cbEvent;
        IntPtr pEventUser;
        lock (m_lock)
        {
            cbEvent = device.m_CBEvent;
            pEventUser = device.m_pEventUser;
        }
        if (cbEvent != null)
        {
            cbEvent(EVENT_ID_EX.EVENTID_EX_PaperDetected, 0, pEventUser);
        }

        string szFront = Path.Combine(szSheet, "front");
        string szBack = Path.Combine(szSheet, "back");
        string szBackImage = szBack + ".jpg";
        if (!File.Exists(szBackImage))
        {
            szBackImage = null;
        }
        ProcessSides(hDevice, device, szFront + ".jpg", szFront, szBackImage, szBack, szFront + ".photo.jpg");
    }

    /// <summary>
    /// Saves the side(s) into the kept property's save folder under new names, then raises
    /// AVISP_NOTIFY_IP_IMAGE_DONE and AVISP_NOTIFY_IP_END on the calling thread.
    /// </summary>
    private static void ProcessSides(IntPtr hDevice, VirtualDevice device, string szImage1, string szTextBase1, string szImage2, string szTextBase2, string szPhoto)
    {
        ST_SCAN_PROPERTY stProperty;
        AVISP_NOTIFY_CALLBACK cbNotify;
        IntPtr pNotifyUser;
        lock (m_lock)
        {
            stProperty = device.m_stScanProperty;
            cbNotify = device.m_CBNotify;
            pNotifyUser = device.m_pNotifyUser;
        }

        string szFolder = stProperty.stIPProperty[2].stGeneralConfig.Save.szFolder ?? "";
        szFolder = szFolder.Replace('\\', '/');
        if (szFolder != "")
        {
            Directory.CreateDirectory(szFolder);
        }

        string szStamp = NewStamp();
        string szName1 = szStamp + "_0";
        string szName2 = szImage2 == null ? null : szStamp + "_1";
        SaveAsJpeg(szImage1, Path.Combine(szFolder, szName1 + ".jpg"));
        if (szImage2 != null)
        {
            SaveAsJpeg(szImage2, Path.Combine(szFolder, szName2 + ".jpg"));
        }
        string szSavedPhoto = null;
        if (File.Exists(szPhoto))
        {
            szSavedPhoto = Path.GetFullPath(Path.Combine(szFolder, szName1 + "_PHOTO.jpg"));
            SaveAsJpeg(szPhoto, szSavedPhoto);
        }

        List<IntPtr> listMemory = new List<IntPtr>();
        try
        {
            IntPtr pAttr1 = BuildAttribute(ReadText(szTextBase1 + ".mrz"), ReadText(szTextBase1 + ".viz"), szSavedPhoto, listMemory);
            IntPtr pAttr2 = IntPtr.Zero;
            if (szImage2 != null)
            {
                pAttr2 = BuildAttribute(ReadText(szTextBase2 + ".mrz"), ReadText(szTextBase2 + ".viz"), null, listMemory);
            }
            if (cbNotify != null)
            {
                ENUM_AVIIP_EXC_OPT enExcOpt = 0;
                cbNotify(hDevice, ENUM_AVISP_NOTIFY_CODE.AVISP_NOTIFY_IP_IMAGE_DONE, 0, ref enExcOpt, szName1, szName2, pNotifyUser, pAttr1, pAttr2, 0, IntPtr.Zero);
                cbNotify(hDevice, ENUM_AVISP_NOTIFY_CODE.AVISP_NOTIFY_IP_END, 0, ref enExcOpt, szName1, szName2, pNotifyUser, pAttr1, pAttr2, 0, IntPtr.Zero);
            }
        }
        finally
        {
            foreach (IntPtr p in listMemory)
            {
                Marshal.FreeHGlobal(p);
            }
        }
    }

    /// <summary>
    /// A base name the SDK way, yyyyMMddHHmmssfff, never the same twice.
    /// </summary>
    private static string NewStamp()
    {
        lock (m_lock)
        {
            string szStamp = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            while (szStamp == m_szLastStamp)
            {
                Thread.Sleep(1);
                szStamp = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }
            m_szLastStamp = szStamp;
            return szStamp;
        }
    }

    private static void SaveAsJpeg(string szSource, string szTarget)
    {
        string szExt = Path.GetExtension(szSource).ToLowerInvariant();
        if (szExt == ".jpg" || szExt == ".jpeg")
        {
            File.Copy(szSource, szTarget, true);
            return;
        }
        using (Image image = Image.FromFile(szSource))
        {
            image.Save(szTarget, ImageFormat.Jpeg);
        }
    }

    private static string ReadText(string szPath)
    {
        return File.Exists(szPath) ? File.ReadAllText(szPath, Encoding.UTF8) : "";
    }

    /// <summary>
    /// An ST_IMAGE_ATTRIBUTE in unmanaged memory; every block allocated is added to listMemory.
    /// </summary>
    private static IntPtr BuildAttribute(string szMRZ, string szVIZ, string szPhotoPath, List<IntPtr> listMemory)
    {
        ST_IMAGE_ATTRIBUTE stAttr = new ST_IMAGE_ATTRIBUTE();
        stAttr.stImgConfig.szMRZResult = Marshal.StringToHGlobalUni(szMRZ);
        listMemory.Add(stAttr.stImgConfig.szMRZResult);
        stAttr.stImgConfig.szVIZResult = Marshal.StringToHGlobalUni(szVIZ);
        listMemory.Add(stAttr.stImgConfig.szVIZResult);
        if (szPhotoPath != null)
        {
            ST_PHOTO_INFO stPhoto = new ST_PHOTO_INFO();
            stPhoto.szPhotoName = szPhotoPath;
            IntPtr pPhoto = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ST_PHOTO_INFO)));
            listMemory.Add(pPhoto);
            Marshal.StructureToPtr(stPhoto, pPhoto, false);
            stAttr.stImgConfig.unTagImageNum = 1;
            stAttr.stImgConfig.pTagImagesInfo = pPhoto;
        }
        IntPtr pAttr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ST_IMAGE_ATTRIBUTE)));
        listMemory.Add(pAttr);
        Marshal.StructureToPtr(stAttr, pAttr, false);
        return pAttr;
    }
}
