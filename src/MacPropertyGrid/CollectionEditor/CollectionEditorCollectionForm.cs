/*
 * Window that routes key equivalents to its collection-editor controller as well as to standard
 * window handling.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace MacPropertyGrid.CollectionEditor;

[Register("CollectionEditorCollectionForm")]
public class CollectionEditorCollectionForm : NSWindow
{
    public CollectionEditorCollectionForm(NativeHandle handle) : base(handle)
    {
    }


    [Export("initWithCoder:")]
    public CollectionEditorCollectionForm(NSCoder coder) : base(coder)
    {
    }

    public override bool PerformKeyEquivalent(NSEvent theEvent)
    {
        // Non-short-circuit | always runs the base handler too; a null controller yields false.
        return (((CollectionEditorCollectionFormController)WindowController)?.PerformKey(theEvent) ?? false) | base.PerformKeyEquivalent(theEvent);
    }
}
