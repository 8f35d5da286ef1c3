/*
 * Edits one color-valued property, held by a VDPropertyWrapper, inside a table cell, and keeps a
 * NullableColorWell in step with it through key-value bindings on the exported NSColor property.
 * NSColor converts between the NSColor the well shows and the property's declared type (NSColor,
 * CGColor, System.Drawing.Color or its nullable form), while Color reads the wrapped value and
 * writes it through EditValue. Setting ObjectValue moves the PropertyValueChanged subscription to
 * the new wrapper, so outside edits refresh the well. Clicking or focusing the text field opens
 * the well, and the edit button resets the value first.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using AppKit;
using CocoaUtils;
using CoreGraphics;
using Foundation;
using MacPropertyGrid.VisualDesign.Wrappers;
using ObjCRuntime;
using OneOf;
using TestToolMac.CocoaUtils;

namespace MacPropertyGrid.VisualDesign.ValueEditors.ColorEditor;

[Register("ColorEditorCellView")]
public class ColorEditorCellView : NSTableCellView
{
    /// <summary>
    /// A hard cast, so a non-null ObjectValue that is not a wrapper throws here; a null ObjectValue
    /// gives null.
    /// </summary>
    private VDPropertyWrapper PropertyWrapper => (VDPropertyWrapper)this.ObjectValue;
    private ITypeDescriptorContext TypeDescriptorContext => this.PropertyWrapper;

    public ColorEditorCellView() { }
    public ColorEditorCellView(NativeHandle handle) : base(handle) { }

    [Export("initWithCoder:")]
    public ColorEditorCellView(NSCoder coder) : base(coder) { }

    public override void AwakeFromNib()
    {
        base.AwakeFromNib();
        // Outlets are only connected once the nib has loaded, so bindings and handlers are set up
        // here rather than in the constructors.
        this.Initialize();
    }

    private void Initialize()
    {
        // The two Bind calls pair this cell's NSColor with the well's NullableColor, one call for
        // each direction.
        this.Bind(x => x.NSColor, this.colorWell, y => y.NullableColor);
        this.colorWell.Bind(x => x.NullableColor, this, y => y.NSColor);
        
        this.txt.BecomeFirstResponderEvent += this.TxtOnBecomeFirstResponderEvent;
        this.txt.MouseDownEvent += this.TxtOnMouseDownEvent;
    }
    
    private void TxtOnMouseDownEvent(object sender, NSEvent e)
    {
        // A read-only text field does not take focus, so a click opens the well instead; an
        // already active well is left alone.
        if (!this.txt.Editable && !this.colorWell.IsActive)
        {
            this.colorWell.Activate(true);
        }
    }
    private void TxtOnBecomeFirstResponderEvent(object? sender, EventArgs e)
    {
        if (!this.colorWell.IsActive)
        {
            this.colorWell.Activate(true);
        }
    }
    
    public override NSObject ObjectValue
    {
        get => base.ObjectValue;
        set
        {
            // Detach from the previous wrapper first, so a reused cell stops reacting to the row
            // it showed before.
            if (base.ObjectValue is VDPropertyWrapper oldPropertyWrapper)
            {
                oldPropertyWrapper.PropertyValueChanged -= this.OnPropertyValueChanged;
            }
            
            // The will/did pair around the swap tells observers such as the well that NSColor now
            // reflects the new row.
            this.WillChangeValue(x => x.NSColor);
            base.ObjectValue = value;

            if (value is VDPropertyWrapper newPropertyWrapper)
            {
                newPropertyWrapper.PropertyValueChanged += this.OnPropertyValueChanged;
            }
            this.DidChangeValue(x => x.NSColor);
        }
    }

    private void OnPropertyValueChanged(object sender, VDPropertyWrapper.PropertyChangedEventArgsWithOldValue e)
    {
        // Any change reported by the wrapper re-announces NSColor, so bound views read the value
        // again.
        this.WillDidChangeValue(x => x.NSColor);
    }
    
    [Export("NSColor")]
    public NSColor? NSColor 
    {
        // Each union case is converted on its own; a null CGColor or an empty nullable
        // System.Drawing.Color gives a null NSColor.
        get => this.Color.Match(
            nsColor => nsColor,
            cgColor => cgColor is not null ? NSColor.FromCGColor(cgColor) : null,
            sdColor => sdColor.HasValue ? NSColor.FromRgba(sdColor.Value.R, sdColor.Value.G, sdColor.Value.B, sdColor.Value.A) : null
        );
        set
        {
            byte ComponentToByte(NFloat component)
            {
                // Components run from 0 to 1; 0.5 gives 127.5, which rounds away from zero to 128,
                // and 1.0 gives 255.
                return (byte)Math.Round((double)(component * byte.MaxValue), MidpointRounding.AwayFromZero);
            }
            
            // An equal value returns early, so the binding's own echo of a write does not trigger
            // another edit.
            if (this.NSColor.IsEquals(value))
            {
                return;
            }

            // The declared property type, not the stored value's type, decides the conversion.
            var type = this.TypeDescriptorContext?.PropertyDescriptor?.PropertyType;

            if (type == null)
            {
                this.Color = (NSColor?)null;
            }
            else if (type == typeof(NSColor))
            {
                this.Color = value;
            }
            else if (type == typeof(CGColor))
            {
                this.Color = value?.CGColor;
            }
            else if (type == typeof(System.Drawing.Color) || type == typeof(System.Drawing.Color?) && value is not null)
            {
                try
                {
                    // A null for a non-nullable Color throws on purpose, so it reaches the alert
                    // below.
                    if (value is null) throw new Exception("<null> is not valid value for the Color");
                    this.Color = System.Drawing.Color.FromArgb(
                        ComponentToByte(value.AlphaComponent),
                        ComponentToByte(value.RedComponent),
                        ComponentToByte(value.GreenComponent),
                        ComponentToByte(value.BlueComponent)
                    );
                }
                catch (Exception)
                {
                    new NSAlert()
                    {
                        InformativeText = "The entered value is not valid for a Color. " +
                                          "Make sure that you have entered a non-null RGB/RGBA color."
                    }.RunModal();
                    // Re-announcing NSColor after the alert, on a later main-thread pass, makes
                    // the well show the stored value again.
                    this.BeginInvokeOnMainThread(() => this.WillDidChangeValue(x => x.NSColor));
                }
            }
            else if (type == typeof(System.Drawing.Color?))
            {
                this.Color = (System.Drawing.Color?)null;
            }
            else
            {
                throw new Exception($"Unsupported property type {type}.");
            }
        }
    }
    
    private ColorEditorColors Color
    {
        get
        {
            var type = this.TypeDescriptorContext?.PropertyDescriptor?.PropertyType;

            // A declared type outside SupportedTypes throws before the value is even read.
            if (type is not null && !ColorEditorColors.SupportedTypes.Contains(type))
            {
                throw new ArgumentException($"Unsupported color type: {type}");
            }

            // With no wrapper or no value, the null case yields an empty nullable
            // System.Drawing.Color.
            return this.PropertyWrapper?.Value?.WrappedObject switch
            {
                NSColor nsc => (ColorEditorColors)nsc,
                CGColor cg => (ColorEditorColors)cg,
                System.Drawing.Color sdc => (ColorEditorColors)sdc,
                { } o => throw new ArgumentException($"Unsupported color type: {o.GetType()}"),
                null => (ColorEditorColors)(System.Drawing.Color?)null 
            };
        }
        set
        {
            // Without a wrapper the write is dropped silently.
            if (this.PropertyWrapper is null) return;
            
            this.WillChangeValue(x => x.NSColor);
            // value.Value unwraps whichever color object the union holds.
            this.PropertyWrapper.EditValue(value.Value);
            this.DidChangeValue(x => x.NSColor);
        }
    }
    
    [Export("TextEditable")] 
    private bool TextEditable => this.PropertyWrapper?.TextEditable ?? false;
    
    private static bool IsNullAllowed(PropertyDescriptor propertyDescriptor)
    {
        var propertyType = propertyDescriptor?.PropertyType;
        if (propertyDescriptor is null || propertyType is null)
        {
            return false;
        }
        
        // Attributes lookup yields null when the property has no such attribute, so the default
        // below applies.
        var settings = (ColorEditorSettingsAttribute)propertyDescriptor.Attributes[typeof(ColorEditorSettingsAttribute)];

        var isNullableValueType = Nullable.GetUnderlyingType(propertyType) is not null;
        var isNullableRefType = !propertyType.IsValueType || isNullableValueType;

        // With no settings attribute, null counts as allowed; a plain System.Drawing.Color is a
        // non-nullable value type, so it gives false, while Color? gives true unless the attribute
        // says otherwise.
        return (settings?.NullAllowed ?? true) && isNullableRefType;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Detaches this cell from the current wrapper and the text field's focus event.
            if (this.PropertyWrapper is { } w) w.PropertyValueChanged -= this.OnPropertyValueChanged;
            this.txt.BecomeFirstResponderEvent -= this.TxtOnBecomeFirstResponderEvent;
        }
        base.Dispose(disposing);
    }

    [Action("EditButtonAction:")]
    private void EditButtonAction(NSObject sender)
    {
        // The edit button clears the value where the property can take null and otherwise sets
        // white, then opens the well and focuses the text field.
        this.NSColor = IsNullAllowed(this.TypeDescriptorContext?.PropertyDescriptor) ? null : NSColor.FromRgb(255, 255, 255);
        this.colorWell.Activate(true);
        this.Window.MakeFirstResponder(this.txt);
    }

    [Outlet]
    private NullableColorWell? colorWell { get; set; }

    [Outlet]
    private TextFieldWithFirstResponderNotification? txt { get; set; }

    /// <summary>
    /// Disposes each outlet that is still set and clears its reference.
    /// </summary>
    private void ReleaseDesignerOutlets()
    {
        if (this.colorWell != null)
        {
            this.colorWell.Dispose();
            this.colorWell = null;
        }

        if (this.txt != null)
        {
            this.txt.Dispose();
            this.txt = null;
        }
    }
}
