/*
 * Holds the contracts a dynamic mask editor works with: a UI item linking a user image, its mask
 * info and a selection flag; an editor mode; and a startup service giving the mask kind, the layer
 * being edited and pending geometry.
 */
using PhotoTestTool2.Localization;

namespace PhotoTestTool2.DynamicMaskEditor
{
    public interface IUiItem
    {
        TemplateExport.TemplateUserImageInfo UserImage { get; }
        bool IsSelected { get; }
        TemplateExport.DynamicMaskInfo MaskInfo { get; }
    }

    /// <summary>
    /// DynamicMaskEditor is 0 and the default mode, and Default and DynamicPosition are aliases of
    /// the two modes, so each pair compares equal.
    /// </summary>
    public enum EditorMode
    {
        DynamicMaskEditor,
        DynamicPositionEditor,

        // The apply-mask editor's names
        Default = DynamicMaskEditor,
        DynamicPosition = DynamicPositionEditor,
    }

    public interface IDynamicMaskDetectionEditorStartupService
    {
        TemplateExport.DynamicMaskKind MaskKind { get; }
        TemplateExport.TemplateLayerInfoBase LayerBeingEdited { get; }
        TemplateExport.DynamicMaskGeometry PendingSettings { get; }
    }
}
