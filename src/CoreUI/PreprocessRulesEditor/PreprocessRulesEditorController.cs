/*
 * Runs a modal macOS window for editing a preprocess configuration, which is an ordered list of
 * in-image rules plus a strategy for lacking images. Each rule is wrapped for Cocoa bindings, and
 * its PropertyChanged event is subscribed so that any edit sets hasChanges. Key-value observing on
 * RulesArray and the strategy setter also set it. A segmented control adds, removes and reorders
 * rules, bracketing each array change with will/did-change notifications. OK commits pending
 * edits, rejects any invalid rule and builds Value. Closing the window any other way than through
 * the OK or Cancel buttons asks before discarding changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CocoaUtils;
using CoreUI.GoogleAnalytics;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2.TemplateExport;
using SystemDialogs;
using AppKit;
using PhotoTestTool2.TemplateExport.Xml;
using PreProcess = PhotoTestTool2.TemplateExport.PreProcess;
using InImage = PhotoTestTool2.TemplateExport.InImage;
using TestToolMac.CocoaUtils;

using PhotoTestTool2.Properties;

namespace CoreUI.PreprocessRulesEditor;

[Register(nameof(PreprocessRulesEditorController))]
public class PreprocessRulesEditorController : NSGaTrackedWindowController, InImageModel.IPreprocessRulesCollection
{
  /// <summary>
  /// Its Closing event lets the unsaved-changes prompt veto a close, and its Closed event ends the
  /// modal loop.
  /// </summary>
  private readonly NSWinDelegate winDelegate = new();

  /// <summary>
  /// Stays Cancel unless OkButtonAction gets past validation.
  /// </summary>
  public UserResponse DialogResult { get; private set; } = UserResponse.Cancel;

  private readonly NSMutableArray<NSEnumWrapper<LackingImageRandomizationMode>> randomizationModes = [];
  private readonly NSMutableArray<NSInImageModel> rulesArray = [];
  private NSIndexSet rulesArraySelection = new();
  private readonly NSMutableArray<NSEnumWrapper<ImageLayouts>> layouts = [];
  private readonly NSMutableArray<NSEnumWrapper<DynamicMaskKind>> sizeCropToMaskMaskKinds = [];
  private readonly int maskCropMaxValue = int.MaxValue;
  private readonly int maskCropMinValue = -99;
  private NSEnumWrapper<LackingImageRandomizationMode> lackingImageRandomizationStrategy = new (LackingImageRandomizationMode.ErrorOnStart);

  /// <summary>
  /// Set by rule property changes, RulesArray change notifications and strategy assignments;
  /// cleared only at the end of the preprocess constructor.
  /// </summary>
  private bool hasChanges;
  private bool okCancelButtonClicked;
  private readonly ObserversManager observers = new ();
  private IUserInteractionProvider userInteractionProvider;

  public PreprocessRulesEditorController(NativeHandle handle) : base(handle) => Initialize();
  [Export("initWithCoder:")]
  public PreprocessRulesEditorController(NSCoder coder) : base(coder) => Initialize();

  /// <summary>
  /// Initialize runs first so the choice lists are filled before rules are added.
  /// </summary>
  public PreprocessRulesEditorController(PreProcess preprocess, IUserInteractionProvider userInteractionProvider) : base("PreprocessRulesEditor")
  {
    this.userInteractionProvider = userInteractionProvider ?? throw new ArgumentNullException(nameof(userInteractionProvider));
    Initialize();
    // Each wrapper receives this controller as its rules collection.
    RulesArray.AddObjects(preprocess.Rules.Select(x => new NSInImageModel(x, this)).ToArray());
    LackingImageRandomizationStrategy = (NSEnumWrapper<LackingImageRandomizationMode>)preprocess.LackingImagesStrategy;

    foreach (var ruleModel in RulesArray)
    {
      ruleModel.model.PropertyChanged += OnRulesChanged;
    }

    // Cleared because adding rules and assigning the strategy above already raised change
    // notifications.
    hasChanges = false;
  }

  /// <summary>
  /// Initialize guarantees a non-null provider: ??= keeps an injected one, and the coder and handle
  /// constructors fall back to the default services.
  /// </summary>
  [MemberNotNull(nameof(userInteractionProvider))]
  private void Initialize()
  {
    userInteractionProvider ??= new UserInteractionProvider(new MessageBoxProviderService(), new FileSelectionService(), new ShowInExplorerImplMac());
    
    Layouts.AddObjects(NSEnumWrapper.GetValues<ImageLayouts>());
    SizeCropToMaskMaskKinds.AddObjects(InImageModel.SizeCropToMaskKinds.Select(x=> NSEnumWrapper.Create(x)).ToArray());
    RandomizationModes.AddObjects(NSEnumWrapper.GetValues<LackingImageRandomizationMode>());
    
    winDelegate.Closing += WinDelegateOnClosing;
    
    // Fires on the Will/DidChangeValue pairs in AddRule, RemoveSelectedRules and
    // MoveSelectedRules, so structural edits mark the dialog dirty.
    observers.AddObserver(this, this.GetExportName(x => x.RulesArray), NSKeyValueObservingOptions.New, _ => OnRulesChanged());
  }

  public new PreprocessRulesEditor Window => (PreprocessRulesEditor)base.Window;

  public override void ShowWindow(NSObject? sender)
  {
    base.ShowWindow(sender);
    // Blocks until StopModal is called from the Closed handler attached in WindowDidLoad.
    NSApplication.SharedApplication.RunModalForWindow(Window);
  }

  public override void WindowDidLoad()
  {
    base.WindowDidLoad();

    Window.Delegate = winDelegate;
    // Ends the modal loop however the window closes: OK, Cancel or the close button.
    winDelegate.Closed += (_, _) => NSApplication.SharedApplication.StopModal();

    CropMarginsFormatter.Minimum = NSNumber.FromInt32(-99);
    CropMarginsFormatter.Maximum = NSNumber.FromInt32(int.MaxValue);
  }
  
  /// <summary>
  /// Exported so the window's bindings can reach these lists and the selection by key-value coding.
  /// </summary>
  [Export(nameof(RandomizationModes))] private NSMutableArray<NSEnumWrapper<LackingImageRandomizationMode>> RandomizationModes => randomizationModes;
  [Export(nameof(RulesArray))] private NSMutableArray<NSInImageModel> RulesArray => rulesArray;
  [Export(nameof(RulesArraySelection))] private NSIndexSet RulesArraySelection { get => rulesArraySelection; set => rulesArraySelection = value; }
  [Export(nameof(Layouts))] private NSMutableArray<NSEnumWrapper<ImageLayouts>> Layouts => layouts;
  [Export(nameof(SizeCropToMaskMaskKinds))] private NSMutableArray<NSEnumWrapper<DynamicMaskKind>> SizeCropToMaskMaskKinds => sizeCropToMaskMaskKinds;
  [Export(nameof(MaskCropMaxValue))] private int MaskCropMaxValue => maskCropMaxValue;
  [Export(nameof(MaskCropMinValue))] private int MaskCropMinValue => maskCropMinValue;
  
  [Export(nameof(LackingImageRandomizationStrategy))] public NSEnumWrapper<LackingImageRandomizationMode> LackingImageRandomizationStrategy 
  { 
    get => lackingImageRandomizationStrategy; 
    set
    {
      this.SetProperty(ref lackingImageRandomizationStrategy, value);
      OnRulesChanged();
    }
  }

  /// <summary>
  /// Remains null unless OK succeeds, so a cancelled or discarded dialog yields no result.
  /// </summary>
  public PreProcess? Value { get; private set; } = null;
  /// <summary>
  /// Yields the underlying models in table order.
  /// </summary>
  public IEnumerable<InImageModel> RulesCollection => RulesArray.AsEnumerable().Select(x=> x.model);

  private void OnRulesChanged(object sender, EventArgs e) => hasChanges = true;
  private void OnRulesChanged() => OnRulesChanged(this, EventArgs.Empty);

  private void AddRule()
  {
    // The next order number is computed from the rules currently held.
    var order = InImageModel.GetNextOrder(this);
    var newInImage = new NSInImageModel(new InImage { Order = order }, this);
    newInImage.model.PropertyChanged += OnRulesChanged;
    
    // The notification pair makes bound views and the RulesArray observer see the addition.
    this.WillChangeValue(x => x.RulesArray);
    RulesArray.Add(newInImage);
    this.DidChangeValue(x => x.RulesArray);
    
    // Selects and scrolls to the last table row, which is expected to be the newly appended rule.
    var lastIndex = rulesTable.RowCount - 1;
    rulesTable.SelectRow(lastIndex, false);
    rulesTable.ScrollRowToVisible(lastIndex);
  }

  private void RemoveSelectedRules()
  {
    // Remembered so the selection can move near where the removed rows were; an empty selection
    // gives 0.
    var firstIndex = RulesArraySelection.FirstOrDefault();
    
    // Handlers are detached before removal so removed models can no longer mark the dialog dirty.
    foreach (nuint i in RulesArraySelection)
    {
      RulesArray[i].model.PropertyChanged -= OnRulesChanged;
    }
    
    this.WillChangeValue(x => x.RulesArray);
    RulesArray.RemoveObjectsAtIndexes(RulesArraySelection);
    this.DidChangeValue(x => x.RulesArray);
    
    this.WillChangeValue(x => x.RulesArraySelection);
    RulesArraySelection = RulesArray.SelectClosestIndex(firstIndex);
    this.DidChangeValue(x => x.RulesArraySelection);
  }

  private void MoveSelectedRules(bool moveUp)
  {
    var selectedIndex = rulesTable.SelectedRow;
    // Nothing to do with no selection, when moving the top row up, or when moving the bottom row
    // down.
    if (selectedIndex == -1 || (moveUp && selectedIndex == 0) || (!moveUp && selectedIndex == rulesTable.RowCount - 1))
      return;
    
    // Only the single SelectedRow moves; for example, row 3 moving up swaps rows 3 and 2.
    var direction = moveUp ? -1 : 1;
    this.WillChangeValue(x => x.RulesArray);
    RulesArray.SwapNotNull((nuint)selectedIndex, (nuint)selectedIndex + (nuint)direction);
    this.DidChangeValue(x => x.RulesArray);
  }

  private void WinDelegateOnClosing(object sender, System.ComponentModel.CancelEventArgs e)
  {
    // No prompt when a dialog button closed the window or nothing changed; answering No cancels
    // the close, and Yes lets it close with Value still null.
    if (okCancelButtonClicked || !hasChanges) return;
    if (userInteractionProvider.Show(StringResources.ThereAreUnsavedChangesQuestion, StringResources.Question,
          UserResponseOption.YesNo, MessageType.Question, MessageDefaultButton.No) == UserResponse.No)
      e.Cancel = true;
  }

  [Export("cancel:")]
  private void Cancel(NSObject e = null)
  {
    DialogResult = UserResponse.Cancel;
    Window.PerformClose(this);
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      observers.Dispose();
      winDelegate.Closing -= WinDelegateOnClosing;

      // Only rules still in the list need detaching, because RemoveSelectedRules already detached
      // the removed ones.
      foreach (var rule in RulesCollection)
      {
        rule.PropertyChanged -= OnRulesChanged;
      }
    }
    base.Dispose(disposing);
  }

  [Outlet] private NSNumberFormatter CropMarginsFormatter { get => field; set => field  = value; }
 
  [Outlet] private NSObjectController mainObjectController { get; set; }

    [Outlet]
    private NSTableView rulesTable { get; set; }

    [Action("CancelButtonAction:")]
    private void CancelButtonAction(NSObject sender)
    {
      // Set before closing so WinDelegateOnClosing skips the unsaved-changes prompt.
      okCancelButtonClicked = true;
      Cancel(sender);
    }

    [Action("CollectionSegmentedControlAction:")]
    private void CollectionSegmentedControlAction(NSObject sender)
    {
      var segment = (NSSegmentedControl)sender;
      var s = segment.SelectedSegment;
      // Segments 0 to 3 map to add, remove, move up and move down; any other index throws.
      switch (s)
      {
        case 0:
          AddRule();
          break;
        case 1:
          RemoveSelectedRules();
          break;
        case 2:
          MoveSelectedRules(true);
          break;
        case 3:
          MoveSelectedRules(false);
          break;
        default:
          throw new ArgumentOutOfRangeException("unknown segment index: " + segment.SelectedSegment);
      }
    }

    [Action("OkButtonAction:")]
    private void OkButtonAction(NSObject sender)
    {
      // Pushes any in-progress field edit into the models; if that fails, the dialog stays open.
      if (!mainObjectController.CommitEditing()) return;
      
      // The first rule with errors is reported with its Order and Error text, and the dialog stays
      // open for correction.
      var invalidModel = RulesArray.AsEnumerable().FirstOrDefault(x => x.WrappedObject.HasErrors)?.WrappedObject;
      if (invalidModel is not null)
      {
        userInteractionProvider.Show(string.Format(StringResources.PreprocessRulesEditor_btnOk_Click_Invalid_object_msg_fmt, invalidModel.Order, invalidModel.Error), null, UserResponseOption.Ok, MessageType.Error);
        return;
      }
  
      // A fresh PreProcess is built from the rules in their current table order.
      Value = new PreProcess();
      Value.Rules.AddRange(RulesArray.AsEnumerable().Select(x => x.WrappedObject.GetInImage()));
      Value.LackingImagesStrategy = (LackingImageRandomizationMode)LackingImageRandomizationStrategy;
  
      // The flag is set before PerformClose so the closing handler does not prompt.
      okCancelButtonClicked = true;
      DialogResult = UserResponse.Ok;
      Window.PerformClose(this);
    }

    /// <summary>
    /// Disposes each outlet that is set and nulls it, so the controller keeps no reference to a
    /// released native object.
    /// </summary>
    void ReleaseDesignerOutlets()
    {
        if (mainObjectController is not null)
        {
            mainObjectController.Dispose();
            mainObjectController = null;
        }

        if (rulesTable is not null)
        {
            rulesTable.Dispose();
            rulesTable = null;
        }

        if (CropMarginsFormatter is not null)
        {
            CropMarginsFormatter.Dispose();
            CropMarginsFormatter = null;
        }
    }
}
