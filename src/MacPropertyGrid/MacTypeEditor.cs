/*
 * Registers the color editor for four color types and a converter for CGColor, and serves as the
 * base for property grid value editors. Subclasses supply a xib name, a row height and an
 * EditValue override. The base EditValue returns its input unchanged. SafeShowModalWindow shows an
 * editor window and tears the window down if showing fails.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

using AppKit;

using Foundation;

using MacPropertyGrid.VisualDesign.ValueEditors.ColorEditor;

namespace MacPropertyGrid;

[Register ("MacTypeEditor")]
public class MacTypeEditor : NSObject
{
	#region Constructors

	public const float DefaultRowHeight = 23f;

	/// <summary>
	/// Runs once, before the first instance is created or any static member other than the constant
	/// is used, so lookups made after that see the registrations.
	/// </summary>
	static MacTypeEditor ()
		=> RegisterTypeDescriptor ();

	private static void RegisterTypeDescriptor ()
	{
		// The editor base type is MacTypeEditor, so a TypeDescriptor.GetEditor call with that base
		// type finds ColorEditor for Color, Color?, NSColor and CGColor.
		TypeDescriptor.AddAttributes (typeof (Color),
			new EditorAttribute (typeof (ColorEditor), typeof (MacTypeEditor)));

		TypeDescriptor.AddAttributes (typeof (Color?),
		new EditorAttribute (typeof (ColorEditor), typeof (MacTypeEditor)));

		TypeDescriptor.AddAttributes (typeof (NSColor),
		new EditorAttribute (typeof (ColorEditor), typeof (MacTypeEditor)));

		TypeDescriptor.AddAttributes (typeof (CoreGraphics.CGColor),
		new EditorAttribute (typeof (ColorEditor), typeof (MacTypeEditor)));

		// CGColor also gets a converter, so its text conversions go through the NSColor converter.
		TypeDescriptor.AddAttributes (typeof (CoreGraphics.CGColor),
		new TypeConverterAttribute (typeof (CGColorTypeConverter)));
	}

	public MacTypeEditor () : base ()
	{
	}
	#endregion

	public virtual string XibName { get; protected set; } = "ButtonEditorCellView";
	public virtual float RowHeight { get; protected set; } = DefaultRowHeight;

	public object? EditValue (IServiceProvider? provider, object? value)
		=> EditValue (null, provider, value);
	/// <summary>
	/// By default the value comes back unchanged; the two-argument overload reaches this with a
	/// null context.
	/// </summary>
	public virtual object? EditValue (ITypeDescriptorContext? context, IServiceProvider? provider, object? value)
		=> value;

	/// <summary>
	/// Defaults to the xib name, so subclasses that only set XibName share one identifier per xib.
	/// </summary>
	public virtual string Identifier => XibName;

	protected void SafeShowModalWindow (NSWindowController controller)
	{
		try {
			controller.ShowWindow (this);
		} catch (Exception) {
			// The delegate is cleared before closing so no window delegate callbacks run during
			// the close; the original exception is then rethrown.
			if (controller.Window is not null) {
				controller.Window.Delegate = null;
				controller.Window.Close ();
			}
			throw;
		}
	}

	[Conditional ("DEBUG")]
	private void LogException (Exception ex)
	{
	}
}
