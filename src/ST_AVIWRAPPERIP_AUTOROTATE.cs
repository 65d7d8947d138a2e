/// <summary>
/// Automatic rotation settings pairing an enable flag with OCR engine and method enums.
/// </summary>
public struct ST_AVIWRAPPERIP_AUTOROTATE
{   
	public int nEnable;             //是否调用功能，1调用，0不调用
    public ENUM_AVIWRAPPERIP_RECOGNIZE_TOOL enOCRType;        //自动旋转的OCR类型
    public ENUM_AVIWRAPPERIP_AUTOROTATE_METHOD enMethod;     //自动旋转方式（基于4级识别结果、基于识别置信度）
};
