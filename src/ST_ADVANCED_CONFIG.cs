/*
 * Mirrors, field for field, a native advanced image-processing configuration so that it can be
 * passed across P/Invoke in one block. Each feature is a nested struct, usually opening with an
 * Int32 enable flag, and each is followed by an instance field of that type. The fields are laid
 * out in sequence in the order they are declared, so reordering, inserting or retyping any field
 * moves every offset after it. Nested structs that hold text declare CharSet.Unicode and embed
 * fixed 512-character buffers. Several features refer to external data only through IntPtr fields,
 * which this struct never allocates or frees.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// There is no StructLayout attribute here, so C# gives the struct sequential layout with the
/// default ANSI character set. Only the nested structs that declare CharSet.Unicode change how
/// their strings marshal.
/// </summary>
public struct ST_ADVANCED_CONFIG
{
    /// <summary>
    /// 自动裁剪和纠偏
    /// </summary>
    public struct _AutoCropAndDeskew
    {
        /// <summary>
        /// Int32, so it marshals as four bytes. It is separate from nEnableAutoDeskew, so the crop
        /// and deskew switches are set independently.
        /// </summary>
        public Int32 nEnableAutoCrop;

        public Int32 nEnableAutoDeskew;

        /// <summary>
        /// Holds the min colour bound, then the max, both embedded inline. This block is therefore
        /// two ST_COLOR_INDEX values back to back in the layout.
        /// </summary>
        public struct _ColorDetectRange
        {
            public ST_COLOR_INDEX stMinDetectColor;
            public ST_COLOR_INDEX stMaxDetectColor;
        };

        public _ColorDetectRange ColorDetectRange;

        public struct _InnerCutted
        {
            /// <summary>
            /// Unsigned, so neither value can be negative.
            /// </summary>
            public uint ulX;
            public uint ulY;
        };

        public _InnerCutted InnerCutted;

        /// <summary>
        /// I1 marshals this bool as one byte instead of the default four-byte Win32 BOOL.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool bDeskewAutoBackground;
    };

    public _AutoCropAndDeskew AutoCropAndDeskew;

    /// <summary>
    /// The rectangle is held inline rather than by pointer, so its fields sit directly after
    /// nEnable.
    /// </summary>
    public struct _Crop
    {
        public Int32 nEnable;
        public ST_RECT stRect;
    }

    public _Crop Crop;

    /// <summary>
    /// Unicode makes the ByValTStr below 512 UTF-16 units, which is 1024 bytes inline. Under the
    /// default ANSI character set the same buffer would be 512 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct _ColorMatch
    {
        public Int32 nEnable;

        /// <summary>
        /// A fixed inline buffer. A longer path is truncated on marshaling to leave room for the
        /// terminator, so at most 511 characters reach native code.
        /// </summary>
        [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string szIcmProfilePath;

        /// <summary>
        /// Gamma block declared in ST_BASIC_CONFIG and embedded inline, so any change to that type
        /// also changes this layout.
        /// </summary>
        public ST_BASIC_CONFIG._Gamma stGamma;
    }

    public _ColorMatch ColorMatch;

    public struct _Descreen
    {
        public Int32 nEnable;
        public Int32 nValue;
    }

    public _Descreen Descreen;

    public struct _AutoDensity
    {
        public Int32 nEnable;
    }

    public _AutoDensity AutoDensity;

    /// <summary>
    /// With default packing the double forces eight-byte alignment. nEnable sits at offset 0, four
    /// padding bytes follow, dValue starts at 8, and the fill colour comes after it.
    /// </summary>
    public struct _Rotate
    {
        public Int32 nEnable;
        public double dValue;
        public ST_COLOR_INDEX stFillColorInBlankArea;
    };

    public _Rotate Rotate;

    public struct _AutoRotate
    {
        public Int32 nEnable;

        public ENUM_AVISP_RECOGNIZE_TOOL enOCRType;

        public ENUM_AVIIP_AUTOROTATE_METHOD enMethod;
    }

    public _AutoRotate AutoRotate;

    public struct _DuplexRotate
    {
        public Int32 nEnable;
        public ENUM_AVIIP_DUPLEX enDuplex;
        /// <summary>
        /// Each side gets a complete _Rotate inline, front first and rear after. Each carries its
        /// own enable flag, angle and fill colour.
        /// </summary>
        public _Rotate stFrontRotate;
        public _Rotate stRearRotate;
    }

    public _DuplexRotate DuplexRotate;

    public struct _Resize
    {
        public Int32 nEnable;
        public Int32 nOutputDpi;
        public Int32 nSeparatelySetting;
        public Int32 nOutputDpiX;
        public Int32 nOutputDpiY;
    }

    public _Resize Resize;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct _OCRRecognizeText
    {
        public Int32 nEnable;

        public ENUM_AVISP_RECOGNIZE_TOOL enOCRType;

        /// <summary>
        /// Under this struct's Unicode setting the language buffer takes 1024 bytes inline and
        /// holds at most 511 characters.
        /// </summary>
        [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string szOCRLanguage;

        public uint unCount;

        /// <summary>
        /// Only an address, not an inline rectangle. The memory it points to is managed outside
        /// this struct and must stay valid for as long as native code reads it.
        /// </summary>
        public IntPtr stImageRect;
    }

    public _OCRRecognizeText OCRRecognizeText;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct _OCRRecognizeTextOutput
    {
        public Int32 nEnable;

        public ENUM_AVISP_RECOGNIZE_TOOL enOCRType;

        /// <summary>
        /// Same fixed 512-unit Unicode buffer as in the OCR block above, so a longer language
        /// string is truncated to 511 characters.
        /// </summary>
        [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string szOCRLanguage;

        public ENUM_AVIIP_FILE_OUTPUT_TYPE enFileType;
    }

    public _OCRRecognizeTextOutput OCRRecognizeTextOutput;

    public struct _Barcode
    {
        public Int32 nEnable;

        public Int32 nEnableCheckPageType;

        public uint unCount;

        /// <summary>
        /// On 64-bit the pointer starts at offset 16, after four padding bytes that follow unCount
        /// at 8. On 32-bit it starts at 12, so this block's size and offsets depend on process
        /// bitness.
        /// </summary>
        public IntPtr stImageRect;

        public double dGamma;

        [MarshalAsAttribute(UnmanagedType.I1)]
        public bool bPartOfType;

        public uint uiCountPartOfType;

        /// <summary>
        /// Another bare address; its target lives outside this struct.
        /// </summary>
        public IntPtr pTypeList;

        public ENUM_AVIIP_BARCODEDETECT_METHOD enDetectMethod;

        public ENUM_AVIIP_BARCODECODEC_STRATEGY enCodecStrategy;

        /// <summary>
        /// Like bPartOfType, forced to one byte by I1 rather than the default four-byte BOOL.
        /// </summary>
        [MarshalAsAttribute(UnmanagedType.I1)]
        public bool bResizeDpi;
    }

    public _Barcode Barcode;

    public struct _FillEdgeColor
    {
        public Int32 nEnable;
        public ST_MARGIN_EDGE stMarginEdge;
        public ST_COLOR_INDEX stFillColorInEdge;
    }

    public _FillEdgeColor FillEdgeColor;

    public struct _RemovePunchHole
    {
        public Int32 nEnable;
        /// <summary>
        /// An Int32 switch beside the fill colour. The colour stays embedded inline whatever the
        /// switch holds.
        /// </summary>
        public Int32 nIsFillCustomColorInHole;
        public ST_COLOR_INDEX stFillColorInHole;
    }

    public _RemovePunchHole RemovePunchHole;

    public struct _DetectBlankPage
    {
        public Int32 nEnable;
        public Int32 nValue;
    }

    public _DetectBlankPage DetectBlankPage;

    public struct _RemoveBackground
    {
        public Int32 nEnable;
        public Int32 nFillColor;
        public Int32 nWeight;
        public Int32 nRadius;
    }

    public _RemoveBackground RemoveBackground;

    public struct _Denoise
    {
        public Int32 nEnable;
        public Int32 nNoiseSize;
        public Int32 nWeight;
        public Int32 nRadius;
    }

    public _Denoise Denoise;

    public struct _Sharpen
    {
        public Int32 nEnable;
        public Int32 nWeight;
        public Int32 nRadius;
        public ENUM_AVIIP_SHARPEN_USE_CASE enUseCase;
    }

    public _Sharpen Sharpen;

    public struct _RedTypeEnhance
    {
        public Int32 nEnable;
        public ST_REDTYPE_ENHANCE stRedTypeEnhance;
    }

    public _RedTypeEnhance RedTypeEnhance;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct _Watermark
    {
        public Int32 nEnable;
        public ENUM_AVIIP_WATERMARK_POSITION enWatermarkPos;

        /// <summary>
        /// Unicode buffer of 512 units; a longer path is cut to 511 characters.
        /// </summary>
        [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string szImagePath;
        /// <summary>
        /// Unsigned, so the value cannot be negative.
        /// </summary>
        public uint nTransparency;
    }

    public _Watermark Watermark;

    public struct _BorderFill
    {
        public Int32 nEnable;
        public Int32 nAutoColorFill;
        /// <summary>
        /// With the two Int32 flags ahead of it, this double lands at offset 8 with no padding
        /// needed.
        /// </summary>
        public double fReduce;

        public struct _BackgroundColorDetectRange
        {
            public ST_COLOR_INDEX stMinDetectColor;
            public ST_COLOR_INDEX stMaxDetectColor;
        };

        public _BackgroundColorDetectRange BackgroundColorDetectRange;
        public ST_COLOR_INDEX stFillColorInBorder;
    }

    public _BorderFill BorderFill;

    public struct _DetectUVSecurity
    {
        public Int32 nEnable;
    }

    public _DetectUVSecurity DetectUVSecurity;

    public struct _AutoEnhance
    {
        public Int32 nEnable;
    }

    public _AutoEnhance AutoEnhance;

    public struct _ChromaSubSampling
    {
        public Int32 nEnable;
        public Int32 nRadius;
        public Int32 nWeight;
    }

    public _ChromaSubSampling ChromaSubSampling;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct _DocumentAnalysis
    {
        public Int32 nEnable;
        [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string szOCRLanguage;
    }

    public _DocumentAnalysis DocumentAnalysis;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct _DocumentAreaAnalysis
    {
        /// <summary>
        /// Plain int, the same four bytes as the Int32 flags used in the other blocks.
        /// </summary>
        public int nEnable;
        public ENUM_AVISP_RECOGNIZE_TOOL enOCRType;

        [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string szOCRLanguage;

        /// <summary>
        /// Embedded inline as an ST_RECT, unlike the IntPtr named stImageRect in the OCR and
        /// barcode blocks. The two are filled in different ways.
        /// </summary>
        public ST_RECT stImageRect;
    }

    public _DocumentAreaAnalysis DocumentAreaAnalysis;

    public struct _PhotoZoneForm
    {
        public Int32 nEnable;
    }

    public _PhotoZoneForm PhotoZoneForm;

    public struct _ForegroundBoldness
    {
        public Int32 nEnable;
    }

    public _ForegroundBoldness ForegroundBoldness;

    public struct _SmoothBackground
    {
        public Int32 nEnable;
        public Int32 nWeight;
        public Int32 nRadius;
    }

    public _SmoothBackground SmoothBackground;

    public struct _DeskewCropbyBorder
    {
        public Int32 nEnable;
    }

    public _DeskewCropbyBorder DeskewCropbyBorder;

    public struct _AutoOrientation
    {
        public Int32 nEnable;
    }

    public _AutoOrientation AutoOrientation;

    public struct _BorderAutoFill
    {
        public Int32 nEnable;
    }

    public _BorderAutoFill BorderAutoFill;

    public struct _ColorDroppedOut
    {
        public Int32 nEnable;
        public Int32 nRemainRedChannel;
        public Int32 nRemainGreenChannel;
        public Int32 nRemainBlueChannel;
    }

    public _ColorDroppedOut ColorDroppedOut;

    public struct _ColorOnly
    {
        public Int32 nEnable;

        public ST_COLOR_INDEX stDetectColor;
    }

    public _ColorOnly ColorOnly;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct _ZoneRecognize
    {
        public Int32 nEnable;

        /// <summary>
        /// ST_ANCHOR_INFO embeds two 512-character Unicode buffers, so this single field adds at
        /// least 2048 bytes to the block before nCount.
        /// </summary>
        public ST_ANCHOR_INFO stClassify;

        public Int32 nCount;

        /// <summary>
        /// Bare address to zone data kept outside this struct; nCount sits just before it.
        /// </summary>
        public IntPtr pZoneInfo;
    }

    public _ZoneRecognize ZoneRecognize;

    public struct _DuplexMerge
    {
        public Int32 nEnable;
        public ST_COLOR_INDEX stColor;
        public ENUM_AVIIP_DUPLEXMERGE_TYPE enMergeType;
    }

    public _DuplexMerge DuplexMerge;

    public struct _ExtendBorder
    {
        public Int32 nEnable;
        public ST_MARGIN_EDGE stExtendEdge;
        public ST_COLOR_INDEX stFillColorInEdge;
    }

    public _ExtendBorder ExtendBorder;

    public struct _RemainBlackWhite
    {
        public Int32 nEnable;
    }

    public _RemainBlackWhite RemainBlackWhite;

    public struct _ColorRemoveRemain
    {
        public Int32 nEnable;
        public Int32 nIsRemoving;
        public Int32 nColorFlag;
        public double fSensitivity;
        /// <summary>
        /// Counting from this struct's start with default packing, fSensitivity spans 16 to 24.
        /// This byte therefore sits at 24, and three padding bytes follow before
        /// nEnableReverseOperation at 28.
        /// </summary>
        public byte byGrayThd;

        /// <summary>
        /// The reverse fields repeat the forward set with the same types in the same order. The
        /// specified-colour groups below mirror each other the same way.
        /// </summary>
        public Int32 nEnableReverseOperation;
        public Int32 nColorFlag_ReverseOperation;
        public double fSensitivity_ReverseOperation;
        public byte byGrayThd_ReverseOperation;

        public ST_COLOR_INDEX stSpecifiedColor;
        public double dHueRange;
        public double dLightnessRange;

        public ST_COLOR_INDEX stSpecifiedColor_ReverseOperation;
        public double dHueRange_ReverseOperation;
        public double dLightnessRange_ReverseOperation;
    }

    public _ColorRemoveRemain ColorRemoveRemain;

    public struct _MatchImageToSize
    {
        public Int32 nEnable;
        public ENUM_AVIIP_MATCHIMAGETOSETSIZE_ALIGNMENT enAlignment;
        public Int32 lOriX;
        public Int32 lOriY;
        public Int32 nTargetWidth;
        public Int32 nTargetHeight;
        public Int32 nTargetDpiX;
        public Int32 nTargetDpiY;
        public ST_COLOR_INDEX stBorderColor;

    }

    public _MatchImageToSize MatchImageToSize;

    public struct _StreakCompensate
    {
        public Int32 nEnable;
        public Int32 nHighlightTop;
        public Int32 nHighlightLeft;
        public Int32 nHighlightWidth;
        public Int32 nShadowTop;
        public Int32 nShadowLeft;
        public Int32 nShadowWidth;
        public Int32 nSampleline;
        public Int32 nThreshold;
        public Int32 nWeight;
        public Int32 nLabCompensate;
        public Int32 nHeightOriAdjust;
    }

    public _StreakCompensate StreakCompensate;

    public struct _Normalize
    {
        /// <summary>
        /// The flag here is named nEnableNormalize rather than nEnable, but it still takes the
        /// leading four bytes.
        /// </summary>
        public Int32 nEnableNormalize;
        public ST_COLOR_INDEX stMinColor;
        public ST_COLOR_INDEX stMaxColor;
    }

    public _Normalize Normalize;

    public struct _CustomPhotoZone
    {
        public Int32 nEnable;
        public ST_RECT rcStandardRect;
        public Int32 nRemoveLine;
        public Int32 nBlurWeight;
        public Int32 nTopMove;
        public Int32 nNoiseSize;
        public Int32 nNotReferenceRect;
     };

    public _CustomPhotoZone CustomPhotoZone;

    public struct _Split
    {
        public Int32 nEnable;
        public Int32 nKeepSrcImg;
        public ENUM_AVIIP_SPLITTYPE enSplitType;
        public Int32 nSpecifyPageCount;
        public Int32 nSpecifyPixelSection;
        public Int32 nSpecifyLineSection;
        public Int32 nSpecifyOrderCount;
        /// <summary>
        /// Bare address; the data it points at is held outside this struct.
        /// </summary>
        public IntPtr pnSpecifyOrder;

    }

    public _Split Split;

    public struct _MultiCrop
    {
        public Int32 nEnable;
        public uint uiRectNum;
        public IntPtr pstRect;
        public Int32 nAuto;
        public uint uiMinWidth;
        public uint uiMinHeight;
        public Int32 nHasBlackImage;

        public struct _stColorRange
        {
            public ST_COLOR_INDEX stMinDetectColor;
            public ST_COLOR_INDEX stMaxDetectColor;
        }

        public _stColorRange stColorRange;
        public Int32 nAutoOnlyGetLoc;
    };

    public _MultiCrop MultiCrop;

    public struct _MultiOutput
    {
        public Int32 nEnable;

        public struct _GrayConfig
        {
            public Int32 nEnable;
            public ENUM_AVIWRAPPERIP_COLOR_CHANNEL enColorChannel;
            public uint unDpi;
        };

        public _GrayConfig GrayConfig;

        public struct _BWConfig
        {
            public Int32 nEnable;
            public uint unDpi;
            public ENUM_AVIWRAPPERIP_THRESHOLD_GLOBAL_METHOD enAutoThreshold;
            public Int32 nThresholdValue;
        };

        /// <summary>
        /// GrayConfig and BWConfig are inline, so one gray set and one black-and-white set are
        /// always present in the block. The two pointers below are separate addresses whose targets
        /// live elsewhere.
        /// </summary>
        public _BWConfig BWConfig;

        public uint uiAmountOfAddSet;
        public IntPtr pAddGrayConfigs;
        public IntPtr pAddBwConfigs;
    };

    public _MultiOutput MultiOutput;

    public struct _RemovePenetration
    {
        public Int32 nEnable;
        public Int32 nNoiseSize;
        public uint dwRadius;
        public Int32 nOffSet;
        /// <summary>
        /// Declared Int32, so it marshals as four bytes rather than as a bool.
        /// </summary>
        public Int32 bAveragebackground;
    };

    public _RemovePenetration RemovePenetration;

    public struct _ConvertImageMode
    {
        public Int32 nEnable;
        public ENUM_AVIWRAPPERIP_IMAGE_MODE enImageMode;

        public struct _ExtraConfig
        {
            public struct _ToGrayConfig
            {
                public Int32 nEnable;
                public ENUM_AVIWRAPPERIP_COLOR_CHANNEL enColorChannel;
            }

            /// <summary>
            /// Although nested two levels deep, it is still laid out inline, so its flag and
            /// channel directly follow enImageMode.
            /// </summary>
            public _ToGrayConfig ToGrayConfig;
        }

        public _ExtraConfig ExtraConfig;
    };

    public _ConvertImageMode ConvertImageMode;
};
