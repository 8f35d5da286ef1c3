/*
 * Lists the method types a descriptor can create, filters them by a search field, and raises
 * SelectionChanged with the chosen type at most once. The descriptor constructor loads the view
 * from the nib and caches the creatable types. Initialize routes the view's key equivalents into
 * this controller. Each search change rebuilds MethodList inside KVO notifications, hooks each
 * item's mouse-down and clears the selection. A click or key code 36 then reports the first
 * selected method.
 */
using System;
using System.Linq.Expressions;

using Foundation;
using AppKit;
using CoreGraphics;
using ObjCRuntime;
using TestToolMac.CocoaUtils;
using PhotoTestTool2.CustomUI.CollectionEditor;
using PhotoTestTool2.Methods;

namespace TestToolMac.MethodEditor
{
    [Register("MethodListDropdownController")]
    /// <summary>
    /// View controller for a Method List Drop-Down. 
    /// </summary>
    public sealed class MethodListDropdownController : NSViewController
    {
        /// <summary>
        /// Represents a Method entry in the Method dropdown list.
        /// </summary>
        [Register("MethodListDropdownItem")]
        public class Method : NSObject
        {
            public Method(string name, Type methodType)
            {
                Name = name;
                MethodType = methodType;
            }

            /// <summary>
            /// Exported so the nib's bindings can read the display name through key-value coding.
            /// </summary>
            [Export("name")]
            public string Name { get; set; }

            public Type MethodType { get; set; }
        }

        /// <summary>
        /// SelectionChanged event arguments
        /// </summary>
        public class SelectionChangedEventArgs : EventArgs
        {
            /// <summary>
            /// 選択されたメソッドの型を取得設定します。
            /// </summary>
            public Type MethodType { get; set; }
        }

        readonly Type[] methodTypes;
        readonly IItemDescriptor<SQMethodBase> methodDescriptor;
        /// <summary>
        /// Becomes true after the first report and is never reset, so later clicks or keys are
        /// ignored.
        /// </summary>
        bool methodAddRequested = false;

        /// <summary>
        /// View controller constructor via native handle.
        /// </summary>
        /// <param name="handle">Handle.</param>
        public MethodListDropdownController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        /// <summary>
        /// Constructor loads XIB from View Controller name on creation.
        /// </summary>
        /// <param name="coder">The decoder which provides the view.</param>
        [Export("initWithCoder:")]
        public MethodListDropdownController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public MethodListDropdownController(IItemDescriptor<SQMethodBase> methodDescriptor)
            : base("MethodListDropdown", NSBundle.MainBundle)
        {
            this.methodDescriptor = methodDescriptor;
            methodTypes = methodDescriptor.CreateNewItemTypes();
            Initialize();
        }

        void Initialize()
        {
            // Reading View loads the view from the nib if it is not loaded yet; its key
            // equivalents then go to PerformViewKeyEquivalent.
            View.PerformKeyAction = PerformViewKeyEquivalent;
        }

        /// <summary>
        /// Gets the view of the Method List Dropdown Controller.
        /// </summary>
        /// <value>The view.</value>
        public new MethodListDropdown View
        {
            get { return (MethodListDropdown)base.View; }
        }

        /// <summary>
        /// Backing property containing current Method List.
        /// </summary>
        [Export("methodsList")]
        public NSMutableArray<Method> MethodList { get; set; } = new NSMutableArray<Method>();

        /// <summary>
        /// Occurs when selection in the dropdown list changes.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// 選択されたメソッドの型情報を一度だけ通知します。
        /// </summary>
        void AddSelectedMethodAndClose()
        {
            if (methodAddRequested)
            {
                return;
            }

            // With nothing selected the flag stays false, so a later attempt can still report.
            if (MethodsCollectionView.SelectionIndexes.Count != 0)
            {
                methodAddRequested = true;

                // When several items are selected, only the first selected index is reported.
                var method = MethodList[MethodsCollectionView.SelectionIndexes.FirstIndex];

                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs()
                {
                    MethodType = method.MethodType
                });
            }
        }

        /// <summary>
        /// Hooks up the search field and fills the method list after the nib is loaded.
        /// </summary>
        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            MethodSearchField.Changed += (s, e) => UpdateMethodList(MethodSearchField.StringValue);

            // A null filter passes every type, so the list starts complete.
            UpdateMethodList(null);

            MethodSearchField.BecomeFirstResponder();
        }

        /// <summary>
        /// メソッドリストの内容を更新します。
        /// </summary>
        void UpdateMethodList(string filter)
        {
            // The Will/Did pair around the rebuild tells bindings on methodsList to reload the
            // collection view.
            this.WillChangeValue(x => x.MethodList);

            MethodList.RemoveAllObjects();

            for (int ii = 0; ii < methodTypes.Length; ii++)
            {
                var methodType = methodTypes[ii];
                var methodName = methodType.Name;
                var methodId = methodDescriptor.DocumentationId(methodType);

                // The name is matched against the trimmed filter, and the documentation id against
                // the filter as typed; both ignore case. For example, the filter " blur " matches
                // a type named GaussianBlur, but it matches a documentation id only if that id
                // contains the spaces too.
                if (string.IsNullOrWhiteSpace(filter) ||
                    methodName.Contains(filter.Trim(), StringComparison.OrdinalIgnoreCase) ||
                    methodId != null && methodId.Contains(filter, StringComparison.OrdinalIgnoreCase))
                {
                    MethodList.Add(new Method(methodName, methodType));
                }
            }

            this.DidChangeValue(x => x.MethodList);

            // Runs after DidChangeValue so that the collection view has items for the new list to
            // attach click handlers to.
            for (int ii = 0; ii < (int)MethodList.Count; ii++)
            {
                (MethodsCollectionView.GetItem(ii) as MethodView).AfterMouseDown += (s, e) => AddSelectedMethodAndClose();
            }

            // Clearing the selection keeps a stale index from pointing into the rebuilt, possibly
            // shorter list.
            MethodsCollectionView.SelectionIndexes = new NSIndexSet();
        }

        bool PerformViewKeyEquivalent(NSEvent theEvent)
        {
            if (theEvent.KeyCode == 36)
            {
                AddSelectedMethodAndClose();
                // Returning true stops the key from going on to other handlers, even when nothing
                // was added.
                return true;
            }
            else if (theEvent.KeyCode == 125 || theEvent.KeyCode == 126)
            {
                if (MethodsCollectionView != null)
                {
                    // These two key codes are handed to the collection view's own key handling
                    // instead of the search field.
                    MethodsCollectionView.KeyDown(theEvent);
                    return true;
                }
            }

            // Other keys return false, so the view's base handling result decides.
            return false;
        }

        [Outlet]
        NSCollectionView MethodsCollectionView { get; set; }

        [Outlet]
        NSSearchField MethodSearchField { get; set; }

        /// <summary>
        /// Disposes and clears both outlets; the null checks make repeated calls do nothing.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (MethodsCollectionView != null)
            {
                MethodsCollectionView.Dispose();
                MethodsCollectionView = null;
            }

            if (MethodSearchField != null)
            {
                MethodSearchField.Dispose();
                MethodSearchField = null;
            }
        }
    }
}
