/*
 * Keeps the layout constraint that WillShow activates whenever orientation isn't selectable, and
 * disposes of it when the designer outlets are released.
 */
using Foundation;
using AppKit;
using CoreGraphics;
using ObjCRuntime;
using CocoaUtils;
using PhotoTestTool2.TemplateExport;
using static PhotoTestTool2.Core.TestTool;

namespace TestToolMac.MultiPhotoForm
{
    public partial class FilterOptionsViewController
    {
        [Outlet]
        NSLayoutConstraint OrientationHiddenConstraint { get; set; }

        void ReleaseDesignerOutlets ()
        {
            if (OrientationHiddenConstraint != null) {
                OrientationHiddenConstraint.Dispose ();
                // Clearing the reference makes a repeated release skip the already disposed
                // constraint.
                OrientationHiddenConstraint = null;
            }
        }
    }
}
