/*
 * A modal welcome window that offers to create a project, open one, reparse, or reopen a recent
 * project, and passes each choice to the MainWindowController given to the third constructor, the
 * only constructor that stores it. ShowWindow runs the window modally, and WindowDidLoad installs
 * a delegate whose Closed event ends that modal loop, wires drag-and-drop of .pttp2 files, and
 * fills the recent list. The recent list holds NSRecentFile wrappers exported for key-value
 * binding. Each rebuild is wrapped in change notifications and then hooks mouse-down on the
 * collection view's items, so a click opens that project.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using AppKit;
using CocoaUtils;
using ControlLibraryMac;
using CoreGraphics;
using CoreUI.GoogleAnalytics;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2;
using PhotoTestTool2.Properties;
using TestToolMac.CocoaUtils;
using static PhotoTestTool2.RecentFiles;

namespace TestToolMac.GreetingsForm
{
	[Register("GreetingsFormController")]
	public class GreetingsFormController : NSGaTrackedWindowController, INSWindowDelegate
	{
		#region Nested Types

		[Register("NSRecentFile")]
		public class NSRecentFile : NSObject
		{
			#region Static Methods

			/// <summary>
			/// Decodes the entry's base64 preview. If decoding or loading throws, for example on an
			/// invalid or null string, it returns the bundled NoPreview image instead.
			/// </summary>
			public static NSImage GetPreviewImage(RecentFiles.Entry entry)
			{
				try
				{
					using MemoryStream ms = new(Convert.FromBase64String(entry.previewBase64));
					return NSImage.FromStream(ms);
				}
				catch (Exception)
				{
					using MemoryStream ms = new(Resources.NoPreview);
					return NSImage.FromStream(ms);
				}
			}

			#endregion

			#region Instance Properties

			[Export("Preview")]
			public NSImage Preview { get; set; }

			[Export("Name")]
			public string Name { get; set; }

			/// <summary>
			/// Plain field, not exported to bindings; RecentProjectSelected reads it to know which
			/// project to open.
			/// </summary>
			public string Path;

			#endregion

			#region Constructors

			public NSRecentFile(RecentFiles.Entry entry)
			{
				Preview = GetPreviewImage(entry);
				Name = entry.name;
				Path = entry.path;
			}

			#endregion

			#region Methods

			protected override void Dispose(bool disposing)
			{
				base.Dispose(disposing);

				//Clean up individual instance variables
				if (disposing)
				{
					// The preview image is created by this wrapper's constructor, so it is
					// released with the wrapper.
					Preview?.Dispose();
				}
			}

			#endregion
		}

		#endregion

		#region Fields

		private readonly global::CocoaUtils.NSWinDelegate winDelegate;
		private readonly NSMutableArray<NSRecentFile> recentList;
		private readonly MainWindowController mainWindowController;
		/// <summary>
		/// Backing field for ParseButtonEnabled, written through SetProperty with the property name
		/// so the exported key stays in step.
		/// </summary>
		private bool parseButtonEnabled;
		private NSCollectionView recentFilesView;
		private ControlLibraryMac.DragAndDroppableView windowView;

		#endregion

		// Called when created from unmanaged code
		public GreetingsFormController(NativeHandle handle) : base(handle)
		{
			winDelegate = new global::CocoaUtils.NSWinDelegate();
			recentList = new NSMutableArray<NSRecentFile>();
			Initialize();
		}
		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public GreetingsFormController(NSCoder coder) : base(coder)
		{
			winDelegate = new global::CocoaUtils.NSWinDelegate();
			recentList = new NSMutableArray<NSRecentFile>();
			Initialize();
		}
		// Call to load from the XIB/NIB file
		public GreetingsFormController(MainWindowController mainWindowController) : base("GreetingsForm")
		{
			winDelegate = new global::CocoaUtils.NSWinDelegate();
			recentList = new NSMutableArray<NSRecentFile>();
			Initialize();

			this.mainWindowController = mainWindowController;
		}

		private void Initialize()
		{
		}

		//strongly typed window accessor
		public new GreetingsForm Window
		{
			get
			{
				return (GreetingsForm)base.Window;
			}
		}

		public override void ShowWindow(NSObject sender)
		{
			base.ShowWindow(sender);
			// Blocks until StopModal is called by the Closed handler set up in WindowDidLoad, so
			// ShowWindow returns only after the window closes.
			NSApplication.SharedApplication.RunModalForWindow(Window);
		}

		#region Methods

		public override void WindowDidLoad()
		{
			base.WindowDidLoad();
			Window.Delegate = winDelegate;
			// Without this handler the modal session started in ShowWindow would keep running
			// after the window closed.
			winDelegate.Closed += (_, _) => { NSApplication.SharedApplication.StopModal(); };
			// Only dropped files whose extension is .pttp2 are accepted; each accepted file goes
			// to TryOpenProject.
			WindowView.CheckDraggedData = (string filename) => ControlLibraryMac.DragAndDroppableView.CheckDraggedFileExtension(filename, ".pttp2");
			WindowView.ProcessDraggedData = (filename) =>
			{
				TryOpenProject(filename);
			};
			UpdateRecentList();
		}

		#endregion


		#region Properties

		[Export("recentList")]
		public NSMutableArray<NSRecentFile> RecentList => recentList;

		[Export("doNotShowAgain")]
		public int DoNotShowAgain
		{
			get
			{
				// The setting is a bool exposed as 0 or 1 for a checkbox binding; the setter
				// treats only 1 as true, so 2 would store false.
				return PhotoTestTool2.Properties.Settings.Default.DoNotShowGreetingsForm ? 1 : 0;
			}
			set
			{
				this.WillChangeValue(x => x.DoNotShowAgain);
				PhotoTestTool2.Properties.Settings.Default.DoNotShowGreetingsForm = value == 1;
				// Saved at once, so the choice persists even if the app ends before a later save.
				PhotoTestTool2.Properties.Settings.Default.Save();
				this.DidChangeValue(x => x.DoNotShowAgain);
			}
		}

		[Export("parseButtonEnabled")]
		public bool ParseButtonEnabled
		{
			get
			{
				return parseButtonEnabled;
			}
			set
			{
				this.SetProperty(ref parseButtonEnabled, value, nameof(ParseButtonEnabled));
			}
		}

		[Outlet]
		NSCollectionView recentFilesCollectionView
		{
			get
			{
				return recentFilesView;
			}
			set
			{
				recentFilesView = value;
			}
		}

		[Outlet]
		ControlLibraryMac.DragAndDroppableView WindowView
		{
			get
			{
				return windowView;
			}
			set
			{
				windowView = value;
			}
		}

		#endregion

		#region Methods

		[Action("CreateProjectClick:")]
		void CreateProjectClick(NSButton sender)
		{
			// Closes only when CreateProject returns true, so a cancelled create leaves this
			// window open.
			if (mainWindowController.CreateProject())
				this.Close();
		}

		[Action("OpenProjectClick:")]
		void OpenProjectClick(NSButton sender)
		{
			if (mainWindowController.OpenProject(null))
				this.Close();
		}

		[Action("ReparseClick:")]
		void ReparseClick(NSButton sender)
		{
			// Unlike the other buttons, this closes the window whatever ParsePSD does.
			mainWindowController.ParsePSD(null);
			this.Close();
		}

		private void RecentProjectSelected()
		{
			// An empty selection is ignored; with several selected, only the lowest index is used.
			if (recentFilesCollectionView.SelectionIndexes.Count == 0) return;
			NSRecentFile file =
				RecentList[recentFilesCollectionView.SelectionIndexes.First()];
			TryOpenProject(file.Path);
			// Rebuilt after the attempt so the list shows whatever the recent-files store holds
			// afterwards.
			UpdateRecentList();
		}

		#endregion

		private void TryOpenProject(string path)
		{
			// The window closes only when OpenProject reports success; otherwise the user stays on
			// this screen.
			if (mainWindowController.OpenProject(path))
				Window.PerformClose(this);
		}

		private void UpdateRecentList()
		{
			this.WillChangeValue(x => x.RecentList);

			RecentList.RemoveAllObjects();
			foreach (RecentFiles.Entry entry in RecentFiles.GetEntries())
				RecentList.Add(new NSRecentFile(entry));

			// The items are hooked after DidChangeValue, so the collection view can have items for
			// the new content; GetItem results that are not a RecentFileView are skipped.
			this.DidChangeValue(x => x.RecentList);

			for (int i = 0; i < (int)RecentList.Count; i++)
			{
				if (recentFilesCollectionView.GetItem(i) is not RecentFileView item)
					continue;
				item.AfterMouseDown += (_, _) => RecentProjectSelected();
			}
		}

		private void ReleaseDesignerOutlets()
		{
			if (recentFilesCollectionView != null)
			{
				// Each outlet is disposed and then set to null, so a second call finds nothing to
				// release.
				recentFilesCollectionView.Dispose();
				recentFilesCollectionView = null;
			}

			if (WindowView != null)
			{
				WindowView.Dispose();
				WindowView = null;
			}
		}
	}
}
