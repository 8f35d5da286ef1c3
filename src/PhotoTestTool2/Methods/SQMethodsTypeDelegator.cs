/*
 * Wraps a type so that its Name reports the text of a DisplayNameAttribute on that type when one
 * is present, and the type's own name otherwise. Every other member comes from TypeDelegator as it
 * stands.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    class SQMethodsTypeDelegator : TypeDelegator
    {
        public SQMethodsTypeDelegator(Type type) : base(type)
        {
        }

        public override String Name
        {
            get
            {
                string name = null;

                // Attribute.GetCustomAttribute also matches attributes derived from
                // DisplayNameAttribute.
                var displayName = Attribute.GetCustomAttribute(typeImpl, typeof(DisplayNameAttribute)) as DisplayNameAttribute;
                if (displayName != null)
                {
                    name = displayName.DisplayName;
                }
                else
                {
                    name = base.Name;
                }

                return name;
            }
        }
    }
}
