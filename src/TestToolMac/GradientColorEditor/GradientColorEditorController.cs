/*
 * Runs a modal editor for a gradient's color stops. A multi-nub slider holds the stops, with one
 * nub for each location and color. Setup runs in this order: Init creates the
 * GradientColorEditorHelper and passes it this controller, WindowDidLoad wires the slider and
 * preset menu and then calls helper.UIReady. Slider edits raise slider_StateChanged, which
 * refreshes the Cocoa bindings and asks the helper for a new preview. Programmatic slider updates
 * hold an updateLock guard so they do not trigger that path on every nub. Pressing OK copies the
 * visible nubs into Value. Closing the window cancels the helper's work and waits for it to finish
 * before the window really closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using AppKit;
using CocoaUtils;
using ControlLibrary;
using ControlLibrary.NSMultiSlider;
using ControlLibrary.Slider;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2.CustomUI.GradientColorEditorHelper;
using static PhotoTestTool2.Methods.SQMethodGradientMap;
using PhotoTestTool2.Processing;
using PhotoTestTool2.Processing.Xml;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using SkiaSharp;
using SystemDialogs;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI.ModalTypeEditor;
using Path = System.IO.Path;

namespace TestToolMac.GradientColorEditor;

[Register("GradientColorEditorController")]
public class GradientColorEditorController :
    NSModalEditorWindowController,
    IGradientMapEditorUI
{
    /// <summary>
    /// Window delegate whose Closed and Closing events are subscribed in WindowDidLoad; it is
    /// assigned there as Window.Delegate.
    /// </summary>
    private readonly NSWinDelegate winDelegate = new();
    /// <summary>
    /// slider_StateChanged returns early when EventsEnabled is false; guards from CreateGuard wrap
    /// batch slider updates and the closing wait.
    /// </summary>
    private readonly EventsSuppressor updateLock = new();
    /// <summary>
    /// Backing list for the PsdPresets binding, shared by reference with PopupMenuDelegate; its
    /// indices are assumed to match the popup menu's item indices.
    /// </summary>
    private readonly NSMutableArray<NSGradientMapComboboxItem> psdPresets = new();
    
    /// <summary>
    /// Null or an empty set both mean no preset is selected.
    /// </summary>
    private NSIndexSet? selectedPresetIndex;
    private GradientColorEditorHelper helper = null!;
    
    [Export("PsdPresets")]
    NSMutableArray<NSGradientMapComboboxItem> PsdPresets => psdPresets;
    
    [Export("SelectedPresetIndex")]
    NSIndexSet? SelectedPresetIndex
    {
        get => selectedPresetIndex;
        set
        {
            this.SetProperty(ref selectedPresetIndex, value);
            
            // A non-null selection is pushed to the helper immediately after the new index is
            // stored.
            if (SelectedPreset != null)
            {
                var applyResult = helper.ApplyPsdPreset(SelectedPreset.GradientMap);
                if (!applyResult)
                {
                    // If the preset cannot be applied, the selection is cleared later on the main
                    // thread rather than recursively inside this setter.
                    BeginInvokeOnMainThread(() => { SelectedPreset = null; });
                }
            }

            this.DidChangeValue();
        }
    }

    private NSGradientMapComboboxItem? SelectedPreset
    {
        get
        {
            // Only FirstIndex is used, so a multi-index set selects its lowest index.
            if (SelectedPresetIndex == null || SelectedPresetIndex.FirstIndex == ObjCConstants.NSNotFound)
            {
                return null;
            }
            return psdPresets[SelectedPresetIndex.FirstIndex];
        }
        set
        {
            if (value == null)
            {
                // An empty NSIndexSet has FirstIndex == NSNotFound, so the getter then yields null
                // and the setter applies no preset.
                SelectedPresetIndex = new NSIndexSet();
                return;
            }
            
            var idx = psdPresets.IndexOf(value);
            if (idx == ObjCConstants.NSNotFound)
            {
                // Only items already in psdPresets can be selected.
                throw new ArgumentException("Given preset was not found in the list of presets.");
            }
            SelectedPresetIndex = NSIndexSet.FromIndex((nint)idx);
        }
    }
    
    public GradientColorEditorController(NativeHandle handle) : base(handle)
    {
    }

    [Export("initWithCoder:")]
    public GradientColorEditorController(NSCoder coder) : base(coder)
    {
    }

    public GradientColorEditorController() : base("GradientColorEditor")
    {
    }

    public override void AwakeFromNib()
    {
        base.AwakeFromNib();

        // After the position field commits, bindings re-read NubLocation from the slider so the
        // field shows the value the slider actually holds.
        PositionTextField.EditingEnded += (_, _) =>
        {
            this.WillDidChangeValue(x => x.NubLocation);
        };
    }

    public override void Init(object value, ITypeDescriptorContext context, IServiceProvider provider)
    {
        base.Init(value, context, provider);
        // A null value starts from an empty stop list; any non-null value must be a
        // List<ColorPoint> or the cast throws. The helper is required by WindowDidLoad, so Init
        // must run first.
        helper = new GradientColorEditorHelper(this, AppDelegate.UserInteractionProvider, (List<ColorPoint>?)value ?? [], context, provider);
    }

    public override GradientColorEditor Window => (GradientColorEditor)base.Window!;

    public override void WindowDidLoad()
    {
        base.WindowDidLoad();

        Window.Delegate = winDelegate;

        winDelegate.Closed += (_, _) =>
        {
            // Closing the window ends the modal session started in ShowWindow.
            ColorHelper.CloseColorWell();
            NSApplication.SharedApplication.StopModal();
        };
        winDelegate.Closing += WinDelegateOnClosing;

        slider.Init(
            100,
            1,
            1f,
            Value?.Count ?? 0,
            new CGSize(10, 20)
        );
        slider.CanUserAddNubs = true;
        slider.CanUserReorderNubs = true;
        slider.StateChanged += slider_StateChanged;
        slider.ToolTip = StringResources.GradientColorEditorAddNubTooltip;

        // The delegate shares psdPresets by reference, so presets added later are seen when the
        // menu opens.
        presetsPopupButton.Menu!.Delegate = new PopupMenuDelegate(psdPresets);

        // Called last so the helper sees a fully wired slider and menu.
        helper.UIReady();
    }

    /// <summary>
    /// If the helper's work has not finished, this close is cancelled and the window shows progress
    /// and disables its controls. It waits for the task and then closes again; on that second pass
    /// the task is complete and the close proceeds. The guard stays held across the await so slider
    /// events are ignored meanwhile.
    /// </summary>
    private async void WinDelegateOnClosing(object? sender, CancelEventArgs e)
    {
        helper.CancelAll();
        var task = helper.WaitAsync();
        if (!task.IsCompletedSuccessfully)
        {
            using (updateLock.CreateGuard())
            {
                e.Cancel = true;
                ProgressVisible = true;

                Window.ContentView?.DisableSubviews();
                Window.Title = string.Format(StringResources.GradientColorEditorClosingTitleFmt, Window.Title);

                await task;
                
                Window.PerformClose(this);
            }
        }
    }

    /// <summary>
    /// These three read-only flags feed button enablement bindings and are re-announced in
    /// slider_StateChanged.
    /// </summary>
    [Export("canEditNub")]
    bool CanEditNub => slider.AnyNubSelected;

    [Export("canDeleteNub")]
    bool CanDeleteNub => slider.AnyNubSelected && slider.CanDeleteNub;

    [Export("canAddNub")]
    bool CanAddNub => slider.CanAddNub;

    [Export("nubColor")]
    public NSColor NubColor
    {
        get => slider.SelectedNubColor!;
        set
        {
            if (slider.AnyNubSelected)
            {
                slider.SetNubColor(slider.SelectedPointIndex, value);
            }
        }
    }

    [Export("nubLocation")]
    public NSNumber? NubLocation
    {
        // The slider location is rounded to an int with Math.Round's to-even rule, e.g. 42.5 → 42
        // and 43.5 → 44. The value is null when no nub is selected.
        get => slider.SelectedNubLocation.HasValue ? new NSNumber((int)Math.Round(slider.SelectedNubLocation.Value)) : null;
        set
        {
            if (slider.AnyNubSelected && value != null)
            {
                // Int32Value drops any fractional part of the entered number.
                slider.SetNubLocation(slider.SelectedPointIndex, value.Int32Value);
            }
        }
    }
    
    /// <summary>
    /// Shows the loading text until the first SetMainPreview or SetMainPreviewError call replaces
    /// it.
    /// </summary>
    string previewErrorText = StringResources.GradientColorEditorLoading;
    [Export("previewErrorText")]
    string PreviewErrorText
    {
        get => previewErrorText;
        set => this.SetProperty(ref previewErrorText, value);
    }

    public override void ShowWindow(NSObject sender)
    {
        base.ShowWindow(sender);
        // Blocks here until StopModal is called from the Closed handler.
        NSApplication.SharedApplication.RunModalForWindow(Window);
    }

    public new List<ColorPoint>? Value
    {
        // The setter is private and is only assigned by okButton_Click, so Value stays the
        // original input until OK is pressed.
        get => (List<ColorPoint>)base.Value!;
        private set => base.Value = value;
    }

    private async void slider_StateChanged(NSMultiSlider sender, SliderStateChangedEventArgs args)
    {
        if (!updateLock.EventsEnabled)
        {
            return;
        }
        // Each dependent binding is told to re-read, because a slider change can alter selection,
        // color, location and add/delete availability.
        this.WillDidChangeValue(x => x.NubLocation);
        this.WillDidChangeValue(x => x.NubColor);
        this.WillDidChangeValue(x => x.CanEditNub);
        this.WillDidChangeValue(x => x.CanDeleteNub);
        this.WillDidChangeValue(x => x.CanAddNub);

        // A failed preview clears the preset selection, on the main thread, so the shown preset no
        // longer claims to match the stops.
        var result = await helper.GeneratePreviewWithProgressAsync();
        if (!result)
        {
            BeginInvokeOnMainThread(() => { SelectedPreset = null; });
        }
    }

    bool progressVisible;
    [Export("ProgressVisible")]
    public bool ProgressVisible
    {
        get => progressVisible;
        set => this.SetProperty(ref progressVisible, value);
    }

    GradientMap? IGradientMapEditorUI.SelectedPreset => SelectedPreset?.GradientMap;
    
    /// <summary>
    /// Renders one preview of template applied to imagePath on a thread pool thread. If token is
    /// already cancelled, it returns failure with no message. Otherwise it builds a throwaway
    /// project, prepares the template and test image in previewProcessing, and processes them.
    /// Cancellation at any checkpoint becomes a failed result carrying the exception message. The
    /// temporary project directory is deleted in finally, whatever the outcome.
    /// </summary>
    public async Task<ProcessingResult> GeneratePreviewAsync(TemplateInfo template, string imagePath, IDetectorVersionProvider detectorVersionProvider, CancellationToken token)
    {
        if (token.IsCancellationRequested)
        {
            return new ProcessingResult { Success = false };
        }
        
        try
        {
            return await Task.Run(async () =>
            {
                var prj = Ptt2Project.Temporary();
                try
                {
                    prj.Type = ProjectType.Photo;
                    Directory.CreateDirectory(prj.ResourcesPath);
                    
                    // Only the first frame's Universal orientation background is exported; a
                    // template with no frames throws here.
                    ImageExporter.ExportBasisLayerMainSize(template.Frames[0].orientations[TemplateOrientation.Universal].BackgroundBasisLayer, prj.ResourcesPath, false);
                    
                    token.ThrowIfCancellationRequested();
                    
                    var prepRes = previewProcessing.PrepareTemplate(template, prj, token);
                    if (!prepRes.Success)
                    {
                        return new ProcessingResult { Success = false, ErrorMessage = prepRes.ErrorMessage };
                    }

                    token.ThrowIfCancellationRequested();

                    // Must come after PrepareTemplate, because TemplateName is read from
                    // previewProcessing once the template is prepared.
                    CollageMethod method = new CollageMethod { TemplateName = previewProcessing.TemplateName };
                    var prepImagesRes = previewProcessing.PrepareTestImages(method, [imagePath]);

                    token.ThrowIfCancellationRequested();
                    
                    return await previewProcessing.ProcessTemplateAsync(prepImagesRes.ipc, token);
                }
                finally
                {
                    // Deleted recursively so no temporary files outlive a single preview.
                    if (prj is { BasePath: not null })
                    {
                        Directory.Delete(prj.BasePath, true);
                    }
                }
            }, token);
        }
        catch (OperationCanceledException e)
        {
            return new ProcessingResult { Success = false, ErrorMessage = e.Message };
        }
    }

    /// <summary>
    /// A single processing instance reused for every preview and disposed with the controller.
    /// </summary>
    private readonly RemoteProcessing previewProcessing = new();

    bool psdPresetsHidden;
    [Export("PsdPresetsHidden")]
    bool PsdPresetsHidden
    {
        get => psdPresetsHidden;
        set => this.SetProperty(ref psdPresetsHidden, value);
    }
    
    bool psdPresetsEnabled;
    [Export("PsdPresetsEnabled")]
    bool PsdPresetsEnabled
    {
        get => psdPresetsEnabled;
        set => this.SetProperty(ref psdPresetsEnabled, value);
    }
    
    /// <summary>
    /// Maps the feature state to visibility and enablement: Off hides the presets, Loading shows
    /// them disabled, On shows them enabled. Any other value throws.
    /// </summary>
    public void SetPsdPresetsFeatureState(PsdPresetsFeatureState state)
    {
        (bool Hidden, bool Enabled) val = state switch
        {
            PsdPresetsFeatureState.Off => (true, false),
            PsdPresetsFeatureState.Loading => (false, false),
            PsdPresetsFeatureState.On => (false, true),
            _ => throw new ArgumentOutOfRangeException(nameof(state), state, null)
        };

        PsdPresetsHidden = val.Hidden;
        PsdPresetsEnabled = val.Enabled;
    }

    public void AddPsdPresets(IEnumerable<GradientMap> gradientMaps)
    {
        
        // Appends inside one Will/Did pair so bindings see a single change for the whole batch.
        this.WillChangeValue(x => x.PsdPresets);
        foreach (var x in gradientMaps.Select(x => new NSGradientMapComboboxItem(x)))
        {
            psdPresets.Add(x);
        }
        this.DidChangeValue(x => x.PsdPresets);
    }

    /// <summary>
    /// Updates the item's placeholder image and, if the menu exists, its matching menu item right
    /// away.
    /// </summary>
    public void SetPresetPreviewState(GradientMap item, PreviewState state)
    {
        var cboItem = GetItem(item);
        cboItem.SetState(state);
        UpdateOpenedMenuPreview(cboItem);
    }

    /// <summary>
    /// Loads the rendered preview from previewImagePath into the item and its menu item.
    /// </summary>
    public void SetPresetPreviewState(GradientMap item, string previewImagePath)
    {
        var cboItem = GetItem(item);
        cboItem.SetState(previewImagePath);
        UpdateOpenedMenuPreview(cboItem);
    }

    private void UpdateOpenedMenuPreview(NSGradientMapComboboxItem cboItem)
    {
        var idx = psdPresets.IndexOf(cboItem);
        if (idx == ObjCConstants.NSNotFound)
        {
            return;
        }

        // Relies on menu item order matching psdPresets order.
        var menuItem = presetsPopupButton.Menu?.ItemAt((nint)idx);
        if (menuItem == null)
        {
            return;
        }

        menuItem.Image = cboItem.Preview;
    }

    private NSGradientMapComboboxItem GetItem(GradientMap gradientMap)
    {
        // Throws InvalidOperationException if no item wraps the given map.
        return psdPresets.AsEnumerable().First(x => x.GradientMap == gradientMap);
    }

    [Action("AddNubClick:")]
    void AddNubClick(NSObject sender)
    {
        slider.AddNub();
    }

    [Action("cancelButton_Click:")]
    void cancelButton_Click(NSObject sender)
    {
        Close(UserResponse.Cancel);
    }

    [Action("HelpButtonAction:")]
    void HelpButtonAction(NSObject sender)
    {
        helper.ShowHelp();
    }

    [Action("okButton_Click:")]
    void okButton_Click(NSObject sender)
    {
        // If the bound editor cannot commit (for example, invalid text in a field), the window
        // stays open and Value is unchanged.
        if (!this.mainObjectController.CommitEditing())
        {
            return;
        }

        Value = GetCurrentValue();

        Close(UserResponse.Ok);
    }

    [Action("RemoveNubClick:")]
    void RemoveNubClick(NSObject sender)
    {
        if (slider.AnyNubSelected)
        {
            slider.RemoveNub(slider.SelectedPointIndex);
        }
    }

    public void SetMainPreview(string path)
    {
        SetMainPreview(path, null);
    }

    public void SetMainPreviewError(string errorMessage)
    {
        SetMainPreview(null, errorMessage);
    }

    private void SetMainPreview(string? imagePath, string? errorMessage)
    {
        // Exactly one of imagePath and errorMessage must be non-null; both null or both set
        // throws.
        if ((imagePath is {} == errorMessage is {}) || (imagePath == null && errorMessage == null))
            throw new ArgumentException("imagePath or errorMessage should be non-null, but not both.");

        // The new image is sized to the view's bounds, truncated to whole points.
        var width = (int)this.GradientImageView!.Bounds.Width;
        var height = (int)this.GradientImageView.Bounds.Height;
        // The old image is captured before replacement and disposed only after the view no longer
        // references it.
        var img = this.GradientImageView.Image;

        if (imagePath != null)
        {
            var newImage = new NSImage(imagePath) { Size = new CGSize(width, height) };
            GradientImageView.Image = newImage;
            PreviewErrorText = string.Empty;
        }
        else
        {
            GradientImageView.Image = null;
            PreviewErrorText = errorMessage!;
        }

        if (img == null)
        {
            return;
        }
 
        img.Dispose();
    }

    public void UpdateSliderState(IEnumerable<ColorPoint> colorStops)
    {
        // Materialized once because the stops are enumerated twice below.
        var colorPointsArr = colorStops as ColorPoint[] ?? colorStops.ToArray();
        
        // The guard stops each UpdateState or SetNubColor call from regenerating the preview; a
        // single explicit state-change call after the guard is released refreshes bindings and
        // preview once.
        using (this.updateLock.CreateGuard())
        {
            this.slider.UpdateState(new SliderState(colorPointsArr.Select(x => (float)x.Location)));

            for (int i = 0; i < colorPointsArr.Length; i++)
            {
                var c = ColorHelper.NSColorFromIntArgb(colorPointsArr[i].GetColorArgb());
                this.slider.SetNubColor(i, c);
            }
        }

        this.slider_StateChanged(this.slider, new SliderStateChangedEventArgs(this.slider.GetState()));
    }

    /// <summary>
    /// Builds the result from visible nubs only, in slider index order. Locations are rounded to
    /// int, e.g. 12.5 → 12. Only the red, green and blue components are passed to SetColorArgb.
    /// </summary>
    public List<ColorPoint> GetCurrentValue()
    {
        List<ColorPoint> points = new List<ColorPoint>();
        for (int i = 0; i < this.slider.NubCount; i++)
        {
            if (!this.slider.IsNubVisible(i))
            {
                continue;
            }
            var colorPoint = new ColorPoint { Location = (int)Math.Round(this.slider.GetNubLocation(i)) };
            var c = ColorHelper.NSColorToIntRgb(this.slider.GetNubColor(i));
            colorPoint.SetColorArgb(c.r, c.g, c.b);
            points.Add(colorPoint);
        }

        return points;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            helper.Dispose();
            previewProcessing.Dispose();
            // The current preview image is disposed here because SetMainPreview only disposes
            // images it replaces.
            GradientImageView?.Image?.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Fills popup menu items with preset previews and labels when the menu asks for them. The
    /// count comes from the menu itself, so this delegate never adds or removes items. Indices
    /// outside psdPresets are left untouched, and returning true lets the update continue.
    /// </summary>
    internal class PopupMenuDelegate : NSMenuDelegate
    {
        private readonly NSMutableArray<NSGradientMapComboboxItem> items;

        public PopupMenuDelegate(NSMutableArray<NSGradientMapComboboxItem> items)
        {
            this.items = items;
        }

        public override nint MenuItemCount(NSMenu menu)
        {
            return menu.Count;
        }

        public override bool UpdateItem(NSMenu menu, NSMenuItem item, nint atIndex, bool shouldCancel)
        {
            if (atIndex >= 0 && atIndex < (nint)items.Count)
            {
                var cboItem = items[(nuint)atIndex];
                var img = cboItem.Preview;
                // An item with no preview keeps its existing image.
                if (img != null)
                {
                    item.Image = img;
                }
                item.AttributedTitle = cboItem.AttributedLabel;
            }

            return true;
        }
    }

    /// <summary>
    /// Wraps one GradientMap for the preset list. It caches a label prefixed by a support-level
    /// icon and holds a preview image that callers switch between shared placeholders and a
    /// rendered file.
    /// </summary>
    public class NSGradientMapComboboxItem : NSObject
    {
        public NSGradientMapComboboxItem(GradientMap gradientMap)
        {
            ArgumentNullException.ThrowIfNull(gradientMap);
            GradientMap = gradientMap;
        }

        public GradientMap GradientMap { get; }
        
        [Export("Label")]
        public string Label => GradientMap.LayerName;
        
        /// <summary>
        /// Built on first use and cached for the item's lifetime.
        /// </summary>
        public NSAttributedString AttributedLabel => attributedLabel ??= CreateLabel();
        
        private NSAttributedString? attributedLabel;
        
        private NSAttributedString CreateLabel()
        {
            // Support level picks the icon and its tint: red cross, orange triangle, or green
            // check.
            var (symbol, color) = GradientMap.IsFullSupportedGradient().supportLevel switch
            {
                GradientSupport.Unsupported => ("xmark.circle", NSColor.Red),
                GradientSupport.Partial => ("exclamationmark.triangle", NSColor.Orange),
                GradientSupport.Full => ("checkmark.circle", greenColor),
                _ => throw new ArgumentOutOfRangeException()
            };

            var attachment = new NSTextAttachment
            {
                Image = NSImage.GetSystemSymbol(symbol, null)
            };
            
            var result = new NSMutableAttributedString(NSAttributedString.FromAttachment(attachment));
            
            result.Append(new NSAttributedString(" " + GradientMap.LayerName));
            // The range (0, 1) covers only the attachment character, so only the icon is tinted
            // and the layer name keeps the default color.
            result.AddAttribute(NSStringAttributeKey.ForegroundColor, color, new NSRange(0, 1));
            
            return result;
        }

        public NSImage? Preview { get; set; }
        
        /// <summary>
        /// Maps non-success states to the shared placeholder images; Success must use the path
        /// overload, so this one throws for it.
        /// </summary>
        public void SetState(PreviewState state)
        {
            Preview = state switch
            {
                PreviewState.Unsupported => Unsupported,
                PreviewState.InProgress => InProgress,
                PreviewState.Success => throw new ArgumentOutOfRangeException(nameof(state), state,
                    "Use another overload (with path) to set success state"),
                PreviewState.Error => Error,
                _ => throw new ArgumentOutOfRangeException(nameof(state), state, null)
            };
        }

        public void SetState(string previewImagePath)
        {
            // The file is read fully into memory and the image is built from those bytes, not from
            // the path.
            var rawPreviewImageBytes = File.ReadAllBytes(previewImagePath);
            var data = NSData.FromArray(rawPreviewImageBytes);
                
            Preview = new NSImage(data);
        }
        
        private static readonly NSColor greenColor = NSColor.FromRgb(30, 165, 0);
        
        public static readonly NSImage Unsupported;
        public static readonly NSImage InProgress;
        public static readonly NSImage Error;

        /// <summary>
        /// Placeholders are created once at the helper's PreviewSize and shared by every item, so
        /// items must not dispose them.
        /// </summary>
        static NSGradientMapComboboxItem()
        {
            var size = GradientColorEditorHelper.PreviewSize;
            var cgSize = new CGSize(size.Width, size.Height);
            Unsupported = CreateUnsupportedImage(cgSize);
            InProgress = CreateInProgressImage(cgSize);
            Error = CreateErrorImage(cgSize);
        }

        /// <summary>
        /// Draws a red frame with both diagonals, forming an X across the whole image.
        /// </summary>
        private static NSImage CreateUnsupportedImage(CGSize cgSize)
        {
            var img = new NSImage(cgSize);
            img.LockFocus();
            NSColor.Red.Set();
            var bezier = new NSBezierPath();
            bezier.MoveTo(new CGPoint(0, 0));
            bezier.LineTo(img.Size.ToCGPoint());
            bezier.MoveTo(new CGPoint(0, img.Size.Height));
            bezier.LineTo(new CGPoint(img.Size.Width, 0));
            NSGraphics.FrameRect(new CGRect(new CGPoint(0, 0), cgSize));
            bezier.Stroke();
            img.UnlockFocus();
            return img;
        }

        private static NSImage CreateInProgressImage(CGSize cgSize)
        {
            var text = StringResources.GradientColorEditorPSDGradientPreviewGenerating;
            return CreateImageWithCenteredText(cgSize, text);
        }

        private static NSImage CreateErrorImage(CGSize cgSize)
        {
            var text = StringResources.GradientColorEditorPreviewError;
            return CreateImageWithCenteredText(cgSize, text);
        }

        private static NSImage CreateImageWithCenteredText(CGSize cgSize, string str)
        {
            var img = new NSImage(cgSize);
            img.LockFocus();

            // Empty attributes mean the string is measured and drawn with default text attributes.
            var attributes = new NSDictionary();

            var nsString = (NSString)str;
            var rect = nsString.BoundingRectWithSize(cgSize, NSStringDrawingOptions.UsesLineFragmentOrigin, attributes);
            // Vertically centered but anchored at x = 0. For example, height 60 and text height 20
            // gives y = (60 − 20) × 0.5 = 20.
            var drawRect = new CGRect(
                new CGPoint(0, (cgSize.Height - rect.Height) * 0.5),
                rect.Size
            );
            nsString.DrawInRect(drawRect, attributes);

            img.UnlockFocus();
            return img;
        }
    }

    /// <summary>
    /// Outlets connected from the nib; they are null until the window loads.
    /// </summary>
    [Outlet] NSImageView? GradientImageView { get; set; }

    [Outlet] NSObjectController? mainObjectController { get; set; }

    [Outlet] NSTextField? PositionTextField { get; set; }

    [Outlet] NSPopUpButton? presetsPopupButton { get; set; }

    [Outlet] NSMultiSlider? slider { get; set; }

    /// <summary>
    /// Disposes each connected outlet and sets it to null so it is not released twice.
    /// </summary>
    void ReleaseDesignerOutlets()
    {
        if (GradientImageView != null)
        {
            GradientImageView.Dispose();
            GradientImageView = null;
        }

        if (mainObjectController != null)
        {
            mainObjectController.Dispose();
            mainObjectController = null;
        }

        if (PositionTextField != null)
        {
            PositionTextField.Dispose();
            PositionTextField = null;
        }

        if (slider != null)
        {
            slider.Dispose();
            slider = null;
        }

        if (presetsPopupButton != null)
        {
            presetsPopupButton.Dispose();
            presetsPopupButton = null;
        }
    }
}
