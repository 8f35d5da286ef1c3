using Foundation;

namespace TestToolMac.DynamicMaskEditors.MaskSettingsEditor
{
    partial class DynamicMaskDetectionEditorController
    {
        [Outlet]
        MacPropertyGrid.VDPropertyGridView propertyGrid { get; set; }

        [Outlet]
        AppKit.NSTextField stickersSettingsLabel { get; set; }

        [Outlet]
        AppKit.NSArrayController tabHeadersArrayController { get; set; }

        [Outlet]
        AppKit.NSTextField WarningLabel { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (propertyGrid != null)
            {
                propertyGrid.Dispose();
                propertyGrid = null;
            }

            if (stickersSettingsLabel != null)
            {
                stickersSettingsLabel.Dispose();
                stickersSettingsLabel = null;
            }

            if (tabHeadersArrayController != null)
            {
                tabHeadersArrayController.Dispose();
                tabHeadersArrayController = null;
            }

            if (WarningLabel != null)
            {
                WarningLabel.Dispose();
                WarningLabel = null;
            }
        }
    }
}
