// Stands in for Photoshop's type library (COM, namespace Photoshop): its enums Ps*.
// Each holds the names the project uses: the COM ones (psPixels), Photoshop.Impl's (Units_PIXELS) and the core's
// own (NoColorProfile); the names of one value share it. JsEnumConverter turns a value into the
// script's name by its table, else by the name less "ps" (psTopLeft -> AnchorPosition.TOPLEFT).
namespace Photoshop
{
    public enum PsLayerKind
    {
        LayerKind_NORMAL = 1,
        LayerKind_TEXT = 2,
        LayerKind_SOLIDFILL = 3,
        LayerKind_GRADIENTFILL = 4,
        LayerKind_PATTERNFILL = 5,
        LayerKind_LEVELS = 6,
        LayerKind_CURVES = 7,
        LayerKind_COLORBALANCE = 8,
        LayerKind_BRIGHTNESSCONTRAST = 9,
        LayerKind_HUESATURATION = 10,
        LayerKind_SELECTIVECOLOR = 11,
        LayerKind_CHANNELMIXER = 12,
        LayerKind_GRADIENTMAP = 13,
        LayerKind_INVERSION = 14,
        LayerKind_THRESHOLD = 15,
        LayerKind_POSTERIZE = 16,
        LayerKind_SMARTOBJECT = 17,
        LayerKind_PHOTOFILTER = 18,
        LayerKind_EXPOSURE = 19,
        LayerKind_LAYER3D = 20,
        LayerKind_VIDEO = 21,
        LayerKind_BLACKANDWHITE = 22,
        LayerKind_VIBRANCE = 23,
        LayerKind_COLORLOOKUP = 24,
        psBrightnessContrastLayer = LayerKind_BRIGHTNESSCONTRAST,
        psHueSaturationLayer = LayerKind_HUESATURATION,
        psGradientMapLayer = LayerKind_GRADIENTMAP,
        psSmartObjectLayer = LayerKind_SMARTOBJECT,
        psExposureLayer = LayerKind_EXPOSURE,
        psVibranceLayer = LayerKind_VIBRANCE,
    }

    public enum PsColorBlendMode
    {
        ColorBlendMode_NORMAL = 1,
        ColorBlendMode_DISSOLVE = 2,
        ColorBlendMode_DARKEN = 3,
        ColorBlendMode_MULTIPLY = 4,
        ColorBlendMode_COLORBURN = 5,
        ColorBlendMode_LINEARBURN = 6,
        ColorBlendMode_LIGHTEN = 7,
        ColorBlendMode_SCREEN = 8,
        ColorBlendMode_COLORDODGE = 9,
        ColorBlendMode_LINEARDODGE = 10,
        ColorBlendMode_OVERLAY = 11,
        ColorBlendMode_SOFTLIGHT = 12,
        ColorBlendMode_HARDLIGHT = 13,
        ColorBlendMode_VIVIDLIGHT = 14,
        ColorBlendMode_LINEARLIGHT = 15,
        ColorBlendMode_PINLIGHT = 16,
        ColorBlendMode_DIFFERENCE = 17,
        ColorBlendMode_EXCLUSION = 18,
        ColorBlendMode_HUE = 19,
        ColorBlendMode_SATURATION = 20,
        ColorBlendMode_COLOR = 21,
        ColorBlendMode_LUMINOSITY = 22,
        ColorBlendMode_BEHIND = 23,
        ColorBlendMode_CLEAR = 24,
        ColorBlendMode_HARDMIXBLEND = 25,
        ColorBlendMode_LIGHTERCOLOR = 26,
        ColorBlendMode_DARKERCOLOR = 27,
        ColorBlendMode_SUBTRACT = 28,
        ColorBlendMode_DIVIDE = 29,
        psNormalBlendColor = ColorBlendMode_NORMAL,
    }

    public enum PsDescValueType
    {
        DescValueType_INTEGERTYPE = 1,
        DescValueType_DOUBLETYPE = 2,
        DescValueType_UNITDOUBLE = 3,
        DescValueType_STRINGTYPE = 4,
        DescValueType_BOOLEANTYPE = 5,
        DescValueType_LISTTYPE = 6,
        DescValueType_OBJECTTYPE = 7,
        DescValueType_ENUMERATEDTYPE = 8,
        DescValueType_REFERENCETYPE = 9,
        DescValueType_CLASSTYPE = 10,
        DescValueType_ALIASTYPE = 11,
        DescValueType_RAWTYPE = 12,
        DescValueType_LARGEINTEGERTYPE = 13,
        psIntegerType = DescValueType_INTEGERTYPE,
        psDoubleType = DescValueType_DOUBLETYPE,
        psUnitDoubleType = DescValueType_UNITDOUBLE,
        psStringType = DescValueType_STRINGTYPE,
        psDescValueTypeString = DescValueType_STRINGTYPE,
        psBooleanType = DescValueType_BOOLEANTYPE,
        psDescValueTypeBoolean = DescValueType_BOOLEANTYPE,
        psListType = DescValueType_LISTTYPE,
        psObjectType = DescValueType_OBJECTTYPE,
        psEnumeratedType = DescValueType_ENUMERATEDTYPE,
        psAliasType = DescValueType_ALIASTYPE,
    }

    public enum PsDialogModes
    {
        PsDialogModesType_ALL = 1,
        PsDialogModesType_ERROR = 2,
        PsDialogModesType_NO = 3,
        psDisplayErrorDialogs = PsDialogModesType_ERROR,
        psDisplayNoDialogs = PsDialogModesType_NO,
    }

    public enum PsUnits
    {
        Units_PIXELS = 1,
        Units_INCHES = 2,
        Units_CM = 3,
        Units_MM = 4,
        Units_POINTS = 5,
        Units_PICAS = 6,
        Units_PERCENT = 7,
        psPixels = Units_PIXELS,
    }

    public enum PsResampleMethod
    {
        ResampleMethod_NONE = 1,
        ResampleMethod_NEARESTNEIGHBOR = 2,
        ResampleMethod_BILINEAR = 3,
        ResampleMethod_BICUBIC = 4,
        ResampleMethod_BICUBICSHARPER = 5,
        ResampleMethod_BICUBICSMOOTHER = 6,
        ResampleMethod_BICUBICAUTOMATIC = 7,
        ResampleMethod_AUTOMATIC = 8,
        ResampleMethod_PRESERVEDETAILS = 9,
        psNoResampling = ResampleMethod_NONE,
    }

    public enum PsElementPlacement
    {
        ElementPlacement_INSIDE = 1,
        ElementPlacement_PLACEATBEGINNING = 2,
        ElementPlacement_PLACEATEND = 3,
        ElementPlacement_PLACEBEFORE = 4,
        ElementPlacement_PLACEAFTER = 5,
        psPlaceInside = ElementPlacement_INSIDE,
        psPlaceAtBeginning = ElementPlacement_PLACEATBEGINNING,
        psPlaceAtEnd = ElementPlacement_PLACEATEND,
        psPlaceBefore = ElementPlacement_PLACEBEFORE,
    }

    public enum PsBitsPerChannelType
    {
        BitsPerChannelType_ONE = 1,
        BitsPerChannelType_EIGHT = 2,
        BitsPerChannelType_SIXTEEN = 3,
        BitsPerChannelType_THIRTYTWO = 4,
        psDocument8Bits = BitsPerChannelType_EIGHT,
        psBits8 = BitsPerChannelType_EIGHT,
    }

    // A profile chosen by name (PredefinedColorProfile) is what Photoshop reports as a custom one.
    public enum PsColorProfileType
    {
        ColorProfileType_NONE = 1,
        ColorProfileType_WORKING = 2,
        ColorProfileType_CUSTOM = 3,
        psNo = ColorProfileType_NONE,
        NoColorProfile = ColorProfileType_NONE,
        PredefinedColorProfile = ColorProfileType_CUSTOM,
    }

    public enum PsBMPDepthType
    {
        BMPDepthType_ONE = 1,
        BMPDepthType_FOUR = 2,
        BMPDepthType_EIGHT = 3,
        BMPDepthType_SIXTEEN = 4,
        BMPDepthType_TWENTYFOUR = 5,
        BMPDepthType_THIRTYTWO = 6,
        BMPDepthType_BMP_X1R5G5B5 = 7,
        BMPDepthType_BMP_A1R5G5B5 = 8,
        BMPDepthType_BMP_R5G6B5 = 9,
        BMPDepthType_BMP_X4R4G4B4 = 10,
        BMPDepthType_BMP_A4R4G4B4 = 11,
        BMPDepthType_BMP_R8G8B8 = 12,
        BMPDepthType_BMP_X8R8G8B8 = 13,
        BMPDepthType_BMP_A8R8G8B8 = 14,
        psBMP24Depth = BMPDepthType_TWENTYFOUR,
    }

    /// <summary>
    /// Photoshop's type library names these psNewGray, psNewRGB, psNewCMYK, psNewLab and
    /// psNewBitmap, with the same numbers; this stub has only the underscore forms.
    /// </summary>
    public enum PsNewDocumentMode
    {
        NewDocumentMode_GRAYSCALE = 1,
        NewDocumentMode_RGB = 2,
        NewDocumentMode_CMYK = 3,
        NewDocumentMode_LAB = 4,
        NewDocumentMode_BITMAP = 5,
    }

    // The modes a document can be read back in: the name less "ps" is the script's DocumentMode.
    public enum PsDocumentMode
    {
        psGrayscale = 1,
        psRGB = 2,
        psCMYK = 3,
        psLab = 4,
        psBitmap = 5,
        psIndexedColor = 6,
        psMultiChannel = 7,
        psDuotone = 8,
    }

    /// <summary>
    /// Photoshop's enum also has psPromptToSaveChanges, which this stub lacks.
    /// </summary>
    public enum PsSaveOptions
    {
        psSaveChanges = 1,
        psDoNotSaveChanges = 2,
    }

    /// <summary>
    /// This stub has only psTopLeft, while Photoshop's enum holds all nine anchor positions, from
    /// top left to bottom right.
    /// </summary>
    public enum PsAnchorPosition
    {
        psTopLeft = 1,
    }

    /// <summary>
    /// This stub makes psTransparent 1, while Photoshop's type library numbers it 3, after psWhite
    /// and psBackgroundColor; only the name matches.
    /// </summary>
    public enum PsDocumentFill
    {
        psTransparent = 1,
    }

    public enum PsRasterizeType
    {
        psEntireLayer = 1,
    }

    public enum PsOperatingSystem
    {
        psWindows = 1,
    }

    /// <summary>
    /// Photoshop's enum also holds psGrayscaleModel and psCMYKModel and numbers psHSBModel and
    /// psNoModel differently (5 and 50), so only the names here match it.
    /// </summary>
    public enum PsColorModel
    {
        psNoModel = 1,
        psRGBModel = 2,
        psHSBModel = 3,
        psLabModel = 4,
    }

    public enum PsWarpStyle
    {
        psWarpNone = 1,
        psWarpArc = 2,
        psWarpArcLower = 3,
        psWarpArcUpper = 4,
        psWarpArch = 5,
        psWarpBulge = 6,
        psWarpShellLower = 7,
        psWarpShellUpper = 8,
        psWarpFlag = 9,
        psWarpWave = 10,
        psWarpFish = 11,
        psWarpRise = 12,
        psWarpFisheye = 13,
        psWarpInflate = 14,
        psWarpSqueeze = 15,
        psWarpTwist = 16,
    }

    // Named only in the signatures of members that Photoshop.Impl implements and the project never calls.
    public enum PsShapeOperation { }
    /// <summary>
    /// These enums are empty in this stub, while Photoshop's type library gives each of them named
    /// values, so a value of any of them here can only be a cast number.
    /// </summary>
    public enum PsOpenDocumentType { }
    public enum PsPurgeTarget { }
    public enum PsChangeMode { }
    public enum PsIntent { }
    public enum PsDirection { }
    public enum PsAdjustmentReference { }
    public enum PsLensType { }
    public enum PsOffsetUndefinedAreas { }
    public enum PsPolarConversionType { }
    public enum PsRadialBlurMethod { }
    public enum PsRadialBlurQuality { }
    public enum PsRippleSize { }
    public enum PsUndefinedAreas { }
    public enum PsSmartBlurQuality { }
    public enum PsSmartBlurMode { }
    public enum PsSpherizeMode { }
    public enum PsWaveType { }
    public enum PsZigZagType { }
    public enum PsLayerType { }
    public enum PsPathKind { }
    public enum PsPointKind { }
    public enum PsColorPicker { }
    public enum PsEditLogItemsType { }
    public enum PsFontPreviewType { }
    public enum PsGridSize { }
    public enum PsGridLineStyle { }
    public enum PsGuideLineStyle { }
    public enum PsSaveBehavior { }
    public enum PsQueryStateType { }
    public enum PsOtherPaintingCursors { }
    public enum PsPaintingCursors { }
    public enum PsPointType { }
    public enum PsSaveLogItemsType { }
    public enum PsTypeUnits { }
    public enum PsCreateFields { }
    public enum PsEliminateFields { }
    public enum PsDisplacementMapType { }
    public enum PsNoiseDistribution { }
}
