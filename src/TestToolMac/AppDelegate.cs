/*
 * Acts as the Cocoa application delegate: it runs launch and termination, sends menu commands to
 * the main window controller, and answers user-interaction, error and update-UI requests. The
 * static constructor builds one shared UserInteractionProvider, and most dialog calls forward to
 * it. Launch runs in this order: the constructor restores the UI culture, WillFinishLaunching
 * shows a splash window, and DidFinishLaunching creates the main window controller, fills the
 * language and Open Recent menus, starts an update check and localizes the menu tree. Nearly every
 * action method assumes mainWindowController already exists. The updateInfo and recentProjectPaths
 * fields carry data between the update check or menu rebuild and the menu actions that read it
 * later.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using SysLib;
using SystemDialogs;
using TestToolMac.CocoaUtils;
using TestToolMac.GreetingsForm;
using TestToolMac.SettingsForm;
using TestToolMac.SplashScreen;
using TestToolMac.UpdateDialog;
using TestToolMac.Utilities;
using PhotoTestTool2;
using PhotoTestTool2.GoogleAnalytics;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Properties;
using PhotoTestTool2.UpdateChecker;

namespace TestToolMac
{
    /// <summary>
    /// Registers the class with the Objective-C runtime under the name "AppDelegate", so Cocoa can
    /// create it and connect outlets and actions by that name.
    /// </summary>
    [Register ("AppDelegate")]
    public class AppDelegate : NSApplicationDelegate, INSMenuValidation, IUserInteractionProvider, IErrorCollector, IUpdaterUiProvider
    {
        /// <summary>
        /// Created in WillFinishLaunching, then closed and disposed in DidFinishLaunching. The
        /// reference is kept after disposal, and the null-conditional calls there only guard
        /// against it never having been created.
        /// </summary>
        SplashScreenController splashScreen;
        /// <summary>
        /// Built in the instance constructor with this delegate as its argument. It is used both
        /// for the background update check and for ShowNewVersion.
        /// </summary>
        readonly UpdateChecker updateChecker;
        /// <summary>
        /// Stays null until CheckForUpdates gets a non-null result. DownloadNewVersion returns
        /// early while it is null, but ShowNewVersion passes it on unchecked.
        /// </summary>
        UpdateInfo updateInfo;
        /// <summary>
        /// Backing store for the exported mainWindowController property. Code in this class reads
        /// it through that property.
        /// </summary>
        MainWindowController mainWindowControllerField;

        // The main window of the application
        [Export ("mainWindowController")]
        MainWindowController mainWindowController
        {
            get => mainWindowControllerField;
            // The setter passes the same key string as the Export attribute, so the key must be
            // renamed together with the attribute.
            set => this.SetProperty(ref mainWindowControllerField, value, "mainWindowController");
        }
        /// <summary>
        /// Runs once per process, before the first AppDelegate is built. The shared provider
        /// therefore exists before the instance constructor hands it to MethodFactory. It also sets
        /// the screen-info provider and sends the "main" analytics event.
        /// </summary>
        static AppDelegate()
        {
            UserInteractionProvider = new UserInteractionProvider(messageBoxProvider: new MessageBoxProviderService(),
                fileSelectionProvider: new FileSelectionService(), showInExplorerService: new ShowInExplorerImplMac());
            PlatformInfoProvider.CustomScreenInfoProvider = new MacScreenInfoProvider();
            GA.ProgramEvent.Send("main");
        }
        /// <summary>
        /// Entry i holds the file path for the Open Recent item whose Tag is i.
        /// UpdateOpenRecentMenu rebuilds this list and those items together, and OpenRecent reads
        /// it by tag.
        /// </summary>
        private readonly List<string> recentProjectPaths = new List<string>();

        /// <summary>
        /// Default initializer
        /// </summary>
        [Export("init")]
        public AppDelegate ()
        {
            // Hands the shared static provider to MethodFactory, so code outside this class can
            // show dialogs through the same provider.
            MethodFactory.UserInteractionProvider.SetTarget(UserInteractionProvider);
            // Runs before any window or menu text is built. Resource strings read later in
            // LocalizeMenu and the other menu updates then use the stored UI culture.
            RestoreUILanguageFromSettings();
            // Only creates the checker here. The actual check starts from DidFinishLaunching.
            updateChecker = new UpdateChecker(this);
        }

        /// <summary>
        /// Called before DidFinishLaunching. OrderFrontRegardless brings the splash window to the
        /// front even while the application is not yet active.
        /// </summary>
        public override void WillFinishLaunching (NSNotification notification)
        {
            splashScreen = new SplashScreenController();
            splashScreen.Window.OrderFrontRegardless();
            splashScreen.ShowWindow(this);
        }

        /// <summary>
        /// Sets menu titles from the current UI culture. Each menu item is matched by its
        /// Identifier through the map below, and items with no identifier, or one missing from the
        /// map, keep their title.
        /// </summary>
        private void LocalizeMenu()
        {
            // Identifier-to-title map. The four Find entries look up their resource keys by name
            // and fall back to fixed English text when GetString returns null for a missing key.
            Dictionary<string, string> localizationMap = new()
            {
                { "programMenu", StringResources.MainFormTitleProductName },
                { "about", StringResources.MainFormMenuItemAbout },
                { "preferences", StringResources.MacMainMenuPreferences },
                { "services", StringResources.MacMainMenuSelectServices },
                { "hide", StringResources.MacMainMenuHide },
                { "hideOthers", StringResources.MacMainMenuSelectHideOthers },
                { "showAll", StringResources.MacMainMenuShowAll },
                { "quitApplication", StringResources.MacMainMenuQuit },
                { "fileMenu", StringResources.MainFormMenuItemFile },
                { "newFile", StringResources.MainFormMenuItemCreateProject },
                { "openFile", StringResources.MainFormMenuItemOpenProject },
                { "saveFile", StringResources.MainFormMenuItemSaveProject },
                { "saveAsFile", StringResources.MainFormMenuItemSaveAsProject },
                { "editProject", StringResources.MainFormMenuItemEditProject },
                { "recentProjects", StringResources.RecentProjects },
                { "clearRecent", StringResources.MainFormRecentFilesClear },
                { "exportToZip", StringResources.MainFormMenuItemExportAsZip },
                { "exportToZipWithPreview", StringResources.MainFormMenuItemExportAsZipWithPreview },
                { "exportToZipWithPreviewFromFile", StringResources.MainFormMenuItemExportAsZipWithPreviewFromFile },
                { "exportToZipWithPreviewUseStubs", StringResources.MainFormMenuItemExportAsZipWithPreviewUseStubs },
                { "reparsePsd", StringResources.MainFormParsePSD },
                { "reparseFrame", StringResources.MainFormReloadCurrentFrameMenuItem },
                { "reparseFrameDelays", StringResources.MainFormReloadFramesDelaysMenuItem },
                { "processMultiPhoto", StringResources.MainFormMenuItemProcessMultiplePhotos },
                { "closeFile", StringResources.MainFormMenuItemQuit },
                { "insertMenu", StringResources.MainFormMenuItemInsert },
                { "frameRegion", StringResources.MainFormMenuItemFrameRegion },
                { "faceRegion", StringResources.MainFormMenuItemFaceRegion },
                { "figureRegion", StringResources.MainFormMenuItemFigureRegion },
                { "figureRegionCropped", StringResources.MainFormMenuItemFigureRegionCropped },
                { "figureRegionNoCrop", StringResources.MainFormMenuItemFigureRegionCanvasSize },
                { "sticker", StringResources.MainFormMenuItemSticker },
                { "graphicLayer", StringResources.MainFormMenuItemGraphicLayer },
                { "insertImage", StringResources.ImageLayerName },
                { "insertFaceWarpMeshLayer", StringResources.LayerTypeNameFaceWarpMesh },
                { "insertOrientation", StringResources.MainFormMenuItemTemplateOrientation },
                { "layerMenu", StringResources.MainFormMenuItemLayer },
                { "reparseLayer", StringResources.MainFormMenuItemReloadLayer },
                { "reparseLayerAnim", StringResources.MainFormMenuItemReloadLayer },
                { "reparseLayerAnimCurrentFrame", StringResources.MainFormMenuItemReloadLayerInCurrentFrame },
                { "reparseLayerAnimAllFrames", StringResources.MainFormMenuItemReloadLayerInAllFrames },
                { "enableDisplacement", StringResources.MainFormMenuItemEnableDM },
                { "enableFixedRatio", StringResources.MainFormMenuItemEnableFixedRatio },
                { "editMethods", StringResources.MainFormMenuItemEditFilters },
                { "dynamicMaskCreationParameters", StringResources.UserImageDynamicMaskGenerationSettingsDisplayName },
                { "dynamicMaskApplyParameters", StringResources.LayerDynamicMaskPropDisplayName },
                { "dynamicPositionParameters", StringResources.MainFormMenuItemDynamicPosition },
                { "changeRasterization", StringResources.EditRasterization },
                { "addRasterization", StringResources.RasterizationManagerForm_AddRasterization },
                { "enableDisplacementActiveLayer", StringResources.MainFormMenuItemEnableDistortion4AL },
                { "selectLayerInPhotoshop", StringResources.SelectLayerInPhotoshop },
                { "changeLayerType", StringResources.MainForm_LocalizeComponent_ChangeUserPhotoRegionTypeTo },
                { "changeLayerTypeFrame", StringResources.MainForm_LocalizeComponent_ChangeUserPhotoRegionTypeToFrame },
                { "changeLayerTypeFace", StringResources.MainForm_LocalizeComponent_ChangeUserPhotoRegionTypeToFace },
                { "changeLayerTypeFigure", StringResources.MainForm_LocalizeComponent_ChangeUserPhotoRegionTypeToFigure },
                { "changeLayerTypeFigureCropped", StringResources.MainForm_LocalizeComponent_ChangeUserPhotoRegionTypeToFigureCropped },
                { "templateMenu", StringResources.MainFormMenuItemTemplate },
                { "joinDocuments", StringResources.MainFormMenuItemJoin },
                { "splitDocuments", StringResources.MainFormMenuItemSplitOrientation },
                { "duplicateAnimationFrame", StringResources.MainFormMenuItemDupFrame },
                { "tweenFrames", StringResources.MainFormMenuItemTweenFrames },
                { "dependenciesScheme", StringResources.MainFormMenuItemDependenciesScheme },
                { "editMenu", StringResources.MacMainMenuEditMenuName },
                { "cut", StringResources.MacMainMenuCut },
                { "copy", StringResources.MacMainMenuCopy },
                { "paste", StringResources.MacMainMenuPaste },
                { "delete", StringResources.MacMainMenuDelete },
                { "selectAll", StringResources.MacMainMenuSelectAll },
                { "findMenu", StringResources.ResourceManager.GetString("MacMainMenuFindMenuName") ?? "Find" },
                { "findMenuItem", StringResources.ResourceManager.GetString("MacMainMenuFind") ?? "Find..." },
                { "findNextMenuItem", StringResources.ResourceManager.GetString("MacMainMenuFindNext") ?? "Find Next" },
                { "findPreviousMenuItem", StringResources.ResourceManager.GetString("MacMainMenuFindPrevious") ?? "Find Previous" },
                { "windowMenu", StringResources.MacMainMenuWindowMenuName },
                { "minimize", StringResources.MacMainMenuMinimize },
                { "zoom", StringResources.MacMainMenuZoom },
                { "toLeft", StringResources.MacMainMenuTileWindowLeft },
                { "toRight", StringResources.MacMainMenuTileWindowRight },
                { "helpMenu", StringResources.MacMainMenuHelpMenuName },
                { "onlineHelp", StringResources.SpriteFormMenuOnlineHelp },
                { "additionalPhotos", StringResources.MainFormMenuItemDownloadAdditionalPhotos },
                { "newVersionAvailableMenu", StringResources.NewVersionAvailableToolstripMenuText },
                { "whatsNew", StringResources.UpdateDialogMacWhatsNewMenuItemText },
                { "openNewVersionInfo", StringResources.UpdateDialogOpenUpdatePageButtonText },
            };
            // Walks the whole menu tree with an explicit stack instead of recursion. Example:
            // mainMenu is popped, its File item's submenu is pushed, and when that submenu is
            // popped its Open Recent submenu is pushed as well.
            Stack<NSMenu> menusToProcess = new Stack<NSMenu>();
            menusToProcess.Push(mainMenu);
            while (menusToProcess.Count > 0)
            {
                NSMenu menu = menusToProcess.Pop();
                foreach (NSMenuItem item in menu.Items)
                {
                    // The null check must come first, because Dictionary.ContainsKey throws
                    // ArgumentNullException for a null key.
                    if (!(item.Identifier is null) && localizationMap.ContainsKey(item.Identifier))
                    {
                        item.Title = localizationMap[item.Identifier];
                    }

                    if (!(item.Submenu is null))
                    {
                        menusToProcess.Push(item.Submenu);
                    }
                }
            }

            // Second pass over the top-level items only. It runs after every title is set, so
            // UpdateMainMenuItemTitle sees the localized titles.
            foreach (NSMenuItem item in mainMenu.Items)
            {
                item.UpdateMainMenuItemTitle();
            }
        }

        /// <summary>
        /// Menu validation is answered entirely by the main window controller, which decides which
        /// commands are enabled.
        /// </summary>
        bool INSMenuValidation.ValidateMenuItem(NSMenuItem menuItem)
        {
            return ((INSMenuValidation)mainWindowController).ValidateMenuItem(menuItem);
        }

        /// <summary>
        /// Each flag picks between two resource strings. True shows the "enable" text and false
        /// shows the "disable" text, for the distortion item and the fixed-ratio item separately.
        /// </summary>
        public void UpdateDistortionAndFixedRatioModeTitle(bool distortionModeEnable, bool fixedRatioModeEnable)
        {
            DistortionModeMenuItem.Title = distortionModeEnable ? StringResources.MainFormMenuItemEnableDM : StringResources.MainFormMenuItemDisableDM;
            FixedRatioMenuItem.Title = fixedRatioModeEnable ? StringResources.MainFormMenuItemEnableFixedRatio : StringResources.MainFormMenuItemDisableFixedRatio;
        }

        /// <summary>
        /// With no main window, quitting goes ahead at once. Otherwise the controller's
        /// WindowShouldClose decides, and a false answer returns Cancel so the application stays
        /// open.
        /// </summary>
        [Export("applicationShouldTerminate:")]
        public override NSApplicationTerminateReply ApplicationShouldTerminate(NSApplication sender)
        {
            if (NSApplication.SharedApplication.MainWindow is null)
            {
                return NSApplicationTerminateReply.Now;
            }
            else
            {
                if (!mainWindowController.WindowShouldClose(sender))
                {
                    return NSApplicationTerminateReply.Cancel;
                }
            }

            return NSApplicationTerminateReply.Now;
        }

        /// <summary>
        /// Disposes the controller, then sends the "exit" event and flushes analytics with a 3000
        /// argument, so that queued events get a chance to be sent before the process ends.
        /// </summary>
        [Export("applicationWillTerminate:")]
        public override void WillTerminate(NSNotification notification)
        {
            mainWindowController?.Dispose();
            GA.ProgramEvent.Send("exit");
            GA.FlushAndWait(3000);
        }

        /// <summary>
        /// mainWindowController may already exist if OpenFile ran before launch finished, so it is
        /// only created when missing.
        /// </summary>
        public override void DidFinishLaunching(NSNotification notification)
        {
            if (mainWindowController is null)
            {
                mainWindowController = new MainWindowController();
            }

            // The menus are filled before the window is shown. The splash is closed only after the
            // main window is up, and the menu localization runs after the splash is gone.
            UpdateUILanguageMenu();
            UpdateOpenRecentMenu();
            mainWindowController.ShowWindow(this);
            // The returned Task is not awaited. Launch goes on while the check runs, and the New
            // Version item appears later if an update is found.
            CheckForUpdates();
            splashScreen?.Close();
            splashScreen?.Dispose();
            LocalizeMenu();
            mainWindowController.ShowGreetingsFormIfNeeded();
        }

        /// <summary>
        /// Returning true makes the application quit once its last window closes. QuitApplication
        /// relies on this by only closing the main window.
        /// </summary>
        public override bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender)
        {
            return true;
        }

        /// <summary>
        /// If no controller exists yet, as when a file opens the app, the project opens in this
        /// instance. Once a controller exists, the file goes to a new application instance instead.
        /// Any exception is shown as an error, and false is returned.
        /// </summary>
        public override bool OpenFile(NSApplication sender, string filename)
        {
            try
            {
                if (mainWindowController is null)
                {
                    mainWindowController = new MainWindowController();
                    return mainWindowController.OpenProject(filename);
                }
                else
                {
                    NSWorkspaceOpenConfiguration configuration = NSWorkspaceOpenConfiguration.Create();
                    configuration.Activates = true;
                    configuration.CreatesNewApplicationInstance = true;
                    NSWorkspace.SharedWorkspace.OpenUrl(NSUrl.FromFilename(filename), configuration, null);
                    return true;
                }
            }
            catch (Exception ex)
            {
                ShowError(string.Format(StringResources.MainFormMBFailed2OpenDocFmt2, filename, ex.Message));
                return false;
            }
        }

        /// <summary>
        /// True only while the main window is the key window. This reads
        /// mainWindowController.Window, so the controller must already exist.
        /// </summary>
        public bool MainWindowActive => mainWindowController.Window.IsKeyWindow;

        private bool CreateProject()
        {
            return mainWindowController.CreateProject();
        }

        private bool OpenProject()
        {
            return mainWindowController.OpenProject(null);
        }

        /// <summary>
        /// Exported for key-value access. It returns false, rather than throwing, while no
        /// controller exists.
        /// </summary>
        [Export("multiProcessingEnabled")]
        public bool MultiProcessingEnabled => mainWindowController != null && mainWindowController.MultiProcessingEnabled;

        [Action ("OpenOnlineHelp:")]
        void OpenOnlineHelp (NSObject sender)
        {
            SystemUtils.OpenHyperlink(StringResources.MainFormHelpMenuMainLink);
        }

        /// <summary>
        /// The dock menu is offered only when the bundle path ends in ".app". Otherwise it returns
        /// null and no custom dock menu is shown. The single item launches another instance.
        /// </summary>
        public override NSMenu ApplicationDockMenu(NSApplication sender)
        {
            string bundlePath = NSBundle.MainBundle.BundlePath;
            if (Path.GetExtension(bundlePath) != ".app")
            {
                return null;
            }

            NSMenu dockMenu = new NSMenu();
            NSMenuItem newInstanceMenuItem = new NSMenuItem();
            newInstanceMenuItem.Title = StringResources.MacDockMenuNewInstanceCaption;
            newInstanceMenuItem.Activated += NewInstanceMenuItem_Activated;
            dockMenu.AddItem(newInstanceMenuItem);
            return dockMenu;
        }

        /// <summary>
        /// Opens the same bundle as a new application instance and activates it, whether or not one
        /// is already running.
        /// </summary>
        private static void NewInstanceMenuItem_Activated(object sender, EventArgs e)
        {
            string bundlePath = NSBundle.MainBundle.BundlePath;
            NSWorkspaceOpenConfiguration configuration = NSWorkspaceOpenConfiguration.Create();
            configuration.CreatesNewApplicationInstance = true;
            configuration.Activates = true;
            NSWorkspace.SharedWorkspace.OpenApplication(NSUrl.FromFilename(bundlePath), configuration, null);
        }

        /// <summary>
        /// The update check runs with true passed in. A non-null result is stored in updateInfo and
        /// reveals the hidden New Version menu item. A null result leaves both unchanged.
        /// </summary>
        private async Task CheckForUpdates()
        {
            updateInfo = await updateChecker.CheckForUpdatesAsync(true);
            if (!(updateInfo is null))
            {
                NewVersionMenuItem.Hidden = false;
            }
        }
        /// <summary>
        /// Shows the update dialog, then returns its Result. The using block disposes the dialog
        /// controller once the result has been read.
        /// </summary>
        public UserResponse ShowUpdateDialog(UpdateInfo info)
        {
            using (UpdateDialogController updateDialogController = new UpdateDialogController(info)) {
                updateDialogController.ShowWindow(this);
                return updateDialogController.Result;
            }
        }
        /// <summary>
        /// Opens the absolute form of the URI, so the URI must be absolute: AbsoluteUri throws for
        /// relative URIs.
        /// </summary>
        public void OpenUrlInBrowser(Uri url)
        {
            SystemUtils.OpenHyperlink(url.AbsoluteUri);
        }
        public static string GetAppVersionString()
        {
            return NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleShortVersionString")?.ToString() ?? "0.0.0.0";
        }

        /// <summary>
        /// Version.Parse needs at least major.minor. For example, "2.5" becomes version 2.5, while
        /// a one-part string such as "3" throws.
        /// </summary>
        public Version GetAppVersion()
        {
            return Version.Parse(GetAppVersionString());
        }

        /// <summary>
        /// Refreshes the rasterization items for the selected layer. Exactly one of the two Reparse
        /// Layer items is visible: the plain one for static documents and the animated one when
        /// IsAnimated is true.
        /// </summary>
        public void UpdateLayerMenu()
        {
            mainWindowController.UpdateRasterizationMenusForSelectedLayer(AddRasterizationMenu, EditRasterizationMenu);
            ReparseLayerMenu.Hidden = mainWindowController.IsAnimated;
            ReparseLayerAnimatedMenu.Hidden = !mainWindowController.IsAnimated;
        }

        /// <summary>
        /// Compares the stored language with the requested one by three-letter ISO name. Only when
        /// they differ is the new value saved, a restart notice shown and the language menu
        /// updated. Text already on screen is not reloaded.
        /// </summary>
        private void SetUILanguage(UILanguage language)
        {
            CultureInfo oldInfo = ((UILanguage)Settings.Default.Language).GetCultureInfo();
            CultureInfo newInfo = language.GetCultureInfo();
            if (oldInfo.ThreeLetterISOLanguageName != newInfo.ThreeLetterISOLanguageName)
            {
                Settings.Default.Language = (int)language;
                Settings.Default.Save();
                UserInteractionProvider.Show(StringResources.MainFormMenuLangChangeNeedRestartText, StringResources.MainFormMenuLangChangeNeedRestartTitle);
                UpdateUILanguageMenu(language);
            }
        }

        /// <summary>
        /// The sender's Tag is the index into recentProjectPaths. Both were assigned together in
        /// UpdateOpenRecentMenu.
        /// </summary>
        [Export("OpenRecent:")]
        void OpenRecent(NSMenuItem sender)
        {
            mainWindowController.OpenProject(recentProjectPaths[(int)sender.Tag]);
        }

        /// <summary>
        /// Rebuilds the Open Recent submenu. Items with Tag 0 or more are removed, then each entry
        /// is inserted at position i with Tag i, followed by a separator at position n. Example:
        /// two entries give items at positions 0 and 1 with tags 0 and 1, and a separator at 2.
        /// </summary>
        public void UpdateOpenRecentMenu()
        {
            OpenRecentMenuItem.Submenu ??= new NSMenu();
            NSMenu openRecentMenu = OpenRecentMenuItem.Submenu;
            // The separator inserted at the end keeps the default tag of 0, so this filter also
            // removes it on the next rebuild.
            OpenRecentMenuItem.Clear(item => item.Tag >= 0);
            recentProjectPaths.Clear();
            int tag = 0;
            foreach (var entry in RecentFiles.GetEntries())
            {
                NSMenuItem item = new NSMenuItem(entry.name)
                {
                    Action = new Selector("OpenRecent:"),
                    Enabled = true,
                    Image = GreetingsFormController.NSRecentFile.GetPreviewImage(entry),
                    Title = entry.name,
                    Tag = tag,
                    Target = this,
                };
                openRecentMenu.InsertItem(item, tag);
                recentProjectPaths.Add(entry.path);
                tag++;
            }

            openRecentMenu.InsertItem(NSMenuItem.SeparatorItem, tag);
            // With no entries, only the separator is inserted, and the whole Open Recent item is
            // disabled.
            OpenRecentMenuItem.Enabled = recentProjectPaths.Count > 0;
        }

        /// <summary>
        /// Uses the current culture, which the constructor set from the settings when the stored
        /// value was valid.
        /// </summary>
        private void UpdateUILanguageMenu()
        {
            UpdateUILanguageMenu(UILanguageExtensions.FromCurrentCulture());
        }

        /// <summary>
        /// The top-level title shows the language code. Each submenu item's Tag is cast to a
        /// UILanguage, the matching item gets a check mark and the others are cleared, and every
        /// item is titled with its friendly name.
        /// </summary>
        private void UpdateUILanguageMenu(UILanguage language)
        {
            LanguageMenuItem.SetMainMenuItemTitle(string.Format(StringResources.MainFormMenuLangFtm1,language.GetLanguageCode()));
            foreach (NSMenuItem item in LanguageMenuItem?.Submenu?.Items ?? Array.Empty<NSMenuItem>())
            {
                UILanguage itemLanguage = (UILanguage)((int)item.Tag);
                item.State = itemLanguage == language ? NSCellStateValue.On : NSCellStateValue.Off;
                item.Title = itemLanguage.GetFriendlyName();
            }
        }

        /// <summary>
        /// A stored value that is a defined UILanguage becomes the default and current-thread UI
        /// culture. Any other value is replaced in settings by the language derived from the
        /// current culture. Save is not called in that case, and the culture is left unchanged.
        /// </summary>
        private void RestoreUILanguageFromSettings()
        {
            int iLanguage = Settings.Default.Language;
            if (Enum.IsDefined(typeof(UILanguage), iLanguage))
            {
                CultureInfo currentCultureInfo = ((UILanguage)iLanguage).GetCultureInfo();
                CultureInfo.DefaultThreadCurrentUICulture = currentCultureInfo;
                Thread.CurrentThread.CurrentUICulture = currentCultureInfo;
            }
            else
            {
                UILanguage language = UILanguageExtensions.FromCurrentCulture();
                Settings.Default.Language = (int)language;
            }
        }

        /// <summary>
        /// Shorthand overload: it passes no caption and no formatter, and always allows Cancel.
        /// </summary>
        public bool AskForUserInput(string message, string defaultValue, string placeholder, [NotNullWhen(true)] out string? value)
        {
            return AskForUserInput(null, message, defaultValue, placeholder, true, null, out value);
        }

        /// <summary>
        /// Shows a modal alert with a 200 by 24 text field as its accessory view. The field starts
        /// with the default value and placeholder, and an optional formatter is attached. When
        /// allowCancel is false, only the OK button is added.
        /// </summary>
        public bool AskForUserInput(string? message, string? caption, string? defaultValue, string? placeholder, bool allowCancel, NSFormatter? customFormatter, [NotNullWhen(true)] out string? value)
        {
            CGRect frameRect = new CGRect(0, 0, 200, 24);
            using (NSAlert alert = new NSAlert()) 
            using (NSTextField input = new NSTextField(frameRect)) {
                input.StringValue = defaultValue ?? string.Empty;
                input.PlaceholderString = placeholder ?? string.Empty;
                if (customFormatter is not null) {
                    input.Formatter = customFormatter;
                }

                alert.MessageText = caption ?? string.Empty;
                alert.InformativeText = message ?? string.Empty;
                alert.AddButton(StringResources.FormButtonOK);
                if (allowCancel)
                {
                    alert.AddButton(StringResources.ButtonCancel);
                }

                alert.AccessoryView = input;
                // The first added button is OK. Only that button returns true with the field text,
                // and any other response sets value to null and returns false.
                if (alert.RunModal() == (int)NSAlertButtonReturn.First) {
                    value = input.StringValue;
                    return true;
                }

                value = null;
                return false;
            }
        }

        /// <summary>
        /// Gives the same answer the menu system gets from ValidateMenuItem, so callers can check
        /// whether a command is currently enabled.
        /// </summary>
        public bool MenuItemEnabled(NSMenuItem menuItem)
        {
            return ((INSMenuValidation)mainWindowController).ValidateMenuItem(menuItem);
        }

        /// <summary>
        /// Assigned only in the static constructor and read-only afterwards. It is the single
        /// provider behind Show, the file and folder pickers, ShowInExplorer and ShowError.
        /// </summary>
        public static IUserInteractionProvider UserInteractionProvider { get; }

        /// <summary>
        /// An AggregateException is turned into a message by ToErrorMessage. Any other exception
        /// shows only its Message.
        /// </summary>
        public void ShowError(Exception e)
        {
            string errorMessage = e.Message;
            if (e is AggregateException aggregateException)
            {
                errorMessage = aggregateException.ToErrorMessage();
            }
            ShowError(errorMessage);
        }

        /// <summary>
        /// Always shown with the error icon. The standard error title is used when no caption is
        /// given.
        /// </summary>
        public void ShowError(string message, string? caption = null)
        {
            UserInteractionProvider.Show(message, caption ?? StringResources.MBTitleError, icon: MessageType.Error);
        }

        /// <summary>
        /// Errors reported through IErrorCollector go to the accumulating alert, and Reset clears
        /// the collected message.
        /// </summary>
        void IErrorCollector.ReportError(string message)
        {
            AccumulatingMessageAlertController.ShowMessage(message);
        }

        void IErrorCollector.Reset()
        {
            AccumulatingMessageAlertController.ClearMessage();
        }

        /// <summary>
        /// These interface members pass their arguments unchanged to the shared static provider.
        /// </summary>
        public UserResponse Show(string text, string? caption = null,
            UserResponseOption buttons = UserResponseOption.OK, MessageType icon = MessageType.None,
            MessageDefaultButton defaultButton = MessageDefaultButton.Button1, string? helpFilePath = null)
        {
            return UserInteractionProvider.Show(text, caption, buttons, icon, defaultButton, helpFilePath);
        }

        public string[]? SelectFileToRead(SelectFileToReadOptions? options = null)
        {
            return UserInteractionProvider.SelectFileToRead(options);
        }

        public string? SelectFileToWrite(SelectFileToWriteOptions? options = null)
        {
            return UserInteractionProvider.SelectFileToWrite(options);
        }

        public string[]? SelectFolder(SelectFolderOptions? options = null)
        {
            return UserInteractionProvider.SelectFolder(options);
        }

        public void ShowInExplorer(string path, bool openTarget)
        {
            UserInteractionProvider.ShowInExplorer(path, openTarget);
        }

        /// <summary>
        /// The outlets below are connected from the interface definition by name.
        /// ReleaseDesignerOutlets disposes each one.
        /// </summary>
        [Outlet]
        NSMenuItem AddRasterizationMenu { get; set; }

        [Outlet]
        NSMenuItem ChangeLayerTypeMenu { get; set; }

        [Outlet]
        NSMenuItem DistortionModeMenuItem { get; set; }

        [Outlet]
        NSMenuItem EditRasterizationMenu { get; set; }

        [Outlet]
        NSMenuItem FixedRatioMenuItem { get; set; }

        [Outlet]
        NSMenuItem LanguageMenuItem { get; set; }

        [Outlet]
        NSMenuItem LayerMenu { get; set; }

        /// <summary>
        /// The only outlet typed as a delegate rather than a menu or menu item.
        /// </summary>
        [Outlet]
        LayerMenuDelegate layerMenuDelegate { get; set; }

        [Outlet]
        NSMenu mainMenu { get; set; }

        [Outlet]
        NSMenuItem NewVersionMenuItem { get; set; }

        [Outlet]
        NSMenuItem OpenRecentMenuItem { get; set; }

        [Outlet]
        NSMenuItem ReparseLayerAnimatedMenu { get; set; }

        [Outlet]
        NSMenuItem ReparseLayerMenu { get; set; }

        /// <summary>
        /// The sender's Identifier is passed as the target layer type, so each Change Layer Type
        /// item's identifier has to match what ChangeSelectedLayerType expects.
        /// </summary>
        [Action ("ChangeLayerType:")]
        void ChangeLayerType (NSMenuItem sender)
        {
            mainWindowController.ChangeSelectedLayerType(sender.Identifier);
        }

        /// <summary>
        /// Refreshes Open Recent afterwards, since creating a project may change the recent-files
        /// list.
        /// </summary>
        [Action ("CreateProject:")]
        void CreateProject (NSMenuItem sender)
        {
            CreateProject();
            UpdateOpenRecentMenu();
        }

        [Action ("DownloadAdditionalPhotos:")]
        void DownloadAdditionalPhotos (NSObject sender)
        {
            SystemUtils.OpenHyperlink(StringResources.MainFormHelpMenuAdditinalPhotosLink);
        }

        /// <summary>
        /// Does nothing until an update has been found. Otherwise it opens the update URL in the
        /// browser.
        /// </summary>
        [Action ("DownloadNewVersion:")]
        void DownloadNewVersion (NSObject sender)
        {
            if (updateInfo is null)
            {
                return;
            }

            SystemUtils.OpenHyperlink(updateInfo.Url);
        }

        [Action ("DuplicateFrame:")]
        void DuplicateFrame (NSObject sender)
        {
            mainWindowController.DuplicateFrame();
        }

        [Action ("EditMethodsForCurrentLayer:")]
        void EditMethodsForCurrentLayer (NSMenuItem sender)
        {
            mainWindowController.EditMethodsForSelectedLayer();
        }

        [Action ("EditProject:")]
        void EditProject (NSMenuItem sender)
        {
            mainWindowController.EditProject();
        }

        /// <summary>
        /// Clears the stored recent-files list, then rebuilds the menu, which leaves Open Recent
        /// disabled.
        /// </summary>
        [Action ("EmptyRecentProjects:")]
        void EmptyRecentProjects (NSMenuItem sender)
        {
            RecentFiles.Clear();
            UpdateOpenRecentMenu();
        }

        [Action ("EnableDisplacementMap:")]
        void EnableDisplacementMap (NSMenuItem sender)
        {
            mainWindowController.EditDisplacementMap();
        }

        [Action ("EnableDisplacementMapForActiveLayer:")]
        void EnableDisplacementMapForActiveLayer (NSMenuItem sender)
        {
            mainWindowController.EditActiveLayerDisplacementMap();
        }

        [Action ("EnableFixedRatio:")]
        void EnableFixedRatio (NSMenuItem sender)
        {
            mainWindowController.ToggleFixedRatio();
        }

        /// <summary>
        /// The three export actions differ only in the preview mode passed: Generate here, then
        /// FromFile and UseStubs below.
        /// </summary>
        [Action ("ExportZip:")]
        void ExportZip (NSMenuItem sender)
        {
            mainWindowController.ExportZip(PhotoTestTool2.Core.ZipExporter.PreviewGeneration.Generate);
        }

        [Action ("ExportZipFromFile:")]
        void ExportZipFromFile (NSObject sender)
        {
            mainWindowController.ExportZip(PhotoTestTool2.Core.ZipExporter.PreviewGeneration.FromFile);
        }

        [Action ("ExportZipUseStubs:")]
        void ExportZipUseStubs (NSObject sender)
        {
            mainWindowController.ExportZip(PhotoTestTool2.Core.ZipExporter.PreviewGeneration.UseStubs);
        }

        [Action ("InsertFace:")]
        void InsertFace (NSMenuItem sender)
        {
            mainWindowController.InsertFace();
        }

        [Action ("InsertFaceWarpMeshLayer:")]
        void InsertFaceWarpMeshLayer (NSObject sender)
        {
            mainWindowController.InsertFaceWarpMeshLayer();
        }

        [Action ("InsertFigureCropped:")]
        void InsertFigureCropped (NSMenuItem sender)
        {
            mainWindowController.InsertFigureCropped();
        }

        [Action ("InsertFigureWithoutCrop:")]
        void InsertFigureWithoutCrop (NSMenuItem sender)
        {
            mainWindowController.InsertFigureWithoutCrop();
        }

        [Action ("InsertFrame:")]
        void InsertFrame (NSMenuItem sender)
        {
            mainWindowController.InsertFrame();
        }

        [Action ("InsertGraphicLayer:")]
        void InsertGraphicLayer (NSMenuItem sender)
        {
            mainWindowController.InsertGraphicLayer();
        }

        [Action ("InsertImage:")]
        void InsertImage (NSMenuItem sender)
        {
            mainWindowController.InsertImage();
        }

        [Action ("InsertOrientation:")]
        void InsertOrientation (NSMenuItem sender)
        {
            mainWindowController.InsertOrientation();
        }

        [Action ("InsertSticker:")]
        void InsertSticker (NSMenuItem sender)
        {
            mainWindowController.InsertSticker();
        }

        [Action ("MergeOrientations:")]
        void MergeOrientations (NSObject sender)
        {
            mainWindowController.JoinTemplateDocuments();
        }

        /// <summary>
        /// Empty action that does nothing when invoked.
        /// </summary>
        [Action ("NonLeafMenuActionStub:")]
        void NonLeafMenuActionStub (NSMenuItem sender)
        {
        }

        /// <summary>
        /// The preferences window is shown for the main window controller and disposed when the
        /// using block ends.
        /// </summary>
        [Action ("OpenPreferences:")]
        void OpenPreferences (NSMenuItem sender)
        {
            using (SettingsFormController settingsFormController = new SettingsFormController(UserInteractionProvider))
            {
                settingsFormController.ShowWindow(mainWindowController);
            }
        }

        [Action ("OpenProject:")]
        void OpenProject (NSMenuItem sender)
        {
            OpenProject();
            UpdateOpenRecentMenu();
        }

        [Action ("ParseLayer:")]
        void ParseLayer (NSMenuItem sender)
        {
            mainWindowController.ParseSelectedLayer();
        }

        [Action ("ParseLayerInAllFrames:")]
        void ParseLayerInAllFrames (NSObject sender)
        {
            mainWindowController.ParseLayerInAllFrames();
        }

        [Action ("ParseLayerInCurrentFrame:")]
        void ParseLayerInCurrentFrame (NSObject sender)
        {
            mainWindowController.ParseLayerInCurrentFrame();
        }

        [Action ("ProcessMultiPhoto:")]
        void ProcessMultiPhoto (NSMenuItem sender)
        {
            mainWindowController.ProcessMultiPhoto();
        }

        /// <summary>
        /// Only closes the main window, and only while it is key. Quitting then follows from
        /// ApplicationShouldTerminateAfterLastWindowClosed returning true.
        /// </summary>
        [Action ("QuitApplication:")]
        void QuitApplication (NSObject sender)
        {
            if (mainWindowController.Window.IsKeyWindow)
            {
                mainWindowController.Window.PerformClose(sender);
            }
        }

        [Action ("ReparseCurrentFrame:")]
        void ReparseCurrentFrame (NSObject sender)
        {
            mainWindowController.ReparseCurrentFrame();
        }

        [Action ("ReparseFrameDelays:")]
        void ReparseFrameDelays (NSObject sender)
        {
            mainWindowController.ReparseFrameDelays();
        }

        /// <summary>
        /// Passes null to ParsePSD, as the plain Reparse PSD command.
        /// </summary>
        [Action ("ReparsePsd:")]
        void ReparsePsd (NSMenuItem sender)
        {
            mainWindowController.ParsePSD(null);
        }

        [Action ("SaveProject:")]
        void SaveProject (NSMenuItem sender)
        {
            mainWindowController.SaveProject();
        }

        [Action ("SaveProjectAs:")]
        void SaveProjectAs (NSMenuItem sender)
        {
            mainWindowController.SaveProjectAs();
        }

        [Action ("SelectLayerInPhotoshop:")]
        void SelectLayerInPhotoshop (NSMenuItem sender)
        {
            mainWindowController.SelectSelectedLayerInPhotoshop();
        }

        /// <summary>
        /// The language actions pass a fixed UILanguage value. SetUILanguage ignores the choice
        /// when it matches the current language.
        /// </summary>
        [Action ("SetLanguageEnglish:")]
        void SetLanguageEnglish (NSMenuItem sender)
        {
            SetUILanguage(UILanguage.English);
        }

        [Action ("SetLanguageRussian:")]
        void SetLanguageRussian (NSMenuItem sender)
        {
            SetUILanguage(UILanguage.Russian);
        }

        [Action ("ShowDetectionSettingsEditorForCurrentLayer:")]
        void ShowDetectionSettingsEditorForCurrentLayer (NSMenuItem sender)
        {
            mainWindowController.ShowDetectionSettingsEditorForSelectedLayer();
        }

        [Action ("ShowDynamicMaskApplyEditorForSelectedLayer:")]
        void ShowDynamicMaskApplyEditorForSelectedLayer (NSMenuItem sender)
        {
            mainWindowController.ShowDynamicMaskApplyEditorForSelectedLayer();
        }

        [Action ("ShowDynamicPositionEditorForSelectedLayer:")]
        void ShowDynamicPositionEditorForSelectedLayer (NSObject sender)
        {
            mainWindowController.ShowDynamicPositionEditorForSelectedLayer();
        }

        [Action ("ShowLayerDependenciesScheme:")]
        void ShowLayerDependenciesScheme (NSObject sender)
        {
            mainWindowController.ShowLayerDependenciesScheme(sender);
        }

        /// <summary>
        /// Passes updateInfo as it stands, even if no update was found.
        /// </summary>
        [Action ("ShowNewVersion:")]
        void ShowNewVersion (NSObject sender)
        {
            updateChecker.ShowUpdateDialog(updateInfo);
        }

        [Action ("SplitOrientations:")]
        void SplitOrientations (NSObject sender)
        {
            mainWindowController.SplitTemplateDocuments();
        }

        [Action ("TweenFrames:")]
        void TweenFrames (NSObject sender)
        {
            mainWindowController.TweenFrames();
        }

        /// <summary>
        /// Disposes every outlet declared above and sets each one to null, skipping any that are
        /// already null, so a second call does nothing.
        /// </summary>
        void ReleaseDesignerOutlets ()
        {
            if (AddRasterizationMenu != null) {
                AddRasterizationMenu.Dispose ();
                AddRasterizationMenu = null;
            }

            if (ChangeLayerTypeMenu != null) {
                ChangeLayerTypeMenu.Dispose ();
                ChangeLayerTypeMenu = null;
            }

            if (DistortionModeMenuItem != null) {
                DistortionModeMenuItem.Dispose ();
                DistortionModeMenuItem = null;
            }

            if (FixedRatioMenuItem != null) {
                FixedRatioMenuItem.Dispose ();
                FixedRatioMenuItem = null;
            }

            if (EditRasterizationMenu != null) {
                EditRasterizationMenu.Dispose ();
                EditRasterizationMenu = null;
            }

            if (LanguageMenuItem != null) {
                LanguageMenuItem.Dispose ();
                LanguageMenuItem = null;
            }

            if (LayerMenu != null) {
                LayerMenu.Dispose ();
                LayerMenu = null;
            }

            if (layerMenuDelegate != null) {
                layerMenuDelegate.Dispose ();
                layerMenuDelegate = null;
            }

            if (mainMenu != null) {
                mainMenu.Dispose ();
                mainMenu = null;
            }

            if (NewVersionMenuItem != null) {
                NewVersionMenuItem.Dispose ();
                NewVersionMenuItem = null;
            }

            if (OpenRecentMenuItem != null) {
                OpenRecentMenuItem.Dispose ();
                OpenRecentMenuItem = null;
            }

            if (ReparseLayerAnimatedMenu != null) {
                ReparseLayerAnimatedMenu.Dispose ();
                ReparseLayerAnimatedMenu = null;
            }

            if (ReparseLayerMenu != null) {
                ReparseLayerMenu.Dispose ();
                ReparseLayerMenu = null;
            }
        }
    }
}
