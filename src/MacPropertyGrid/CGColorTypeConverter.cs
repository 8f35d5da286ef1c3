/*
 * Converts CGColor values to and from other types by routing them through the type converter
 * registered for NSColor. On the way out it wraps the CGColor in an NSColor, and on the way in it
 * takes the CGColor of the resulting NSColor. MacTypeEditor attaches it to CGColor through the
 * type descriptor.
 */
using System.Drawing;

using System.ComponentModel;

namespace MacPropertyGrid;

internal class CGColorTypeConverter : ColorConverter
{
	public override bool GetStandardValuesSupported (ITypeDescriptorContext context) => false;

	public override object? ConvertTo (ITypeDescriptorContext? context, System.Globalization.CultureInfo? culture, object? value, Type destinationType)
	{
		var underlyingConverter = TypeDescriptor.GetConverter (typeof (AppKit.NSColor));
		// A null value passes through as a null NSColor, while a non-null value that is not a
		// CGColor throws on the cast.
		var monoColor = value is not null ? AppKit.NSColor.FromCGColor ((CoreGraphics.CGColor) value) : null;
		return underlyingConverter.ConvertTo (context, culture, monoColor, destinationType);
	}

	public override object? ConvertFrom (ITypeDescriptorContext? context, System.Globalization.CultureInfo? culture, object value)
	{
		var monoColor = TypeDescriptor.GetConverter (typeof (AppKit.NSColor)).ConvertFrom (context, culture, value) as AppKit.NSColor;
		if (monoColor is not null) {
			return monoColor.CGColor;
		}
		// Also reached when the NSColor converter yields null or something other than an NSColor.
		return null;
	}

	public override bool CanConvertFrom (ITypeDescriptorContext context, Type sourceType) => false;

	public override bool CanConvertTo (ITypeDescriptorContext context, [System.Diagnostics.CodeAnalysis.NotNullWhen (true)] Type destinationType) => TypeDescriptor.GetConverter (typeof (AppKit.NSColor)).CanConvertTo (context, destinationType);
}
