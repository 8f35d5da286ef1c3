using System;
using AppKit;
using CoreUI.GoogleAnalytics;
using ObjCRuntime;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport;
using static TestToolMac.MethodEditor.MethodEditor;

namespace TestToolMac
{
	public partial class MainWindowController : NSGaTrackedWindowController, INSWindowDelegate, INativeObject, IDisposable, INSMenuValidation, IEditorChangeNotificationReceiver, IDetectorVersionProvider, IItemsProvider<TemplateImageLayerInfo>, IItemsProviderEx<GradientMap>, IItemsProvider<GradientMap>
	{
	}
}
