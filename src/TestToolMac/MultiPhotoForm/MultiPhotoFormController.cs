using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppKit;
using CocoaUtils;
using CoreUI.GoogleAnalytics;
using ControlLibraryMac.AVPlayerUtils;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2;
using SystemDialogs;

namespace TestToolMac.MultiPhotoForm;

/// <summary>
///     This class is the window controller for MultiPhotoForm. MultiPhotoForm is a multiple image
///     selection user interface that allows the user to select the images to use as input to a
///     specified test tool.
/// </summary>
[Register("MultiPhotoFormController")]
public class MultiPhotoFormController : NSGaTrackedWindowController
{
    /// <summary>
    /// The window delegate's Closed event ends the modal loop started in ShowWindow.
    /// </summary>
    readonly NSWinDelegate winDelegate = new();
    readonly List<NSTestPhoto> testPhotos = [];
    private readonly IUserInteractionProvider userInteractionProvider;
    readonly NSMutableArray<NSTestPhoto> filteredTestPhotosArray = new();
    readonly NSMutableArray<NSTestPhoto> selectedPhotosArray = new();
    NSIndexSet selectedPhotosSelection = new();
    bool videoViewHidden = true;
    private readonly PhotoTestTool2.MultiPhotoFormCommons formCommons;
    bool processingResultSet;
    ControlLibraryMac.AVPlayerUtils.AVPlayerBindingHelper? avPlayerBindingHelper;
    readonly FilterOptionsViewController? sourceFilterOptions;

    readonly string HintTextDefault =
        string.Format(PhotoTestTool2.Properties.StringResources.MultiPhotoImageViewTextFmt3,
            PhotoTestTool2.Properties.StringResources.MultiPhotoLabelSelectedPhotos,
            PhotoTestTool2.Properties.StringResources.MultiPhotoButtonRandom,
            "\u21e8");

    public MultiPhotoFormController(NativeHandle handle) : base(handle)
    {
    }
    [Export("initWithCoder:")]
    public MultiPhotoFormController(NSCoder coder) : base(coder)
    {
    }
    /// <summary>
    /// Loads the window from the "MultiPhotoForm" nib.
    /// </summary>
    public MultiPhotoFormController() : base("MultiPhotoForm")
    {
    }
    /// <summary>
    ///     Constructor used by the caller to create a MultiPhotoForm instance to input multiple
    ///     images into a specified test tool.
    /// </summary>
    /// <param name="tool">The specified test tool.</param>
    /// <param name="testPhotos">
    ///     The list of test images available as input to the specified test tool.
    /// </param>
    /// <param name="selectedPhotos">The current list of selected test images.</param>
    /// <param name="sourceFilterOptions">
    ///     The FilterOptionsViewController defining the aspects used to filter the list of test images.
    /// </param>
    /// <param name="texts">The list of strings initially displayed in the preview region of the UI.</param>
    public MultiPhotoFormController(PhotoTestTool2.Core.TestTool tool, IEnumerable<NSTestPhoto> testPhotos,
            IEnumerable<NSTestPhoto> selectedPhotos, FilterOptionsViewController? sourceFilterOptions,
            string[] texts)
        : this()
    {
        // formCommons must be set before the loop below, which reads ImagesLimit.
        formCommons = new(tool, texts);
        userInteractionProvider = AppDelegate.UserInteractionProvider;
        this.testPhotos.AddRange(testPhotos);
        this.sourceFilterOptions = sourceFilterOptions;
        foreach (var photo in selectedPhotos)
        {
            // Preselected photos beyond ImagesLimit are dropped. Example: with a limit of 4 and 6
            // photos passed, the first 4 are kept.
            if (SelectedPhotosArray.AsEnumerable().Count() < formCommons.ImagesLimit)
            {
                SelectedPhotosArray.Add(photo);
            }
        }
    }

    #region Automatic Property Synthesis

    [Outlet]
    private FilterOptionsViewController FilterOptions { get; set; } = null!;
    [Outlet]
    private NSPopover FilterOptionsPopover { get; set; } = null!;
    [Outlet]
    private AVKit.AVPlayerView ResultsVideoPlayerView { get; set; } = null!;
    [Outlet]
    private ControlLibraryMac.PanAndZoomImageUI.PanAndZoomImageView ResultView { get; set; } = null!;
    [Outlet]
    private NSTableView selectedPhotosTableView { get; set; } = null!;

    [Outlet]
    private NSTableView testPhotosTableView { get; set; } = null!;

    #endregion
    #region Properties

    public override MultiPhotoForm? Window => (MultiPhotoForm?)base.Window;

    /// <summary>
    ///     The filtered list of test images available as input to the specified test tool binded
    ///     with the contents of the user interface element "Available Photos".
    /// </summary>
    [Export("testPhotosArray")]
    public NSMutableArray<NSTestPhoto> FilteredTestPhotosArray => filteredTestPhotosArray;

    /// <summary>
    ///     The list of selected test images that will be used as input to the specified test tool
    ///     binded with the contents of the user interface element "Chosen Photos".
    /// </summary>
    [Export("selectedPhotosArray")]
    public NSMutableArray<NSTestPhoto> SelectedPhotosArray => selectedPhotosArray;

    /// <summary>
    ///     The list of selected test images that will be used as input to the specified test tool
    ///     binded with the selection contents of the user interface element "Chosen Photos".
    /// </summary>
    [Export("selectedPhotosSelection")]
    public NSIndexSet SelectedPhotosSelection
    {
        get => selectedPhotosSelection;
        set => selectedPhotosSelection = value;
    }

    /// <summary>
    ///     [Export("photoCountText")]  - Binded to photoCountTextField.
    ///     The count of photos in the selected Photos listed vs the number limit.
    /// </summary>
    [Export("photoCountText")]
    public string PhotoCountText =>
        string.Format(PhotoTestTool2.Properties.StringResources.MultiPhotoUsedPhotosFmt2,
            SelectedPhotosArray.Count,
            formCommons.ImagesLimit);

    /// <summary>
    ///     [Export("VideoViewHidden")] - Binded to ResultsVideoPlayerView.Hidden
    ///     Indication if the result of the user's processing is not a video.
    /// </summary>
    [Export("VideoViewHidden")]
    bool VideoViewHidden
    {
        get => videoViewHidden;
        set => this.SetProperty(ref videoViewHidden, value);
    }

    /// <summary>
    ///     [Export("moveEnabled")] - Binded to MoveUpButton.Enabled
    ///     Determines if the "Move Up" and "Move Down" buttons are enabled.
    /// </summary>
    [Export("moveEnabled")]
    public bool MoveEnabled => SelectedPhotosSelection.Any();

    /// <summary>
    ///     [Export("addEnabled")] - Binded to AddButton.Enabled
    ///     Determines if the "Add" button is enabled. AddButton is enabled if the testPhotosTable
    ///     has selected rows and the selectedPhotosArray has fewer items than formCommons.ImagesLimit
    /// </summary>
    [Export("addEnabled")]
    public bool AddEnabled => testPhotosTableView.SelectedRows.Any() &&
                              (int)SelectedPhotosArray.Count < formCommons.ImagesLimit;

    /// <summary>
    ///     [Export("removeEnabled")] - Binded to DeselectButton.Enabled
    ///     Determines if the "Remove" button is enabled.  DeselectButton is enabled if the selectedPhotosTable has selected rows.
    /// </summary>
    [Export("removeEnabled")]
    public bool RemoveEnabled => SelectedPhotosSelection.Any();

    /// <summary>
    ///     [Export("processEnabled")] - Binded to ProcessButton.Enabled
    ///     Determines if the "Procces" button is enabled. ProcessButton is enabled if the
    ///     selectedPhotosArray has > 0 items.
    /// </summary>
    [Export("processEnabled")]
    public bool ProcessEnabled => SelectedPhotosArray.AsEnumerable().Any();

    /// <summary>
    ///     [Export("RandomPhotosEnabled")] - Binded to RandomPhotosButton.Enabled
    ///     Determines if the "Random" button is enabled. RandomPhotosButton is enabled if the
    ///     filteredTestPhotosArray has > 0 items.
    /// </summary>
    [Export("RandomPhotosEnabled")]
    public bool RandomPhotosEnabled => (int)FilteredTestPhotosArray.Count > 0;

    /// <summary>
    ///     [Export("processingResultSet")] - Binded to ResultView.Text
    ///     Determines the Text to display in the preview region of the UI. processingResultSet is true
    ///     if ProcessClick() has been call.
    /// </summary>
    [Export("processingResultSet")]
    public bool ProcessingResultSet
    {
        get => processingResultSet;
        set
        {
            this.SetProperty(ref processingResultSet, value);
            // The hint text shows only while no result is set.
            ResultView.Text = value ? string.Empty : HintTextDefault;
        }
    }

    /// <summary>
    ///     [Export("ShowPreprocessWarning")] - Binded to preProcessAlert.Hidden
    ///     Determines if the preprocessing warning of the specified test tool is shown.
    /// </summary>
    [Export("ShowPreprocessWarning")]
    bool ShowPreprocessWarning => formCommons.ShowPreprocessWarning;

    #endregion
    #region Overrides

    /// <summary>
    ///     This function is called to display the modal form.
    /// </summary>
    /// <param name="sender"></param>
    public override void ShowWindow(NSObject sender)
    {
        base.ShowWindow(sender);
        NSApplication.SharedApplication.RunModalForWindow(Window!);
    }

    /// <summary>
    ///     This function is called by Xamarin.Mac when this window controller's Window is created.
    /// </summary>
    public override void WindowDidLoad()
    {
        base.WindowDidLoad();
        // Closing ends the modal loop. Becoming key sets the window back to level 0, the normal
        // window level.
        Window!.Delegate = winDelegate;
        winDelegate.Closed += delegate { NSApplication.SharedApplication.StopModal(); };
        winDelegate.BecomeKeyWindow += delegate { Window.Level = 0; };
        Window.PerformKey = PerformKey;

        // Tells bindings about the array filled by FilterPhotos in AwakeFromNib.
        this.WillDidChangeValue(x => x.FilteredTestPhotosArray);
        testPhotosTableView.DoubleClick += delegate { SelectLastClickedTestPhoto(); };
        selectedPhotosTableView.DoubleClick += delegate { RemoveLastClickedSelectedPhoto(); };

        ResultView.PhoneButtonVisible = true;
        avPlayerBindingHelper = new(ResultsVideoPlayerView);
        ResultView.Localize();
        Window.MakeFirstResponder(testPhotosTableView);
    }

    /// <summary>
    ///     Awakes from the nib. This happens before WindowDidLoad and before the window's controls and bindings are set
    ///     up. This is a good place to add event handling.
    /// </summary>
    public override void AwakeFromNib()
    {
        base.AwakeFromNib();
        // Table row events stand in for array change notifications. The handlers ignore their
        // argument, so null is passed.
        selectedPhotosTableView.DidAddRowView += (s, e) => OnSelectedPhotosArrayChanged(null!);
        selectedPhotosTableView.DidRemoveRowView += (s, e) => OnSelectedPhotosArrayChanged(null!);
        selectedPhotosTableView.SelectionDidChange += (s, e) => OnSelectedPhotosSelectionChanged(null!);
        testPhotosTableView.SelectionDidChange += (s, e) => OnTestPhotosArrayChanged(null!);
        testPhotosTableView.DidAddRowView += (s, e) => OnTestPhotosArrayChanged(null!);
        testPhotosTableView.DidRemoveRowView += (s, e) => OnTestPhotosArrayChanged(null!);
        FilterOptions.Initialize(sourceFilterOptions!);
        FilterOptions.SelectableOrientation = true;
        FilterOptions.ParametersChanged += (s, e) => FilterPhotos();
        // The initial filtering happens here, before WindowDidLoad announces the array.
        FilterPhotos();
        ResultView.Text = HintTextDefault;
    }
    #endregion
    #region Event Handling

    /// <summary>
    ///     OnSelectedPhotosArrayChanged is the event handle for changes to this.selectedPhotosArray.
    /// </summary>
    /// <param name="a">Change parameters. </param>
    void OnSelectedPhotosArrayChanged(NSObservedChange a)
    {
        this.WillDidChangeValue(x => x.PhotoCountText);
        this.WillDidChangeValue(x => x.AddEnabled);
        this.WillDidChangeValue(x => x.RemoveEnabled);
        this.WillDidChangeValue(x => x.ProcessEnabled);
        this.WillDidChangeValue(x => x.MoveEnabled);
    }

    /// <summary>
    ///     OnSelectedPhotosSelectionChanged is the event handle for changes to this.selectedPhotosSelection.
    /// </summary>
    /// <param name="a">Change parameters. </param>
    void OnSelectedPhotosSelectionChanged(NSObservedChange a)
    {
        this.WillDidChangeValue(x => x.PhotoCountText);
        this.WillDidChangeValue(x => x.MoveEnabled);
        this.WillDidChangeValue(x => x.RemoveEnabled);
    }

    /// <summary>
    ///     OnTestPhotosArrayChanged is the event handle for changes to this.testPhotosArray.
    /// </summary>
    /// <param name="a">Change parameters. </param>
    void OnTestPhotosArrayChanged(NSObservedChange a)
    {
        this.WillDidChangeValue(x => x.AddEnabled);
        this.WillDidChangeValue(x => x.RandomPhotosEnabled);
    }
    #endregion
    #region Private functions

    /// <summary>
    ///     This function is called when the user double-clicks on a selected photo in the selectedPhotosTableView.
    /// </summary>
    void RemoveLastClickedSelectedPhoto()
    {
        var clickedRow = this.selectedPhotosTableView.ClickedRow;
        // ClickedRow is negative when the double-click hits no row.
        if (clickedRow < 0)
        {
            return;
        }
        this.WillChangeValue(x => x.SelectedPhotosArray);
        this.SelectedPhotosArray.RemoveObject((nint)clickedRow);
        this.DidChangeValue(x => x.SelectedPhotosArray);
        SelectClosestIndex((nuint)clickedRow);
    }

    /// <summary>
    ///     The function removes all the selected photos in the selectedPhotosTable from the list.
    /// </summary>
    void RemoveSelectedPhotos()
    {
        if (SelectedPhotosSelection.Any())
        {
            // The first index is read before removal, so the new selection lands near the removed
            // block.
            var toSelect = SelectedPhotosSelection.First();
            this.WillChangeValue(x => x.SelectedPhotosArray);
            SelectedPhotosArray.RemoveObjectsAtIndexes(SelectedPhotosSelection);
            this.DidChangeValue(x => x.SelectedPhotosArray);
            SelectClosestIndex(toSelect);
        }
    }

    /// <summary>
    ///     The function selects the photo in the selectedPhotosTable closest to the specified index.
    /// </summary>
    void SelectClosestIndex(nuint target)
    {
        this.WillChangeValue(x => x.SelectedPhotosSelection);
        SelectedPhotosSelection = SelectedPhotosArray.SelectClosestIndex(target);
        this.DidChangeValue(x => x.SelectedPhotosSelection);
    }

    /// <summary>
    ///     This function selects the NSTestPhoto at the specified index and adds it
    ///     to the selectedPhotosArray.
    /// </summary>
    /// <param name="index">Index in filteredPhotoArrays.</param>
    void SelectTestPhoto(int index)
    {
        // Adding stops at ImagesLimit, and a negative index is ignored. The same photo can be
        // added more than once.
        if ((int)SelectedPhotosArray.Count >= formCommons.ImagesLimit || index < 0)
        {
            return;
        }
        var selectedPhoto = FilteredTestPhotosArray.AsEnumerable().ElementAt(index);
        this.WillChangeValue(x => x.SelectedPhotosArray);
        SelectedPhotosArray.Add(selectedPhoto);
        this.DidChangeValue(x => x.SelectedPhotosArray);
    }

    #endregion
    #region Actions

    /// <summary>
    ///     This function selects the NSTestPhoto in the filteredPhotoArrays that was double-clicked and adds it
    ///     to the selectedPhotosArray.
    /// </summary>
    void SelectLastClickedTestPhoto()
    {
        var lastSelectedPhotos = SelectedPhotosSelection;
        this.WillChangeValue(x => x.SelectedPhotosSelection);
        // A double-click add leaves the chosen-list selection as it was.
        SelectTestPhoto((int)testPhotosTableView.ClickedRow);
        SelectedPhotosSelection = lastSelectedPhotos;
        this.DidChangeValue(x => x.SelectedPhotosSelection);
    }

    /// <summary>
    ///     This function determines the type of the output of the specified test tool and the
    ///     resulting extension for the output of the test tool.
    /// </summary>
    string GetResultExtension()
    {
        // Video results are always .mp4. Image results take the first extension of the format
        // detected from the result file's content. The caller strips any dot.
        return formCommons.ResultIsVideo
            ? ".mp4"
            : SixLabors.ImageSharp.Image.DetectFormat(formCommons.ResultPath)!.FileExtensions.First();
    }

    /// <summary>
    ///     This function moves the selected elements in the specified direction by one element and leaves the
    ///     selection in the same relative position.
    /// </summary>
    /// <param name="dir">The direction to move the selected elements</param>
    /// <exception cref="Exception">The direction is not supported.</exception>
    void MoveSelectedPhotos(MultiPhotoFormCommons.MoveDirection dir)
    {
        // The enum's numeric value is used directly as the row offset.
        var direction = (int)dir;
        // Assumes a non-empty selection, since First() and Last() throw on an empty one. The Move
        // buttons are gated by MoveEnabled.
        var rows = SelectedPhotosSelection.ToList();
        bool exitMove;
        switch (dir)
        {
            case MultiPhotoFormCommons.MoveDirection.Up:
                exitMove = (int)rows.First() == 0;
                break;
            case MultiPhotoFormCommons.MoveDirection.Down:
                // Rows go last to first when moving down, so moving one row never shifts a
                // selected row not yet moved. Example: {2,3} moves 3→4, then 2→3.
                exitMove = rows.Last() >= (nuint)((nint)SelectedPhotosArray.Count - 1);
                rows.Reverse();
                break;
            default:
                throw new($"Unsupported direction: {dir}");
        }
        // The whole move is cancelled if any selected row already touches the target edge.
        if (exitMove)
        {
            return;
        }
        var ndx = new NSMutableIndexSet();
        foreach (var row in rows)
        {
            this.WillChangeValue(x => x.SelectedPhotosArray);
            var insertRow = (int)row + direction;
            var selectedPhoto = this.SelectedPhotosArray.AsEnumerable().ElementAt((int)row);
            this.SelectedPhotosArray.RemoveObject((nint)row);
            SelectedPhotosArray.Insert(selectedPhoto, (nint)insertRow);
            this.DidChangeValue(x => x.SelectedPhotosArray);
            ndx.Add((nuint)insertRow);
        }
        this.WillChangeValue(x => x.SelectedPhotosSelection);
        SelectedPhotosSelection = ndx;
        this.DidChangeValue(x => x.SelectedPhotosSelection);
    }

    /// <summary>
    ///     This function uses the current settings of the filterOption controller to create a new filteredTestPhotosArray,
    ///     clears the selection in the testPhotosTable.
    /// </summary>
    void FilterPhotos()
    {
        this.WillChangeValue(x => x.FilteredTestPhotosArray);
        // Rebuilds the filtered array from all test photos. The table selection is cleared because
        // its indices referred to the old contents.
        FilterOptions.FilterPhotos(testPhotos, FilteredTestPhotosArray, formCommons.Tool);
        this.DidChangeValue(x => x.FilteredTestPhotosArray);
        testPhotosTableView.DeselectAll(this);
    }

    /// <summary>
    ///     This function is the keyDown processor for this form. If the firstResponder is the
    ///     selectedPhotosTable and the keyDown was Del then the selected item(s) in the table are removed.
    /// </summary>
    /// <param name="theEvent"></param>
    /// <returns></returns>
    bool PerformKey(NSEvent theEvent)
    {
        // Only forward delete is handled, and only while the chosen-photos table has focus.
        if (theEvent.KeyCode == (uint)NSKey.ForwardDelete && Window?.FirstResponder == selectedPhotosTableView)
        {
            RemoveSelectedPhotos();
            return true;
        }
        return false;
    }

    #endregion
    #region Interface Builder functions

    /// <summary>
    ///     This function closes this modal window.
    /// </summary>
    /// <param name="sender"></param>
    [Action("CloseClick:")]
    void CloseClick(NSButton sender)
    {
        Window!.PerformClose(this);
    }

    /// <summary>
    ///     This function removes the selected photos in the selectedPhotosTable from the selectedPhotosArray.
    /// </summary>
    /// <param name="sender"></param>
    [Action("DeselectClick:")]
    void DeselectClick(NSButton sender)
    {
        RemoveSelectedPhotos();
    }

    /// <summary>
    ///     This function opens a save dialog to allow the user to export the result of the selected
    ///     test tool on the selected test Photos.
    /// </summary>
    /// <param name="sender"></param>
    [Action("ExportClick:")]
    void ExportClick(NSButton sender)
    {
        // && binds tighter than ||: the export fails for an image result with no image shown, or
        // when there is no result path at all.
        if (!formCommons.ResultIsVideo && ResultView.Image is null ||
            string.IsNullOrEmpty(formCommons.ResultPath))
        {
            userInteractionProvider.Show(PhotoTestTool2.Properties.StringResources.MultiPhotoFormMBMissingImage,
                PhotoTestTool2.Properties.StringResources.MBTitleError, UserResponseOption.OK,
                MessageType.Critical);
            return;
        }
        // The save dialog starts in the last results folder. The extension is passed without a
        // dot.
        var toPath = userInteractionProvider.SelectFileToWrite(new(formCommons.Project.ResultsPath,
            "Результат", GetResultExtension()?.Replace(".", string.Empty)));
        if (!string.IsNullOrEmpty(toPath))
        {
            // Overwrites an existing file at the chosen path. The chosen folder is remembered for
            // the next export.
            File.Copy(formCommons.ResultPath, toPath, true);
            formCommons.Project.ResultsPath = Path.GetDirectoryName(toPath) ?? string.Empty;
        }
    }

    /// <summary>
    ///     This function shows the popover containing the filterOption controls.
    /// </summary>
    /// <param name="sender"></param>
    [Action("FilterParametersClick:")]
    void FilterParametersClick(NSButton sender)
    {
        FilterOptionsPopover.Show(sender.Bounds, sender, NSRectEdge.MaxYEdge);
    }

    /// <summary>
    ///     The function calles the private function that moves all the selected photos in the
    ///     selectedPhotosTable down one position in the list.
    /// </summary>
    /// <param name="_"></param>
    [Action("MoveDownClick:")]
    void MoveDownClick(NSButton _)
    {
        MoveSelectedPhotos(MultiPhotoFormCommons.MoveDirection.Down);
    }

    /// <summary>
    ///     The function calles the private function that moves all the selected photos in the
    ///     selectedPhotosTable up one position in the list.
    /// </summary>
    [Action("MoveUpClick:")]
    void MoveUpClick(NSButton _)
    {
        MoveSelectedPhotos(MultiPhotoFormCommons.MoveDirection.Up);
    }

    [Action("PreprocessWarningHelpAction:")]
    void PreprocessWarningHelpAction(NSObject sender) =>
        formCommons.ShowPreprocessWarningHelp();

    [Action("ProcessClick:")]
    void ProcessClick(NSButton sender)
    {
        try
        {
            var testPhotosPath = this.SelectedPhotosArray.AsEnumerable().Select(x =>
                ((ImageWithThumbnail)x.TestImage).Path);
            // .Result blocks the UI thread until processing ends. A failure arrives wrapped in an
            // AggregateException, whose message is what gets shown.
            if (this.formCommons.ProcessMultipleImagesAsync(testPhotosPath).Result)
            {
                var currentImage = (NSImage?)this.ResultView.Image;
                NSImage? image = null;
                NSUrl? videourl = null;
                if (this.formCommons.ResultIsVideo)
                {
                    videourl = NSUrl.FromFilename(this.formCommons.ResultPath);
                }
                else
                {
                    image = new(this.formCommons.ResultPath);
                }
                // Exactly one of the video URL and the image is non-null, so the other view is
                // cleared. The old image is disposed after it is replaced.
                this.avPlayerBindingHelper!.Url = videourl;
                this.ResultView.Image = image!;
                currentImage?.Dispose();
                this.ProcessingResultSet = true;
                this.VideoViewHidden = !this.formCommons.ResultIsVideo;
            }
        }
        catch (Exception ex)
        {
            userInteractionProvider.Show(ex.Message,
                PhotoTestTool2.Properties.StringResources.MBTitleError, UserResponseOption.OK,
                MessageType.Critical);
        }
    }

    /// <summary>
    ///     This function randomly selects all the items in the filteredTestPhotosArray that fit within the number
    ///     of images accepted by the test tool and adds them to the selectedPhotosArray.
    /// </summary>
    /// <param name="sender"></param>
    [Action("RandomSelectClick:")]
    void RandomSelectClick(NSButton sender)
    {
        // Replaces the entire chosen list with a random pick from the filtered photos.
        var randomPhotos = formCommons.GetRandomItems(this.FilteredTestPhotosArray.AsEnumerable().ToList());
        this.WillChangeValue(x => x.SelectedPhotosArray);
        this.WillChangeValue(x => x.SelectedPhotosSelection);
        this.selectedPhotosArray.RemoveAllObjects();
        this.selectedPhotosArray.AddObjects(randomPhotos.ToArray());
        this.DidChangeValue(x => x.SelectedPhotosSelection);
        this.DidChangeValue(x => x.SelectedPhotosArray);
        this.selectedPhotosTableView.DeselectAll(this);
    }

    /// <summary>
    ///     This function adds all the selected photos in the filteredPhotosArray table to the selectedPhotosArray.
    /// </summary>
    /// <param name="sender"></param>
    [Action("SelectClick:")]
    void SelectClick(NSButton sender)
    {
        var saveSelection = SelectedPhotosSelection;
        // Selected rows index into the filtered array that the table shows. Photos are added in
        // row order until the limit is reached.
        foreach (var row in this.testPhotosTableView.SelectedRows)
        {
            SelectTestPhoto((int)row);
        }
        this.WillChangeValue(x => x.SelectedPhotosSelection);
        SelectedPhotosSelection = saveSelection;
        this.DidChangeValue(x => x.SelectedPhotosSelection);
    }
    #endregion
    #region Cleanup

    void ReleaseDesignerOutlets()
    {
        if (FilterOptions != null)
        {
            FilterOptions.Dispose();
            FilterOptions = null!;
        }
        if (FilterOptionsPopover != null)
        {
            FilterOptionsPopover.Dispose();
            FilterOptionsPopover = null!;
        }
        if (ResultView != null)
        {
            ResultView.Dispose();
            ResultView = null!;
        }
        if (ResultsVideoPlayerView != null)
        {
            ResultsVideoPlayerView.Dispose();
            ResultsVideoPlayerView = null!;
        }
        if (selectedPhotosTableView != null)
        {
            selectedPhotosTableView.Dispose();
            selectedPhotosTableView = null!;
        }
        if (testPhotosTableView != null)
        {
            testPhotosTableView.Dispose();
            testPhotosTableView = null!;
        }
    }
    #endregion
}
