using System;
using CocoaUtils;
using Foundation;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.CustomUI.CollectionEditor;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Properties;
using TestToolMac.MethodEditor.MethodHelpWindow;

namespace TestToolMac.MethodEditor;

public partial class MethodListEditorController
{
    /// <summary>The segments of the methods' +/- control, in their order</summary>
    enum MethodsButton
    {
        /// <summary>
        /// Values double as segment indices, so their order must match ButtonNames and the
        /// control's segments.
        /// </summary>
        Add,
        Remove,
        ShiftUp,
        ShiftDown,
        Copy,
        Cut,
        Paste,
    }

    /// <summary>Key codes (kVK_*) of the keys the method list answers</summary>
    enum KeyboardKeySymbol : ushort
    {
        /// <summary>
        /// Virtual key codes follow key position, not the character typed, so these keys match
        /// regardless of keyboard layout.
        /// </summary>
        BracketRight = 0x1E,
        BracketLeft = 0x21,
        Delete = 0x33,
        N = 0x2D,
        ForwardDelete = 0x75,
    }

    /// <summary>The labels of the methods' +/- control: the add, remove and move segments show images</summary>
    static readonly string[] ButtonNames =
    {
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        StringResources.MethodEditorCopy,
        StringResources.MethodEditorCut,
        StringResources.MethodEditorPaste,
    };

    readonly NSMutableArray<NSMethodInfo> _methodInfoArray = new();
    readonly NSWinDelegate winDelegate = new();
    IItemDescriptor<SQMethodBase> methodDescriptor;
    Type[] newMethodTypes;
    MethodHelpWindowController helpWindowController;

    /// <summary>The services the editor's property grid and editors are given: the caller's, and the editor's own</summary>
    public RuntimeServiceProvider ServiceProvider { get; private set; }

    /// <summary>Whether the methods were changed while the editor was open</summary>
    public bool IsEdited { get; private set; }

    public MethodListEditorController(IServiceProvider serviceProvider) : base("MethodListEditor")
    {
        // Set before Initialize runs, so the editor's setup can register its own services on top
        // of the caller's.
        ServiceProvider = new RuntimeServiceProvider(serviceProvider);
        Initialize();
    }
}
