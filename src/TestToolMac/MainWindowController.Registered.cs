using AppKit;
using CocoaUtils.Base;
using Foundation;
using ObjCRuntime;

using Autofac;
using ControlLibraryMac.FrameManager;
using ControlLibraryMac.PanAndZoomImageUI;
using CoreUI.Base;
using CoreUI.Extensions;
using CoreUI.GoogleAnalytics;
using CoreUI.Helpers;
using CoreUI.Helpers.Brightness;
using CoreUI.MethodLibrary;
using CoreUI.Panels;
using CoreUI.ProjectProperties.ProjectHelp;
using ControlLibraryMac.StarRating;
using DetectionLibrary;
using DetectionLibrary.TemplateProject;
using DetectionLibrary.UI.Processors;
using GeometryPrimitives;
using MacPropertyGrid;
using Photoshop;
using PhotoTestTool2.App;
using PhotoTestTool2.Helpers;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.Exception;
using PhotoTestTool2.FrameProvider;
using PhotoTestTool2.Helpers.Entropy;
using PhotoTestTool2.Layers;
using PhotoTestTool2.Metrics;
using PhotoTestTool2.Metrics.Gradient;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Photoshop;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TestCore;
using SpriteLib.FileModel.Sprites;
using SpriteLib.FileModel;
using SpriteLib;
using SysLib;
using SystemDialogs.Mac;
using System.Dynamic;
using HelpWebWindow;
using SkiaSharp;
using Svg.Skia;
using CoreUI.Panels.AlignPropertyManager;
using TestToolMac.ObjCExceptionMiddleware;
using TestToolMac.MultiPhotoForm;
using TestToolMac.MethodEditor.MethodEditor;
namespace TestToolMac;

[Register("MainWindowController")]
public partial class MainWindowController : NSGaTrackedWindowController, INSWindowDelegate, INSMenuValidation, IEditorChangeNotificationReceiver, IDetectorVersionProvider, IItemsProvider<TemplateImageLayerInfo>, IItemsProviderEx<GradientMap>, IItemsProvider<GradientMap>
{
}
