/*
 * Runs a modal window for editing SQMethodEmotions.EditableParamsStruct values, with
 * EmotionsEditorHelper holding the edited state. Init must run first: it keeps the context
 * instance, gets ICancellationService and gives the model to the helper. WindowDidLoad then fills
 * the helper from Value and makes window closing end the modal loop. Values can be loaded from or
 * saved to text files, and OK commits the helper's result.
 */
using System;
using AppKit;
using Foundation;
using ObjCRuntime;
using CocoaUtils;
using SystemDialogs;
using Microsoft.Extensions.DependencyInjection;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Properties;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.CustomUI.EmotionEditorCommons;
using TestToolMac.CustomUI.ModalTypeEditor;
using ControlLibraryMac;

namespace TestToolMac.EmotionsEditor
{
	[Register("EmotionsEditorController")]
	public class EmotionsEditorController : NSModalEditorWindowController
	{
		#region Constructors

		// Called when created from unmanaged code
		public EmotionsEditorController(NativeHandle handle) : base(handle) { }
		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public EmotionsEditorController(NSCoder coder) : base(coder) { }
		// Call to load from the XIB/NIB file
		public EmotionsEditorController() : base("EmotionsEditor")
		{
			// Only this constructor creates the helper, so the XIB and native-handle paths leave
			// it null.
			helper = new EmotionsEditorHelper(AppDelegate.UserInteractionProvider);
		}

		#endregion

		//strongly typed window accessor
		public override EmotionsEditor Window => (EmotionsEditor)base.Window;

		public new SQMethodEmotions.EditableParamsStruct Value
		{
			get => (SQMethodEmotions.EditableParamsStruct)base.Value;
			private set => base.Value = value;
		}

		/// <summary>
		/// A provider without ICancellationService makes Init throw rather than leave OK without a
		/// place to store the original value.
		/// </summary>
		public override void Init(object value, System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider)
		{
			base.Init(value, context, provider);
			contextInstance = context?.Instance;
			cancellationService = provider.GetService<ICancellationService>() ?? throw new Exception("ICancellationService is not found");
			helper.Init(Value.Model);			
		}

		public override void ShowWindow(NSObject sender)
		{
			base.ShowWindow(sender);
			// RunModalForWindow blocks here until StopModal is called from the Closed handler set
			// in WindowDidLoad.
			NSApplication.SharedApplication.RunModalForWindow(Window);
		}

		public override void WindowDidLoad()
		{
			base.WindowDidLoad();
			Window.Delegate = winDelegate;
			winDelegate.Closed += (o, e) =>
			{
				NSApplication.SharedApplication.StopModal();
			};
			// Depends on Init having already set Value and the helper's model.
			helper.SetEmotionValues(Value);
			// Setup drag-n-drop Files area
			WindowView.CheckDraggedData = filename => DragAndDroppableView.CheckDraggedFileExtension(filename, ".txt");
			WindowView.ProcessDraggedData = LoadValues;
		}

		private void LoadValues(string path)
		{
			// The confirmation shows only when the helper reports that loading succeeded.
			if (helper.LoadValues(path))
			{
				AppDelegate.UserInteractionProvider.Show(StringResources.EmotionValuesUiEditorForm_ParametersLoaded, string.Empty, UserResponseOption.Ok);
			}
		}

		#region Custom Actions

		[Action("CancelClick:")]
		private void CancelClick(NSButton sender)
		{
			Close(UserResponse.Cancel);
		}

		[Action("LoadClick:")]
		private void LoadClick(NSButton sender)
		{
			var readOptions = new SelectFileToReadOptions();
			readOptions.SetFilter(new[] { "txt" }, true);
			var file = AppDelegate.UserInteractionProvider.SelectFileToRead(readOptions);
			if (file != null)
			{
				// Only the first selected file is loaded.
				LoadValues(file[0]);
			}
		}

		[Action("OkClick:")]
		private void OkClick(NSButton sender)
		{
			var input = Value;
			// The unedited value is stored under "EditableParams" before Value is replaced, so the
			// cancellation service still holds the original.
			cancellationService.StoreOriginalValue(contextInstance, "EditableParams", input);
			Value = helper.GetNewEditableParams(input);
			Close(UserResponse.Ok);
		}

		[Action("SaveClick:")]
		private void SaveClick(NSButton sender)
		{
			var writeFileOptions = new SelectFileToWriteOptions(filter: "Txt|*.txt");
			var fileToWrite = AppDelegate.UserInteractionProvider.SelectFileToWrite(writeFileOptions);
			// A null result means the save dialog was dismissed, and nothing is written.
			if (fileToWrite != null)
			{
				var emotionValuesInString = helper.EmotionValuesToString();
				System.IO.File.WriteAllText(fileToWrite, emotionValuesInString);
			}
		}

		#endregion

		#region  Outlets

		[Outlet]
		DragAndDroppableView WindowView { get; set; }

		#endregion

		void ReleaseDesignerOutlets()
		{
			if (WindowView != null)
			{
				WindowView.Dispose();
				WindowView = null;
			}
		}

		/// <summary>
		/// One delegate per controller, whose Closed event WindowDidLoad hooks to StopModal.
		/// </summary>
		private readonly NSWinDelegate winDelegate = new NSWinDelegate();

		object contextInstance;

		private readonly EmotionsEditorHelper helper;

		private ICancellationService cancellationService;
	}
}
