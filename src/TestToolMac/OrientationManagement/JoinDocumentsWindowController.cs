/*
 * Runs a modal dialog for joining a template's documents into one file: the user picks a canvas
 * size, what happens to the source files, and a target .psd path. The constructor stores the
 * template, builds a helper from it and seeds the default target path. WindowDidLoad then enables
 * one radio per orientation the template contains, preselects the radio whose document size equals
 * the helper's maximum dimensions (or the custom radio), and labels the segmented control.
 * ShowWindow blocks in a modal loop that the window delegate's Closed event stops. Values reach
 * the nib through exported properties; OK commits pending edits, sets DialogResult and closes,
 * after which CanvasSize, SourceFilesAction and ResultPath report the choices.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using AppKit;
using CocoaUtils;
using CoreUI.CocoaUtils;
using CoreUI.GoogleAnalytics;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2;
using PhotoTestTool2.Properties;
using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport;
using SystemDialogs;
using TestToolMac.CocoaUtils;

namespace TestToolMac.OrientationManagement;

[Register (nameof(JoinDocumentsWindowController))]
public class JoinDocumentsWindowController : NSGaTrackedWindowController
{
  /// <summary>
  /// Becomes the window's delegate in WindowDidLoad; its Closed event is what ends the modal loop
  /// started in ShowWindow.
  /// </summary>
  readonly NSWinDelegate winDelegate = new ();
  /// <summary>
  /// Floor value exported as MinValue and written into a custom dimension when the user clears that
  /// field.
  /// </summary>
  readonly int minValue = 1;
  readonly TemplateInfo template;
  readonly JoinDocumentsFormHelper helper;

  /// <summary>
  /// Backing values for the exported custom-size properties; WindowDidLoad starts both at the
  /// helper's maximum dimensions.
  /// </summary>
  int customWidth;
  int customHeight;
  /// <summary>
  /// Selected segment index, translated into an action by SourceFilesAction.
  /// </summary>
  int sourceDocumentActionIndex;
  string resultPath;
  /// <summary>
  /// Cache for WarningText, built on first read.
  /// </summary>
  NSAttributedString warningText;

  NSObjectController mainObjectControllerOutlet;
  
  NSButton radioCustomOutlet;

  NSButton radioHorizontalOutlet;

  NSButton radioSquareOutlet;

  NSButton radioStoriesOutlet;
  
  NSButton radioVerticalOutlet;
  
  NSSegmentedControl sourceDocumentsActionSegmentedControlOutlet;
  
  NSTextField warningLabelOutlet;

  /// <summary>
  /// Index order must match SourceDocumentsActionNames, which labels the segments: 0 Rename, 1
  /// Remove, 2 Keep. Any other index throws.
  /// </summary>
  public SourceFilesActions SourceFilesAction =>
    SourceDocumentActionIndex switch
    {
      0 => SourceFilesActions.Rename,
      1 => SourceFilesActions.Remove,
      2 => SourceFilesActions.Keep,
      _ => throw new ArgumentOutOfRangeException (nameof (SourceDocumentActionIndex))
    };

  public Size CanvasSize
  {
    get
    {
      // The first enabled orientation radio that is on returns its document's size; a disabled
      // radio is skipped even if on. With none on, the custom width and height are used, e.g. 800
      // by 600 gives Size(800, 600).
      foreach (TemplateOrientation orientation in TemplateOrientationExtensions.GetTraditionalOrientations ())
      {
        var button = GetRadioForOrientation (orientation);
        if (button.Enabled)
        {
          if (button.State == NSCellStateValue.On)
            return template.Documents [orientation].IntegerSize;
        }
      }

      return new Size (CustomWidth, CustomHeight);
    }
  }

  /// <summary>
  /// Segment labels in the order the SourceFilesAction switch expects.
  /// </summary>
  readonly List<string> SourceDocumentsActionNames = new ()
  {
    StringResources.JoinFormSourceFilesRename,
    StringResources.JoinFormSourceFilesRemove,
    StringResources.JoinFormSourceFilesKeep
  };

  /// <summary>
  /// Starts as Cancel, so closing the window any way other than OK reports Cancel.
  /// </summary>
  public UserResponse DialogResult { get; private set; } = UserResponse.Cancel;

  /// <summary>
  /// Called when created from unmanaged code
  /// </summary>
  /// <param name="handle"></param>
  public JoinDocumentsWindowController (NativeHandle handle)
    : base (handle)
  {
  }

  /// <summary>
  /// Called when created directly from a XIB file
  /// </summary>
  /// <param name="coder"></param>
  [Export ("initWithCoder:")]
  public JoinDocumentsWindowController (NSCoder coder)
    : base (coder)
  {
  }

  /// <summary>
  /// Call to load from the XIB/NIB file
  /// </summary>
  public JoinDocumentsWindowController (Ptt2Project project, TemplateInfo template)
    : base ("JoinDocumentsWindow")
  {
    this.template = template;
    helper = new JoinDocumentsFormHelper (template);
    // Assigned through the property setter rather than the field.
    ResultPath = JoinDocumentsFormHelper.GetDefaultTargetPath (project, template);
  }

  #region Constructors
  
  public override void AwakeFromNib ()
  {
    base.AwakeFromNib ();
  }
  
  #endregion

  // Shortcut for accessing stongly-typed Window property
  public new JoinDocumentsWindow Window => (JoinDocumentsWindow)base.Window;

  public override void ShowWindow (NSObject sender)
  {
    base.ShowWindow (sender);
    // RunModalForWindow blocks until StopModal is called, so ShowWindow returns only after the
    // window has closed.
    NSApplication.SharedApplication.RunModalForWindow (Window);
  }

  void WinDelegate_Closed (object? sender, EventArgs e)
  {
    // Ends the modal session so ShowWindow can return.
    NSApplication.SharedApplication.StopModal ();
  }

  public override void WindowDidLoad ()
  {
    base.WindowDidLoad ();

    // Subscribing before the delegate is assigned means a close is never missed.
    winDelegate.Closed += WinDelegate_Closed;
    Window.Delegate = winDelegate;

    CustomWidth = helper.MaxDimensions.Width;
    CustomHeight = helper.MaxDimensions.Height;
    
    // Custom is the fallback; if several orientation documents match the maximum size, the last
    // one in iteration order wins.
    NSButton? bestFit = this.radioCustom;
    foreach (TemplateOrientation orientation in TemplateOrientationExtensions.GetTraditionalOrientations ())
    {
      var button = GetRadioForOrientation (orientation);
      // Orientations missing from the template are disabled, which keeps CanvasSize from indexing
      // a document that isn't there.
      if (template.Documents.TryGetValue (orientation, out var doc))
      {
        Size size = doc.IntegerSize;
        button.Enabled = true;
        if (size == helper.MaxDimensions)
          bestFit = button;
      }
      else
      {
        button.Enabled = false;
      }
    }

    bestFit.State = NSCellStateValue.On;
    // Setting State in code doesn't send the button's action, so the handler is called directly to
    // announce the change of IsCustomSelected.
    CanvasSizeSeleced (bestFit);

    LocalizationHelper.LocalizeSegmentedControl (SourceDocumentsActionSegmentedControl, SourceDocumentsActionNames);
  }

  /// <summary>
  /// Maps an orientation to its radio outlet; any orientation without a radio throws.
  /// </summary>
  NSButton GetRadioForOrientation (TemplateOrientation orientation)
  {
    NSButton button;

    switch (orientation)
    {
      case TemplateOrientation.Vertical:
        button = radioVertical;
        break;

      case TemplateOrientation.Horizontal:
        button = radioHorizontal;
        break;

      case TemplateOrientation.Square:
        button = radioSquare;
        break;

      case TemplateOrientation.Stories:
        button = radioStories;
        break;
      
      default:
        throw new ArgumentOutOfRangeException ();
    }

    return button;
  }

  IEnumerable<NSButton> EnumerateOrientationRadioButtons ()
  {
    yield return radioVertical;
    yield return radioHorizontal;
    yield return radioSquare;
    yield return radioStories;
  }

  /// <summary>
  /// Radio titles come from the helper, keyed by orientation, and are exported for bindings.
  /// </summary>
  [Export ("VerticalTitle")]
  string VerticalTitle => helper.OrientationRadioNames [TemplateOrientation.Vertical];

  [Export ("HorizontalTitle")]
  string HorizontalTitle => helper.OrientationRadioNames [TemplateOrientation.Horizontal];

  [Export ("SquareTitle")]
  string SquareTitle => helper.OrientationRadioNames [TemplateOrientation.Square];

  [Export ("StoriesTitle")]
  string StoriesTitle => helper.OrientationRadioNames [TemplateOrientation.Stories];

  [Export ("MinValue")]
  int MinValue => minValue;

  /// <summary>
  /// The maximum dimensions are exported alongside MinValue for the bound size fields.
  /// </summary>
  [Export ("MaxWidth")]
  int MaxWidth => helper.MaxDimensions.Width;

  [Export ("MaxHeight")]
  int MaxHeight => helper.MaxDimensions.Height;

  [Export ("CustomWidth")]
  int CustomWidth
  {
    get => customWidth;
    // Set through the SetProperty helper, like every other writable exported value here.
    set => this.SetProperty (ref customWidth, value);
  }

  [Export ("CustomHeight")]
  int CustomHeight
  {
    get => customHeight;
    set => this.SetProperty (ref customHeight, value);
  }

  /// <summary>
  /// Read from the radio state rather than stored, so CanvasSizeSeleced has to announce each change
  /// explicitly.
  /// </summary>
  [Export ("IsCustomSelected")]
  bool IsCustomSelected => radioCustom.State == NSCellStateValue.On;

  [Export ("SourceDocumentActionIndex")]
  int SourceDocumentActionIndex
  {
    get => sourceDocumentActionIndex;
    set => this.SetProperty (ref sourceDocumentActionIndex, value);
  }

  [Export ("ResultPath")]
  public string ResultPath
  {
    get => resultPath;
    private set => this.SetProperty (ref resultPath, value);
  }

  [Export ("WarningText")]
  public NSAttributedString WarningText
  {
    get
    {
      // The heading's font size is copied from warningLabel, so the first read must happen after
      // the outlets are connected.
      if (warningText == null)
      {
        var attributes = new NSStringAttributes
        {
          Font = NSFont.BoldSystemFontOfSize (warningLabel.Font.PointSize),
          UnderlineColor = NSColor.Text,
          UnderlineStyle = (int)NSUnderlineStyle.Single,
        };
        // A bold, underlined heading line followed by the body text, with the link text
        // substituted into the warning format.
        var attr1 = new NSAttributedString(StringResources.MBTitleWarning + "!" + Environment.NewLine, attributes);
        
        var attr2 = new NSMutableAttributedString(string.Format(StringResources.TemplateOrientationForm_HiddenLayerWarning, StringResources.TemplateOrientationForm_HiddenLayerWarningLinkText));        
        
        var concat = new NSMutableAttributedString();
        concat.Append(attr1);
        concat.Append(attr2);

        warningText = concat;
      }

      return warningText;
    }
  }

  /// <summary>
  /// Fires when the user sets a value for null number field
  /// </summary>
  /// <param name="key"></param>
  [Export ("setNilValueForKey:")]
  public override void SetNilValueForKey (NSString key)
  {
    // Cocoa calls this when a bound number field is emptied. For CustomWidth or CustomHeight the
    // value becomes MinValue, so clearing the width sets it to 1; other keys go to the base
    // behavior.
    if (new []
        {
          this.GetExportName ((JoinDocumentsWindowController x) => x.CustomWidth),
          this.GetExportName ((JoinDocumentsWindowController x) => x.CustomHeight),
        }.Contains ((string)key))
    {
      SetValueForKey (NSNumber.FromInt32 (MinValue), key);
    }
    else
      base.SetNilValueForKey (key);
  }
  
  [Action ("BrowseAction:")]
  void BrowseAction (NSObject sender)
  {
    var options = new SelectFileToWriteOptions ();
    // Limits the save dialog to .psd files.
    options.SetFilter (new [] { "psd" });

    string baseFolder = null;
    // Starts the dialog at the current target's folder and file name; with no current path,
    // baseFolder stays null.
    if (!string.IsNullOrEmpty (ResultPath))
    {
      baseFolder = System.IO.Path.GetDirectoryName (ResultPath);
      options.FileName = System.IO.Path.GetFileName (ResultPath);
      options.InitialDir = baseFolder;
    }
    
    // The validator checks chosen paths for forbidden symbols relative to baseFolder, which may be
    // null.
    var validator = new ForbiddenSymbolsPathValidator (baseFolder);
    options.ValidatePath = validator.PathContainsForbiddenSymbols;
    
    var selectedPath = AppDelegate.UserInteractionProvider.SelectFileToWrite (options);

    // A null result leaves the previous target path unchanged.
    if (selectedPath != null)
    {
      ResultPath = selectedPath;
    }
  }

  [Action ("CancelAction:")]
  void CancelAction (NSObject sender)
  {
    DialogResult = UserResponse.Cancel;
    // Closing raises the delegate's Closed event, which stops the modal loop.
    Window.PerformClose (this);
  }

  [Action ("CanvasSizeSeleced:")]
  void CanvasSizeSeleced (NSButton sender)
  {
    // Sends the will/did change notifications for IsCustomSelected so bindings that depend on it
    // refresh after any radio click.
    this.WillDidChangeValue (x => x.IsCustomSelected);
  }

  [Action ("HelpClick:")]
  void HelpClick (NSObject sender)
  {
    JoinDocumentsFormHelper.OpenHelpLink ();
  }

  [Action ("OkAction:")]
  void OkAction (NSObject sender)
  {
    // Pushes a value still being typed into its bound property; without this, an uncommitted width
    // or height would be lost when the window closes.
    mainObjectController.CommitEditing ();
    DialogResult = UserResponse.Ok;
    Window.PerformClose (this);
  }

  [Outlet]
  NSObjectController mainObjectController
  {
    get => mainObjectControllerOutlet;
    set => mainObjectControllerOutlet = value;
  }

  [Outlet]
  NSButton radioCustom
  {
    get => radioCustomOutlet;
    set => radioCustomOutlet = value;
  }

  [Outlet]
  NSButton radioHorizontal
  {
    get => radioHorizontalOutlet;
    set => radioHorizontalOutlet = value;
  }

  [Outlet]
  NSButton radioSquare
  {
    get => radioSquareOutlet;
    set => radioSquareOutlet = value;
  }

  [Outlet]
  NSButton radioStories
  {
    get => radioStoriesOutlet;
    set => radioStoriesOutlet = value;
  }

  [Outlet]
  NSButton radioVertical
  {
    get => radioVerticalOutlet;
    set => radioVerticalOutlet = value;
  }

  [Outlet]
  NSSegmentedControl SourceDocumentsActionSegmentedControl
  {
    get => sourceDocumentsActionSegmentedControlOutlet;
    set => sourceDocumentsActionSegmentedControlOutlet = value;
  }

  [Outlet]
  NSTextField warningLabel
  {
    get => warningLabelOutlet;
    set => warningLabelOutlet = value;
  }

  /// <summary>
  /// Disposes each connected outlet and clears its reference; outlets that are already null are
  /// skipped.
  /// </summary>
  void ReleaseDesignerOutlets ()
  {
    if (mainObjectController != null)
    {
      mainObjectController.Dispose ();
      mainObjectController = null;
    }

    if (radioCustom != null)
    {
      radioCustom.Dispose ();
      radioCustom = null;
    }

    if (radioHorizontal != null)
    {
      radioHorizontal.Dispose ();
      radioHorizontal = null;
    }

    if (radioSquare != null)
    {
      radioSquare.Dispose ();
      radioSquare = null;
    }

    if (radioStories != null)
    {
      radioStories.Dispose ();
      radioStories = null;
    }

    if (radioVertical != null)
    {
      radioVertical.Dispose ();
      radioVertical = null;
    }

    if (SourceDocumentsActionSegmentedControl != null)
    {
      SourceDocumentsActionSegmentedControl.Dispose ();
      SourceDocumentsActionSegmentedControl = null;
    }

    if (warningLabel != null)
    {
      warningLabel.Dispose ();
      warningLabel = null;
    }
  }
}
