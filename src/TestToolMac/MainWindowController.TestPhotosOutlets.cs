/*
 * Declares three Interface Builder outlets on the main window controller: an array controller and
 * a collection view for test photos, and a drag-and-drop-capable view for the window. The [Outlet]
 * attribute lets nib loading assign them, so they stay null until the window's nib is loaded.
 */
using AppKit;
using CoreUI.GoogleAnalytics;
using ControlLibrary;
using ControlLibraryMac;
using Foundation;
using Microsoft.Extensions.DependencyInjection;
using PhotoshopInterop.Mac;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
using TestToolMac.CocoaUtils;
using TestToolMac.MethodEditor;
using TestToolMac.Meteor;
using TestToolMac.MultiPhotoForm;
using TestToolMac.Painting;
using PhotoTestTool2.Core;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.FileSystem.Mac;
using PhotoTestTool2.Google_Analytics;
using PhotoTestTool2.Localization;
using PhotoTestTool2.MathRelated;
using PhotoTestTool2.Mosaic;
using PhotoTestTool2.Mosaic.MosaicEditor;
using PhotoTestTool2_Core.Project;
using PhotoTestTool2.Project;
using PhotoTestTool2.Setting;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.Ta3.Setting;
using PhotoTestTool2.Template;
using SkiaSharp;
using System.Text.Json;
using SysIO = System.IO;

namespace TestToolMac
{
	[Register ("MainWindowController")]
	public partial class MainWindowController : NSGaTrackedWindowController, INSWindowDelegate, INSMenuValidation,
		MethodEditor.MethodEditor.IEditorChangeNotificationReceiver, IDetectorVersionProvider,
		IItemsProvider<TemplateImageLayerInfo>, IItemsProviderEx<GradientMap>, IItemsProvider<GradientMap>
	{
		/// <summary>
		/// Assigned by the nib loader through this auto-property, so reading it before the window
		/// loads gives null.
		/// </summary>
		[Outlet]
		NSArrayController TestPhotosArrayController
		{
			get;
			set;
		}
		/// <summary>
		/// The nib connection is made by this exact name, lower-case first letter included.
		/// </summary>
		[Outlet]
		NSCollectionView testPhotosCollectionView
		{
			get;
			set;
		}
		/// <summary>
		/// Typed as the library's drag-and-drop view, so the view connected in the nib must be of
		/// that class.
		/// </summary>
		[Outlet]
		ControlLibraryMac.DragAndDroppableView WindowView
		{
			get;
			set;
		}
	}
}
