/// <summary>
/// Image-mode conversion settings. The nested gray-channel config sits inline after enImageMode,
/// adding its flag and channel enum to the same flat sequence.
/// </summary>
public struct ST_AVIWRAPPERIP_CONVERTIMAGEMODE
{   
	public int nEnable; //指示对该功能有无使能，1使能，0不使能
    public ENUM_AVIWRAPPERIP_IMAGE_MODE enImageMode;

    public struct ST_EXTRACONFIG
    {
        public struct ST_GRAYCONFIG
        {
            int nEnable;       //是否使用从彩色图像的某个通道取灰度图，0：否， 1：是
            ENUM_AVIWRAPPERIP_COLOR_CHANNEL enColorChannel;   //取某个通道的灰度图时对应的颜色通道;
        };

        public ST_GRAYCONFIG ToGrayConfig;
    };

    public ST_EXTRACONFIG ExtraConfig;
};
