/// <summary>
/// Descreen settings. By the noted formula, nValue 5 gives a 2*5+1 = 11 by 11 template.
/// </summary>
public struct ST_AVIWRAPPERIP_DESCREEN
{   
    public int nEnable;             //指示对该功能有无使能，1使能0不使能
    public int nValue;              //描肤模糊核大小{[0,5],5},[6,10],[10,0],模板尺寸为(2*nValue+1)*(2*nValue+1),值越大，背景肤色区域越清晰，文字会受到描肤影响。
};//去划痕结构体别名
