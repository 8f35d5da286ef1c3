/*
 * Shows the public instance properties of an ObjectWrapper's wrapped object as a flat list, with a
 * CategoryHeader before each category's properties. Setting SelectedObject rebuilds Contents
 * through GetContents. GetContents binds each VDPropertyWrapper's "enabled" to this view and
 * copies this view's Site onto it. The Contents setter then unbinds the previous items and
 * subscribes this view to the new wrappers' Error and PropertyValueChanged events. A reported
 * change is forwarded to this view's own PropertyValueChanged event and then re-reads every row,
 * while a reported error opens a critical alert sheet on the window. Dispose releases the nib
 * content and outlets, then raises IComponent.Disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Foundation;
using AppKit;
using ObjCRuntime;
using CocoaUtils;
using TestToolMac.CocoaUtils;
using MacPropertyGrid.Properties;
using MacPropertyGrid.VisualDesign;
using MacPropertyGrid.VisualDesign.Wrappers;

namespace MacPropertyGrid
{
    /// <summary>
    /// The NSView subclass for the view controller.
    /// This is a regular NSView through which all the functionality can be accessed.
    /// </summary>
    [Register("VDPropertyGridView")]
    public partial class VDPropertyGridView : NSView, System.ComponentModel.IComponent, INSSplitViewDelegate
    {
        #region Events
        /// <summary>
        /// Raised whenever any wrapper in Contents reports a new value, carrying the wrapper and
        /// its previous value.
        /// </summary>
        public event EventHandler<PropertyValueChangedEventArgs> PropertyValueChanged;

        /// <summary>
        /// Notifies any listeners that a property value has changed.
        /// Calls the refresh method to update the panel.
        /// </summary>
        /// <param name="propertyName">The name of the changed property</param>
        /// <param name="oldValue">The old property value</param>
        /// <param name="propertyWrapper">The changed property</param>
        private void OnPropertyValueChanged(string propertyName, object oldValue, VDPropertyWrapper propertyWrapper)
        {
            // Listeners run first, then Refresh re-reads every wrapper rather than only the
            // changed one, so other rows on the same object show its current state.
            PropertyValueChanged?.Invoke(
                this,
                new PropertyValueChangedEventArgs(propertyName, oldValue, propertyWrapper));

            Refresh();
        }

        public partial class PropertyValueChangedEventArgs : EventArgs
        {
            /// <summary>
            /// The changed wrapper is exposed as ChangedItem next to the property name and the
            /// value it held before the change.
            /// </summary>
            public PropertyValueChangedEventArgs(string propertyName, object oldValue, VDPropertyWrapper propertyWrapper)
            {
                PropertyName = propertyName;
                ChangedItem = propertyWrapper;
                OldValue = oldValue;
            }
        }
        #endregion

        #region Constructors
#pragma warning disable IDE0290 // Use primary constructor
        /// <summary>
        /// Sets the same defaults as the other constructors but does not call Initialize, so no nib
        /// is loaded on this path.
        /// </summary>
        public VDPropertyGridView(NativeHandle handle) : base(handle)
        {
            _enabled = true;
            _showHelpPanel = true;
        }

        /// <summary>
        /// The coder and frame constructors both set the defaults before loading the nib, so the
        /// values are in place when the loaded content is attached.
        /// </summary>
        [Export("initWithCoder:")]
        public VDPropertyGridView(NSCoder coder) : base(coder)
        {
            _enabled = true;
            _showHelpPanel = true;
            Initialize();
        }

        [Export("initWithFrame:")]
        public VDPropertyGridView(CoreGraphics.CGRect frame) : base(frame)
        {
            _enabled = true;
            _showHelpPanel = true;
            Initialize();
        }
#pragma warning restore IDE0290 // Use primary constructor

        /// <summary>
        /// Initializes the view.
        /// </summary>
        private void Initialize()
        {
            // The loaded nib content is kept in nibContent so that Dispose can release it.
            nibContent = NSBundle.MainBundle.LoadNibCorrected("VDPropertyGridView", this);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Shows or hides the help panel below the property table.
        /// </summary>
        [Export("ShowHelpPanel")]
        public bool ShowHelpPanel
        {
            get => _showHelpPanel;
            // Hides the container and lays out the split view again before the value is stored;
            // ShouldHideDivider reads this property to decide on the divider.
            set
            {
                HelpPanelContainer.Hidden = !value;
                SplitView.AdjustSubviews();
                this.SetProperty(ref _showHelpPanel, value);
            }
        }

        /// <summary>
        /// The object to edit in the grid.
        /// </summary>
        [Export("selectedObject")]
        public ObjectWrapper SelectedObject
        {
            get => _selectedObject;
            set
            {
                // The value is stored before Contents is rebuilt from it. Null, NSNull or a
                // wrapper whose WrappedObject is null give null Contents, which leaves the grid
                // empty.
                this.SetProperty(ref _selectedObject, value);
                Contents = GetContents(SelectedObject);
            }
        }

        /// <summary>
        /// GetContents binds each wrapper's "enabled" to this key, so changing it reaches every
        /// row.
        /// </summary>
        [Export("enabled")]
        public bool Enabled
        {
            get => _enabled;
            set => this.SetProperty(ref _enabled, value);
        }

        [Export("contents")]
        private NSMutableArray<NSObject> Contents
        {
            get => _contents;
            set
            {
                // Items built for the previous object are unbound from "enabled" before the array
                // is replaced, so they stop following this view.
                if (_contents != null)
                {
                    foreach (var item in _contents)
                    {
                        item.Unbind((NSString)"enabled");
                    }
                }

                this.SetProperty(ref _contents, value);
                // Only VDPropertyWrapper items get event handlers; CategoryHeader items are
                // filtered out by Properties.
                SubscribeToEvents(Properties);
            }
        }

        /// <summary>
        /// Yields an empty sequence when Contents is null, so Refresh and SubscribeToEvents need no
        /// null check.
        /// </summary>
        private IEnumerable<VDPropertyWrapper> Properties => Contents?.OfType<VDPropertyWrapper>() ?? Enumerable.Empty<VDPropertyWrapper>();
        #endregion

        #region Methods
        /// <summary>
        /// Refreshes the property data from the selected object
        /// </summary>
        public void Refresh()
        {
            foreach (var property in Properties)
            {
                property.Refresh();
            }
        }

        /// <summary>
        /// Helper method to get all the properties grouped by category.
        /// </summary>
        /// <param name="value">The object to use as a datasource for sorted properties</param>
        /// <returns>An <see cref="NSMutableArray"/> of child objects in the datasource.</returns>
        private NSMutableArray<NSObject> GetContents(NSObject value)
        {
            // Null or NSNull selections return null instead of an empty array. Any other
            // non-ObjectWrapper value throws ArgumentException.
            if (value == null || value is NSNull)
                return null;

            if (!(value is ObjectWrapper objectWrapper))
                throw new ArgumentException("Unexpected type", nameof(value));

            if (objectWrapper.WrappedObject == null)
                return null;

            // A BrowsableAttribute on the property wins over one on the property's type, and with
            // neither the property is shown. For example, a property whose type is marked
            // Browsable(false) is hidden unless the property itself carries Browsable(true).
            var properties = objectWrapper.WrappedObject.GetType()
                                                   .GetProperties(System.Reflection.BindingFlags.Public |
                                                                  System.Reflection.BindingFlags.Instance)
                                                   .Where(property => (property.GetCustomAttribute<System.ComponentModel.BrowsableAttribute>() ?? property.PropertyType.GetCustomAttribute<System.ComponentModel.BrowsableAttribute>())?.Browsable ?? true)
                                                   .Select(x => new VDPropertyWrapper(objectWrapper.WrappedObject, x))
                                                   .GroupBy(x => x.Category)
                                                   .OrderBy(x => x.Key);

            var list = new List<NSObject>();

            //Bind the properties
            foreach (var category in properties)
            {
                // GroupBy never yields an empty group, so First always succeeds and supplies the
                // header text.
                list.Add(new CategoryHeader(category.First().Category));
                foreach (var item in category)
                {
                    // Binds the wrapper's "enabled" to this view's "enabled" with no options. The
                    // Contents setter undoes this with Unbind when the list is replaced.
                    item.Bind((NSString)"enabled", this, "enabled", (NSBindingOptions)null);
                    ((System.ComponentModel.IComponent)item).Site = ((System.ComponentModel.IComponent)this).Site;
                    list.Add(item);
                }
            }

            // The list holds each header followed by its properties. For two categories with two
            // and three properties it has seven items.
            return new NSMutableArray<NSObject>(list.ToArray());
        }
        #endregion

        #region IComponent
        /// <summary>
        /// Explicit IComponent.Disposed is backed by the private _disposedEvent, which Dispose
        /// raises after clean-up.
        /// </summary>
        event EventHandler System.ComponentModel.IComponent.Disposed
        {
            add { _disposedEvent += value; }
            remove { _disposedEvent -= value; }
        }
        #endregion

        #region NSSplitViewDelegate
        /// <summary>
        /// When the help panel is turned off, the divider above its container is hidden as well.
        /// </summary>
        public bool ShouldHideDivider(NSSplitView splitView, nint dividerIndex) =>
            !ShowHelpPanel;
        #endregion

        #region Clean-up
        private event EventHandler _disposedEvent;

        /// <summary>
        /// The base is disposed first. Nib content and outlets are released only on the disposing
        /// path, and Disposed listeners are notified last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                nibContent?.Dispose();
                ReleaseDesignerOutlets();
                _disposedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        #region AbstractComponent
        [Outlet]
        private NSSplitView SplitView { get; set; }

        [Outlet]
        private NSView HelpPanelContainer { get; set; }

        [Outlet]
        private NSTextView DescriptionLabel { get; set; }

        [Outlet]
        public NSArrayController PropertiesArrayController { get; set; }

        [Outlet]
        private NSTableView PropertiesTableView { get; set; }

        [Outlet]
        private NSView RootView { get; set; }
        #endregion

        /// <summary>
        /// Disposes each of these four outlets that is set and clears it, so a second call does
        /// nothing.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (DescriptionLabel != null)
            {
                DescriptionLabel.Dispose();
                DescriptionLabel = null;
            }
            if (PropertiesTableView != null)
            {
                PropertiesTableView.Dispose();
                PropertiesTableView = null;
            }
            if (RootView != null)
            {
                RootView.Dispose();
                RootView = null;
            }
            if (PropertiesArrayController != null)
            {
                PropertiesArrayController.Dispose();
                PropertiesArrayController = null;
            }
        }
        #endregion

        #region Errors
        /// <summary>
        /// Shows a wrapper's error message as a critical sheet on this view's window, with a single
        /// OK button.
        /// </summary>
        private void ErrorEventHandler(object sender, VDPropertyWrapper.ErrorHandlerEventArgs e)
        {
            using (var alert = new NSAlert())
            {
                alert.MessageText = StringResources.MBTitleError;
                alert.InformativeText = e.Message;
                alert.AddButton(StringResources.FormButtonOK);
                alert.AlertStyle = NSAlertStyle.Critical;
                alert.RunSheetModal(Window);
            }
        }
        #endregion


        #region Event Wireup/Subscribers
        /// <summary>
        /// Handler that occurs when properties are changed
        /// </summary>
        private void PropertyValueChangeHandler(object sender, VDPropertyWrapper.PropertyChangedEventArgsWithOldValue e)
        {
            // If sender is not a VDPropertyWrapper, the forwarded ChangedItem is null.
            OnPropertyValueChanged(e.PropertyName, e.OldValue, sender as VDPropertyWrapper);
        }

        /// <summary>
        /// Allows the view control to listen for internal changes
        /// </summary>
        /// <param name="propertyWrappers">The properties to listen for changes from</param>
        private void SubscribeToEvents(IEnumerable<VDPropertyWrapper> propertyWrappers)
        {
            // Called from the Contents setter for each new wrapper, so errors and value changes
            // from every row reach this view.
            foreach (var item in propertyWrappers)
            {
                item.Error += ErrorEventHandler;
                item.PropertyValueChanged += PropertyValueChangeHandler;
            }
        }
        #endregion
    }
}
