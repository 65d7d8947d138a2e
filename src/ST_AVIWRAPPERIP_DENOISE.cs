/// <summary>
/// Denoise settings: an enable flag and three tuning integers, each with the range noted on its
/// field.
/// </summary>
public struct ST_AVIWRAPPERIP_DENOISE
{
    public int nEnable;             //指示对该功能有无使能，1使能0不使能
    public int nNoiseSize; //文字描边大小，整数，可调范围为1到10。
    public int nWeight;//降噪强度，整数，可调范围为0到100，默认值为30
    public int nRadius;//扫描噪点检测检测范围，半径，单位像素。整数可调范围1到9
};
