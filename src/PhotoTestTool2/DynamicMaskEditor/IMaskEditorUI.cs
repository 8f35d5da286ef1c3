using System;
namespace PhotoTestTool2.DynamicMaskEditor;

public interface IMaskEditorUI<TUiItem> where TUiItem : IUiItem
{
    /// <summary>
    /// Update UI elements with settings
    /// </summary>
    /// <param name="uiParameters"> Information about UI items</param>
    /// <param name="naturalOrder">If set to true, the selected item is supposed to be kept selected and the list
    /// must remain sorted in the natural order; otherwise the list is sorted alphabetically</param>
    void UpdateSettingsInUI(UIParameters<TUiItem> uiParameters, bool naturalOrder);

    /// <summary>
    /// Create UI-specific item from user image
    /// </summary>
    /// <param name="userImage">User image data</param>
    /// <returns>UI-specific item</returns>
    TUiItem CreateUiItem(TemplateExport.TemplateUserImageInfo userImage);

    /// <summary>
    /// Create UI-specific item from mask info
    /// </summary>
    /// <param name="maskInfo">Mask data</param>
    /// <returns>UI-specific item</returns>
    TUiItem CreateUiItem(TemplateExport.DynamicMaskInfo maskInfo);

    CustomUI.IPropertyEditorRunner CreatePropertyEditorRunner(object instance, string propertyName, IServiceProvider serviceProvider);

    /// <summary>
    /// The event is nullable because it has no subscribers until one is added, so raise it with
    /// ?.Invoke.
    /// </summary>
    event EventHandler<UiCloseEventArgs>? UiClosed;

    /// <summary>
    /// As with any out parameter, implementations must assign doNotShowAgain on every path that
    /// returns normally.
    /// </summary>
    void ShowDetectionSettingsWarning(out bool doNotShowAgain);

    /// <summary>
    /// Nested in a generic interface, so code outside it names it as
    /// IMaskEditorUI&lt;TUiItem&gt;.UiCloseEventArgs; the response is fixed when the instance is
    /// created.
    /// </summary>
    class UiCloseEventArgs(SystemDialogs.UserResponse response) : EventArgs
    {
        public SystemDialogs.UserResponse Response { get; } = response;
    }
}
