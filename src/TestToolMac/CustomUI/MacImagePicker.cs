/*
 * Provides a property-grid type editor whose cell, loaded from the MacImagePickerCellView xib,
 * lets the user pick an image layer from a dropdown. Each time ObjectValue is set, the cell reads
 * ImagePickerSettingsAttribute from the bound property wrapper, and that decides whether an empty
 * selection is allowed. When the dropdown asks for items, the cell builds them from an
 * IItemsProvider service or, failing that, from the context method's user image layers, and keeps
 * them in dropDownItems. DropdownItemByWrappedObject searches only that kept list, so it finds
 * nothing until GetDropdownItems has run.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using AppKit;
using CocoaUtils;
using Foundation;
using Microsoft.Extensions.DependencyInjection;
using ObjCRuntime;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.Properties;

namespace TestToolMac.CustomUI
{
    public class MacImagePicker : MacPropertyGrid.MacTypeEditor
    {
        public MacImagePicker()
        {
            XibName = nameof(MacImagePickerCellView);
        }

    }

    [Register(nameof(MacImagePickerCellView))]
    public partial class MacImagePickerCellView : DropDownEditorCellViewBase
    {
        #region Constructors

        public MacImagePickerCellView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public MacImagePickerCellView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        #endregion

        void Initialize()
        {
        }

        static ImagePickerSettingsAttribute GetEditorSettings(MacPropertyGrid.VisualDesign.Wrappers.VDPropertyWrapper propertyWrapper)
        {
            // A missing wrapper, descriptor or attribute all lead to a default-constructed
            // attribute.
            return (ImagePickerSettingsAttribute)propertyWrapper?.PropertyDescriptor?.Attributes[typeof(ImagePickerSettingsAttribute)] ??
                new ImagePickerSettingsAttribute();
        }

        public override NSObject ObjectValue
        {
            get => base.ObjectValue;
            set {
                base.ObjectValue = value;
                // Refreshing here makes AllowEmptySelection follow the property the cell is
                // currently bound to; a value that is not a VDPropertyWrapper gets default
                // settings.
                settings = GetEditorSettings(ObjectValue as MacPropertyGrid.VisualDesign.Wrappers.VDPropertyWrapper);
            }
        }

        protected override bool AllowEmptySelection => settings?.AllowEmptySelection ?? false;

        protected override DropDownImageEditorCellContent GetDropdownEditorView()
        {
            return dropdownEditorView;
        }

        NSMutableArray<VDDropdownListInternals.VDDropdownListItemInfo> dropDownItems = new NSMutableArray<VDDropdownListInternals.VDDropdownListItemInfo>();
        ImagePickerSettingsAttribute settings;
        protected override NSMutableArray<VDDropdownListInternals.VDDropdownListItemInfo> GetDropdownItems()
        {
            // With no bound value, the list is reset to empty, so later lookups find nothing.
            if (ObjectValue == null)
            {
                dropDownItems = new NSMutableArray<VDDropdownListInternals.VDDropdownListItemInfo>();
                return dropDownItems;
            }
            // A registered provider takes precedence; a null service or a null result from
            // GetItems falls through to the context instance.
            var imageLayers = ServiceProvider.GetService<PhotoTestTool2.CustomUI.IItemsProvider<PhotoTestTool2.TemplateExport.TemplateImageLayerInfo>>()
                                ?.GetItems();
            if (imageLayers == null)
            {
                // If the context is not an SQMethodBase, or its ImageLayers is null, this throws
                // ArgumentException.
                imageLayers = (ContextInstance as PhotoTestTool2.Methods.SQMethodBase)?.UserImage.Parent.ImageLayers ?? throw new ArgumentException("Unsupported instance and no IItemsProvider provided");
            }

            // Each layer's name is both the full and the short label, its PNG path is the
            // thumbnail, and the layer itself is wrapped as the item's value.
            var items = imageLayers.Select(x => new VDDropdownListInternals.VDDropdownListItemInfo()
            {
                Name = x.Name,
                ShortName = x.Name,
                ImagePath = x.LayerPngPath,
                WrappedValue = MacPropertyGrid.ObjectWrapper.Create(x)
            }).ToArray();

            dropDownItems = new NSMutableArray<VDDropdownListInternals.VDDropdownListItemInfo>(items);
            return dropDownItems;

        }

        protected override VDDropdownListInternals.VDDropdownListItemInfo DropdownItemByWrappedObject(MacPropertyGrid.ObjectWrapper objectWrapper)
        {
            // Matches on the wrapped objects rather than on the wrapper instances, so a new
            // wrapper around the same layer still finds its item.
            return objectWrapper == null ? null : dropDownItems.AsEnumerable().FirstOrDefault(x => x.WrappedValue.WrappedObject == objectWrapper.WrappedObject);
        }
    }
}
