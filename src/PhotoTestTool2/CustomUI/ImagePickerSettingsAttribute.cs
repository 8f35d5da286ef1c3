/*
 * Marks a property with image-picker options. Its only option, AllowEmptySelection, is true when
 * the parameterless form is used.
 */
using System;

namespace PhotoTestTool2.CustomUI;

[AttributeUsage(AttributeTargets.Property)]
public class ImagePickerSettingsAttribute : Attribute
{
    public bool AllowEmptySelection { get; set; }

    public ImagePickerSettingsAttribute() : this(true)
    {
    }

    public ImagePickerSettingsAttribute(bool allowEmptySelection)
    {
        AllowEmptySelection = allowEmptySelection;
    }
}
