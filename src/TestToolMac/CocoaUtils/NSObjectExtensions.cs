using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using Foundation;
using ObjCRuntime;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace TestToolMac.CocoaUtils;

/// <summary>
/// Maps C# members to the Objective-C selector names in their [Export] or [Action] attributes, so
/// KVO and bindings use the registered name rather than the C# name.
/// </summary>
public static class NSObjectExtensions
{
    /// <summary>
    /// Includes non-public and static members, so private [Export] properties such as the
    /// controller's RangeList are found.
    /// </summary>
    const BindingFlags BindingFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

    public static void Bind<T, TProp, TSrc>(this T self, Expression<Func<T, TProp>> dstProp, TSrc observableSrcObj, Expression<Func<TSrc, TProp>> srcProp, NSBindingOptions options = null)
            where T : NSObject
            where TSrc : NSObject
    {
        // The source property is resolved against the source object's type, the destination
        // against self's type.
        self.Bind(dstProp, observableSrcObj, observableSrcObj.GetExportName(srcProp), options);
    }

    public static void Bind<T, TProp, TSrc>(this T self, Expression<Func<T, TProp>> dstProp, TSrc observableSrcObj, string srcProp, NSBindingOptions options = null)
            where T : NSObject
            where TSrc : NSObject
    {
        self.Bind((NSString)self.GetExportName(dstProp), observableSrcObj, srcProp, options);
    }

    /// <summary>
    /// With [CallerMemberName], a call from inside a property gets that property's name. Passing
    /// null explicitly throws.
    /// </summary>
    public static void WillChangeValue(this NSObject obj, [CallerMemberName] string? propName = null)
    {
        var name = GetExportName(obj.GetType(), propName ?? throw new ArgumentNullException(nameof(propName)));
        obj.WillChangeValue(name);
    }

    public static void WillChangeValue<T, TProp>(this T obj, Expression<Func<T, TProp>> property)
            where T : NSObject
    {
        var exportName = obj.GetExportName(property);
        obj.WillChangeValue(exportName);
    }

    public static void DidChangeValue(this NSObject obj, [CallerMemberName] string? propName = null)
    {
        var name = GetExportName(obj.GetType(), propName ?? throw new ArgumentNullException(nameof(propName)));
        obj.DidChangeValue(name);
    }

    public static void DidChangeValue<T, TProp>(this T obj, Expression<Func<T, TProp>> property)
            where T : NSObject
    {
        var exportName = obj.GetExportName(property);
        obj.DidChangeValue(exportName);
    }

    /// <summary>
    /// Sends will-change and did-change back to back. When called after the value is stored,
    /// observers asking for the old value get the new one.
    /// </summary>
    public static void WillDidChangeValue(this NSObject obj, [CallerMemberName] string? propName = null)
    {
        var exportName = obj.GetExportName(propName ?? throw new ArgumentNullException(nameof(propName)));
        obj.WillDidChangeValueImpl(exportName);
    }

    public static void WillDidChangeValue<T, TProp>(this T obj, Expression<Func<T, TProp>> property)
            where T : NSObject
    {
        var exportName = obj.GetExportName(property);
        obj.WillDidChangeValueImpl(exportName);
    }

    static void WillDidChangeValueImpl(this NSObject obj, string exportName)
    {
        obj.WillChangeValue(exportName);
        obj.DidChangeValue(exportName);
    }

    public static string GetExportName<T, TProp>(this T c, Expression<Func<T, TProp>> property)
            where T : NSObject
    {
        ArgumentNullException.ThrowIfNull(property, nameof(property));
        // A body that is not a member access, such as x => x.A + 1, fails this cast with
        // InvalidCastException rather than ArgumentException.
        var expression = (MemberExpression)property.Body;
        var member = (expression.Member as PropertyInfo) ?? throw new ArgumentException("The lambda expression 'property' should point to a valid Property", nameof(property));
        // Rejects x => other.Prop and x => x.A.B, whose accessed object is not the lambda's own
        // parameter of type T.
        if (expression.Expression?.Type != typeof(T))
            throw new ArgumentException("Lambda expression should be like `x => x.myProp` (note the same `x` on the left and on the right sides of `=>`", nameof(property));

        return GetName<ExportAttribute>([member]);
    }

    public static string GetExportName<T>(this T self, Expression<Action<T>> methodExpression)
            where T : NSObject
    {
        return GetExportNameImpl<T, ExportAttribute>(self, methodExpression);
    }

    static string GetExportNameImpl<T, TAttr>(this T c, Expression<Action<T>> methodExpression)
            where T : NSObject
            where TAttr : ExportAttribute
    {
        ArgumentNullException.ThrowIfNull(methodExpression, nameof(methodExpression));
        if (methodExpression.Body is not MethodCallExpression expression)
            throw new ArgumentException("The lambda expression should be a method call like x => x.MyMethod() or x => x.MyMethod(default!, default!)");
        // Rejects static calls (no Object) and calls on anything but the lambda's parameter.
        if (expression.Object is not ParameterExpression pe || pe.Type != typeof(T))
            throw new ArgumentException("Lambda expression should be like x => x.MyMethod() (note the same x on the left and on the right sides of =>)");

        return GetName<TAttr>([expression.Method]);
    }

    /// <summary>
    /// Provides compile-type safe string representation for Export property or method
    /// </summary>
    /// <typeparam name="T">An object class to get [Export(...)] property name from</typeparam>
    /// <returns>ExportGetter which provides compile-time save access to [Export] properties</returns>
    public static ExportGetter<T> GetExportName<T>()
            where T : NSObject
    {
        return new ExportGetter<T>();
    }

    /// <summary>
    /// Provides compile-type safe string representation for Export property or method
    /// </summary>
    /// <typeparam name="T">An object class to get [Export(...)] property name from</typeparam>
    /// <returns>ExportGetter which provides compile-time save access to [Export] properties</returns>
    public static ExportGetter<T> GetExportName<T>(string prefix)
            where T : NSObject
    {
        return new ExportGetter<T>(prefix);
    }

    /// <summary>
    /// This method should never be used directly. Use `GetExportName(x => x.MyProp)` instead 
    /// </summary>
    public static string GetExportName(this Type objType, string methodOrPropertyName)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(methodOrPropertyName, nameof(methodOrPropertyName));
        // GetMethod throws AmbiguousMatchException when a type in the chain declares several
        // overloads of the name.
        var members = GetMembers(objType, methodOrPropertyName, getProps: true, getMethods: true);
        if (!members.Any()) throw new ArgumentException("Can't get MethodInfo or PropertyInfo for " + methodOrPropertyName);
        return GetName<ExportAttribute>(members);
    }

    /// <summary>
    /// This method should never be used directly. Use `this.GetExportName(x => x.MyProp)` instead 
    /// </summary>
    public static string GetExportName<TThis>(this TThis obj, string methodOrPropertyName)
            where TThis : NSObject
    {
        return GetExportName(obj.GetType(), methodOrPropertyName);
    }

    /// <summary>
    /// This method should never be used directly. Use `GetExportName(x => x.MyProp)` instead 
    /// </summary>
    public static string GetActionName(this Type objType, string methodName)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(methodName, nameof(methodName));

        var members = GetMembers(objType, methodName, getProps: false, getMethods: true);
        if (!members.Any()) throw new ArgumentException("Can't get MethodInfo for " + methodName);
        return GetName<ActionAttribute>(members);
    }
    /// <summary>
    /// This method should never be used directly. Use `GetExportName(x => x.MyProp)` instead 
    /// </summary>
    public static string GetActionName(this NSObject obj, string methodName)
    {
        return GetActionName(obj.GetType(), methodName);
    }

    public static string GetActionName<T>(this T self, Expression<Action<T>> methodExpression)
        where T : NSObject
    {
        return GetExportNameImpl<T, ActionAttribute>(self, methodExpression);
    }

    /// <summary>
    /// Sets the specified property value with WillChangeValue and DidChangeValue notifications
    /// </summary>
    /// <typeparam name="T">Property type</typeparam>
    /// <param name="obj">Object instance</param>
    /// <param name="propertyStorage">Reference to the property's actual storage (typically private field)</param>
    /// <param name="newValue">New value to set</param>
    /// <param name="propertyName">Name of the property (automatically populated by compiler)</param>
    /// <exception cref="ArgumentNullException">Thrown when propertyName is null</exception>
    public static void SetProperty<T>(this NSObject obj, ref T propertyStorage, T newValue, [CallerMemberName] string? propertyName = null)
    {
        // The name is resolved before the field is written, so a property without [Export] throws
        // and leaves the storage unchanged.
        var exportName = obj.GetExportName(propertyName ?? throw new ArgumentNullException(nameof(propertyName)));

        // Notify KVO observers and Cocoa Bindings before change
        obj.WillChangeValue(exportName);

        // Update the property storage
        propertyStorage = newValue;

        // Notify KVO observers and Cocoa Bindings after change
        obj.DidChangeValue(exportName);
    }

    /// <summary>
    /// Because ActionAttribute derives from ExportAttribute, a lookup for ExportAttribute also
    /// matches an [Action] attribute.
    /// </summary>
    static string GetName<TAttr>(IEnumerable<MemberInfo> memberInfo)
            where TAttr : ExportAttribute
    {
        ArgumentNullException.ThrowIfNull(memberInfo, nameof(memberInfo));
        var membersArray = memberInfo.ToArray();
        if (membersArray.Length == 0) throw new ArgumentException("Members list is empty", nameof(memberInfo));
        // Only the first member's attribute is read. The members come most-derived first, methods
        // before properties, so an unexported first match throws even if a later one is exported.
        var property = membersArray.Select(m => m.GetCustomAttribute<TAttr>()).FirstOrDefault();

        if (property == null)
            throw new ArgumentException("Can't find " + typeof(TAttr).Name + " on specified property " + membersArray[0].Name);

        if (string.IsNullOrWhiteSpace(property.Selector))
            throw new ArgumentException(typeof(TAttr).Name + " selector is not set for property " + membersArray[0].Name);

        return property.Selector!;
    }

    [UnconditionalSuppressMessage("Trimming", "IL2070", Justification = "Apple Registrar guarantees [Export]/[Action] preservation. These members will not be trimmed.")]
    [UnconditionalSuppressMessage("Trimming", "IL2072", Justification = "Apple Registrar guarantees [Export]/[Action] preservation. These members will not be trimmed.")]
    static MemberInfo[] GetMembers(Type objType, string memberName, bool getProps, bool getMethods)
    {
        var inheritance = GetInheritanceChain(objType);

        var methodInfos = Enumerable.Empty<MemberInfo>();
        var propertyInfos = Enumerable.Empty<MemberInfo>();
        if (getMethods)
            methodInfos = inheritance.Select(t => t.GetMethod(memberName, BindingFlags));
        if (getProps)
            propertyInfos = inheritance.Select(t => t.GetProperty(memberName, BindingFlags));
        // Types without a member of that name yield null and are dropped here.
        return methodInfos.Concat(propertyInfos).Where(m => m is not null).ToArray()!;
    }

    /// <summary>
    /// Returns objType first, then its base types, stopping before NSObject, so NSObject's own
    /// members are never searched.
    /// </summary>
    static List<Type> GetInheritanceChain(Type objType)
    {
        var checkInheritance = new List<Type>
        {
            objType ?? throw new ArgumentNullException(nameof(objType))
        };

        var res = checkInheritance;

        // find inheritance chain
        while (objType.BaseType != null && objType.BaseType != typeof(NSObject))
        {
            checkInheritance.Add(objType.BaseType);
            objType = objType.BaseType;
        }
        return res;
    }

    /// <summary>
    /// Builds selector strings without an instance. The lookups read only the expression, so
    /// default(T) (null) is passed as the object. The prefix makes key paths, e.g. "selection." +
    /// "Name" gives "selection.Name".
    /// </summary>
    public class ExportGetter<T>
            where T : NSObject
    {
        string prefix;

        public ExportGetter(string prefix)
        {
            this.prefix = prefix;
        }

        public ExportGetter()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Returns [Export(...)] selector name for propery defined on this class / inheritance chain
        /// </summary>
        /// <param name="property">x => x.MyProperty lambda expression</param>
        /// <typeparam name="TProp">Property type</typeparam>
        /// <exception cref="ArgumentNullException">If `property` param is `null`</exception>
        /// <exception cref="ArgumentException">If property does not exist or not marked with [Export]</exception>
        public string GetExportName<TProp>(Expression<Func<T, TProp>> property)
        {
            return prefix + NSObjectExtensions.GetExportName(default(T)!, property);
        }

        public string GetExportName(Expression<Action<T>> propertyOrMethodExpression)
        {
            return prefix + NSObjectExtensions.GetExportName(default(T)!, propertyOrMethodExpression);
        }

        /// <summary>
        /// Returns [Action(...)] selector name for method defined on this class / inheritance chain
        /// </summary>
        /// <param name="methodExpression">x => x.MyMethod() lambda expression</param>
        /// <exception cref="ArgumentNullException">If `methodExpression` param is `null`</exception>
        /// <exception cref="ArgumentException">If property does not exist or not marked with [Action]</exception>
        public string GetActionName(Expression<Action<T>> methodExpression)
        {
            return prefix + NSObjectExtensions.GetActionName(default(T)!, methodExpression);
        }
    }
}
