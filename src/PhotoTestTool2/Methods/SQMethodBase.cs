/*
 * Base types for configurable processing methods whose identity and parameters come from
 * attributes and whose text form comes from MethodFactory. SQMethodBase reads its name from the
 * MethodAttribute on the runtime type. It clones itself by serializing its parameters and
 * rebuilding through the factory, and gives subclasses range-checked property setters.
 * SQMethodBlendable adds an optional SQMethodBlendedFilter that wraps the method. Assigning
 * Opacity creates, updates or drops that filter, and the method's user image is copied onto it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport;
using System.Runtime.CompilerServices;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.Methods
{
    public abstract class SQMethodBase
    {
        /// <summary>
        /// Backing field for UserImage; SQMethodBlendedFilter's constructor also assigns it
        /// directly.
        /// </summary>
        protected PhotoTestTool2.TemplateExport.TemplateUserImageInfo userImage;
        [PhotoTestTool2.Localization.LocalizedDisplayName("SQMethodBase_Enabled"), PhotoTestTool2.Methods.Reflection.ProjectMethodParameter("PRJ_Enabled", false), ReadOnly(true), Browsable(false)]
        public virtual bool Enabled { get { return _enabled; } set { _enabled= value; } }
        protected bool _enabled;
        [Browsable(false)]
        public int fake_prop { get; set; }
        [PhotoTestTool2.Localization.LocalizedDisplayName("MethodBaseName")]
        [PhotoTestTool2.Localization.LocalizedDescription("MethodBaseNameDesc")]
        public string Name
        {
            get
            {
                // Inherit is false, so a subclass without its own MethodAttribute gets an empty
                // Name even if its base class has one.
                var attrs = (MethodAttribute)Attribute.GetCustomAttribute(GetType(), typeof(MethodAttribute), false);
                if (attrs == null)
                    return string.Empty;
                return attrs.Name;
            }
        }
        [Browsable(false)]
        public virtual TemplateUserImageInfo UserImage
        {
            get
            {
                return userImage;
            }
            set
            {
                userImage = value;
            }
        }

        [Browsable(false)]
        public virtual string FriendlyName
        {
            get
            {
                return new SQMethodsTypeDelegator(GetType()).Name;
            }
        }
        protected SQMethodBase()
        {
            // Every method starts enabled.
            _enabled = true;
        }

        public virtual string GetParamsString(bool alsoProjectRelated)
        {
            return MethodFactory.SerializeParameters(this, alsoProjectRelated);
        }
        public virtual SQMethodBase Clone()
        {
            // Clones by round trip: all parameters, project-related ones included, are serialized
            // and handed with Name and the current UserImage to the factory.
            return MethodFactory.Create(Name, GetParamsString(true), UserImage);
        }

        /// <summary>
        /// Both bounds are inclusive. Called from a property setter, name defaults to that
        /// property's name. For example, Radius = 0 in SQMethodBlur fails because 0 is below
        /// float.Epsilon.
        /// </summary>
        protected void validate<T>(T value, T min, T max, [System.Runtime.CompilerServices.CallerMemberName] string name = "")
            where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0 || value.CompareTo(max) > 0)
            {
                string fieldName = name;
                try
                {
                    // Prefers the property's localized display name for the exception. Any
                    // reflection failure is swallowed and the raw member name is kept.
                    var displayNameAttr = GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.GetCustomAttributes(typeof(LocalizedDisplayNameAttribute), true).Cast<LocalizedDisplayNameAttribute>().FirstOrDefault();
                    if (displayNameAttr != null)
                        fieldName = displayNameAttr.DisplayName;
                }
                catch { }
                throw new ArgumentOutOfRangeException(fieldName, string.Format(StringResources.MethodExValidRangeFmt2, min, max));
            }
        }

        /// <summary>
        /// Storage is assigned only after validate returns, so an out-of-range value leaves the old
        /// value. Name is forwarded so validate reports the calling property, not this method.
        /// </summary>
        protected void ValidateAndSetValue<T>(ref T storage, T value, T min, T max, [System.Runtime.CompilerServices.CallerMemberName] string name = "")
            where T : IComparable<T>
        {
            validate(value, min, max, name);
            storage = value;
        }
    }

    public abstract class SQMethodBlendable : SQMethodBase
    {
        protected SQMethodBlendedFilter blendedFilter;

        [Browsable(false)]
        public SQMethodBlendedFilter BlendedFilter
        {
            get
            {
                return blendedFilter;
            }
            internal set
            {
                blendedFilter = value;
            }
        }

        [PhotoTestTool2.Localization.LocalizedDisplayName("MethodBlendedOpacity"),
           PhotoTestTool2.Localization.LocalizedDescription("MethodBlendedOpacityDesc"),
           PhotoTestTool2.Localization.LocalizedCategory("MethodBlendableOpacityCategory")]
        [DefaultValue(null)]
        public byte? Opacity
        {
            get
            {
                // Null exactly when no filter is attached.
                return blendedFilter?.Opacity;
            }
            set
            {
                // Null detaches the filter, a value updates an existing filter, and otherwise a
                // new filter is built that links itself back to this method.
                if (!value.HasValue)
                {
                    blendedFilter = null;
                }
                else if(blendedFilter != null)
                {
                    blendedFilter.Opacity = value.Value;
                }
                else
                {
                    blendedFilter = new SQMethodBlendedFilter(value.Value, this);
                }
            }
        }
        public override TemplateUserImageInfo UserImage 
        { 
            get => base.UserImage; 
            set
            {
                base.UserImage = value;
                // Keeps the wrapping filter on the same user image as the method.
                if (BlendedFilter != null)
                    BlendedFilter.UserImage = value;
            }
        }

        /// <summary>
        /// Opacity is copied onto the clone explicitly. When the source is wrapped, the clone then
        /// gets its own filter at the same opacity; Opacity.Value cannot be null here because
        /// blendedFilter is set.
        /// </summary>
        public override SQMethodBlendable Clone()
        {
            var newMethod = (SQMethodBlendable)base.Clone();
            newMethod.Opacity = Opacity;
            if (blendedFilter != null)
            {
                newMethod.blendedFilter = new SQMethodBlendedFilter(Opacity.Value, newMethod);
            }
            return newMethod;
        }
    }
}
