using System.Drawing;
using AppKit;
using CoreGraphics;
using OneOf;

namespace MacPropertyGrid.VisualDesign.ValueEditors.ColorEditor;

// What OneOf's source generator makes of [GenerateOneOf] (the generator is not used here)
internal partial class ColorEditorColors
{
    /// <summary>
    /// Forwards the value to OneOfBase, which records which of the three color kinds it holds.
    /// </summary>
    protected ColorEditorColors(OneOf<NSColor, CGColor, Color?> input) : base(input)
    {
    }

    /// <summary>
    /// These conversions let an NSColor, CGColor or Color? be passed wherever a ColorEditorColors
    /// is expected.
    /// </summary>
    public static implicit operator ColorEditorColors(NSColor value) => new(value);

    public static implicit operator ColorEditorColors(CGColor value) => new(value);

    public static implicit operator ColorEditorColors(Color? value) => new(value);
}
