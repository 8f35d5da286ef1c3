/*
 * A property-grid cell editor whose dropdown lists every NeuroEffect value with its friendly name,
 * a thumbnail and the value wrapped in VDEnumWrapper. The list is built once, on first use, and
 * shared by all instances. The base class calls the three overrides to get the editor view, the
 * items and the item that matches a given wrapped value.
 */
using System;
using System.Linq;
using Foundation;
using AppKit;
using ObjCRuntime;
using MacPropertyGrid;
using CocoaUtils;
using MacPropertyGrid.VisualDesign.Wrappers;
using PhotoTestTool2;
using TestToolMac.CustomUI.VDDropdownListInternals;

namespace TestToolMac.CustomUI
{
    [Register("VDNeuroFilterEditorCellView")]
    public partial class VDNeuroFilterEditorCellView : DropDownEditorCellViewBase
    {
        #region Constructors
        /// <summary>
        /// Static and lazy, so CreateDropdownItems runs on the first read of Value, and every cell
        /// view then shares the same array.
        /// </summary>
        private static readonly Lazy<NSMutableArray<VDDropdownListItemInfo>> dropdownItems =
            new Lazy<NSMutableArray<VDDropdownListItemInfo>>(CreateDropdownItems);

        public VDNeuroFilterEditorCellView() : base()
        {
            
        }

        [Export("initWithCoder:")]
        public VDNeuroFilterEditorCellView(NSCoder coder) : base(coder)
        {
        }

        protected internal VDNeuroFilterEditorCellView(NativeHandle handle) : base(handle)
        {
        }
        #endregion

        protected override DropDownImageEditorCellContent GetDropdownEditorView()
        {
            return dropdownEditorView;
        }

        protected override NSMutableArray<VDDropdownListItemInfo> GetDropdownItems()
        {
            return dropdownItems.Value;
        }

        protected override VDDropdownListItemInfo DropdownItemByWrappedObject(ObjectWrapper objectWrapper)
        {
            // Throws InvalidCastException if the wrapper is not a VDEnumWrapper.
            var enumWrapper = (VDEnumWrapper)objectWrapper;
            // Equality here is whatever == means for VDEnumWrapper, and FirstOrDefault yields null
            // when no item matches.
            return dropdownItems.Value.AsEnumerable().FirstOrDefault(x => (VDEnumWrapper)x.WrappedValue == enumWrapper);
        }

        private static NSMutableArray<VDDropdownListItemInfo> CreateDropdownItems()
        {
            // Items follow Enum.GetValues order. Each thumbnail file is the value's name plus
            // ".jpg" under NeuroThumbs, so a value named Foo gives Foo.jpg.
            return new NSMutableArray<VDDropdownListItemInfo>(Enum.GetValues<NeuroEffect>().Select(x => new VDDropdownListItemInfo {
                Name = x.GetFriendlyName(),
                ImagePath = PhotoTestTool2.Core.FileResourcesPathResolver.Resolve("NeuroThumbs", x + ".jpg"),
                WrappedValue = new VDEnumWrapper(x)
            }).ToArray());
        }
    }
}
