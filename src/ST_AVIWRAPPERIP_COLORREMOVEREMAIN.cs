/// <summary>
/// Forward and reverse background-removal parameters in two mirrored groups, each with a colour
/// mode, a double sensitivity, a byte threshold, a colour and hue and lightness ranges. With
/// default packing byGrayThd sits at offset 24 and three padding bytes follow it, so the next int
/// starts at 28.
/// </summary>
public struct ST_AVIWRAPPERIP_COLORREMOVEREMAIN
{   
    public int nEnable;             //指示对该功能有无使能，1使能0不使能
    public int nIsRemoving;//是否选择正向去底功能。1是去掉正向去底，0则是去掉反向去底。
    public int nColorFlag;         //源图像的色彩模式，1是彩色，0则为黑白。
    public double fSensitivity;    //彩色正向去底灰阶敏感度；
    public byte byGrayThd;         //黑白正向去底灰阶阈值
    
    //反向去底参数
    public int nEnableReverseOperation;//是否开启反向去底功能。
    public int nColorFlag_ReverseOperation;         //源图像的色彩模式，1是彩色，0则为黑白。默认为黑白.
    public double fSensitivity_ReverseOperation;    //彩色反向去底灰阶敏感度；
    public byte byGrayThd_ReverseOperation;
    
    //彩色去底参数结构体类型(正向去底)
    public ST_AVIWRAPPERIP_COLOR_INDEX stSpecifiedColor;        //指定色彩，就是那个蓝色。
    public double dHueRange;       //色相范围
    public double dLightnessRange; //亮度范围
    
    //反向彩色去底参数结构体类型
    public ST_AVIWRAPPERIP_COLOR_INDEX stSpecifiedColor_ReverseOperation;        //指定色彩，
    public double dHueRange_ReverseOperation;       //色相范围
    public double dLightnessRange_ReverseOperation; //亮度范围
};
