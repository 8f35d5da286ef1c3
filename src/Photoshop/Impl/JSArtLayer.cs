/*
 * Represents a single art layer in the scripting engine; the properties it adds on top of the
 * shared layer base are read and written through script property access on each call, with nothing
 * cached on the C# side. Boolean and numeric values are turned into script argument text before
 * assignment, while enum values such as the layer kind travel as strings converted by InteropUtils
 * in both directions. Rasterize is sent as a method call on the layer's stored reference. Name,
 * opacity, bounds, linking, moving and the other members shared with layer sets come from
 * JSArtLayerOrLayerSet.
 */
using System;
using System.Runtime.InteropServices;
using Photoshop.PhotoshopInterop;

namespace Photoshop.Impl
{
    /// <summary>
    /// Instances are normally produced by Fabric from a stored script reference, for example by
    /// JSArtLayers or by Duplicate and Merge in the base class.
    /// </summary>
    public class JSArtLayer : JSArtLayerOrLayerSet, ArtLayer, IObjectWithId
    {
        /// <summary>
        /// The application and the stored reference id are only passed on to the base class, which
        /// uses them to address this layer in every later script call.
        /// </summary>
        internal JSArtLayer(JSApplication app, string refId) : base(app, refId)
        {

        }

        /// <summary>
        /// No range check is made on the C# side: the double is converted and assigned as given,
        /// and the engine decides what it accepts.
        /// </summary>
        public double FillOpacity { get => ExecuteGetDoubleProperty("fillOpacity"); set => ExecuteAssignProperty("fillOpacity", InteropUtils.MakeArgument(value)); }
        public bool Grouped { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        /// <summary>
        /// Read from the engine on every access, so it reflects the layer's current state.
        /// </summary>
        public bool IsBackgroundLayer { get => ExecuteGetBoolProperty("isBackgroundLayer"); set => throw new NotImplementedException(); }
        public int ItemIndex => throw new NotImplementedException();

        public PsLayerKind Kind {
            // The engine reports the kind as a string, which is mapped back to PsLayerKind.
            get => InteropUtils.EnumFromString<PsLayerKind>(ExecuteGetStringProperty("kind"));
            set {
                // The enum is turned into its script string, and that text is used in the
                // assignment as is, without the MakeArgument conversion that booleans and numbers
                // go through.
                var s = InteropUtils.StringFromEnum(value);
                ExecuteAssignProperty("kind", s);
            }
        }

        public bool PixelsLocked { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool PositionLocked {
            // Read live from the engine each time and not cached, so changes made by other scripts
            // show up at once.
            get => ExecuteGetBoolProperty("positionLocked");
            set {
                // The boolean becomes script argument text before the assignment expression is
                // built.
                var var = InteropUtils.MakeArgument(value);
                ExecuteAssignProperty("positionLocked", var);
            }
        }

        public TextItem TextItem => throw new NotImplementedException();
        public bool TransparentPixelsLocked { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public void AdjustBrightnessContrast(int Brightness, int Contrast)
        {
            throw new NotImplementedException();
        }

        public void AdjustColorBalance([Optional] object Shadows, [Optional] object Midtones, [Optional] object Highlights, [Optional] object PreserveLuminosity)
        {
            throw new NotImplementedException();
        }

        public void AdjustCurves(object CurveShape)
        {
            throw new NotImplementedException();
        }

        public void AdjustLevels(int InputRangeStart, int InputRangeEnd, double InputRangeGamma, int OutputRangeStart, int OutputRangeEnd)
        {
            throw new NotImplementedException();
        }

        public void ApplyAddNoise(double Amount, PsNoiseDistribution Distribution, bool Monochromatic)
        {
            throw new NotImplementedException();
        }

        public void ApplyAverage()
        {
            throw new NotImplementedException();
        }

        public void ApplyBlur()
        {
            throw new NotImplementedException();
        }

        public void ApplyBlurMore()
        {
            throw new NotImplementedException();
        }

        public void ApplyClouds()
        {
            throw new NotImplementedException();
        }

        public void ApplyCustomFilter(object Characteristics, int Scale, int Offset)
        {
            throw new NotImplementedException();
        }

        public void ApplyDeInterlace(PsEliminateFields EliminateFields, PsCreateFields CreateFields)
        {
            throw new NotImplementedException();
        }

        public void ApplyDespeckle()
        {
            throw new NotImplementedException();
        }

        public void ApplyDifferenceClouds()
        {
            throw new NotImplementedException();
        }

        public void ApplyDiffuseGlow(int Graininess, int GlowAmount, int ClearAmount)
        {
            throw new NotImplementedException();
        }

        public void ApplyDisplace(int HorizontalScale, int VerticalScale, PsDisplacementMapType DisplacementType, PsUndefinedAreas UndefinedAreas, string DisplacementMapFile)
        {
            throw new NotImplementedException();
        }

        public void ApplyDustAndScratches(int Radius, int Threshold)
        {
            throw new NotImplementedException();
        }

        public void ApplyGaussianBlur(double Radius)
        {
            throw new NotImplementedException();
        }

        public void ApplyGlassEffect(int Distortion, int Smoothness, int Scaling, [Optional] object Invert, [Optional] object Texture, [Optional] object TextureFile)
        {
            throw new NotImplementedException();
        }

        public void ApplyHighPass(double Radius)
        {
            throw new NotImplementedException();
        }

        public void ApplyLensBlur([Optional] object Source, [Optional] object FocalDistance, [Optional] object InvertDepthMap, [Optional] object Shape, [Optional] object Radius, [Optional] object BladeCurvature, [Optional] object Rotation, [Optional] object Brightness, [Optional] object Threshold, [Optional] object Amount, [Optional] object Distribution, [Optional] object Monochromatic)
        {
            throw new NotImplementedException();
        }

        public void ApplyLensFlare(int Brightness, object FlareCenter, PsLensType LensType)
        {
            throw new NotImplementedException();
        }

        public void ApplyMaximum(double Radius)
        {
            throw new NotImplementedException();
        }

        public void ApplyMedianNoise(double Radius)
        {
            throw new NotImplementedException();
        }

        public void ApplyMinimum(double Radius)
        {
            throw new NotImplementedException();
        }

        public void ApplyMotionBlur(int Angle, double Radius)
        {
            throw new NotImplementedException();
        }

        public void ApplyNTSC()
        {
            throw new NotImplementedException();
        }

        public void ApplyOceanRipple(int Size, int Magnitude)
        {
            throw new NotImplementedException();
        }

        public void ApplyOffset(double Horizontal, double Vertical, PsOffsetUndefinedAreas UndefinedAreas)
        {
            throw new NotImplementedException();
        }

        public void ApplyPinch(int Amount)
        {
            throw new NotImplementedException();
        }

        public void ApplyPolarCoordinates(PsPolarConversionType Conversion)
        {
            throw new NotImplementedException();
        }

        public void ApplyRadialBlur(int Amount, PsRadialBlurMethod BlurMethod, PsRadialBlurQuality BlurQuality, [Optional] object BlurCenter)
        {
            throw new NotImplementedException();
        }

        public void ApplyRipple(int Amount, PsRippleSize Size)
        {
            throw new NotImplementedException();
        }

        public void ApplySharpen()
        {
            throw new NotImplementedException();
        }

        public void ApplySharpenEdges()
        {
            throw new NotImplementedException();
        }

        public void ApplySharpenMore()
        {
            throw new NotImplementedException();
        }

        public void ApplyShear(object Curve, PsUndefinedAreas UndefinedAreas)
        {
            throw new NotImplementedException();
        }

        public void ApplySmartBlur(double Radius, double Threshold, PsSmartBlurQuality BlurQuality, PsSmartBlurMode Mode)
        {
            throw new NotImplementedException();
        }

        public void ApplySpherize(int Amount, PsSpherizeMode Mode)
        {
            throw new NotImplementedException();
        }

        public void ApplyStyle(string StyleName)
        {
            throw new NotImplementedException();
        }

        public void ApplyTextureFill(string TextureFile)
        {
            throw new NotImplementedException();
        }

        public void ApplyTwirl(int Angle)
        {
            throw new NotImplementedException();
        }

        public void ApplyUnSharpMask(double Amount, double Radius, int Threshold)
        {
            throw new NotImplementedException();
        }

        public void ApplyWave(int GeneratorNumber, int MinimumWavelength, int MaximumWavelength, int MinimumAmplitude, int MaximumAmplitude, int HorizontalScale, int VerticalScale, PsWaveType WaveType, PsUndefinedAreas UndefinedAreas, int RandomSeed)
        {
            throw new NotImplementedException();
        }

        public void ApplyZigZag(int Amount, int Ridges, PsZigZagType Style)
        {
            throw new NotImplementedException();
        }

        public void AutoContrast()
        {
            throw new NotImplementedException();
        }

        public void AutoLevels()
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public void Copy([Optional] object Merge)
        {
            throw new NotImplementedException();
        }

        public void Cut()
        {
            throw new NotImplementedException();
        }

        public void Desaturate()
        {
            throw new NotImplementedException();
        }

        public void Equalize()
        {
            throw new NotImplementedException();
        }

        public void Invert()
        {
            throw new NotImplementedException();
        }

        public void MixChannels(object OutputChannels, [Optional] object Monochrome)
        {
            throw new NotImplementedException();
        }

        public void PhotoFilter([Optional] object FillColor, [Optional] object Density, [Optional] object PreserveLuminosity)
        {
            throw new NotImplementedException();
        }

        public void Posterize(int Levels)
        {
            throw new NotImplementedException();
        }

        public void Rasterize(PsRasterizeType Target)
        {
            // The rasterize target is converted with StringFromEnum and passed directly as the
            // method argument text.
            var target = InteropUtils.StringFromEnum(Target);
            var method = MethodStringWithLF("rasterize", target);
            // Runs the call for its effect only. No result is read back or stored.
            Execute(method);
        }

        public void SelectiveColor(PsAdjustmentReference SelectionMethod, [Optional] object Reds, [Optional] object Yellows, [Optional] object Greens, [Optional] object Cyans, [Optional] object Blues, [Optional] object Magentas, [Optional] object Whites, [Optional] object Neutrals, [Optional] object Blacks)
        {
            throw new NotImplementedException();
        }

        public void ShadowHighlight([Optional] object ShadowAmount, [Optional] object ShadowWidth, [Optional] object ShadowRaduis, [Optional] object HighlightAmount, [Optional] object HighlightWidth, [Optional] object HighlightRaduis, [Optional] object ColorCorrection, [Optional] object MidtoneContrast, [Optional] object BlackClip, [Optional] object WhiteClip)
        {
            throw new NotImplementedException();
        }

        public void Threshold(int Level)
        {
            throw new NotImplementedException();
        }
    }
}
