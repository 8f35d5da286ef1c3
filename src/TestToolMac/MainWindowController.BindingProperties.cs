/*
 * Exposes the window controller's state to Cocoa bindings as Key-Value Coding properties, each
 * registered under an Objective-C name through Export. Setting ProcessingInProgress also shows and
 * animates the progress indicator, or hides and stops it. Changing MultiProcessingEnabled marks
 * the window's restorable state as changed. The four Should-show properties return a constant
 * true, and ExportEnabled is derived from the current export collection.
 */
using Foundation;
using AppKit;
using CoreUI;
using CoreUI.GoogleAnalytics;
using CoreUI.PropertyGrid;
using Microsoft.Extensions.DependencyInjection;
using PhotoTestTool;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport;
using SkiaSharp;
using TestToolMac.Localizations;
using AppFolders = TestToolMac.Folders.AppFolders;
using GradientMapCreator = TestToolMac.ColorMapProvider.GradientMapCreator;
using UTType = UniformTypeIdentifiers.UTType;

namespace TestToolMac;

[Register("MainWindowController")]
public partial class MainWindowController : NSGaTrackedWindowController, INSWindowDelegate, INSMenuValidation, MethodEditor.MethodEditor.IEditorChangeNotificationReceiver, IDetectorVersionProvider, IItemsProvider<TemplateImageLayerInfo>, IItemsProviderEx<GradientMap>
{
	bool processingInProgress;
	bool multiProcessingEnabled;
	bool editRasterizationMenuEnabled;

	[Export("ProcessingInProgress")]
	public bool ProcessingInProgress
	{
		get => processingInProgress;
		// The setter is private, so only this class can start or end the processing state that
		// bindings observe.
		private set
		{
			processingInProgress = value;
			// The indicator is visible only while processing runs. Hiding it and stopping its
			// animation together keeps an idle spinner from running unseen.
			progressIndictor_1.Hidden = !value;

			if (value)
				progressIndictor_1.StartAnimation(null);
			else
				progressIndictor_1.StopAnimation(null);
		}
	}

	public bool MultiProcessingEnabled
	{
		// Only the getter is registered under this name, so bindings read the flag through
		// Objective-C while writes go through the C# setter.
		[Export("MultiProcessingEnabled")]
		get => multiProcessingEnabled;
		set
		{
			multiProcessingEnabled = value;
			// Marks the window's restorable state as changed, so AppKit encodes it again and the
			// new flag value can be kept.
			InvalidateRestorableState();
		}
	}

	[Export("SelectedOrientationSegmentIndex")]
	public int SelectedOrientationSegmentIndex { get; set; }

	[Export("SelectedOrientationIndexSet")]
	public NSIndexSet? SelectedOrientationIndexSet { get; set; }

	[Export("SelectedOrientation")]
	NSEnumWrapper<TemplateOrientation>? SelectedOrientation { get; set; }

	[Export("Frames")]
	public NSMutableArray<NSTemplateFrameInfo> Frames { get; set; } = default!;

	[Export("IsAnimated")]
	public bool IsAnimated { get; }

	[Export("SelectedFrameIndex")]
	public int SelectedFrameIndex { get; set; }

	[Export("SelectedFrame")]
	public NSTemplateFrameInfo? SelectedFrame { get; set; }

	[Export("ShouldShowApplyDynamicMaskItems")]
	public bool ShouldShowApplyDynamicMaskItems
	{
		get
		{
			// A constant true, so any item bound to this property is shown in every state.
			return true;
		}
	}

	[Export("ShouldShowDetectionSettingsItem")]
	public bool ShouldShowDetectionSettingsItem
	{
		get
		{
			return true;
		}
	}

	[Export("ShouldShowEditMethodsItem")]
	public bool ShouldShowEditMethodsItem
	{
		get
		{
			return true;
		}
	}

	[Export("ShouldShowRasterizationItems")]
	public bool ShouldShowRasterizationItems
	{
		get
		{
			return true;
		}
	}

	[Export("EditRasterizationMenuEnabled")]
	public bool EditRasterizationMenuEnabled
	{
		get { return editRasterizationMenuEnabled; }
		set
		{
			editRasterizationMenuEnabled = value;
		}
	}

	[Export("SelectedLayer")]
	public NSLayerInfo? SelectedLayer { get; set; }

    #region Computed Properties
	[Export("ExportEnabled")]
    public bool ExportEnabled => CurrentExportValuesCollection?.HasExports ?? false;

	[Outlet]
	NSButton addButton { get; set; } = default!;

	[Outlet]
	NSMenuItem AddRasterizationMenuItem { get; set; } = default!;
	#endregion
}
