/*
 * Backs a modal settings window whose controls bind by exported key names to the properties below,
 * while SettingsHelper reads and writes the same values through the explicit ISettingsUI members.
 * Those members convert between checkbox states, inverted where the on-screen wording is negative,
 * and plain bools, and between millisecond timeouts and minute-and-second pairs. ShowWindow starts
 * a modal loop that the window delegate's Closed event stops. OK first commits pending edits, then
 * lets the helper decide whether the window may close.
 */
using System;
using AppKit;
using CocoaUtils;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2;
using static PhotoTestTool2.SettingsHelper;
using SystemDialogs;
using TestToolMac.CocoaUtils;
using NSGaTrackedWindowController = CoreUI.GoogleAnalytics.NSGaTrackedWindowController;

namespace TestToolMac.SettingsForm;

[Register(nameof(SettingsFormController))]
public class SettingsFormController : NSGaTrackedWindowController, SettingsHelper.ISettingsUI
{
	/// <summary>
	/// Holds a timeout as whole minutes plus seconds for binding. When minutes is zero, MinSeconds
	/// becomes 1 and raises seconds to at least 1 at that moment.
	/// </summary>
	[Register(nameof(MinutesSeconds))]
	public class MinutesSeconds : NSObject
	{
		[Export(nameof(Minutes))]
		public NSNumber Minutes
		{
			get => minutes;
			set
			{
				// A null number from the UI counts as zero minutes; the MinSeconds update that
				// follows re-clamps seconds.
				this.SetProperty(ref minutes, value?.Int32Value ?? 0);
				MinSeconds = minutes == 0 ? 1 : 0;
			}
		}

		[Export(nameof(Seconds))]
		public NSNumber Seconds
		{
			get => seconds;
			// A null value falls back to the current minimum rather than zero.
			set => this.SetProperty(ref seconds, value?.Int32Value ?? MinSeconds);
		}

		[Export(nameof(MinSeconds))]
		public int MinSeconds
		{
			get => minSeconds;
			set
			{
				this.SetProperty(ref minSeconds, value);
				Seconds = Math.Max(seconds, minSeconds);
			}
		}

		/// <summary>
		/// Any sub-second remainder is dropped. For 125700 the seconds are 125, which sets Minutes
		/// to 2, MinSeconds to 0 and then Seconds to 5. Seconds is assigned after Minutes, so for
		/// 500 the clamp to 1 is then overwritten with 0.
		/// </summary>
		public void SetTimeInMilliseconds(int milliseconds)
		{
			var seconds = milliseconds / 1000;
			Minutes = seconds / 60;
			Seconds = seconds % 60;
		}

		public int GetTimeInMilliseconds()
		{
			// Inverse of SetTimeInMilliseconds for whole seconds, so 2 minutes 5 seconds gives
			// 125000.
			return 1000 * (minutes * 60 + seconds);
		}

		private int minutes;
		private int seconds;
		private int minSeconds;
	}

	private static AppKit.NSCellStateValue BoolToCheckboxValue(bool value)
	{
		return value ? AppKit.NSCellStateValue.On : AppKit.NSCellStateValue.Off;
	}

	/// <summary>
	/// Only plain On and Off are accepted, so a checkbox allowing the mixed state makes the
	/// interface getters throw.
	/// </summary>
	private static bool CheckboxValueToBool(AppKit.NSCellStateValue value)
	{
		return value switch
		{
			NSCellStateValue.Off => false,
			NSCellStateValue.On => true,
			NSCellStateValue.Mixed => throw new ArgumentOutOfRangeException(nameof(value), value, "Mixed state can't be converted into the bool"),
			_ => throw new ArgumentOutOfRangeException(nameof(value), value, $"Unsupported enum value {value}"),
		};
	}


	private readonly SettingsHelper helper;

	public SettingsFormController(NativeHandle handle) : base(handle)
	{
	}

	[Export("initWithCoder:")]
	public SettingsFormController(NSCoder coder) : base(coder)
	{
	}

	/// <summary>
	/// Loads the window from the "SettingsForm" resource and passes this controller to the helper
	/// as its ISettingsUI.
	/// </summary>
	public SettingsFormController(IUserInteractionProvider userInteractionProvider) : base("SettingsForm")
	{
		helper = new SettingsHelper(userInteractionProvider, this);
	}

	public override SettingsForm Window => (SettingsForm)base.Window!;

	public override void ShowWindow(NSObject? sender)
	{
		base.ShowWindow(sender);
		// Blocks here until StopModal is called, which happens when the window closes through the
		// delegate hooked up in WindowDidLoad.
		NSApplication.SharedApplication.RunModalForWindow(Window);
	}

	readonly NSWinDelegate winDelegate = new NSWinDelegate();

	public override void WindowDidLoad()
	{
		base.WindowDidLoad();
		// The delegate must be in place before the window can close, or the Closed event would
		// never end the modal loop started in ShowWindow.
		Window.Delegate = winDelegate;
		winDelegate.Closed += (_, _) => NSApplication.SharedApplication.StopModal();

		// Runs after the window loads, so the helper's initial values go to properties the bound
		// controls already observe.
		helper.InitUI();
	}

	#region UI Values

	[Export("dontShowGreetingsForm")]
	public AppKit.NSCellStateValue DontShowGreetingsForm
	{
		get => dontShowGreetingsForm;
		set => this.SetProperty(ref dontShowGreetingsForm, value);
	}

	/// <summary>
	/// The checkbox is worded negatively, so the helper's value is inverted in both directions.
	/// </summary>
	bool SettingsHelper.ISettingsUI.ShowGreetingsForm
	{
		get
		{
			return !CheckboxValueToBool(DontShowGreetingsForm);
		}
		set
		{
			DontShowGreetingsForm = BoolToCheckboxValue(!value);
		}
	}


	private AppKit.NSCellStateValue dontShowGreetingsForm;

	[Export("enableZoomOptimization")]
	public AppKit.NSCellStateValue EnableZoomOptimization
	{
		get => enableZoomOptimization;
		set => this.SetProperty(ref enableZoomOptimization, value);
	}

	bool SettingsHelper.ISettingsUI.ZoomOptimizationEnabled
	{
		get
		{
			return CheckboxValueToBool(EnableZoomOptimization);
		}
		set
		{
			EnableZoomOptimization = BoolToCheckboxValue(value);
		}
	}

	private AppKit.NSCellStateValue enableZoomOptimization;

	[Export("fixZoomMode")]
	public AppKit.NSCellStateValue FixZoomMode
	{
		get => fixZoomMode;
		set => this.SetProperty(ref fixZoomMode, value);
	}

	bool SettingsHelper.ISettingsUI.FixZoomMode
	{
		get
		{
			return CheckboxValueToBool(FixZoomMode);
		}
		set
		{
			FixZoomMode = BoolToCheckboxValue(value);
		}
	}

	private AppKit.NSCellStateValue fixZoomMode;


	/// <summary>
	/// The key is the capitalized property name, so it has to match that spelling in the window's
	/// bindings.
	/// </summary>
	[Export(nameof(JsxHostProgressIndicator))]
	public AppKit.NSCellStateValue JsxHostProgressIndicator
	{
		get => jsxHostProgressIndicator;
		set => this.SetProperty(ref jsxHostProgressIndicator, value);
	}

	bool SettingsHelper.ISettingsUI.JsxHostProgressIndicator
	{
		get
		{
			return CheckboxValueToBool(JsxHostProgressIndicator);
		}
		set
		{
			JsxHostProgressIndicator = BoolToCheckboxValue(value);
		}
	}
	private AppKit.NSCellStateValue jsxHostProgressIndicator;

	[Export(nameof(FavoritesPath))]
	public string FavoritesPath
	{
		get => favoritesPath;
		set => this.SetProperty(ref favoritesPath, value);
	}

	string SettingsHelper.ISettingsUI.FavoritesPath
	{
		get
		{
			return FavoritesPath;
		}
		set
		{
			FavoritesPath = value;
		}
	}

	private string favoritesPath = null!;

	[Export("doNotShowDetectionEditorWarning")]
	public AppKit.NSCellStateValue DoNotShowDetectionEditorWarning
	{
		get => doNotShowDetectionEditorWarning;
		set => this.SetProperty(ref doNotShowDetectionEditorWarning, value);
	}

	private AppKit.NSCellStateValue doNotShowDetectionEditorWarning;

	bool SettingsHelper.ISettingsUI.DoNotShowDetectionEditorWarning
	{
		get
		{
			return CheckboxValueToBool(DoNotShowDetectionEditorWarning);
		}
		set
		{
			DoNotShowDetectionEditorWarning = BoolToCheckboxValue(value);
		}
	}

	[Export("maxWorkersFromCoreCount")]
	public AppKit.NSCellStateValue MaxWorkersFromCoreCount
	{
		get => maxWorkersFromCoreCount;
		set => this.SetProperty(ref maxWorkersFromCoreCount, value);
	}

	/// <summary>
	/// Checked means the limit comes from the core count, so a manual limit is the inverse of the
	/// checkbox.
	/// </summary>
	bool SettingsHelper.ISettingsUI.ManualWorkersLimit
	{
		get
		{
			return !CheckboxValueToBool(MaxWorkersFromCoreCount);
		}
		set
		{
			MaxWorkersFromCoreCount = BoolToCheckboxValue(!value);
		}
	}

	[Export("maxWorkers")]
	public NSNumber MaxWorkers
	{
		get => maxWorkers;
		// A cleared field becomes 1.
		set => this.SetProperty(ref maxWorkers, value != null ? value.Int32Value : 1);
	}

	private AppKit.NSCellStateValue maxWorkersFromCoreCount;
	/// <summary>
	/// Being static, this value is shared by every instance of the controller.
	/// </summary>
	private static int maxWorkers;

	int SettingsHelper.ISettingsUI.MaxWorkers
	{
		get
		{
			return maxWorkers;
		}
		set
		{
			MaxWorkers = (NSNumber)value;
		}
	}

	/// <summary>
	/// Controls bind to the members of the MinutesSeconds object, so this setter does not go
	/// through SetProperty like the others.
	/// </summary>
	[Export("templateUploadTimeout")]
	public MinutesSeconds TemplateUploadTimeout
	{
		get => templateUploadTimeout;
		set => templateUploadTimeout = value;
	}

	int SettingsHelper.ISettingsUI.TemplateUploadTimeoutMs
	{
		get
		{
			return TemplateUploadTimeout.GetTimeInMilliseconds();
		}
		set
		{
			TemplateUploadTimeout.SetTimeInMilliseconds(value);
		}
	}

	private MinutesSeconds templateUploadTimeout = new MinutesSeconds();

	[Export("testPhotoUploadTimeout")]
	public MinutesSeconds TestPhotoUploadTimeout
	{
		get => testPhotoUploadTimeout;
		set => testPhotoUploadTimeout = value;
	}

	int SettingsHelper.ISettingsUI.TestPhotoUploadTimeoutMs
	{
		get
		{
			return TestPhotoUploadTimeout.GetTimeInMilliseconds();
		}
		set
		{
			TestPhotoUploadTimeout.SetTimeInMilliseconds(value);
		}
	}

	private MinutesSeconds testPhotoUploadTimeout = new MinutesSeconds();

	[Export("processingTimeout")]
	public MinutesSeconds ProcessingTimeout
	{
		get => processingTimeout;
		set => processingTimeout = value;
	}

	int SettingsHelper.ISettingsUI.ProcessingTimeoutMs
	{
		get
		{
			return ProcessingTimeout.GetTimeInMilliseconds();
		}
		set
		{
			ProcessingTimeout.SetTimeInMilliseconds(value);
		}
	}

	private MinutesSeconds processingTimeout = new MinutesSeconds();

	[Export("useDefaultProcessingServer")]
	public AppKit.NSCellStateValue UseDefaultProcessingServer
	{
		get => useDefaultProcessingServer;
		set => this.SetProperty(ref useDefaultProcessingServer, value);
	}

	/// <summary>
	/// Checked means the default server, so the helper's test-host flag is the inverse.
	/// </summary>
	bool SettingsHelper.ISettingsUI.UseTestProcessingHost
	{
		get
		{
			return !CheckboxValueToBool(UseDefaultProcessingServer);
		}
		set
		{
			UseDefaultProcessingServer = BoolToCheckboxValue(!value);
		}
	}
	private AppKit.NSCellStateValue useDefaultProcessingServer;

	[Export("testServerAddress")]
	public string TestServerAddress
	{
		get => testServerAddress;
		set => this.SetProperty(ref testServerAddress, value);
	}

	string SettingsHelper.ISettingsUI.TestProcessingHost
	{
		get
		{
			return TestServerAddress;
		}
		set
		{
			TestServerAddress = value;
		}
	}

	string testServerAddress = null!;

	/// <summary>
	/// This form has no control for local processing, so the helper always reads false and any
	/// write is ignored.
	/// </summary>
	bool ISettingsUI.UseLocalProcessingByDefault
	{
		get
		{
			return false;
		}
		set
		{
		}
	}
	#endregion

	[Outlet] private NSObjectController mainObjectController { get; set; } = null!;
	[Outlet] private NSButton OkButton { get; set; } = null!;
	[Outlet] private NSTextField TestServerAddressField { get; set; } = null!;

	[Action("CancelClick:")]
	void CancelClick(NSButton sender)
	{
		Close();
	}

	[Action("OkClick:")]
	void OkClick(NSButton sender)
	{
		// Pushes edits still in progress in text fields into the bound properties. If that fails,
		// the window stays open without consulting the helper.
		if (!mainObjectController.CommitEditing())
		{
			return;
		}

		// The helper decides whether the values are acceptable. On false the window stays open and
		// the modal loop keeps running.
		if (helper.OkHandler())
		{
			Close();
		}
	}

	[Action("FavoritesBrowseClick:")]
	void FavoritesBrowseClick(NSButton sender)
	{
		helper.FavoritesBrowseClick();
	}

	[Action("FavoritesResetClick:")]
	void FavoritesResetClick(NSButton sender)
	{
		helper.FavoritesResetClick();
	}

	/// <summary>
	/// Disposes each outlet that is still set and clears the reference, so a later check finds it
	/// null.
	/// </summary>
	void ReleaseDesignerOutlets()
	{
		if (mainObjectController != null)
		{
			mainObjectController.Dispose();
			mainObjectController = null!;
		}

		if (OkButton != null)
		{
			OkButton.Dispose();
			OkButton = null!;
		}

		if (TestServerAddressField != null)
		{
			TestServerAddressField.Dispose();
			TestServerAddressField = null!;
		}
	}
}
