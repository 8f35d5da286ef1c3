/*
 * Declares the window controller's interface outlets as properties exported to the Objective-C
 * runtime under fixed names, so that loading the window's nib can connect each view, menu,
 * constraint and array controller to its property by key. The other members of this partial class
 * read these properties, and each one stays null until the nib has been loaded.
 */
using AppKit;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Autofac;
using Foundation;
using ImageProcessing;
using ImageProcessing.ActionLayer;
using ImageProcessing.Project;
using PhotoshopFile;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport;
using SixLabors.ImageSharp.Processing;
using TestToolMac.MethodEditor.MethodEditor;
using Path = System.IO.Path;

namespace TestToolMac {
    [Register("MainWindowController")]
    public partial class MainWindowController : NSGaTrackedWindowController, INSWindowDelegate, INSMenuValidation, IEditorChangeNotificationReceiver, IDetectorVersionProvider, IItemsProvider<TemplateImageLayerInfo>, IItemsProviderEx<GradientMap> {
        /// <summary>
        /// The string in each Export attribute, not the C# property name, is the key the interface
        /// file binds to. Changing that string breaks the connection, while the property itself can
        /// be renamed freely.
        /// </summary>
        [Export("LayersTableView")]
        NSTableView LayersTableView { get; set; }
        // ReSharper disable once InconsistentNaming
        [Export("layerViewMenu")]
        NSMenu layerViewMenu { get; set; }

        [Export("orientationArrayController")]
        NSArrayController orientationArrayController { get; set; }

        [Export("OrientationSelectionControl")]
        NSSegmentedControl OrientationSelectionControl { get; set; }

        [Export("parsePSDButton")]
        NSButton parsePSDButton { get; set; }

        /// <summary>
        /// Previous and current results each have both an image view and a player view.
        /// </summary>
        [Export("previousResultImageView")]
        ControlLibraryMac.PanAndZoomImageUI.PanAndZoomImageView previousResultImageView { get; set; }

        [Export("previousResultPlayerView")]
        ControlLibraryMac.AVPlayerUtils.AVPlayerClickableView previousResultPlayerView { get; set; }

        [Export("processButton")]
        NSButton processButton { get; set; }

        [Export("resultImageView")]
        ControlLibraryMac.PanAndZoomImageUI.PanAndZoomImageView resultImageView { get; set; }

        [Export("resultPlayserView")]
        ControlLibraryMac.AVPlayerUtils.AVPlayerClickableView resultPlayserView { get; set; }

        [Export("showAnimationControlsConstraints")]
        NSLayoutConstraint showAnimationControlsConstraints { get; set; }

        [Export("sourceImageView")]
        ControlLibraryMac.PanAndZoomImageUI.PanAndZoomImageView sourceImageView { get; set; }
    }
}
