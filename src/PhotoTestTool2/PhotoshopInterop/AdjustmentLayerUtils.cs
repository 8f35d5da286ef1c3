/*
 * Reads a gradient map adjustment layer from a Photoshop document into a GradientMap model through
 * the Action Manager API. TryParseGradientMap builds a reference to the layer's adjustment
 * property, fetches its descriptor, and then fills the model from either a solid branch or a noise
 * branch. Solid colour stops go through GetColorPointRgb. The interpolation enumeration goes
 * through GetInterpolationMethod, which uses a lazily built static lookup. Any failure inside the
 * parse, including exceptions thrown by these helpers, is returned as false rather than thrown,
 * while IsPsdGradientMapSupported separately compares the host version against a fixed minimum.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PhotoTestTool2.TemplateExport;
using Photoshop;
using SixLabors.ImageSharp.ColorSpaces;
using SixLabors.ImageSharp.PixelFormats;

namespace PhotoTestTool2.PhotoshopInterop;

public static class AdjustmentLayerUtils
{
    public static readonly Version MinPsdGradientMapSupportedVersion = new (24, 6, 0);

    /// <summary>
    /// Built on the first GetInterpolationMethod call from that call's Application and then reused
    /// for every later call, so the type IDs are resolved only once.
    /// </summary>
    private static IReadOnlyDictionary<int, InterpolationMethod>? interpolationMethodsMap;

    public static bool IsPsdGradientMapSupported(Application app)
    {
        // The host version string is parsed with System.Version, which throws if the string does
        // not parse; for example "25.1.0" passes and "24.5.0" fails.
        return new Version(app.Version) >= MinPsdGradientMapSupportedVersion;
    }

    /// <summary>
    /// Returns true only for an RGB document whose first adjustment entry is a non-legacy solid or
    /// noise gradient and whose every read succeeds.
    /// </summary>
    public static bool TryParseGradientMap(ArtLayer artLayer, [NotNullWhen(true)] out GradientMap? gradientMap)
    {
        gradientMap = null;
        Application app = artLayer.Application;
        try
        {
            ActionReference reference = PS.CreateActionReference();
            var layerName = artLayer.Name;
            Document parentDoc = artLayer.GetParentDocument();
            // Non-RGB documents are rejected before any descriptor is queried.
            if (parentDoc.Mode != PsDocumentMode.psRGB)
            {
                return false;
            }
            
            // The reference names the adjustment property of this layer id within this document
            // id, so the get returns just that property.
            reference.PutProperty(app.CharIDToTypeID("Prpr"), app.CharIDToTypeID("Adjs"));
            reference.PutIdentifier(app.CharIDToTypeID("Lyr "), artLayer.id);
            reference.PutIdentifier(app.CharIDToTypeID("Dcmn"), parentDoc.id);
            
            // Only the first element of the adjustment list is read.
            ActionDescriptor descriptor = app.ExecuteActionGet(reference).GetList(app.CharIDToTypeID("Adjs")).GetObjectValue(0);
            // A descriptor carrying legacyContentData is treated as unsupported and yields false.
            if (descriptor.HasKey(app.StringIDToTypeID("legacyContentData")))
            {
                return false;
            }
            
            gradientMap = new GradientMap();
            gradientMap.LayerName = layerName;
            gradientMap.Reverse = descriptor.GetBoolean(app.CharIDToTypeID("Rvrs"));
            gradientMap.Dither = descriptor.GetBoolean(app.CharIDToTypeID("Dthr"));
            // An interpolation enumeration missing from the lookup throws ArgumentException, which
            // the catch below turns into false.
            gradientMap.InterMethod = GetInterpolationMethod(descriptor.GetEnumerationValue(app.StringIDToTypeID("gradientsInterpolationMethod")), app);
            ActionDescriptor gradDescriptor = descriptor.GetObjectValue(app.CharIDToTypeID("Grad"));
            gradientMap.GradientName = gradDescriptor.GetString(app.CharIDToTypeID("Nm  "));
            int gradientFormValueIndex = gradDescriptor.GetEnumerationValue(app.CharIDToTypeID("GrdF"));
            // The enumeration type ID is turned back into its four-character code so the switch
            // can choose between the solid form and the noise form.
            string gradientFormValue = app.TypeIDToCharID(gradientFormValueIndex);
            switch (gradientFormValue)
            {
                case "CstS":
                    gradientMap.Mode = GradientMapMode.Solid;
                    ActionList colorsList = gradDescriptor.GetList(app.CharIDToTypeID("Clrs"));
                    int smoothness = gradDescriptor.GetInteger(app.CharIDToTypeID("Intr"));
                    // Convert.ToInt16 throws OverflowException for values outside the Int16 range,
                    // which also ends in false.
                    gradientMap.Interpolation = Convert.ToInt16(smoothness);
                    for (int i = 0; i < colorsList.Count; i++)
                    {
                        ActionDescriptor colorDesc = colorsList.GetObjectValue(i);
                        GradientMap.ColorStop colorStop = GetColorPointRgb(colorDesc);
                        gradientMap.ColorStops.Add(colorStop);
                    }

                    // Solid gradients carry no model-wide colour model; each stop keeps its own
                    // colour type from GetColorPointRgb.
                    gradientMap.ColorModel = PsColorModel.psNoModel;
                    break;
                case "ClNs":
                    gradientMap.Mode = GradientMapMode.Noise;
                    gradientMap.ShowTransparency = gradDescriptor.GetBoolean(app.CharIDToTypeID("ShTr"));
                    gradientMap.UseVectorColor = gradDescriptor.GetBoolean(app.CharIDToTypeID("VctC"));
                    var colorModelId = gradDescriptor.GetEnumerationValue(app.CharIDToTypeID("ClrS"));
                    gradientMap.ColorModel = colorModelId.ConvertToPsColorModel(app);
                    gradientMap.RandomSeed = (uint)gradDescriptor.GetInteger(app.CharIDToTypeID("RndS"));
                    gradientMap.Roughness = (uint)gradDescriptor.GetInteger(app.CharIDToTypeID("Smth"));
                    ActionList minimumValuesList = gradDescriptor.GetList(app.CharIDToTypeID("Mnm "));
                    for (int i = 0; i < minimumValuesList.Count; i++)
                    {
                        double channelValueDouble = minimumValuesList.GetDouble(i);
                        // Scales each channel from 0–255 to 0–65535 by multiplying by 65535/255 =
                        // 257 and rounding; for example, 100 becomes 25700 and 255 becomes 65535.
                        var uintVal = (ushort)Math.Round((channelValueDouble * ushort.MaxValue) / byte.MaxValue);
                        gradientMap.MinChannelValues.Add(uintVal);
                    }
                    // Maximum values use the same 0–255 to 0–65535 scaling as the minimum list.
                    ActionList maximumValuesList = gradDescriptor.GetList(app.CharIDToTypeID("Mxm "));
                    for (int i = 0; i < maximumValuesList.Count; i++)
                    {
                        double channelValueDouble = maximumValuesList.GetDouble(i);
                        var uintVal = (ushort)Math.Round((channelValueDouble * ushort.MaxValue) / byte.MaxValue);
                        gradientMap.MaxChannelValues.Add(uintVal);
                    }

                    break;
                default:
                    // Any other gradient form clears the partly filled model before returning
                    // false.
                    gradientMap = null;
                    return false;
            }

            return true;
        }
        catch (Exception)
        {
            // Every exception from the Photoshop calls or the helpers is swallowed here, and only
            // the boolean reports the failure.
            return false;
        }
    }
    
    /// <summary>
    /// Builds one colour stop from a stop descriptor. The colour type comes from the first matching
    /// key probe, tried in this order: Hsv, Rgb24, Cmyk, L8, CieLab, then float Rgb.
    /// </summary>
    private static GradientMap.ColorStop GetColorPointRgb(ActionDescriptor desc)
    {
        Application app = desc.Application;
        int leftPosition = desc.GetInteger(app.CharIDToTypeID("Lctn"));
        int midPosition = desc.GetInteger(app.CharIDToTypeID("Mdpn"));
        
        ActionDescriptor colorDescriptor = desc.GetObjectValue(app.CharIDToTypeID("Clr "));
        ColorModel color;
        if (colorDescriptor.HasKey(app.CharIDToTypeID("H   ")))
        {
            var hue = Convert.ToSingle(colorDescriptor.GetDouble(app.CharIDToTypeID("H   ")));
            var saturation = Convert.ToSingle(colorDescriptor.GetDouble(app.CharIDToTypeID("Strt")));
            var brightness = Convert.ToSingle(colorDescriptor.GetDouble(app.CharIDToTypeID("Brgh")));
            color = new Hsv(hue, saturation, brightness);
        }
        else if (colorDescriptor.HasKey(app.CharIDToTypeID("Rd  ")))
        {
            // Convert.ToByte rounds to the nearest integer (ties to even) and throws
            // OverflowException outside 0–255, which the caller turns into false.
            var red = Convert.ToByte(colorDescriptor.GetDouble(app.CharIDToTypeID("Rd  ")));
            var green = Convert.ToByte(colorDescriptor.GetDouble(app.CharIDToTypeID("Grn ")));
            var blue = Convert.ToByte(colorDescriptor.GetDouble(app.CharIDToTypeID("Bl  ")));
            color = new Rgb24(red, green, blue);
        }
        else if (colorDescriptor.HasKey(app.CharIDToTypeID("Cyn ")))
        {
            var cyan = Convert.ToSingle(colorDescriptor.GetDouble(app.CharIDToTypeID("Cyn ")));
            var magenta = Convert.ToSingle(colorDescriptor.GetDouble(app.CharIDToTypeID("Mgnt")));
            var yellow = Convert.ToSingle(colorDescriptor.GetDouble(app.CharIDToTypeID("Ylw ")));
            var black = Convert.ToSingle(colorDescriptor.GetDouble(app.CharIDToTypeID("Blck")));
            color = new Cmyk(cyan, magenta, yellow, black);
        }
        else if (colorDescriptor.HasKey(app.CharIDToTypeID("Gry ")))
        {
            var gray = Convert.ToByte(colorDescriptor.GetDouble(app.CharIDToTypeID("Gry ")));
            color = new L8(gray);
        }
        else if (colorDescriptor.HasKey(app.CharIDToTypeID("Lmnc")))
        {
            var l = Convert.ToSingle(colorDescriptor.GetDouble(app.CharIDToTypeID("Lmnc")));
            var a = Convert.ToSingle(colorDescriptor.GetDouble(app.CharIDToTypeID("A   ")));
            var b = Convert.ToSingle(colorDescriptor.GetDouble(app.CharIDToTypeID("B   ")));
            color = new CieLab(l, a, b);
        }
        else if (colorDescriptor.HasKey(app.StringIDToTypeID("redFloat")))
        {
            var red = Convert.ToSingle(colorDescriptor.GetDouble(app.StringIDToTypeID("redFloat")));
            var green = Convert.ToSingle(colorDescriptor.GetDouble(app.StringIDToTypeID("greenFloat")));
            var blue = Convert.ToSingle(colorDescriptor.GetDouble(app.StringIDToTypeID("blueFloat")));
            color = new Rgb(red, green, blue);
        }
        else
        {
            // Propagates to TryParseGradientMap's catch, so a stop in an unrecognised colour space
            // makes the whole parse return false.
            throw new Exception("Unsupported color descriptor");
        }
        
        // Location is rescaled from 0–4096 to a 0–100 percentage; for example, 2048 gives 50 and
        // 1000 gives round(24.41) = 24. The midpoint is passed through unchanged as a uint.
        return new GradientMap.ColorStop(color, (uint)Math.Round(leftPosition * 100f / 4096), (uint)midPosition);
    }
    
    /// <summary>
    /// Maps the type IDs of the five interpolation codes, resolved through app, to
    /// InterpolationMethod values.
    /// </summary>
    private static Dictionary<int, InterpolationMethod> FillInterpolationMethodsMap(Application app)
    {
        return new Dictionary<int, InterpolationMethod>
        {
            [app.CharIDToTypeID("Perc")] = InterpolationMethod.Perceptual,
            [app.CharIDToTypeID("Lnr ")] = InterpolationMethod.Linear,
            [app.CharIDToTypeID("Gcls")] = InterpolationMethod.Classic,
            [app.CharIDToTypeID("GIMs")] = InterpolationMethod.Stroke,
            [app.CharIDToTypeID("Smoo")] = InterpolationMethod.Smooth,
        };
    }
    
    /// <summary>
    /// Extension on the raw enumeration integer that looks the value up in the shared map, building
    /// the map on first use.
    /// </summary>
    private static InterpolationMethod GetInterpolationMethod(this int method, Application app)
    {
        interpolationMethodsMap ??= FillInterpolationMethodsMap(app);

        if (interpolationMethodsMap.TryGetValue(method, out var scaleMethod))
        {
            return scaleMethod;
        }
        
        throw new ArgumentException($"Unsupported method value {method}", nameof(method));
    }
}
