/*
 * Class-only, non-inherited, single-use attribute that tags a class with a name string.
 */
using System;

namespace PhotoTestTool2.Methods.Reflection
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class MethodAttribute : Attribute
    {
        public string Name { get; }

        public MethodAttribute(string name)
        {
            Name = name;
        }
    }
}
