// Enumerations of the scanner SDK. Members are declared only where the program or the virtual
// scanner (stubs/DeviceWrapper.cs) uses them; the other enums appear only as field or parameter types.

/// <summary>
/// Result of the AviSP_* calls. SUCCESS and OK are the same value: callers test either, or (int) != 0.
/// </summary>
public enum ENUM_AVISP_STATUS
{
    AVISP_STATUS_SUCCESS = 0,
    AVISP_STATUS_OK = 0,
    AVISP_STATUS_FAILED = 1,
    AVISP_STATUS_NOT_YET_OPEN_DEVICE = 2,
    AVISP_STATUS_PAPER_NOT_READY = 3,
}

/// <summary>
/// Status reported through the scan status callback.
/// </summary>
public enum AVISCANAPI_STATUS_CODE
{
    AVISCANAPI_STATUS_NO_CALIBRATION_DATA = 1,
}

/// <summary>
/// What a notify callback reports: one processed image (or front/back pair), then the end of the job.
/// </summary>
public enum ENUM_AVISP_NOTIFY_CODE
{
    AVISP_NOTIFY_IP_IMAGE_DONE = 1,
    AVISP_NOTIFY_IP_END = 2,
}

/// <summary>
/// Device events raised through the event callback.
/// </summary>
public enum EVENT_ID_EX
{
    EVENTID_EX_Button = 1,
    EVENTID_EX_PaperDetected = 2,
}

/// <summary>
/// What an event callback answers.
/// </summary>
public enum EVENT_RETID
{
    EVENTRET_Stop = 0,
}

public enum ENUM_AVISP_SCAN_MODE
{
    AVISP_SCAN_MODE_AUTO = 0,
}

/// <summary>
/// Recognition type of a document; the program casts each document type's SDK.Type number into it.
/// </summary>
public enum ENUM_AVIIP_RECOGNIZE_TYPE
{
    AVIIP_RECOGNIZE_PASSPORT = 1,
}

/// <summary>
/// What AviSP_GetCertificatePermission returns: REGINFO is CSV text, PERMISSION a JSON object.
/// </summary>
public enum ENUM_PERMISSION_DATA_TYPE
{
    AVISP_DATA_TYPE_REGINFO = 0,
    AVISP_DATA_TYPE_PERMISSION = 1,
}

public enum ENUM_AUTOBRIGHTNESS_METHOD
{
}

public enum ENUM_AVIIP_AUTOROTATE_METHOD
{
}

public enum ENUM_AVIIP_BARCODECODEC_STRATEGY
{
}

public enum ENUM_AVIIP_BARCODEDETECT_METHOD
{
}

public enum ENUM_AVIIP_DUPLEX
{
}

public enum ENUM_AVIIP_DUPLEXMERGE_TYPE
{
}

public enum ENUM_AVIIP_EXCEPTION_CODE
{
}

public enum ENUM_AVIIP_EXC_OPT
{
}

public enum ENUM_AVIIP_FILE_OUTPUT_TYPE
{
}

public enum ENUM_AVIIP_MATCHIMAGETOSETSIZE_ALIGNMENT
{
}

public enum ENUM_AVIIP_SHARPEN_USE_CASE
{
}

public enum ENUM_AVIIP_SPLITTYPE
{
}

public enum ENUM_AVIIP_WATERMARK_POSITION
{
}

public enum ENUM_AVIIP_ZONE_TYPE
{
}

public enum ENUM_AVISP_RECOGNIZE_TOOL
{
}

public enum ENUM_AVIWRAPPERIP_ARBITRARY_TYPE
{
}

public enum ENUM_AVIWRAPPERIP_AUTOROTATE_METHOD
{
}

public enum ENUM_AVIWRAPPERIP_BARCODECODEC_STRATEGY
{
}

public enum ENUM_AVIWRAPPERIP_BARCODEDETECT_METHOD
{
}

public enum ENUM_AVIWRAPPERIP_BARCODETYPE
{
}

public enum ENUM_AVIWRAPPERIP_CAMERA_TYPE
{
}

public enum ENUM_AVIWRAPPERIP_COLOR_CHANNEL
{
}

public enum ENUM_AVIWRAPPERIP_CORRECTION_TYPE
{
}

public enum ENUM_AVIWRAPPERIP_DUPLEX
{
}

public enum ENUM_AVIWRAPPERIP_DUPLEXMERGE_TYPE
{
}

public enum ENUM_AVIWRAPPERIP_IMAGE_MODE
{
}

public enum ENUM_AVIWRAPPERIP_PAGETYPE
{
}

public enum ENUM_AVIWRAPPERIP_PREVIEW_EXC_OPT
{
}

public enum ENUM_AVIWRAPPERIP_RECOGNIZE_TOOL
{
}

public enum ENUM_AVIWRAPPERIP_THRESHOLD_GLOBAL_METHOD
{
}

public enum ENUM_AVIWRAPPERIP_ZONE_TYPE
{
}
