/*
 * Wraps one reflected property of an owner object so Cocoa bindings can show and edit it in a
 * property grid. Reads and writes go through the component-model PropertyDescriptor. A
 * TypeConverter turns values to and from text, and an optional MacTypeEditor handles richer
 * editing. Writes send key-value will/did notifications for Value and TextValue around the set,
 * then raise PropertyValueChanged with the old value; edit failures are reported through Error
 * instead of being thrown. A failed read sets HasException, which turns off CanWrite and Editable,
 * and keyPathsForValuesAffectingValueForKey ties those bindings to it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Foundation;
using TestToolMac.CocoaUtils;
using MacPropertyGrid.Properties;

#nullable enable

namespace MacPropertyGrid.VisualDesign.Wrappers
{
    [Register("VDPropertyWrapper")]
    public class VDPropertyWrapper : ObjectWrapper<PropertyInfo>, ITypeDescriptorContext, IComponent
    {
        /// <summary>
        /// Set only when the property carries ReadOnlyAttribute with IsReadOnly true; fixed for the
        /// wrapper's lifetime.
        /// </summary>
        private readonly bool forceReadonly;

        /// <summary>
        /// GetSetMethod() with no arguments finds only a public setter, so a property with a
        /// private setter is not writable here.
        /// </summary>
        private readonly bool canWrite;

        /// <summary>
        /// Recomputed on every RawValue read: true only when the most recent getter call threw.
        /// </summary>
        private bool hasException;

        public event ErrorEventHandler Error;

        private void OnError(string message)
        {
            Error?.Invoke(this, new ErrorHandlerEventArgs(message));
        }

        /// <summary>
        /// Assigns only when the new value is a different reference, so an editor that mutates the
        /// same instance and returns it causes no write and no change event. Setter failures, such
        /// as null for a non-nullable value type, are routed to Error.
        /// </summary>
        private void EditValue(object newValue, object oldValue)
        {
            if (!CanRunEditor())
                return;

            try
            {
                if (!ReferenceEquals(newValue, oldValue))
                {
                    Value = ObjectWrapper.Create(newValue);
                }
            }
            catch (Exception e)
            {
                OnError(e.Message);
            }
        }

        public void EditValue(object newValue)
        {
            if (!CanRunEditor())
                return;

            var oldValue = Value?.WrappedObject;
            EditValue(newValue, oldValue);
        }

        /// <summary>
        /// Passes this wrapper as both the descriptor context and the service provider, so editor
        /// service lookups go to the Site.
        /// </summary>
        internal void EditValue()
        {
            if (!CanRunEditor())
                return;

            var oldValue = Value?.WrappedObject;
            try
            {
                var newValue = Editor!.EditValue(this, this, oldValue);
                EditValue(newValue, oldValue);
            }
            catch (Exception e)
            {
                OnError(e.Message);
            }
        }

        /// <summary>
        /// A reference-type property passes even when not writable, so an editor can still run
        /// against the existing instance; a value-type property also needs CanWrite.
        /// </summary>
        private bool CanRunEditor()
        {
            return Editable && (CanWrite || !IsValueType);
        }

        public event EventHandler<PropertyChangedEventArgsWithOldValue> PropertyValueChanged;

        private void OnPropertyValueChanged(string propertyName, object? oldValue)
        {
            PropertyValueChanged?.Invoke(this, new PropertyChangedEventArgsWithOldValue(propertyName, oldValue));
        }

        [Export("ForceReadonly")]
        private bool ForceReadonly => forceReadonly;

        [Export("HasException")]
        private bool HasException
        {
            get { return hasException; }
            set { this.SetProperty(ref hasException, value); }
        }

        private bool enabled = true;

        /// <summary>
        /// obj is the instance whose property is read and written; read-only and writability flags
        /// are captured here.
        /// </summary>
        public VDPropertyWrapper(object obj, PropertyInfo info) : base(info)
        {
            Owner = obj;
            ReadOnlyAttribute? readonlyAttribute = WrappedObject.GetCustomAttribute<ReadOnlyAttribute>();
            forceReadonly = (readonlyAttribute != null) && readonlyAttribute.IsReadOnly;
            canWrite = info.CanWrite && (WrappedObject.GetSetMethod() != null);
        }

        [Export("SelfRef")]
        private VDPropertyWrapper SelfRef => this;

        public object Owner { get; }

        [Export("name")]
        public string Name => WrappedObject.Name;

        /// <summary>
        /// Key-value observing class hook: for the Editable, canWrite and SelfRef keys it reports
        /// HasException as a dependency, so a change in HasException re-evaluates those bindings.
        /// Any other key gets an empty set.
        /// </summary>
        [Export("keyPathsForValuesAffectingValueForKey:")]
        static public NSSet keyPathsForValuesAffectingValueForKey(NSString key)
        {
            var exportNames = NSObjectExtensions.GetExportName<VDPropertyWrapper>();
            string keyName = (string)key;
            if (keyName == exportNames.GetExportName(x => x.Editable) || keyName == exportNames.GetExportName(x => x.CanWrite) || keyName == exportNames.GetExportName(x => x.SelfRef))
            {
                return new NSSet(new string[] { exportNames.GetExportName(x => x.HasException) });
            }
            return new NSSet();
        }

        [Export("displayName")]
        public string DisplayName
        {
            get
            {
                // The attribute is looked up on the property first, then on the property's type;
                // without one the raw property name is shown.
                DisplayNameAttribute? attribute = GetAttribute<DisplayNameAttribute>();
                if (attribute == null)
                    return Name;
                return attribute.DisplayName;
            }
        }

        [Export("displayDescription")]
        public string DisplayDescription => GetAttribute<DescriptionAttribute>()?.Description ?? string.Empty;

        /// <summary>
        /// Trimmed for display only; Category keeps any surrounding whitespace.
        /// </summary>
        [Export("displayCategory")]
        public string DisplayCategory => Category.Trim();

        public string Category => GetAttribute<CategoryAttribute>()?.Category ?? StringResources.PropertyCategoryDefault;

        [Export("canWrite")]
        public bool CanWrite => (!ForceReadonly) && canWrite && !HasException;

        public bool IsValueType => WrappedObject.PropertyType.IsValueType;

        [Export("enabled")]
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                this.SetProperty(ref enabled, value);
            }
        }

        /// <summary>
        /// Only the textValue key is checked: the text is converted and the result discarded, just
        /// to see whether conversion succeeds. A null value is tried as an empty string. On failure
        /// the exception message goes into an NSError with code -1, and false rejects the edit.
        /// </summary>
        [Export("validateValue:forKey:error:")]
        public bool ValidateValue(ref NSObject? value, string key, out NSError? error)
        {
            error = null;
            if (key == textValueKeyPath)
            {
                try
                {
                    TypeConverter.ConvertFromString(this, (string?) (NSString?) value ?? string.Empty);
                    return true;
                }
                catch (Exception e)
                {
                    error = new NSError((NSString)e.Message, -1);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Resolved once from the Export attribute on TextValue, so it always matches the bound key
        /// name.
        /// </summary>
        private static readonly string textValueKeyPath = typeof(VDPropertyWrapper).GetExportName(nameof(TextValue)); 

        /// <summary>
        /// Sends will/did for both keys so bindings re-read after the owner changed outside this
        /// wrapper.
        /// </summary>
        internal void Refresh()
        {
            this.WillDidChangeValue(x => x.TextValue);
            this.WillDidChangeValue(x => x.Value);
        }

        [Export("value")]
        public ObjectWrapper? Value
        {
            get
            {
                // A read failure propagates from here after RawValue has set HasException.
                object? value = RawValue;
                if (value == null)
                    return null;

                // Enum values get their own wrapper; everything else goes through the general
                // factory.
                if (value.GetType().IsEnum)
                {
                    return new VDEnumWrapper((Enum)value);
                }
                else
                {
                    return Create(value);
                }
            }
            set
            {
                RawValue = value?.WrappedObject;
            }
        }

        private object? RawValue
        {
            get
            {
                try
                {
                    // Cleared before each read so one successful read lifts the lock from an
                    // earlier failure.
                    HasException = false;
                    return PropertyDescriptor.GetValue(Owner);
                }
                catch (Exception)
                {
                    HasException = true;
                    throw;
                }
            }
            set
            {
                // Reading the current value here can itself throw and set HasException.
                var oldValue = RawValue;
                // Example: old 5 and new 5 are Equals, so nothing is written and no events fire;
                // both null also skips.
                if ((oldValue == null && value != null) || (oldValue != null && !oldValue.Equals(value)))
                {
                    // Null into an int property throws ArgumentException; an int? property accepts
                    // it.
                    if (value == null && WrappedObject.PropertyType.IsValueType && Nullable.GetUnderlyingType(WrappedObject.PropertyType) is null)
                    {
                        throw new ArgumentException("value can't be null", nameof(value));
                    }
                    // The notifications nest: will for TextValue then Value, set, change event,
                    // then did in reverse order.
                    this.WillChangeValue(x => x.TextValue);
                    this.WillChangeValue(x => x.Value);
                    PropertyDescriptor.SetValue(Owner, value);
                    OnPropertyValueChanged(WrappedObject.Name, oldValue);
                    this.DidChangeValue(x => x.Value);
                    this.DidChangeValue(x => x.TextValue);
                }
            }
        }

        [Export("textValue")]
        public NSString? TextValue
        {
            get
            {
                string text = string.Empty;

                try
                {
                    // A getter exception arrives wrapped in TargetInvocationException; its inner
                    // message, or the exception text, is shown as the value. Any other failure
                    // leaves an empty string.
                    object? raw = RawValue;
                    text = TypeConverter.ConvertToString(this, raw);
                }
                catch (TargetInvocationException e)
                {
                    text = e.InnerException?.Message is { Length: > 0 } message ? message : $"{e.InnerException ?? e}";
                }
                catch (Exception)
                {

                }

                return (NSString)text;
            }
            set
            {
                try
                {
                    // Null text converts as an empty string; conversion and setter errors go to
                    // Error instead of reaching the binding.
                    RawValue = TypeConverter.ConvertFromString(this, value != null ? (string)value : string.Empty);
                }
                catch (Exception e)
                {
                    var message = e.InnerException?.Message ?? e.Message;
                    OnError(message);
                }

                /*
                 * We do this after setting (and especially after the potential PropertyChanged)
                 * to allow it to update any related values.
                 */
                BeginInvokeOnMainThread(() =>
                {
                    this.WillDidChangeValue(x => x.TextValue);
                });
            }
        }

        /// <summary>
        /// Backs GetService; it stays null unless a caller assigns a site.
        /// </summary>
        ISite? IComponent.Site { get; set; }

        IContainer? ITypeDescriptorContext.Container => null;

        object? ITypeDescriptorContext.Instance => Owner;

        /// <summary>
        /// Looked up by name on the declaring type at every access rather than cached.
        /// </summary>
        public PropertyDescriptor PropertyDescriptor => TypeDescriptor.GetProperties(WrappedObject.DeclaringType)[WrappedObject.Name];

        bool ITypeDescriptorContext.OnComponentChanging() => true;

        void ITypeDescriptorContext.OnComponentChanged()
        {

        }

        object? IServiceProvider.GetService(Type serviceType)
        {
            return ((IComponent)this).Site?.GetService(serviceType);
        }

        public event EventHandler? Disposed;

        private TypeConverter? typeConverter;

        public TypeConverter TypeConverter
        {
            get
            {
                // Cached after the first lookup. The descriptor's converter comes first. Otherwise
                // the runtime value's type is used, so a subclass value gets its own converter,
                // and a null value falls back to the declared type. Whichever is found first stays
                // for the wrapper's lifetime.
                if (typeConverter == null)
                {
                    typeConverter = PropertyDescriptor.Converter;
                    if (typeConverter != null)
                        return typeConverter;

                    object? value = RawValue;
                    if (value == null)
                    {
                        typeConverter = TypeDescriptor.GetConverter(WrappedObject.PropertyType);
                    }
                    else
                    {
                        typeConverter = TypeDescriptor.GetConverter(value);
                    }
                }
                return typeConverter;
            }
        }

        public bool Enumerable => TypeConverter.GetStandardValuesSupported(this);

        /// <summary>
        /// A converter whose standard values are exclusive limits input to its fixed list, so free
        /// text is not offered.
        /// </summary>
        public bool TextEditable => TypeConverter.CanConvertFrom(this, typeof(string)) && !TypeConverter.GetStandardValuesExclusive();

        [Export("Editable")]
        public bool Editable
        {
            get
            {
                // Reads the field without triggering a fresh property read.
                if (hasException)
                    return false;

                if (Editor != null)
                    return true;

                if (TextEditable)
                    return true;

                if (Enumerable)
                    return true;

                return false;
            }
        }

        private T? GetAttribute<T>() where T : Attribute
        {
            var obj = WrappedObject.GetCustomAttributes<T>().FirstOrDefault();
            if (obj == null)
                obj = WrappedObject.PropertyType.GetCustomAttributes<T>().FirstOrDefault();
            return obj;
        }

        private MacTypeEditor? editor;

        /// <summary>
        /// A found editor is cached; a null result is looked up again on each access.
        /// </summary>
        public MacTypeEditor? Editor => editor ?? (editor = (MacTypeEditor?) PropertyDescriptor.GetEditor(typeof(MacTypeEditor)));

        /// <summary>
        /// Returns the converter's standard values, or an empty array when it has none.
        /// </summary>
        public object?[] GetPropertyValues()
        {
            var collection = TypeConverter.GetStandardValues(this);
            if (collection != null)
                return collection.Cast<object?>().ToArray();
            else
                return Array.Empty<object?>();
        }

        /// <summary>
        /// Conversion failures and null results both give an empty string, so a list of choices
        /// never fails to render.
        /// </summary>
        public string GetPropertyStringValue(object? rawValue)
        {
            string? value = null;
            try
            {
                value = TypeConverter.ConvertToString(this, rawValue);
            }
            catch (Exception)
            {
                    
            }
            return value ?? string.Empty;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposed is raised only on explicit disposal, after the base class has released its
            // resources.
            base.Dispose(disposing);

            if (disposing)
            {
                Disposed?.Invoke(this, EventArgs.Empty);
            }
        }

        public delegate void ErrorEventHandler(object sender, ErrorHandlerEventArgs e);

        public class ErrorHandlerEventArgs : EventArgs
        {
            public readonly string Message;

            public ErrorHandlerEventArgs(string msg)
            {
                this.Message = msg;
            }
        }

        /// <summary>
        /// Raised with the property's name and the value read just before the write.
        /// </summary>
        public class PropertyChangedEventArgsWithOldValue : PropertyChangedEventArgs
        {
            public object? OldValue { get; }

            public PropertyChangedEventArgsWithOldValue(string propertyName, object? oldValue) : base(propertyName)
            {
                OldValue = oldValue;
            }
        }
    }
}
