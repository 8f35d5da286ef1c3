/*
 * Plain mutable lighting settings, with a pair of ambient color helpers and a Clone that gives the
 * copy its own light source list.
 */
using System.Drawing;
using System.Text.Json.Serialization;
using PhotoTestTool2.TemplateExport;
namespace PhotoTestTool2.Methods
{
    public class LightArtistData
    {
        public Color AmbientColor;
        public int AmbientIntensity;
        public int ReflectDiffuseToMirrorRatio;
        public int Landscape;
        public List<LightSource> LightSources;
        public TemplateImageLayerInfo ReflectBitmapInfo;
        public TemplateImageLayerInfo LandscapeBitmapInfo;
        public int GetAmbientColorArgb()
        {
            // Packs alpha, red, green and blue into one int, so opaque white gives -1
            // (0xFFFFFFFF).
            return AmbientColor.ToArgb();
        }
        public void SetAmbientColorArgb(int red, int green, int blue)
        {
            // The three-argument overload sets alpha to 255, and each channel must be 0–255.
            AmbientColor = Color.FromArgb(red, green, blue);
        }
        public LightArtistData Clone()
        {
            var ret = (LightArtistData) MemberwiseClone();
            // MemberwiseClone is shallow, so the list and its entries are replaced with clones;
            // the two layer info fields stay shared with the original.
            ret.LightSources = [.. LightSources.Select(x => x.Clone())];
            return ret;
        }
    }
}
