/*
 * Edits a collection value in a modal AppKit window. EditValue stores the type-descriptor context,
 * builds a form controller, hands it the value and runs the dialog, returning the form's EditValue
 * only when the dialog reports success. The nested controller reads and writes items only through
 * the editor's virtual hooks, so subclasses change behaviour by overriding those. While the dialog
 * is open, component-change events from the designer host are passed on to the context, at most
 * once of each kind per EditValue call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using Foundation;
using ObjCRuntime;
using AppKit;
using CocoaUtils;

using MemberInfo = System.Reflection.MemberInfo;
using EventArgs = System.EventArgs;

namespace MacPropertyGrid.CollectionEditor;

public class CollectionEditor : MacTypeEditor
{
    /// <summary>
    /// Site with no container and no name that passes service requests to the given provider. The
    /// _inGetService flag makes a request that arrives again while the provider is still answering
    /// return null instead of recursing.
    /// </summary>
    internal class PropertyGridSite : ISite
    {
        private readonly IServiceProvider _sp;
        private bool _inGetService;
        public PropertyGridSite(IServiceProvider sp, IComponent comp)
        {
            _sp = sp;
            Component = comp;
        }

        public IComponent Component { get; }

        public IContainer Container => null;

        public bool DesignMode => false;

        public string Name
        {
            get => null;
            set { }
        }

        public object GetService(Type t)
        {
            if (!_inGetService && _sp != null)
            {
                try
                {
                    _inGetService = true;
                    return _sp.GetService(t);
                }
                finally
                {
                    _inGetService = false;
                }
            }
            return null;
        }
    }
    /// <summary>
    /// Caches for the lazy CollectionItemType and NewItemTypes properties, filled on first access.
    /// </summary>
    private System.Type[] _itemTypes;
    private System.Type _collectionItemType;

    /// <summary>
    /// Set by the first forwarded ComponentChanged or ComponentChanging event so later events of
    /// that kind are not passed on again; both are cleared at the start of each EditValue call.
    /// </summary>
    private bool _ignoreChangedEvents;
    private bool _ignoreChangingEvents;

    public CollectionEditor(System.Type type)
    {
        CollectionType = type;
    }

    protected System.Type CollectionItemType => _collectionItemType ??= CreateCollectionItemType();
    protected System.Type CollectionType { get; }

    protected ITypeDescriptorContext Context { get; private set; }

    protected System.Type[] NewItemTypes => _itemTypes ??= CreateNewItemTypes();

    /// <summary>
    /// Components marked inherited at any InheritanceLevel cannot be removed; non-components and
    /// components without the attribute can.
    /// </summary>
    protected virtual bool CanRemoveInstance(object value)
    {
        if (value is System.ComponentModel.IComponent comp)
        {
            var inherit = (InheritanceAttribute)TypeDescriptor.GetAttributes(comp)[typeof(InheritanceAttribute)];
            if (inherit != null && inherit.InheritanceLevel != InheritanceLevel.NotInherited)
            {
                return false;
            }
        }
        return true;
    }

    protected virtual void CancelChanges() { }

    protected virtual bool CanSelectMultipleInstances() { return true; }

    protected virtual CollectionFormController CreateCollectionForm()
    {
        return new CollectionEditorCollectionFormController(this);
    }

    /// <summary>
    /// Strings get an empty string directly because string has no parameterless constructor. Every
    /// other type goes through TypeDescriptor with the current Context, so a description provider
    /// can supply the instance.
    /// </summary>
    protected virtual object CreateInstance(System.Type itemType)
    {
        var type = itemType?.UnderlyingSystemType;
        if (type == typeof(string)) return string.Empty;
        return TypeDescriptor.CreateInstance(Context, itemType, null, null);
    }
    protected virtual IList GetObjectsFromInstance(object instance)
    {
        return new ArrayList { instance };
    }

    /// <summary>
    /// Tries, in order, a non-empty string Name property, the default property of CollectionType
    /// read from the value, the type converter's text, and finally the runtime type's short name.
    /// For example, an item whose Name is "" and whose converter returns "" shows its class name.
    /// </summary>
    public virtual string GetDisplayText(object value)
    {
        if (value == null) return string.Empty;
        string s;

        PropertyDescriptor prop = TypeDescriptor.GetProperties(value)["Name"];
        if (prop != null && prop.PropertyType == typeof(string))
        {
            s = (string)prop.GetValue(value);
            if (!string.IsNullOrEmpty(s)) return s;
        }

        prop = TypeDescriptor.GetDefaultProperty(CollectionType);
        if (prop != null && prop.PropertyType == typeof(string))
        {
            s = (string)prop.GetValue(value);
            if (!string.IsNullOrEmpty(s)) return s;
        }

        s = TypeDescriptor.GetConverter(value).ConvertToString(value);
        if (string.IsNullOrEmpty(s))
        {
            s = value.GetType().Name;
        }
        return s;
    }

    /// <summary>
    /// Reflection order decides which property wins if both names exist. For List&lt;string&gt; the
    /// indexer named Item gives string.
    /// </summary>
    protected virtual System.Type CreateCollectionItemType()
    {
        var t = TypeDescriptor.GetReflectionType(CollectionType);
        // Finds the public Item or Items property and gets its type
        var allProps = t.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
        for (int i = 0; i < allProps.Length; i++)
        {
            if (allProps[i].Name.Equals("Item") || allProps[i].Name.Equals("Items"))
            {
                var propType = allProps[i].PropertyType;
                return propType;
            }
        }
        return typeof(object);
    }

    protected virtual System.Type[] CreateNewItemTypes()
    {
        return new[] { CollectionItemType };
    }

    /// <summary>
    /// IComponent is checked first, and IComponent itself extends IDisposable. Objects that
    /// implement neither are left alone.
    /// </summary>
    protected virtual void DestroyInstance(object instance)
    {
        if (instance is System.ComponentModel.IComponent comp)
        {
            comp.Dispose();
        }
        else if (instance is IDisposable disp)
        {
            disp.Dispose();
        }
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        Context = context;
        var editor = CreateCollectionForm();
        var lastContext = Context;
        // The setter calls the form's OnEditValueChanged, so the form can load items before the
        // dialog opens.
        editor.EditValue = value;
        _ignoreChangingEvents = false;
        _ignoreChangedEvents = false;
        DesignerTransaction trans = null;
        bool commitChanges = true;
        IComponentChangeService cs = null;
        // With no context or no host, no change service is found and no handlers are attached.
        IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
        try
        {
            try
            {
                trans = null;
            }
            catch (CheckoutException ex) when (ex == CheckoutException.Canceled)
            {
                return value;
            }
            cs = host?.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (cs != null)
            {
                cs.ComponentChanged += OnComponentChanged;
                cs.ComponentChanging += OnComponentChanging;
            }
            // ShowEditorDialog blocks until the window closes. A false result keeps the original
            // value and marks the changes as not committed.
            if (editor.ShowEditorDialog())
            {
                value = editor.EditValue;
            }
            else
            {
                commitChanges = false;
            }
        }
        finally
        {
            // Runs even if the dialog throws. It clears the form's value, detaches the handlers so
            // later change events no longer reach this editor, and disposes the form.
            editor.EditValue = null;
            Context = lastContext;
            if (trans != null)
            {
                if (commitChanges)
                {
                    trans.Commit();
                }
                else
                {
                    trans.Cancel();
                }
            }
            if (cs != null)
            {
                cs.ComponentChanged -= OnComponentChanged;
                cs.ComponentChanging -= OnComponentChanging;
            }
            editor.Dispose();
        }
        return value;
    }

    /// <summary>
    /// Checks only components without a site. The inheritance service is looked up from Context
    /// once, on the first such component; if there is no context or no service, nothing counts as
    /// inherited read-only.
    /// </summary>
    private bool IsAnyObjectInheritedReadOnly(object[] items)
    {
        IInheritanceService iheritSvc = null;
        bool foundSvc = false;
        foreach (var x in items)
        {
            if (x is IComponent comp && comp.Site is null)
            {
                if (!foundSvc)
                {
                    foundSvc = true;
                    if (Context != null)
                    {
                        iheritSvc = Context.GetService(typeof(IInheritanceService)) as IInheritanceService;
                    }
                }
                if (iheritSvc != null && iheritSvc.GetInheritanceAttribute(comp).Equals(InheritanceAttribute.InheritedReadOnly))
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Copies any ICollection into a new array in enumeration order, so editing the array does not
    /// touch the collection. Null and non-collections give an empty array.
    /// </summary>
    protected virtual object[] GetItems(object editValue)
    {
        if (editValue is ICollection c)
        {
            List<object> l = new List<object>();
            foreach (var o in c)
            {
                l.Add(o);
            }
            object[] arr = new object[l.Count];
            l.CopyTo(arr, 0);
            return arr;
        }
        return System.Array.Empty<object>();
    }
    protected object GetService(System.Type serviceType)
    {
        return Context?.GetService(serviceType);
    }

    /// <summary>
    /// Events raised by the context's own instance are ignored. A change to any other component is
    /// reported once to the context as a change of the property being edited.
    /// </summary>
    private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
    {
        if (!_ignoreChangedEvents && sender != Context.Instance)
        {
            _ignoreChangedEvents = true;
            Context.OnComponentChanged();
        }
    }

    private void OnComponentChanging(object sender, ComponentChangingEventArgs e)
    {
        if (!_ignoreChangingEvents && sender != Context.Instance)
        {
            _ignoreChangingEvents = true;
            Context.OnComponentChanging();
        }
    }

    internal virtual void OnItemRemoving(object item) { }

    /// <summary>
    /// Clears an IList and refills it in place, then returns the same object. A null array only
    /// clears the list, and a value that is not an IList comes back untouched. A different returned
    /// object is adopted by the form's Items setter as its new EditValue.
    /// </summary>
    protected virtual object SetItems(object editValue, object[] value)
    {
        if (editValue is IList l)
        {
            l.Clear();
            if (value != null)
            {
                for (int i = 0; i < value.Length; i++)
                {
                    l.Add(value[i]);
                }
            }
        }
        return editValue;
    }

    protected virtual void ShowHelp() { }

    /// <summary>
    /// Nib-loaded window controller for the dialog. Its protected members forward to the owning
    /// editor. ShowWindow starts a modal session that the window delegate's Closed handler stops.
    /// </summary>
    [Register("CollectionFormController")]
    public abstract class CollectionFormController : NSWindowController
    {
        private readonly CollectionEditor _editor;
        /// <summary>
        /// Pins CollectionEditable once the property is set; EditableDynamic means it is worked out
        /// from the collection on each read.
        /// </summary>
        private short _editableState;
        private const short EditableDynamic = 0;
        private const short EditableYes = 1;
        private const short EditableNo = 2;

        protected abstract void OnEditValueChanged();

        public CollectionFormController(ObjCRuntime.NativeHandle handle) : base(handle) { }

        [Export("initWithCoder:")]
        public CollectionFormController(NSCoder coder) : base(coder) { }

        public CollectionFormController(CollectionEditor editor, string xibName) : base(xibName)
        {
            _editor = editor ?? throw new ArgumentNullException(nameof(editor));
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }

        public override void ShowWindow(NSObject sender)
        {
            base.ShowWindow(sender);
            NSApplication.SharedApplication.RunModalForWindow(Window);
        }
        public override void WindowDidLoad()
        {
            base.WindowDidLoad();
            // Closing the window ends the modal loop started in ShowWindow through this handler.
            Window.Delegate = this.winDelegate;
            winDelegate.Closed += (sender, e) => NSApplication.SharedApplication.StopModal();
        }

        protected System.Type CollectionItemType => _editor.CollectionItemType;
        protected System.Type CollectionType => _editor.CollectionType;

        /// <summary>
        /// In dynamic mode the result is true when CollectionType implements IList and the current
        /// value, if it is an IList, is not read-only. For example, an ArrayList type holding a
        /// read-only wrapper gives false, and an IList type with a null value gives true.
        /// </summary>
        internal virtual bool CollectionEditable
        {
            get
            {
                if (_editableState != EditableDynamic)
                {
                    return _editableState == EditableYes;
                }
                bool result = typeof(IList).IsAssignableFrom(_editor.CollectionType);
                if (result)
                {
                    if (EditValue is IList l)
                    {
                        return !l.IsReadOnly;
                    }
                }
                return result;
            }
            set => _editableState = value ? EditableYes : EditableNo;
        }

        protected System.ComponentModel.ITypeDescriptorContext Context => _editor.Context;

        object editValue;
        public object EditValue
        {
            get => editValue;
            set
            {
                editValue = value;
                OnEditValueChanged();
            }
        }

        /// <summary>
        /// Each read returns a new snapshot from GetItems, so edits take effect only when the whole
        /// array is assigned back.
        /// </summary>
        protected object[] Items
        {
            get => _editor.GetItems(EditValue);
            set
            {
                // Without a context the change goes ahead. With one, OnComponentChanging can veto
                // it by returning false, and an exception from it is shown to the user and also
                // cancels the change.
                bool commitChange = Context == null;
                try
                {
                    if (Context != null)
                    {
                        commitChange = Context.OnComponentChanging();
                    }
                }
                catch (Exception ex)
                {
                    DisplayError(ex);
                }
                if (commitChange)
                {
                    var val = _editor.SetItems(EditValue, value);
                    if (val != EditValue)
                    {
                        EditValue = val;
                    }
                    Context?.OnComponentChanged();
                }
            }
        }

        protected System.Type[] NewItemTypes => _editor.NewItemTypes;
        protected bool CanRemoveInstance(object value)
        {
            return _editor.CanRemoveInstance(value);
        }
        protected virtual bool CanSelectMultipleInstances()
        {
            return _editor.CanSelectMultipleInstances();
        }
        protected object CreateInstance(System.Type itemType)
        {
            return _editor.CreateInstance(itemType);
        }
        protected void DestroyInstance(object instance)
        {
            _editor.DestroyInstance(instance);
        }
        protected virtual void DisplayError(System.Exception e)
        {
            string s = e.Message;
            if (string.IsNullOrEmpty(s))
            {
                s = e.ToString();
            }
            using var alert = new NSAlert();
            alert.InformativeText = s;
            alert.RunModal();
        }
        protected object GetService(System.Type serviceType)
        {
            return _editor.GetService(serviceType);
        }

        /// <summary>
        /// Returns DialogResult, which subclasses set before closing. If showing throws, the
        /// delegate is detached first, so the forced Close does not reach the Closed handler, and
        /// the exception is rethrown.
        /// </summary>
        protected internal virtual bool ShowEditorDialog()
        {
            try
            {
                this.ShowWindow(this);
            }
            catch (Exception)
            {
                Window.Delegate = null;
                Window.Close();
                throw;
            }
            return DialogResult;
        }

        /// <summary>
        /// Defaults to false, so a window closed without a subclass setting it counts as cancelled.
        /// </summary>
        public bool DialogResult { get; protected set; }

        readonly NSWinDelegate winDelegate = new NSWinDelegate();

        protected void CancelChanges()
        {
            _editor.CancelChanges();
        }
        protected bool IsAnyObjectInheritedReadOnly(object[] items)
        {
            return _editor.IsAnyObjectInheritedReadOnly(items);
        }
        protected IList GetObjectsFromInstance(object instance)
        {
            return _editor.GetObjectsFromInstance(instance);
        }
    }

}
