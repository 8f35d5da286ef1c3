/*
 * Translates between C# enum values and the JavaScript enum expressions used in generated script
 * text, in both directions. The static JsEnumConverter facade looks up a per-enum converter in a
 * fixed registry and forwards to it. Each converter subclasses JsEnumConverterBase<TEnum> with an
 * explicit value-to-string table, or uses the base with an empty table. The base tries its table
 * first and otherwise derives the string from the type and member names. The registry is built
 * once when the facade is first used and is then only read, so converting an enum that has no
 * entry there fails at runtime.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Photoshop.PhotoshopInterop.EnumConverters {
    static class JsEnumConverter
    {
        /// <summary>
        /// Registry keyed by the closed enum type. Adding a new enum to the interop means adding an
        /// entry here, or every conversion of that enum throws in GetConverter. Entries built with
        /// the plain JsEnumConverterBase&lt;T&gt; have an empty table and rely entirely on the
        /// name-derived fallback.
        /// </summary>
        private static readonly IReadOnlyDictionary<Type, IJsEnumConverter> converters =
            new Dictionary<Type, IJsEnumConverter>() {
                { typeof(PsBMPDepthType), new PsBMPDepthTypeJsEnumConverter() },
                { typeof(PsLayerKind), new PsLayerKindJsEnumConverter() },
                { typeof(PsElementPlacement), new PsElementPlacementJsEnumConverter() },
                { typeof(PsDocumentMode), new JsEnumConverterBase<PsDocumentMode>() },
                { typeof(PsColorProfileType), new PsColorProfileTypeJsEnumConverter() },
                { typeof(PsDialogModes), new PsDialogModesJsEnumConverter() },
                { typeof(PsDescValueType), new PsDescValueTypeJsEnumConverter() },
                { typeof(PsUnits), new PsUnitsJsEnumConverter() },
                { typeof(PsResampleMethod), new PsResampleMethodJsEnumConverter() },
                { typeof(PsRasterizeType), new JsEnumConverterBase<PsRasterizeType>() },
                { typeof(PsShapeOperation), new JsEnumConverterBase<PsShapeOperation>() },
                { typeof(PsOperatingSystem), new JsEnumConverterBase<PsOperatingSystem>() },
                { typeof(PsColorBlendMode), new PsColorBlendModeJsEnumConverter() },
                { typeof(PsBlendMode), new PsBlendModeJsEnumConverter() },
                { typeof(PsBitsPerChannelType), new PsBitsPerChannelTypeJsEnumConverter() },
                { typeof(PsAnchorPosition), new JsEnumConverterBase<PsAnchorPosition>() },
                { typeof(PsDocumentFill), new JsEnumConverterBase<PsDocumentFill>() },
                { typeof(PsNewDocumentMode), new PsNewDocumentModeJsEnumConverter() },
                { typeof(PsSaveOptions), new JsEnumConverterBase<PsSaveOptions>() },
            };

        /// <summary>
        /// Looks up the converter by typeof(TEnum) and checks that it also implements the generic
        /// interface for that same enum. A missing key, or an entry registered under the wrong
        /// type, ends in the InvalidOperationException below rather than a null return.
        /// </summary>
        private static IJsEnumConverter<TEnum> GetConverter<TEnum>() where TEnum : System.Enum
        {
            if (converters.TryGetValue(typeof(TEnum), out var converter)
                && (converter as IJsEnumConverter<TEnum>) is not null) {
                    return converter as IJsEnumConverter<TEnum>;
            }
            throw new InvalidOperationException("Can't find JS converter for " + typeof(TEnum).Name);
        }

        /// <summary>
        /// The two public entry points resolve the converter on every call. Lookup is a dictionary
        /// read, so no per-call state is kept between calls.
        /// </summary>
        public static string ToJsString<TEnum>(TEnum value) where TEnum : System.Enum {
            return GetConverter<TEnum>().ToJsString(value);
        }

        public static TEnum FromJsString<TEnum>(string jsValue) where TEnum : System.Enum {
            return GetConverter<TEnum>().FromJsString(jsValue);
        }
    }

    /// <summary>
    /// Derived converters differ only in the table they pass to the protected base constructor.
    /// Strings in the table must be unique, because the base inverts the table into a reverse map.
    /// </summary>
    class PsNewDocumentModeJsEnumConverter : JsEnumConverterBase<PsNewDocumentMode> {
        public PsNewDocumentModeJsEnumConverter() : base(new Dictionary<PsNewDocumentMode, string>() {
                { PsNewDocumentMode.NewDocumentMode_GRAYSCALE, "NewDocumentMode.GRAYSCALE" },
                { PsNewDocumentMode.NewDocumentMode_RGB, "NewDocumentMode.RGB" },
                { PsNewDocumentMode.NewDocumentMode_CMYK, "NewDocumentMode.CMYK" },
                { PsNewDocumentMode.NewDocumentMode_LAB, "NewDocumentMode.LAB" },
                { PsNewDocumentMode.NewDocumentMode_BITMAP, "NewDocumentMode.BITMAP" },
            }) { }
    }

    class PsBitsPerChannelTypeJsEnumConverter : JsEnumConverterBase<PsBitsPerChannelType> {
        public PsBitsPerChannelTypeJsEnumConverter() : base(new Dictionary<PsBitsPerChannelType, string>() {
                { PsBitsPerChannelType.BitsPerChannelType_ONE, "BitsPerChannelType.ONE" },
                { PsBitsPerChannelType.BitsPerChannelType_EIGHT, "BitsPerChannelType.EIGHT" },
                { PsBitsPerChannelType.BitsPerChannelType_SIXTEEN, "BitsPerChannelType.SIXTEEN" },
                { PsBitsPerChannelType.BitsPerChannelType_THIRTYTWO, "BitsPerChannelType.THIRTYTWO" },
            }) { }
    }

    /// <summary>
    /// Only two members are listed here, so any other PsBlendMode value is converted through the
    /// base class's name-derived fallback instead of this table.
    /// </summary>
    class PsBlendModeJsEnumConverter : JsEnumConverterBase<PsBlendMode> {
        public PsBlendModeJsEnumConverter() : base(new Dictionary<PsBlendMode, string>() {
                { PsBlendMode.BlendMode_NORMAL, "BlendMode.NORMAL" },
                { PsBlendMode.BlendMode_SATURATION, "BlendMode.SATURATION" },
            }) { }
    }

    class PsColorBlendModeJsEnumConverter : JsEnumConverterBase<PsColorBlendMode> {
        public PsColorBlendModeJsEnumConverter() : base(new Dictionary<PsColorBlendMode, string>() {
                { PsColorBlendMode.ColorBlendMode_NORMAL, "ColorBlendMode.NORMAL" },
                { PsColorBlendMode.ColorBlendMode_DISSOLVE, "ColorBlendMode.DISSOLVE" },
                { PsColorBlendMode.ColorBlendMode_DARKEN, "ColorBlendMode.DARKEN" },
                { PsColorBlendMode.ColorBlendMode_MULTIPLY, "ColorBlendMode.MULTIPLY" },
                { PsColorBlendMode.ColorBlendMode_COLORBURN, "ColorBlendMode.COLORBURN" },
                { PsColorBlendMode.ColorBlendMode_LINEARBURN, "ColorBlendMode.LINEARBURN" },
                { PsColorBlendMode.ColorBlendMode_LIGHTEN, "ColorBlendMode.LIGHTEN" },
                { PsColorBlendMode.ColorBlendMode_SCREEN, "ColorBlendMode.SCREEN" },
                { PsColorBlendMode.ColorBlendMode_COLORDODGE, "ColorBlendMode.COLORDODGE" },
                { PsColorBlendMode.ColorBlendMode_LINEARDODGE, "ColorBlendMode.LINEARDODGE" },
                { PsColorBlendMode.ColorBlendMode_OVERLAY, "ColorBlendMode.OVERLAY" },
                { PsColorBlendMode.ColorBlendMode_SOFTLIGHT, "ColorBlendMode.SOFTLIGHT" },
                { PsColorBlendMode.ColorBlendMode_HARDLIGHT, "ColorBlendMode.HARDLIGHT" },
                { PsColorBlendMode.ColorBlendMode_VIVIDLIGHT, "ColorBlendMode.VIVIDLIGHT" },
                { PsColorBlendMode.ColorBlendMode_LINEARLIGHT, "ColorBlendMode.LINEARLIGHT" },
                { PsColorBlendMode.ColorBlendMode_PINLIGHT, "ColorBlendMode.PINLIGHT" },
                { PsColorBlendMode.ColorBlendMode_DIFFERENCE, "ColorBlendMode.DIFFERENCE" },
                { PsColorBlendMode.ColorBlendMode_EXCLUSION, "ColorBlendMode.EXCLUSION" },
                { PsColorBlendMode.ColorBlendMode_HUE, "ColorBlendMode.HUE" },
                { PsColorBlendMode.ColorBlendMode_SATURATION, "ColorBlendMode.SATURATION" },
                { PsColorBlendMode.ColorBlendMode_COLOR, "ColorBlendMode.COLOR" },
                { PsColorBlendMode.ColorBlendMode_LUMINOSITY, "ColorBlendMode.LUMINOSITY" },
                { PsColorBlendMode.ColorBlendMode_BEHIND, "ColorBlendMode.BEHIND" },
                { PsColorBlendMode.ColorBlendMode_CLEAR, "ColorBlendMode.CLEAR" },
                { PsColorBlendMode.ColorBlendMode_HARDMIXBLEND, "ColorBlendMode.HARDMIXBLEND" },
                { PsColorBlendMode.ColorBlendMode_LIGHTERCOLOR, "ColorBlendMode.LIGHTERCOLOR" },
                { PsColorBlendMode.ColorBlendMode_DARKERCOLOR, "ColorBlendMode.DARKERCOLOR" },
                { PsColorBlendMode.ColorBlendMode_SUBTRACT, "ColorBlendMode.SUBTRACT" },
                { PsColorBlendMode.ColorBlendMode_DIVIDE, "ColorBlendMode.DIVIDE" },
            }) { }
    }

    class PsResampleMethodJsEnumConverter : JsEnumConverterBase<PsResampleMethod> {
        public PsResampleMethodJsEnumConverter() : base(new Dictionary<PsResampleMethod, string>() {
                { PsResampleMethod.ResampleMethod_NONE, "ResampleMethod.NONE" },
                { PsResampleMethod.ResampleMethod_NEARESTNEIGHBOR, "ResampleMethod.NEARESTNEIGHBOR" },
                { PsResampleMethod.ResampleMethod_BILINEAR, "ResampleMethod.BILINEAR" },
                { PsResampleMethod.ResampleMethod_BICUBIC, "ResampleMethod.BICUBIC" },
                { PsResampleMethod.ResampleMethod_BICUBICSHARPER, "ResampleMethod.BICUBICSHARPER" },
                { PsResampleMethod.ResampleMethod_BICUBICSMOOTHER, "ResampleMethod.BICUBICSMOOTHER" },
                { PsResampleMethod.ResampleMethod_BICUBICAUTOMATIC, "ResampleMethod.BICUBICAUTOMATIC" },
                { PsResampleMethod.ResampleMethod_AUTOMATIC, "ResampleMethod.AUTOMATIC" },
                { PsResampleMethod.ResampleMethod_PRESERVEDETAILS, "ResampleMethod.PRESERVEDETAILS" },
            }) { }
    }

    class PsUnitsJsEnumConverter : JsEnumConverterBase<PsUnits> {
        public PsUnitsJsEnumConverter() : base(new Dictionary<PsUnits, string>() {
                { PsUnits.Units_PIXELS, "Units.PIXELS" },
                { PsUnits.Units_INCHES, "Units.INCHES" },
                { PsUnits.Units_CM, "Units.CM" },
                { PsUnits.Units_MM, "Units.MM" },
                { PsUnits.Units_POINTS, "Units.POINTS" },
                { PsUnits.Units_PICAS, "Units.PICAS" },
                { PsUnits.Units_PERCENT, "Units.PERCENT" },
            }) { }
    }

    /// <summary>
    /// Two-way converter for one enum type. The explicit table always wins. The fallback rebuilds a
    /// string as prefix + "." + member suffix, where both parts drop their first two characters.
    /// For example, with type PsUnits the prefix is "Units". It implements both the generic and
    /// non-generic interface so it can be stored in the shared registry and cast back in
    /// GetConverter.
    /// </summary>
    class JsEnumConverterBase<TEnum> : IJsEnumConverter<TEnum>, IJsEnumConverter where TEnum : System.Enum {
        /// <summary>
        /// Forward table as given by the subclass; it is never modified after construction.
        /// </summary>
        protected readonly IReadOnlyDictionary<TEnum, string> enumToJsMap;
        /// <summary>
        /// Reverse of enumToJsMap, used so FromJsString accepts exactly the strings ToJsString
        /// produces from the table.
        /// </summary>
        protected readonly IReadOnlyDictionary<string, TEnum> jsToEnumMap;

        private readonly Type type = typeof(TEnum);
        /// <summary>
        /// Type name without its first two characters, e.g. "PsDocumentMode" gives "DocumentMode".
        /// This assumes every registered enum type name is at least two characters long.
        /// </summary>
        private readonly string prefix;

        public JsEnumConverterBase() : this(new Dictionary<TEnum, string>()) { }

        /// <summary>
        /// The order matters: prefix and the forward map are set before the reverse map is built
        /// from them. If two enum values share the same string, ToDictionary throws
        /// ArgumentException, so the converter (and with it the static registry) fails to
        /// initialize.
        /// </summary>
        protected JsEnumConverterBase(IReadOnlyDictionary<TEnum, string> valuesMap) {
            this.prefix = type.Name.Substring(2);
            this.enumToJsMap = valuesMap;
            this.jsToEnumMap = enumToJsMap.ToDictionary(x => x.Value, x => x.Key);
        }

        /// <summary>
        /// Table hit returns the stored string as is. For example, PsUnits.Units_CM gives
        /// "Units.CM".
        /// </summary>
        public virtual string ToJsString(TEnum value) {
            if (enumToJsMap.TryGetValue(value, out var str)) {
                return str;
            }

            // Fallback for values missing from the table. It takes the member name, drops two
            // characters, upper-cases it and prefixes the type-derived name. A member whose name
            // is two characters followed by RGB in PsDocumentMode yields "DocumentMode.RGB". A
            // value with no named member prints as digits; if that text is shorter than two
            // characters, Substring throws ArgumentOutOfRangeException.
            string valString = value.ToString().Substring(2).ToUpper();
            return prefix + '.' + valString;
        }

        /// <summary>
        /// Reverse conversion. It matches the exact table strings first, then falls back to parsing
        /// "Prefix.NAME" and scanning the enum's members.
        /// </summary>
        public virtual TEnum FromJsString(string jsValue) {
            if (jsToEnumMap.TryGetValue(jsValue, out var result)) {
                return result;
            }

            // Only the first two dot-separated parts are used. "Units.CM.x" still compares "CM". A
            // string with no dot passes the next check only if it equals the prefix, and then
            // parts[1] throws IndexOutOfRangeException.
            var parts = jsValue.Split('.');

            // The prefix comparison is exact and case-sensitive. A string whose first part is not
            // this type's derived prefix fails here with an InvalidOperationException that carries
            // no message.
            if (parts[0] != prefix) {
                throw new InvalidOperationException();
            }

            // Linear scan of all defined members, applying the same two-character strip and
            // upper-casing as ToJsString. The JS part must already be upper case to match. If
            // several members produce the same suffix, the first one returned by Enum.GetValues
            // wins.
            foreach (TEnum item in Enum.GetValues(type)) {
                if (item.ToString().Substring(2).ToUpper() == parts[1]) {
                    return item;
                }
            }

            // Reached when the prefix matched but no member produced the given suffix.
            throw new ArgumentException("EnumFromString: Not found enum value for " + jsValue, nameof(jsValue));
        }
    }

    class PsBMPDepthTypeJsEnumConverter : JsEnumConverterBase<PsBMPDepthType>
    {
        public PsBMPDepthTypeJsEnumConverter() : base (new Dictionary<PsBMPDepthType, string>() {
                { PsBMPDepthType.BMPDepthType_ONE, "BMPDepthType.ONE" },
                { PsBMPDepthType.BMPDepthType_FOUR, "BMPDepthType.FOUR" },
                { PsBMPDepthType.BMPDepthType_EIGHT, "BMPDepthType.EIGHT" },
                { PsBMPDepthType.BMPDepthType_SIXTEEN, "BMPDepthType.SIXTEEN" },
                { PsBMPDepthType.BMPDepthType_TWENTYFOUR, "BMPDepthType.TWENTYFOUR" },
                { PsBMPDepthType.BMPDepthType_THIRTYTWO, "BMPDepthType.THIRTYTWO" },
                { PsBMPDepthType.BMPDepthType_BMP_X1R5G5B5, "BMPDepthType.BMP_X1R5G5B5" },
                { PsBMPDepthType.BMPDepthType_BMP_A1R5G5B5, "BMPDepthType.BMP_A1R5G5B5" },
                { PsBMPDepthType.BMPDepthType_BMP_R5G6B5, "BMPDepthType.BMP_R5G6B5" },
                { PsBMPDepthType.BMPDepthType_BMP_X4R4G4B4, "BMPDepthType.BMP_X4R4G4B4" },
                { PsBMPDepthType.BMPDepthType_BMP_A4R4G4B4, "BMPDepthType.BMP_A4R4G4B4" },
                { PsBMPDepthType.BMPDepthType_BMP_R8G8B8, "BMPDepthType.BMP_R8G8B8" },
                { PsBMPDepthType.BMPDepthType_BMP_X8R8G8B8, "BMPDepthType.BMP_X8R8G8B8" },
                { PsBMPDepthType.BMPDepthType_BMP_A8R8G8B8, "BMPDepthType.BMP_A8R8G8B8" },
            }) { }
    }

    class PsLayerKindJsEnumConverter : JsEnumConverterBase<PsLayerKind>
    {
        public PsLayerKindJsEnumConverter() : base (new Dictionary<PsLayerKind, string>() {
                { PsLayerKind.LayerKind_NORMAL, "LayerKind.NORMAL" },
                { PsLayerKind.LayerKind_TEXT, "LayerKind.TEXT" },
                { PsLayerKind.LayerKind_SOLIDFILL, "LayerKind.SOLIDFILL" },
                { PsLayerKind.LayerKind_GRADIENTFILL, "LayerKind.GRADIENTFILL" },
                { PsLayerKind.LayerKind_PATTERNFILL, "LayerKind.PATTERNFILL" },
                { PsLayerKind.LayerKind_LEVELS, "LayerKind.LEVELS" },
                { PsLayerKind.LayerKind_CURVES, "LayerKind.CURVES" },
                { PsLayerKind.LayerKind_COLORBALANCE, "LayerKind.COLORBALANCE" },
                { PsLayerKind.LayerKind_BRIGHTNESSCONTRAST, "LayerKind.BRIGHTNESSCONTRAST" },
                { PsLayerKind.LayerKind_HUESATURATION, "LayerKind.HUESATURATION" },
                { PsLayerKind.LayerKind_SELECTIVECOLOR, "LayerKind.SELECTIVECOLOR" },
                { PsLayerKind.LayerKind_CHANNELMIXER, "LayerKind.CHANNELMIXER" },
                { PsLayerKind.LayerKind_GRADIENTMAP, "LayerKind.GRADIENTMAP" },
                { PsLayerKind.LayerKind_INVERSION, "LayerKind.INVERSION" },
                { PsLayerKind.LayerKind_THRESHOLD, "LayerKind.THRESHOLD" },
                { PsLayerKind.LayerKind_POSTERIZE, "LayerKind.POSTERIZE" },
                { PsLayerKind.LayerKind_SMARTOBJECT, "LayerKind.SMARTOBJECT" },
                { PsLayerKind.LayerKind_PHOTOFILTER, "LayerKind.PHOTOFILTER" },
                { PsLayerKind.LayerKind_EXPOSURE, "LayerKind.EXPOSURE" },
                { PsLayerKind.LayerKind_LAYER3D, "LayerKind.LAYER3D" },
                { PsLayerKind.LayerKind_VIDEO, "LayerKind.VIDEO" },
                { PsLayerKind.LayerKind_BLACKANDWHITE, "LayerKind.BLACKANDWHITE" },
                { PsLayerKind.LayerKind_VIBRANCE, "LayerKind.VIBRANCE" },
                { PsLayerKind.LayerKind_COLORLOOKUP, "LayerKind.COLORLOOKUP" }
            }) { }
    }

    class PsElementPlacementJsEnumConverter : JsEnumConverterBase<PsElementPlacement>
    {
        public PsElementPlacementJsEnumConverter() : base(new Dictionary<PsElementPlacement, string>() {
                { PsElementPlacement.ElementPlacement_INSIDE, "ElementPlacement.INSIDE" },
                { PsElementPlacement.ElementPlacement_PLACEATBEGINNING, "ElementPlacement.PLACEATBEGINNING" },
                { PsElementPlacement.ElementPlacement_PLACEATEND, "ElementPlacement.PLACEATEND" },
                { PsElementPlacement.ElementPlacement_PLACEBEFORE, "ElementPlacement.PLACEBEFORE" },
                { PsElementPlacement.ElementPlacement_PLACEAFTER, "ElementPlacement.PLACEAFTER" },
            })
        { }
    }

    /// <summary>
    /// The table strings use "ColorProfile." while the derived prefix is "ColorProfileType". So
    /// these three strings convert back only through the reverse table, and any other
    /// "ColorProfile.X" input fails the prefix check.
    /// </summary>
    class PsColorProfileTypeJsEnumConverter : JsEnumConverterBase<PsColorProfileType>
    {
        public PsColorProfileTypeJsEnumConverter() : base (new Dictionary<PsColorProfileType, string>() {
                { PsColorProfileType.ColorProfileType_NONE, "ColorProfile.NONE" },
                { PsColorProfileType.ColorProfileType_WORKING, "ColorProfile.WORKING" },
                { PsColorProfileType.ColorProfileType_CUSTOM, "ColorProfile.CUSTOM" },
            })
        { }
    }

    /// <summary>
    /// Member names here carry a different leading text than the type name. That makes the table,
    /// not the name-derived fallback, the path that yields the "DialogModes." strings listed.
    /// </summary>
    class PsDialogModesJsEnumConverter : JsEnumConverterBase<PsDialogModes>
    {
        public PsDialogModesJsEnumConverter() : base (new Dictionary<PsDialogModes, string>() {
                { PsDialogModes.PsDialogModesType_ALL, "DialogModes.ALL" },
                { PsDialogModes.PsDialogModesType_ERROR, "DialogModes.ERROR" },
                { PsDialogModes.PsDialogModesType_NO, "DialogModes.NO" },
            })
        { }
    }

    class PsDescValueTypeJsEnumConverter : JsEnumConverterBase<PsDescValueType>
    {
        public PsDescValueTypeJsEnumConverter() : base (new Dictionary<PsDescValueType, string>() {
                { PsDescValueType.DescValueType_INTEGERTYPE, "DescValueType.INTEGERTYPE" },
                { PsDescValueType.DescValueType_DOUBLETYPE, "DescValueType.DOUBLETYPE" },
                { PsDescValueType.DescValueType_UNITDOUBLE, "DescValueType.UNITDOUBLE" },
                { PsDescValueType.DescValueType_STRINGTYPE, "DescValueType.STRINGTYPE" },
                { PsDescValueType.DescValueType_BOOLEANTYPE, "DescValueType.BOOLEANTYPE" },
                { PsDescValueType.DescValueType_LISTTYPE, "DescValueType.LISTTYPE" },
                { PsDescValueType.DescValueType_OBJECTTYPE, "DescValueType.OBJECTTYPE" },
                { PsDescValueType.DescValueType_ENUMERATEDTYPE, "DescValueType.ENUMERATEDTYPE" },
                { PsDescValueType.DescValueType_REFERENCETYPE, "DescValueType.REFERENCETYPE" },
                { PsDescValueType.DescValueType_CLASSTYPE, "DescValueType.CLASSTYPE" },
                { PsDescValueType.DescValueType_ALIASTYPE, "DescValueType.ALIASTYPE" },
                { PsDescValueType.DescValueType_RAWTYPE, "DescValueType.RAWTYPE" },
                { PsDescValueType.DescValueType_LARGEINTEGERTYPE, "DescValueType.LARGEINTEGERTYPE" },
            })
        { }
    }
}
