/*
 * Runs a modal window for editing the dynamic mask detection settings of the TemplateUserImageInfo
 * found in the editor context. Once the window loads, it builds one tab model per mask, plus a
 * leading help tab, in an array controller, and a property grid is bound to the selected tab's
 * settings object. Tabs work on clones of the target's mask settings. When the window closes, the
 * settings still held by the tabs are packed into a new DynamicMaskCreationInfo, which becomes
 * Value. ShowWindow blocks in a modal loop until the Closed handler stops it.
 */
using AppKit;
using CocoaUtils;
using Foundation;
using MacPropertyGrid;
using Microsoft.Extensions.DependencyInjection;
using ObjCRuntime;
using PhotoTestTool2;
using PhotoTestTool2.DynamicMaskEditor;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SysLib;
using SystemDialogs;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI.ModalTypeEditor;

namespace TestToolMac.DynamicMaskEditors.MaskSettingsEditor
{
    [Register(nameof(DynamicMaskDetectionEditorController))]
    public partial class DynamicMaskDetectionEditorController : NSModalEditorWindowController
    {
        public DynamicMaskDetectionEditorController(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public DynamicMaskDetectionEditorController(NSCoder coder) : base(coder)
        {
        }

        public DynamicMaskDetectionEditorController() : base(nameof(DynamicMaskDetectionEditor))
        {
        }

        #region Overrides
        
        /// <summary>
		/// Обработчик нажатия на кнопку вызова справки.
		/// </summary>
		/// <param name="sender">Объект, инициировавший событие.</param>
        [Action("ClickHelpButton:")]
        private void ClickHelpButton(NSObject sender)
        {
            SystemUtils.OpenHyperlink(StringResources.DynamicMaskUIEditorFormHelpLink);
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            // The grid shows the NSMasksControl of whichever tab is selected, so for the help tab
            // and sticker tabs, where that control is null, the grid gets no object.
            propertyGrid.Bind(x => x.SelectedObject, tabHeadersArrayController, "selection." + nameof(DynamicMaskDetectionEditorModel.NSMasksControl));
        }

        public override DynamicMaskDetectionEditor Window => (DynamicMaskDetectionEditor)base.Window;

        /// <summary>
        /// Init rejects a context whose Instance is null, so Target is only null if Context itself
        /// was never set.
        /// </summary>
        public TemplateUserImageInfo Target => (TemplateUserImageInfo)Context?.Instance;

        /// <summary>
        /// Hides the base Value with a typed view, and the private setter means only this
        /// controller replaces it: first with the target's info, then with the rebuilt info on
        /// closing.
        /// </summary>
        public new DynamicMaskCreationInfo Value
        {
            get => (DynamicMaskCreationInfo)base.Value;
            private set => base.Value = value;
        }

        /// <summary>
        /// Kept in a field so the delegate lives as long as the controller, and is disposed
        /// together with it in Dispose.
        /// </summary>
        readonly NSWinDelegate winDelegate = new NSWinDelegate();

        public override void WindowDidLoad()
        {
            base.WindowDidLoad();
            Window.Delegate = winDelegate;

            winDelegate.Closing += WinDelegate_Closing;
            // Ends the modal session started in ShowWindow; without this, RunModalForWindow would
            // never return.
            winDelegate.Closed += (_, _) => NSApplication.SharedApplication.StopModal();

            // Runs after the window is loaded because it reads WarningLabel's font and fills
            // tabHeadersArrayController.
            InitWithTarget();
        }

        /// <summary>
        /// Обработчик закрытия окна, обновляет список настроек.
        /// </summary>
        private void WinDelegate_Closing(object sender, CancelEventArgs e)
        {
            // Keeps tab order and drops tabs without a settings object. For example, help, two
            // mask tabs and one sticker tab yield two settings.
            SQMethodMasksControl[] detectionMethodsSettings = tabHeadersArrayController.ArrangedObjects()
                .Cast<DynamicMaskDetectionEditorModel>()
                .Select(m => m.NSMasksControl?.WrappedObject)
                .Where(x => x != null)
                .ToArray();

            Value = DynamicMaskCreationInfo.CreateWithSettings(Target, detectionMethodsSettings);
            // Set on every close, however the window was closed.
            DialogResult = UserResponse.Ok;
        }

        public override void ShowWindow(NSObject sender)
        {
            base.ShowWindow(sender);

            // При таком варианте получилось зафиксировать MagicWand и Stickers,
            // т.к. в гриде выпадавший список открывался как отдельное окно и родитель (грид) не был заморожен.
            NSApplication.SharedApplication.RunModalForWindow(Window);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                winDelegate?.Dispose();
            }
        }

        #endregion Overrides

        public override void Init(object value, ITypeDescriptorContext context, IServiceProvider provider)
        {
            if (context?.Instance == null)
            {
                throw new ArgumentNullException(nameof(context), "context.Instance should be not null.");
            }

            base.Init(value, context, provider);
        }

        #region Private Methods

        /// <summary>
        /// Инициализировать форму, используя объект, отмеченный значением <see cref="P:Target"/>.
        /// </summary>
        private void InitWithTarget()
        {
            // Starts from the target's current info, but the loop below works on clones, so the
            // target's own settings stay unchanged until closing builds a new value.
            Value = Target.DetectionInfo;

            List<DynamicMaskDetectionEditorModel> dataSource = new List<DynamicMaskDetectionEditorModel>();

            DynamicMaskDetectionEditorModel helpTab = new DynamicMaskDetectionEditorModel
            {
                MaskKind = DynamicMaskKind.None,
                Name = (NSString)StringResources.MainFormMenuItemHelp,
                CustomMessage = string.Format(StringResources.DynamicMaskDetectionUIEditorFormAnnotation1, StringResources.DynamicMaskDetectionUIEditorFormHelpLinkText),
                NSMasksControl = null
            };
            dataSource.Add(helpTab);

            // May be null, in which case MaskIsUsed receives nulls and the help tab stays
            // selected.
            IDynamicMaskDetectionEditorStartupService startup = ServiceProvider.GetService<IDynamicMaskDetectionEditorStartupService>();

            #region Create masks pages

            foreach (SQMethodMasksControl maskControl in Value.EnumerateMaskControls().Select(m => m.Clone()))
            {
                DynamicMaskType maskType = maskControl.MaskType;
                DynamicMaskDetectionEditorModel tabHeader = new DynamicMaskDetectionEditorModel(maskType, maskControl);
                tabHeader.MaskIsUsed = MaskUsageChecker.MaskIsUsed(maskType.MaskKind, Target, startup?.PendingSettings, startup?.LayerBeingEdited);

                DynamicMaskKind kind = maskType.MaskKind;
                // Sticker masks have no editable settings, so their control is cleared; this also
                // leaves them out of the result built on closing.
                if (kind == DynamicMaskKind.StickerNo || kind == DynamicMaskKind.PhotoStickerNo)
                {
                    tabHeader.CustomMessage = StringResources.DynamicMaskDetectionUIEditorForm_NoSettingsForStickerMask;
                    tabHeader.NSMasksControl = null;
                }
                else if (maskType.MaskKind == DynamicMaskKind.NMUserphoto)
                {
                    // The caption is bold at the warning label's point size, followed by the plain
                    // warning text.
                    NSStringAttributes attrs = new NSStringAttributes { Font = NSFont.BoldSystemFontOfSize(WarningLabel.Font.PointSize) };
                    NSAttributedString warningCaption = new NSAttributedString(StringResources.UserphotoMaskSettingsWarningCaption + " ", attrs);

                    tabHeader.WarningMessage = new NSMutableAttributedString(warningCaption);
                    tabHeader.WarningMessage.Append(new NSMutableAttributedString(StringResources.UserphotoMaskSettingsWarningText));
                }

                dataSource.Add(tabHeader);
            }

            #endregion Create masks pages
            tabHeadersArrayController.AddObjects(NSArray.FromObjects(dataSource.ToArray()));
            // Selects the help tab by default.
            tabHeadersArrayController.SelectionIndex = 0;

            // Открывать указанную в startup вкладку
            if (startup != null)
            {
                // The help tab's kind is None, so a startup kind of None also selects index 0, and
                // a kind with no tab (-1) leaves the default.
                int startPage = dataSource.FindIndex(m => m.MaskKind == startup.MaskKind);
                if (startPage != -1)
                {
                    tabHeadersArrayController.SelectionIndex = (nuint)startPage;
                }
            }

            // Remains None until the Closing handler sets Ok.
            DialogResult = UserResponse.None;
        }
        #endregion Private Methods

    }
}
