/*
 * Maps each color management policy value to the matching Photoshop type ID.
 */
using Photoshop;

namespace PhotoTestTool2.TemplateExport
{
    public static class ColorManagementPolicyExtensions
    {
        /// <summary>
        /// The app is needed because type IDs are looked up at run time; unknown values throw
        /// ArgumentException.
        /// </summary>
        public static int GetPhotoshopTypeID(this ColorManagementPolicy policy, Application app) => policy switch
        {
            ColorManagementPolicy.OFF => app.CharIDToTypeID("Off "),
            ColorManagementPolicy.PRESERVE => app.StringIDToTypeID("preserve"),
            ColorManagementPolicy.CONVERT => app.CharIDToTypeID("Cnvr"),
            _ => throw new ArgumentException($"Unsupported policy value {policy}", nameof(policy)),
        };
    }
}
