/*
 * Holds the parameters of the "colors_isolation" method: three flags and an HSL filter string. The
 * flags are plain auto-properties with no checks, and the constructor sets them all to false.
 */
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Localization;
using PhotoTestTool2.CustomUI;
using System.ComponentModel;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorIsolation))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorIsolationDesc))]
    public class SQMethodColorIsolation: SQMethodBlendable
    {
        public const string MethodName = "colors_isolation";

        [MethodParameter("max_saturation")]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorIsolationMaxSaturation))]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorIsolationMaxSaturationDesc))]
        public bool MaxSaturation { get; set; }

        [MethodParameter("use_geometry")]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorIsolationUseGeometry))]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorIsolationUseGeometryDesc))]
        public bool UseGeometry { get; set; }

        [MethodParameter("use_blur")]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorIsolationUseBlur))]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorIsolationUseBlurDesc))]
        public bool UseBlur { get; set; }

        /// <summary>
        /// Two editors are named by assembly-qualified type strings, one for the Windows property
        /// grid and one for the Mac grid, so they are resolved at run time and this assembly needs
        /// no compile-time reference to either UI library.
        /// </summary>
        [Editor(typeName: "PhotoTestTool2.Methods.EditorWithForm`1[[PhotoTestTool2.CustomUI.ColorRangeEditorForm, PhoToTestTool]], PhoToTestTool", baseTypeName: "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [Editor(typeName: "TestToolMac.ColorsIsolationEditor.ColorsIsolationEditorRunner, TestToolMac", baseTypeName: "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
        [MethodParameter("hsl_filters")]
        [TypeConverter(typeof(ClickToEditTypeConverter))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorIsolationHslFilters))]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorIsolationHslFiltersDesc))]
        public string HslFilters { get; set; }

        public SQMethodColorIsolation()
        {
            MaxSaturation = false;
            UseGeometry = false;
            UseBlur = false;
            // The default is two parenthesized integer pairs joined by a comma, (160,165) and
            // (250,255). Nothing in this class parses the string, so a malformed value is accepted
            // here.
            HslFilters = "(160,165),(250,255)";
        }
    }
}
