/*
 * Registers the "amaro" blendable method with a localized name and description, and exposes two
 * fixed resource paths, an overlay map and a blowout image, as worker parameters hidden from the
 * property browser.
 */
using System.ComponentModel;

using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Insta;

[Method("amaro")]
[LocalizedDisplayName(nameof(MethodInstaAmaro))]
[LocalizedDescription(nameof(MethodInstaAmaroDesc))]
public class SQMethodInstaAmaro : SQMethodBlendable
{
    public const string MethodName = "amaro";

    [WorkerMethodParameter("overlay_map_filename", false)]
    [Browsable(false)]
    public string OverlayMapFilename => "?resources?/math/instagram/amaro_overlay_map.png";

    [WorkerMethodParameter("blowout_filename", false)]
    [Browsable(false)]
    public string BlowoutFilename => "?resources?/math/instagram/amaro_blowout.png";
}
