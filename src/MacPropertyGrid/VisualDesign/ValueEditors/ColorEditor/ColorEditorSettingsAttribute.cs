/*
 * Holds a property attribute with a NullAllowed flag, and a union over NSColor, CGColor and
 * nullable System.Drawing.Color.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using AppKit;
using CoreGraphics;
using OneOf;

namespace MacPropertyGrid.VisualDesign.ValueEditors.ColorEditor;

[AttributeUsage(AttributeTargets.Property)]
public class ColorEditorSettingsAttribute(bool nullAllowed) : Attribute
{
	public bool NullAllowed { get; } = nullAllowed;
}

[GenerateOneOf]
internal partial class ColorEditorColors : OneOfBase<NSColor, CGColor, Color?>
{
	/// <summary>
	/// Color and Color? are listed separately because a property's declared type may be either,
	/// though the union holds only Color?.
	/// </summary>
	public static readonly ReadOnlyCollection<Type> SupportedTypes = new[]
	{
		typeof(Color),
		typeof(Color?),
		typeof(CGColor),
		typeof(NSColor),
	}.AsReadOnly();
}
