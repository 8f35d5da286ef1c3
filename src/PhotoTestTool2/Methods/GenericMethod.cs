/*
 * Holds parameter values for a method type TMethod as a loose key/value bag instead of a concrete
 * instance. The keys are the MethodParameterAttribute names of TMethod's properties. Each key and
 * value is checked against metadata that MethodFactory reads once per TMethod, so only declared
 * parameters of a compatible type can be stored. Keys can be given as strings or as lambdas like x
 * => x.Prop, which GetName maps to the attribute name. Stored values keep an Enum2Int flag, and
 * GetParamsString hands the whole bag to MethodFactory for serialization.
 */
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json.Serialization;
using PhotoTestTool2.Methods.Reflection;
namespace PhotoTestTool2.Methods
{
    public class GenericMethod<TMethod> : SQMethodBase where TMethod : SQMethodBase
    {
        /// <summary>
        /// Static in a generic class, so one metadata table exists per TMethod and is shared by
        /// every instance.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, MethodFactory.MethodParameterMetadata> parametersMetadata = MethodFactory.GetParametersMetadata(typeof(TMethod));
        /// <summary>
        /// Holds only values set so far; a declared parameter that was never set, or was removed,
        /// has no entry.
        /// </summary>
        private readonly Dictionary<string, PropInfo> props = new();
        public IEnumerable<string> Keys => props.Keys;
        public object Get(string key) => Get<object>(key);
        public T Get<T>(string key)
        {
            ThrowIfInvalidParameterName(key);
            // A valid but unset key throws KeyNotFoundException from the indexer, and a value of
            // another type fails the cast.
            return (T)(props[key].Value);
        }
        public T Get<T>(Expression<Func<TMethod, T>> property)
        {
            ThrowIfInvalidParameterName(GetName(property));
            // TryGetValue matches with `is T`, so a stored null also ends in KeyNotFoundException.
            if (TryGetValue(property, out T val))
            {
                return val;
            }
            else
            {
                throw new KeyNotFoundException();
            }
        }
        public bool TryGetValue(string key, out object value)
        {
            // Unlike Get, this does not validate the key; an unknown key simply returns false.
            if (props.TryGetValue(key, out var boxedValue))
            {
                value = boxedValue.Value;
                return true;
            }
            value = null;
            return false;
        }
        public bool TryGetValue<T>(string key, out T value)
        {
            value = default;
            if (props.TryGetValue(key, out var boxedValue) &&
                boxedValue.Value is T typedValue)
            {
                value = typedValue;
                return true;
            }
            return false;
        }
        public bool TryGetValue<T>(Expression<Func<TMethod, T>> property, out T res)
        {
            string key = GetName(property);
            return TryGetValue(key, out res);
        }
        public void SetValue<T>(string key, T value)
        {
            var expectedType = GetParameterTypeOrThrow(key);
            ThrowIfInvalidValueType(key, expectedType, value);
            // Stores the declared parameter type, not the value's runtime type, and records
            // Enum2Int as false.
            props[key] = new(expectedType, value, false);
        }
        public void SetValue<T>(Expression<Func<TMethod, T>> property, T value)
        {
            SetValue(GetName(property), value);
        }
        public void SetValue<T>(string key, T value, bool enum2Int) where T : Enum
        {
            var expectedType = GetParameterTypeOrThrow(key);
            ThrowIfInvalidValueType(key, expectedType, value);
            // Same as the plain overload but keeps the caller's Enum2Int choice for enum values.
            props[key] = new(expectedType, value, enum2Int);
        }
        public void SetValue<T>(Expression<Func<TMethod, T>> property, T value, bool enum2Int) where T : Enum
        {
            SetValue(GetName(property), value, enum2Int);
        }
        public void RemoveValue(string key)
        {
            ThrowIfInvalidParameterName(key);
            // Removing a declared parameter that holds no value does nothing.
            props.Remove(key);
        }
        public void RemoveValue<T>(Expression<Func<TMethod, T>> property)
        {
            RemoveValue(GetName(property));
        }
        public Type GetPropertyType(string key)
        {
            return GetParameterTypeOrThrow(key);
        }
        public bool GetEnum2Int(string key)
        {
            ThrowIfInvalidParameterName(key);
            // Unset parameters report false.
            return props.TryGetValue(key, out var info) && info.Enum2Int;
        }
        public override string GetParamsString(bool alsoProjectRelated)
        {
            return MethodFactory.SerializeParameters<TMethod>(this, alsoProjectRelated);
        }
        private static string GetName<TProp>(Expression<Func<TMethod, TProp>> property)
        {
            ArgumentNullException.ThrowIfNull(property);
            // A body that is not a plain member access, such as a method call, fails this cast
            // with InvalidCastException.
            var member = (MemberExpression)property.Body;
            var propertyInfo = member.Member as PropertyInfo ??
                             throw new ArgumentException("The lambda expression `property' should point to a valid Property");
            // Rejects chains like x => x.Other.Prop, where the member's owner is not TMethod
            // itself.
            if (member.Expression?.Type != typeof(TMethod))
            {
                throw new ArgumentException("Lambda expression should be like x=>x.myProp (note the same x on the left and on the right sides of =>");
            }
            var attribute = propertyInfo.GetCustomAttribute<MethodParameterAttribute>();
            if (attribute == null)
            {
                throw new ArgumentException("MethodParameterAttribute not found for property " + propertyInfo.Name);
            }
            // Returns the attribute's Name, the key used throughout this class, rather than the C#
            // property name.
            return attribute.Name;
        }
        private static void ThrowIfInvalidParameterName(string key)
        {
            ArgumentNullException.ThrowIfNull(key);
            if (!parametersMetadata.ContainsKey(key))
            {
                throw new ArgumentException($"Parameter '{key}' is not defined for {typeof(TMethod).Name}.", nameof(key));
            }
        }
        private static Type GetParameterTypeOrThrow(string key)
        {
            ThrowIfInvalidParameterName(key);
            var metadata = parametersMetadata[key];
            return metadata.PropertyType;
        }
        private static void ThrowIfInvalidValueType<T>(string key, Type expectedType, T value)
        {
            if (value == null)
            {
                // Null is accepted for reference types and Nullable<T>, and rejected for plain
                // value types such as int.
                if (expectedType.IsValueType && Nullable.GetUnderlyingType(expectedType) == null)
                {
                    throw new ArgumentException($"Parameter '{key}' does not accept null.", nameof(value));
                }
                return;
            }
            var actualType = value.GetType();
            // Unwrapping Nullable lets an int value satisfy an int? parameter; no numeric widening
            // applies, so an int passed for a double parameter throws.
            var expectedValueType = Nullable.GetUnderlyingType(expectedType) ?? expectedType;
            var actualValueType = Nullable.GetUnderlyingType(actualType) ?? actualType;
            if (!expectedValueType.IsAssignableFrom(actualValueType))
            {
                throw new ArgumentException($"Parameter '{key}' expects values of type '{expectedType.Name}', but got '{actualType.Name}'.", nameof(value));
            }
        }
        /// <summary>
        /// Per-entry storage: the declared type, the value, and whether an enum should be written
        /// as an integer.
        /// </summary>
        private record PropInfo(Type PropType, object Value, bool Enum2Int = false);
    }
}
