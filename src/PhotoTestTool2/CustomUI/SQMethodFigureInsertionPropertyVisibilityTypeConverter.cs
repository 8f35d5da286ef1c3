/*
 * Type converter that controls which properties a figure-insertion method shows in an expandable
 * property grid entry.
 */
using System;
using System.ComponentModel;
using System.Linq;
using PhotoTestTool2.Methods;

namespace PhotoTestTool2.CustomUI
{
    public class SQMethodFigureInsertionPropertyVisibilityTypeConverter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = base.GetProperties(context, value, attributes);

            // Any value that is not an SQMethodFigureInsertion keeps the base property list
            // unchanged.
            if (value is not SQMethodFigureInsertion method)
            {
                return properties;
            }

            if (method.IsCropped)
            {
                return properties;
            }

            // When the method is not cropped, the "ApplyMask" property is removed from the list,
            // so it shows only for cropped methods.
            return new PropertyDescriptorCollection(
                properties.Cast<PropertyDescriptor>()
                          .Where(p => p.Name != "ApplyMask")
                          .ToArray());
        }
    }
}
