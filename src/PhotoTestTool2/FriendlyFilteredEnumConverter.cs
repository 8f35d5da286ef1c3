/*
 * Extends the friendly enum converter so a property can restrict its list of choices to a subset
 * of enum values. The property is tagged with FilterAttribute, which names a type and a public
 * static parameterless method. GetFilterAttribute resolves that method once into a Filter
 * delegate, and GetStandardValues calls it to build the list. Without the attribute the converter
 * behaves like its base.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace PhotoTestTool2
{
    public class FriendlyFilteredEnumConverter : FriendlyEnumConverter
    {
        /// <summary>
        /// Cached delegate: once set, it is returned for every later context, so one converter
        /// instance serves a single filter.
        /// </summary>
        private Filter? filterMethod;

        public FriendlyFilteredEnumConverter(Type type) : base(type)
        {
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext? context)
        {
            if (GetFilterAttribute(context) != null)
            {
                return true;
            }
            return base.GetStandardValuesSupported(context);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext? context)
        {
            var filter = GetFilterAttribute(context);
            if (filter is null)
                return base.GetStandardValues(context);
            // The filter is invoked on each call, so its result can change between calls even
            // though the delegate is cached.
            return new StandardValuesCollection(filter().ToArray());
        }

        private Filter? GetFilterAttribute(ITypeDescriptorContext? context)
        {
            if (filterMethod is not null)
                return filterMethod;

            // Reads the attribute from the property being edited; a missing context, descriptor or
            // attribute yields null, and the caller then uses the base standard values.
            if (context?.PropertyDescriptor?.Attributes[typeof(FilterAttribute)] is not FilterAttribute filterAttribute)
                return null;
            // For CreateDelegate to bind it, the method must be public and static and match the
            // Filter signature, taking no arguments and returning IEnumerable<Enum>.
            var method = filterAttribute.Type.GetMethod(filterAttribute.FilterMethodName, BindingFlags.Static | BindingFlags.Public);
            filterMethod = (Filter)method.CreateDelegate(typeof(Filter));

            return filterMethod;
        }

        [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
        public class FilterAttribute : Attribute
        {
            public FilterAttribute(Type type, string filterMethodName)
            {
                Type = type;
                FilterMethodName = filterMethodName;
            }

            public Type Type { get; }
            public string FilterMethodName { get; }
        }

        private delegate IEnumerable<Enum> Filter();
    }
}
