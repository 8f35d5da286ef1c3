/*
 * Declares a memberless marker attribute, allowed once on a class or field.
 */
using System;

namespace PhotoTestTool2.Methods.Reflection {
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    class MethodNeedS3IntropAttribute : Attribute {
    }

}
