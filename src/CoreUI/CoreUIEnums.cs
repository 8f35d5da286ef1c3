/*
 * Wraps enum values in NSObject subclasses so they can be passed to Foundation APIs that expect
 * objects, with Description built from the wrapped member. The generic subclass adds typed access,
 * implicit conversions in both directions, and value equality, so two wrappers of the same member
 * compare equal both in .NET and through Objective-C isEqual:.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using PhotoTestTool2;

namespace OneOf
{
    [AttributeUsage(AttributeTargets.Enum, Inherited = false, AllowMultiple = false)]
    file sealed class GenerateOneOfAttribute : Attribute
    {
        public GenerateOneOfAttribute() { }

    }
}

namespace CoreUI
{
    public abstract class NSEnumWrapper : NSObject
    {
        public virtual Enum WrappedEnumItem { get; }

        public override string Description => WrappedEnumItem.GetFriendlyName();

        public static NSEnumWrapper<U> Create<U>(U enumItem) where U : Enum
        {
            return new NSEnumWrapper<U>(enumItem);
        }

        public static NSEnumWrapper<U>[] GetValues<U>() where U : Enum
        {
            // Distinct drops aliases sharing one numeric value: an enum with A = 1 and B = 1
            // yields a single wrapper.
            return Enum.GetValues(typeof(U))
                .Cast<U>().Distinct()
                .Select(x => Create(x))
                .ToArray();
        }

        protected NSEnumWrapper(Enum enumItem)
        {
            WrappedEnumItem = enumItem;
        }
    }


    public class NSEnumWrapper<T> : NSEnumWrapper where T : Enum
    {
        public new T WrappedEnumItem
        {
            get => (T)base.WrappedEnumItem;
        }
        

        public NSEnumWrapper(T enumItem) : base(enumItem)
        {
        }

        public static implicit operator T(NSEnumWrapper<T> i) => i.WrappedEnumItem;
        /// <summary>
        /// Each conversion allocates a new wrapper, so equality rests on the wrapped value rather
        /// than on reference identity.
        /// </summary>
        public static implicit operator NSEnumWrapper<T>(T i) => Create<T>(i);

        public static bool operator ==(NSEnumWrapper<T> left, NSEnumWrapper<T> right)
        {
            // The default comparer handles nulls before calling Equals: two nulls are equal, and
            // one null is unequal.
            return EqualityComparer<NSEnumWrapper<T>>.Default.Equals(left, right);
        }

        public static bool operator !=(NSEnumWrapper<T> left, NSEnumWrapper<T> right)
        {
            return !(left == right);
        }

        public override bool Equals(object? obj)
        {
            return obj is NSEnumWrapper<T> o && EqualityComparer<T>.Default.Equals(WrappedEnumItem, o.WrappedEnumItem);
        }

        [Export("isEqual:")]
        public override bool IsEqual(NSObject anObject)
        {
            // Native collections and comparisons then match wrappers of the same member.
            return Equals(anObject);
        }

        public override int GetHashCode()
        {
            // Hashes follow Equals, so equal members always hash alike.
            return WrappedEnumItem.GetHashCode();
        }
    }
}
