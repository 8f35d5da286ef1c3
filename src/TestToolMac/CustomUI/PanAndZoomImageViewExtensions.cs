/*
 * Sets the fit and mobile-zoom button titles of a PanAndZoomImageView from the application's
 * localized string resources.
 */
using ControlLibraryMac.PanAndZoomImageUI;
using PhotoTestTool2.Properties;
namespace TestToolMac.CustomUI
{
    public static class PanAndZoomImageViewExtensions
    {
        public static void Localize(this PanAndZoomImageView self)
        {
            self.FitButtonTitle = StringResources.MainFormButtonFit;
            self.PhoneButtonsTitle = StringResources.MainFormZoomAsMobileText;
        }
    }
}
