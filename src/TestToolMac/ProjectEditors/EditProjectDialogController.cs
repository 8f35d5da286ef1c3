/*
 * Runs a modal Cocoa dialog for editing a project's settings: project type, auto-resize, subsizes,
 * transparency, animation and per-detector versions. WindowDidLoad copies the project's values
 * into key-value-coded properties, and InitBindings then ties the project type view and the
 * property grid to them. OkButtonAction passes every value to EditProjectDlgHelper.OkHandler,
 * which decides whether the dialog may close. ShowDialog blocks in RunModalForWindow until Close
 * fires the window delegate's Closed event, which stops the modal loop; it then reports
 * DialogResult. The subsizes set is shared with the subsizes configuration dialog, and
 * NSDetectorVersionDisplayInfo wraps each detector entry so the array controller can bind to it.
 */
using AppKit;
using Autofac;
using CocoaUtils;
using CoreUI;
using CoreUI.GoogleAnalytics;
using System;
using System.Collections.Generic;
using System.IO;
using Foundation;
using ObjCRuntime;
using ControlLibraryMac;
using TestToolMac.CocoaUtils;
using Project = PhotoTestTool2.Project;
using ProjectXml = PhotoTestTool2.Project.Xml;
using Core = PhotoTestTool2.Core;
using Properties = PhotoTestTool2.Properties;
using TemplateExport = PhotoTestTool2.TemplateExport;
using SystemDialogs;
using PhotoTestTool2.Core;
using System.Linq;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using MacPropertyGrid;
using PhotoTestTool2.TemplateExport;
using System.Linq.Expressions;

namespace TestToolMac.ProjectEditors
{
	[Register ("EditProjectDialogController")]
	public partial class EditProjectDialogController : NSGaTrackedWindowController, IEditProjectUI
	{
		private readonly Project.Ptt2Project project;
		private readonly TemplateExport.TemplateInfo template;
		/// <summary>
		/// Holds the tool and project and does the validation and saving when OK is pressed.
		/// </summary>
		private readonly Project.EditProjectDlgHelper helper;
		/// <summary>
		/// Its Closed event ends the modal loop started in ShowWindow.
		/// </summary>
		private readonly NSWinDelegate winDelegate = new NSWinDelegate();

		/// <summary>
		/// Bounds used to clamp AutoResizeValue in WindowDidLoad; they are also exported for
		/// binding.
		/// </summary>
		private readonly int autoResizeMinValue = 200, autoResizeMaxValue = 10000;
		/// <summary>
		/// Starts empty, gets the project's sizes on load, gets generated defaults when subsizes
		/// are turned on with no sizes, and is replaced wholesale by the configure dialog.
		/// </summary>
		private readonly HashSet<int> subsizes = new HashSet<int>();
		/// <summary>
		/// The state at load time, passed to OkHandler next to the current state.
		/// </summary>
		private bool subsizesWereEnabled;
		private NSEnumWrapper<ProjectType> projectType;
		private bool useAutoResize;
		private NSMutableArray<NSDetectorVersionDisplayInfo> detectorsVersions;
		private int autoResizeValue;
		private bool includeTransparentPixels;
		private bool animate;
		private bool mp4Results;
		private bool cycleAnimation;
		private bool useGlobalPalette;
		/// <summary>
		/// One-based, as shown to the user; the project stores it zero-based.
		/// </summary>
		private int globalPaletteFrameIndex;
		private bool useSubsizes;

		#region Initialization

		public EditProjectDialogController (NativeHandle handle) : base(handle)
		{
		}

		[Export("initWithCoder:")]
		public EditProjectDialogController(NSCoder coder) : base(coder) { }

		/// <summary>
		/// Loads the "EditProjectDialog" nib. ProjectType gets a placeholder here and is
		/// overwritten with project.Type in WindowDidLoad.
		/// </summary>
		public EditProjectDialogController(Core.TestTool tool, Project.Ptt2Project project, TemplateExport.TemplateInfo template) : base("EditProjectDialog")
		{
			helper = new EditProjectDlgHelper(tool, project, UserInteractionProvider);
			this.project = project;
			this.template = template;
			ProjectType = NSEnumWrapper.Create(ProjectXml.ProjectType.MassExport);
			// Pairs each helper entry's key with the project's detector settings for that key,
			// then wraps the result for Cocoa binding.
			detectorsVersions = new NSMutableArray<NSDetectorVersionDisplayInfo>(helper.DetectorsVersions.Select(x => new DetectorVersionDisplayInfo(project.GetDetectorSettings(x.Key), x.Value)).Select(x => new NSDetectorVersionDisplayInfo(x)).ToArray());
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
		}

		#endregion

		#region Overrides

		public override void WindowDidLoad()
		{
			base.WindowDidLoad();

			Window.Delegate = winDelegate;
			winDelegate.Closed += (a, b) => NSApplication.SharedApplication.StopModal();

			// Fills the document list first, because Documents, which the subsizes defaults read,
			// comes from this view.
			psdSelectionView.UpdateDocumentsList(helper);

			ProjectType = NSEnumWrapper.Create(project.Type);

			// Clamps into 200..10000: a MinSize of 50 shows 200, 20000 shows 10000, and 500 stays
			// 500.
			var minValue = project.AutoResize.MinSize;
			if (minValue < AutoResizeMinValue)
				AutoResizeValue = AutoResizeMinValue;
			else if (minValue > AutoResizeMaxValue)
				AutoResizeValue = AutoResizeMaxValue;
			else
				AutoResizeValue = project.AutoResize.MinSize;
			UseAutoResize = project.AutoResize.Enabled;

			// The set is still empty here, so if the project has subsizes on, the setter first
			// tries generated defaults (or turns itself off when it has no dimension); the
			// project's own sizes are added only afterwards.
			UseSubsizes = project.Subsizes.Enabled;
			subsizesWereEnabled = UseSubsizes;
			subsizes.UnionWith(project.Subsizes);

			Transparency = project.Transparent;
			UseAnimation = project.IsAnimated;

			UseGlobalPalette = project.AnimationInfo.UseGlobalPalette;
			// Shown one-based; OkButtonAction subtracts 1 again.
			GlobalPaletteFrameIndex = project.AnimationInfo.GlobalPaletteFrameIndex + 1;
			// Throws InvalidOperationException for result types other than Gif and Mp4.
			AnimationResultType = project.AnimationInfo.ResultType;
			CycleAnimation = project.AnimationInfo.UseSymmetricCycling;
			
			// Bindings are set up last, after every bound value has been loaded.
			InitBindings();
		}

		void InitBindings()
		{
			// Binding both directions makes the type view and ProjectType follow each other.
			var wrapperProperty = this.GetExportName(x => x.ProjectType);
			var viewProperty = projectTypeView.GetExportName(x => x.SelectedProjectType);
			projectTypeView.Bind((NSString)viewProperty, this, wrapperProperty, null);
			Bind((NSString)wrapperProperty, projectTypeView, viewProperty, null);
			// The property grid shows AdditionalSettings of the array controller's current
			// selection; DetectorsVersions[0] is used only to look up the exported name.
			pgAdditionalSettings.Bind((NSString)pgAdditionalSettings.GetExportName(x => x.SelectedObject), detectorVersionsArrayController, "selection." + DetectorsVersions[0].GetExportName(x => x.AdditionalSettings), null);
		}

		#endregion

		public override EditProjectDialog Window => (EditProjectDialog)base.Window;

		public override void ShowWindow(NSObject sender)
		{
			base.ShowWindow(sender);
			// Blocks until StopModal is called from the Closed handler.
			NSApplication.SharedApplication.RunModalForWindow(Window);
		}

		#region Properties

		IEnumerable<DisplayedDocInfo> Documents => psdSelectionView.Documents.AsEnumerable().Select(x => x.Info);

		[Export("ProjectType")]
		public NSEnumWrapper<ProjectType> ProjectType { get => projectType; set => this.SetProperty(ref projectType, value); }

		[Export("UseAutoResize")]
		bool UseAutoResize { get => useAutoResize; set => this.SetProperty(ref useAutoResize, value); }

		[Export("DetectorsVersions")]
		NSMutableArray<NSDetectorVersionDisplayInfo> DetectorsVersions => detectorsVersions;

		/// <summary>
		/// Tells key-value observing that UseAutoResizeEnabled depends on ProjectType and
		/// AutoResizeValue on UseAutoResize, so bound controls refresh when those change; every
		/// other key gets an empty set.
		/// </summary>
		[Export("keyPathsForValuesAffectingValueForKey:")]
		public static NSSet keyPathsForValuesAffectingValueForKey(NSString key)
		{
            if ((string)key == NSObjectExtensions.GetExportName(typeof(EditProjectDialogController), nameof(UseAutoResizeEnabled)))
                return new NSSet(NSObjectExtensions.GetExportName(typeof(EditProjectDialogController), nameof(ProjectType)));
            if ((string)key == NSObjectExtensions.GetExportName(typeof(EditProjectDialogController), nameof(AutoResizeValue)))
                return new NSSet(NSObjectExtensions.GetExportName(typeof(EditProjectDialogController), nameof(UseAutoResize)));
            return new NSSet();
		}

		/// <summary>
		/// Auto-resize can't be used for Mosaic and ResizeTest2 projects.
		/// </summary>
		[Export("UseAutoResizeEnabled")]
		bool UseAutoResizeEnabled => ProjectType.WrappedEnumItem != ProjectXml.ProjectType.Mosaic && ProjectType.WrappedEnumItem != ProjectXml.ProjectType.ResizeTest2;

		[Export ("AutoResizeValue")]
		int AutoResizeValue { get => autoResizeValue; set => this.SetProperty(ref autoResizeValue, value); }

		[Export("AutoResizeMinValue")]
		int AutoResizeMinValue => autoResizeMinValue;

		[Export("AutoResizeMaxValue")]
		int AutoResizeMaxValue => autoResizeMaxValue;

		[Export("Transparency")]
		public bool Transparency { get => includeTransparentPixels; set => this.SetProperty(ref includeTransparentPixels, value); }

		[Export("UseAnimation")]
		public bool UseAnimation { get => animate; set => this.SetProperty(ref animate, value); }

		[Export("Mp4Results")]
        bool Mp4Results { get => mp4Results; set => this.SetProperty(ref mp4Results, value); }

		/// <summary>
		/// Not exported; maps the Mp4Results flag, which the UI binds to, onto the enum that the
		/// project and OkHandler use.
		/// </summary>
		AnimationResultType AnimationResultType
		{
			get => Mp4Results ? AnimationResultType.Mp4 : AnimationResultType.Gif;
			set
			{
				switch (value)
				{
					case AnimationResultType.Gif: Mp4Results = false; break;
					case AnimationResultType.Mp4: Mp4Results = true; break;
					default: throw new InvalidOperationException("UI does not know this result type: " + value.ToString());
				}
			}
        }

		[Export("CycleAnimation")]
        public bool CycleAnimation { get => cycleAnimation; set => this.SetProperty(ref cycleAnimation, value); }

		[Export("UseGlobalPalette")]
		public bool UseGlobalPalette { get => useGlobalPalette; set => this.SetProperty(ref useGlobalPalette, value); }

		[Export("GlobalPaletteFrameIndex")]
		public int GlobalPaletteFrameIndex { get => globalPaletteFrameIndex; set => this.SetProperty(ref globalPaletteFrameIndex, value); }

		/// <summary>
		/// Falls back to 1 when there is no template.
		/// </summary>
		[Export ("FramesCount")]
		public int FramesCount => template?.FramesCount ?? 1;

		SystemDialogs.IUserInteractionProvider UserInteractionProvider => AppDelegate.UserInteractionProvider;

		#region Nullable properties

		/// <summary>
		/// Key-value coding calls this when a bound numeric field is set to nil. Clearing
		/// auto-resize stores 200 and turns auto-resize off, clearing the palette frame stores 1
		/// (the first frame), and any other key goes to the base class.
		/// </summary>
		[Export("setNilValueForKey:")]
		public override void SetNilValueForKey(NSString key)
		{
			NSObject new_value = null;

			if ((string)key == this.GetExportName(x => x.AutoResizeValue))
			{
				new_value = NSNumber.FromInt32(AutoResizeMinValue);
				UseAutoResize = false;
			}
			else if ((string)key == this.GetExportName(x => x.GlobalPaletteFrameIndex))
			{
				new_value = NSNumber.FromInt32(1);
			}
			else
			{
				base.SetNilValueForKey(key);
				return;
			}

			// Stored through the normal key-value path, as if the user had typed the value.
			SetValueForKey(new_value, key);
		}

		#endregion

		#endregion

		/// <summary>
		/// These three are set only by OkButtonAction and are read by the caller after ShowDialog
		/// returns.
		/// </summary>
		public bool ShouldUpdateTemplate { get; private set; }
		public bool TemplateIsInvalid { get; private set; }
		public bool DialogResult { get; private set; }

		#region Methods

		private bool TryGetMinMaxDimOfSelectedDocs(out int minDim)
		{
			// The helper computes the dimension from the currently listed documents.
			return helper.TryGetMinMaxDimOfSelectedDocs(Documents, out minDim);
		}

		[Export ("useSubsizes")]
		public bool UseSubsizes
		{
			get => useSubsizes;
			set
			{
				// Does nothing when the value is unchanged, so defaults aren't generated again.
				if (value == useSubsizes) return;

				// Turning subsizes on with no sizes builds defaults from the smallest dimension of
				// the selected documents; with no dimension available the flag stays off.
				if (subsizes.Count == 0 && value)
				{
					int minDim;
					if (TryGetMinMaxDimOfSelectedDocs(out minDim))
					{
						var defaults = SubsizesEditorHelper.MakeDefaults(minDim);
						subsizes.UnionWith(defaults);
					}
					else
					{
						value = false;
					}
				}

                this.SetProperty(ref useSubsizes, value);
			}
		}

		public UserResponse ShowDialog()
		{
			ShowWindow(this);
			// DialogResult stays false unless the OK path closed the window with an OK response.
			return DialogResult ? UserResponse.OK : UserResponse.Cancel;
		}

		/// <summary>
		/// Asks the user whether he wants to disable the animation feature if it is currently enabled.
		/// </summary>
		/// <returns><c>true</c> if the user wants to continue; <c>false</c> otherwise</returns>
		public bool AskToDisableAnimation()
		{
			using (var alert = new NSAlert())
			{
				alert.MessageText = Properties.StringResources.MainFormDisableAnimationDlgIText;
				alert.InformativeText = Properties.StringResources.MainFormDisableAnimationDlgText;
				alert.AlertStyle = NSAlertStyle.Warning;
				alert.AddButton(Properties.StringResources.MainFormDisableAnimationDlgProceedAnywayText);
				// A clicked button's tag is what RunModal returns, so comparing with 1 is true
				// only for the proceed button.
				alert.Buttons.Last().Tag = 1;
				alert.AddButton(Properties.StringResources.MainFormDisableAnimationDlgDoNotProceedText);
				alert.Buttons.Last().Tag = 3;

				return alert.RunModal() == 1;
			}
		}

		/// <summary>
		/// Asks the user which frame to keep
		/// </summary>
		/// <returns>Zero-based frame index to keep, or <c>null</c> if the user cancelled</returns>
		public int? AskUserForFrameIndexToKeep(int framesCount)
		{
			// Limits the input to whole numbers from 1 to framesCount.
			var formatter = new NSNumberFormatter();
			formatter.Minimum = 1;
			formatter.Maximum = NSNumber.FromInt32(framesCount);
			formatter.MaximumFractionDigits = 0;

			bool isInt = false;
			int frameNumber = 1;
			do
			{
				string frameNumberString;
				bool got = ((AppDelegate)NSApplication.SharedApplication.Delegate).AskForUserInput(Properties.StringResources.FrameNumber, Properties.StringResources.FrameNumberDialogCaption, "1", string.Empty, true, formatter, out frameNumberString);
				// A cancelled input box returns null.
				if (!got) return null;

				// Keeps asking until the text parses as an integer, showing a message after each
				// failed attempt.
				isInt = Int32.TryParse(frameNumberString, out frameNumber);
				if (!isInt)
				{
					UserInteractionProvider.Show(string.Format(Properties.StringResources.IncorrectFrameNumberMessage, framesCount), null, UserResponseOption.OK, MessageType.Information, MessageDefaultButton.Button1, null);
				}
			} while (!isInt);

			// One-based to zero-based: entering 3 returns 2.
			return frameNumber - 1;
		}

		#endregion

		#region Event handlers

		partial void CancelButtonAction(NSButton sender)
		{
            // Closing fires Closed, which stops the modal loop; DialogResult stays false, so
            // ShowDialog reports Cancel.
            Close();
		}

		partial void ConfigureSubsizesClick(NSButton sender)
		{
			// The dialog gets the current set; only on accept are its sizes copied back, and an
			// empty accepted list turns subsizes off.
			using (var subsizesDlg = new SubsizesConfigureWindowController(subsizes))
			{
				subsizesDlg.ShowWindow(this);
				if (subsizesDlg.AcceptChanges)
				{
					subsizes.Clear();
					subsizes.UnionWith(subsizesDlg.Subsizes);

                    UseSubsizes = subsizes.Any();
                }
			}
		}

		partial void EditPreprocessRulesAction(NSObject sender)
		{
			// helper.Preprocess is replaced only when the rules editor returns OK.
			using (var editRulesDialog = new CoreUI.PreprocessRulesEditor.PreprocessRulesEditorController(helper.Preprocess, AppDelegate.UserInteractionProvider))
			{
				editRulesDialog.ShowWindow(this);
				if (editRulesDialog.DialogResult == UserResponse.OK)
					helper.Preprocess = editRulesDialog.Value;
			}
		}

		partial void OkButtonAction(NSButton sender)
		{
			// A bound field that can't commit its pending edit keeps the dialog open.
			if (!mainModelController.CommitEditing()) return;

			// The palette frame goes back to zero-based here. Each detector row is turned back
			// into DetectorSettings with the settings pulled out of its wrapper.
			var result = helper.OkHandler(UseGlobalPalette, CycleAnimation, GlobalPaletteFrameIndex - 1, AnimationResultType, UseAnimation, (Project.Xml.ProjectType)ProjectType, Documents, Transparency, UseSubsizes,
				subsizes, subsizesWereEnabled, UseAutoResize, AutoResizeValue, DetectorsVersions.AsEnumerable().Select(x => new DetectorSettings(x.MaskKind, x.Version) { AdditionalSettings = x.AdditionalSettings.WrappedObject.GetSettings() }).ToList(),
				out bool shouldUpdateTemplate, out bool templateIsInvalid);

			bool dialogResult = result.Item1;
			SystemDialogs.UserResponse? response = result.Item2;

			ShouldUpdateTemplate = shouldUpdateTemplate;
			TemplateIsInvalid = templateIsInvalid;

			// When OkHandler's first item is false the dialog stays open, but the template flags
			// above are still updated.
			if (dialogResult)
			{
				DialogResult = response == SystemDialogs.UserResponse.OK;
				this.Close();
			}
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Disposes each outlet that is set and clears the reference.
		/// </summary>
		void ReleaseDesignerOutlets()
		{
			if (this.mainModelController != null)
			{
				this.mainModelController.Dispose();
				this.mainModelController = null;
			}

			if (projectTypeView != null)
			{
				projectTypeView.Dispose();
				projectTypeView = null;
			}

			if (psdSelectionView != null)
			{
				psdSelectionView.Dispose();
				psdSelectionView = null;
			}

			if (detectorVersionsArrayController != null)
			{
				detectorVersionsArrayController.Dispose();
				detectorVersionsArrayController = null;
			}

			if (pgAdditionalSettings != null)
			{
				pgAdditionalSettings.Dispose();
				pgAdditionalSettings = null;
			}
		}

		#endregion

		/// <summary>
		/// Wraps one DetectorVersionDisplayInfo for Cocoa binding, exposing its text, chosen
		/// version, available versions and the settings of that version.
		/// </summary>
		internal class NSDetectorVersionDisplayInfo : NSObject
		{
			private readonly DetectorVersionDisplayInfo info;
			private ObjectWrapper<DetectorVersionDisplayInfo.AdditionalSettings> additionalSettings;
			private readonly NSMutableArray<NSVersionInfo> availableVersions;

			public TemplateExport.DynamicMaskKind MaskKind => info.MaskKind;

			[Export("Text")]
			public string Text => info.Text;

			[Export("Version")]
			public int Version
			{
				get => info.Version.Version;
				set
				{
					if (value == info.Version.Version) return;

					// The change notifications are raised by hand because the value lives in the
					// wrapped info object, not in a field of this class.
					this.WillChangeValue("Version");
					// First throws when the value matches none of the available versions.
					info.Version = info.AvailableVersions.First(x => x.Version == value);
					this.DidChangeValue("Version");

					// Switching versions swaps in that version's settings, which the property grid
					// is bound to through the selection.
					AdditionalSettings = ObjectWrapper.Create(info.Version.AdditionalSettings);
				}
			}

			[Export("AdditionalSettings")]
			public ObjectWrapper<DetectorVersionDisplayInfo.AdditionalSettings> AdditionalSettings { get => additionalSettings; set => this.SetProperty(ref additionalSettings, value); }

			[Export("AvailableVersions")]
			public NSMutableArray<NSVersionInfo> AvailableVersions => availableVersions;

			public NSDetectorVersionDisplayInfo(DetectorVersionDisplayInfo info)
			{
				this.info = info;
				availableVersions = new NSMutableArray<NSVersionInfo>(info.AvailableVersions.Select(x => new NSVersionInfo(x)).ToArray());
				AdditionalSettings = ObjectWrapper.Create(info.Version.AdditionalSettings);
			}

			/// <summary>
			/// Exposes one available version's number and text for binding.
			/// </summary>
			public class NSVersionInfo : NSObject
			{
				private readonly DetectorVersionDisplayInfo.VersionInfo info;

				[Export("Version")]
				public int Version => info.Version;

				[Export("Text")]
				public string Text => info.Text;

				public NSVersionInfo(DetectorVersionDisplayInfo.VersionInfo info)
				{
					this.info = info;
				}
			}
		}
	}
}
