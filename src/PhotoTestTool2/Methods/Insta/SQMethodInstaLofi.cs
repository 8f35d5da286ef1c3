/*
 * Registers the "lofi" blendable method with a localized name and description, plus one fixed
 * vignette map image path passed as a worker parameter and hidden from the property browser.
 */
using System.ComponentModel;

using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Insta;

[Method("lofi")]
[LocalizedDisplayName(nameof(MethodInstaLofi))]
[LocalizedDescription(nameof(MethodInstaLofiDesc))]
public class SQMethodInstaLofi : SQMethodBlendable
{
    public const string MethodName = "lofi";

    [WorkerMethodParameter("vignette_map_filename", false)]
    [Browsable(false)]
    public string VignetteMapFilename => "?resources?/math/instagram/lofi_vignette_map.png";
}
