/*
 * Registers the "hudson" blendable method with a localized name and description, and exposes two
 * fixed resource paths, an overlay map and a blowout image, as worker parameters hidden from the
 * property browser.
 */
using System.ComponentModel;

using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Insta;

[Method("hudson")]
[LocalizedDisplayName(nameof(MethodInstaHudson))]
[LocalizedDescription(nameof(MethodInstaHudsonDesc))]
public class SQMethodInstaHudson : SQMethodBlendable
{
    public const string MethodName = "hudson";

    [WorkerMethodParameter("overlay_map_filename", false)]
    [Browsable(false)]
    public string OverlayMapFilename => "?resources?/math/instagram/hudson_overlay_map.png";

    [WorkerMethodParameter("blowout_filename", false)]
    [Browsable(false)]
    public string BlowoutFilename => "?resources?/math/instagram/hudson_blowout.png";
}
