/// <summary>
/// UV security detection switch holding only a four-byte enable flag.
/// </summary>
public struct ST_AVIWRAPPERIP_DETECTUVSECURITY
{   
    public int nEnable;             //指示对该功能有无使能，1使能0不使能
};
