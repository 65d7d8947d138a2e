/// <summary>
/// Anti-red-eye settings. bAuto has no MarshalAs, so it marshals as a four-byte Win32 BOOL, and
/// each ratio is a four-byte float.
/// </summary>
public struct ST_AVIWRAPPERIP_ANTIREDEYE
{
    public int nEnable; //指示对该功能有无使能，1使能0不使能
    public bool bAuto; //是否进行自动检测，1代表通过触发器进行自动检测，0代表由人工手动画出红眼区域。
    public float dRatioLeft;//本身不赋值，在wrapper中用于获取左留白比率
    public float dRatioTop;//本身不赋值，在wrapper中用于获取上留白比率
    public float dRatioRight;//本身不赋值，在wrapper中用于获取右留白比率
    public float dRatioBottom;//本身不赋值，在wrapper中用于获取下留白比率
};
