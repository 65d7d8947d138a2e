namespace xdocLibrary
{
    /// <summary>
    /// Column type codes handed to DBConnecter with each value. They share one numbering with
    /// iKnow.AddColumnType and with FieldType in the UI settings file.
    /// </summary>
    public enum com_enum_DataType
    {
        SQLiteText = 0,
        SQLiteDate = 1,
        SQLiteDateTime = 2,
        SQLiteTime = 5
    }
}

namespace sdk_app
{
    /// <summary>
    /// Duplex mode of a supported device (SDK_Duplex in SettingConfig.json). 6 is the mode in which
    /// each side is a scan of its own.
    /// </summary>
    public enum sdkenDuplex
    {
        TWN_Single = 6
    }
}

namespace iKnow
{
    public enum AddColumnType
    {
        COLUMN_TYPE_NORMAL = 0,
        COLUMN_TYPE_DATE = 1,
        COLUMN_TYPE_TIMESTAMP = 2,
        COLUMN_TYPE_TIME = 5
    }

    public enum QUERY_PROCESS
    {
        QUERY_SUCCESS = 1,
        QUERY_FAIL = -1
    }
}
