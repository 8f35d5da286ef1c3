/*
 * Declares the "sunny_colors" method with a localized name and description, and adds no parameters
 * beyond those of SQMethodBlendable.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(LocRes.MethodSunnyColors))]
    [LocalizedDescription(nameof(LocRes.MethodSunnyColorsDesc))]
    public class SQMethodSunnyColors : SQMethodBlendable
    {
        public const string MethodName = "sunny_colors";
    }
}
