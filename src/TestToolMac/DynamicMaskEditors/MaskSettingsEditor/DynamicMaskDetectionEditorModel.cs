/*
 * Holds one dynamic mask's editor state as properties exported for Objective-C binding: a display
 * name, a wrapped masks control, a usage flag and optional messages. Assigning MaskKind rewrites
 * Name from the kind's friendly name, which keeps the two in step.
 * ShowCustomMessageInsteadPropertyGrid is computed from CustomMessage rather than stored.
 */
using System.Diagnostics.CodeAnalysis;

using AppKit;


using Foundation;

using MacPropertyGrid;

using PhotoTestTool2;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;

using TestToolMac.CustomUI.ModalTypeEditor;

namespace TestToolMac.DynamicMaskEditors.MaskSettingsEditor;
public class DynamicMaskDetectionEditorModel: NSObject {
    [Export("Name")]
    public required NSString Name {
        get;
        set;
    }
    [Export("InUseTooltip")]
    public string InUseTooltip => StringResources.DynamicMaskDetectionUIEditorFormGreenMarkTooltip;
    [Export("NSMasksControl")]
    public ObjectWrapper<SQMethodMasksControl> NSMasksControl {
        get; set;
    }
    [Export("MaskIsUsed")]
    public bool MaskIsUsed {
        get;
        set;
    }
    [Export("CustomMessage")]
    public string? CustomMessage {
        get;
        set;
    }
    [Export("WarningMessage")]
    public NSMutableAttributedString? WarningMessage {
        get;
        set;
    }
    [Export("ShowCustomMessageInsteadPropertyGrid")]
    public bool ShowCustomMessageInsteadPropertyGrid => !string.IsNullOrEmpty(CustomMessage);
    public DynamicMaskDetectionEditorModel() {
    }
    [SetsRequiredMembers]
    public DynamicMaskDetectionEditorModel(DynamicMaskType maskType, SQMethodMasksControl masksControl) : this() {
        MaskKind = maskType.MaskKind;
        NSMasksControl = new ObjectWrapper<SQMethodMasksControl>(masksControl);
    }
    DynamicMaskKind _maskKind;
    public DynamicMaskKind MaskKind {
        get { return _maskKind; }
        // Name is set on every assignment here, which is what lets the two-argument constructor
        // claim SetsRequiredMembers.
        [MemberNotNull(nameof(Name))]
        set {
            _maskKind = value;
            Name = (NSString)_maskKind.GetFriendlyName();
        }
    }
}
