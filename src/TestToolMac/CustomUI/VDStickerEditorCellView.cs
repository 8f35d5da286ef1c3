/*
 * A cell editor whose dropdown lists the sprites of the context object when that object is an
 * SQMethodRasterization. The list is rebuilt on every GetDropdownItems call and kept in a field.
 * DropdownItemByWrappedObject searches only that last list, so it finds nothing until
 * GetDropdownItems has run for the current context.
 */
using System.Linq;
using Foundation;
using AppKit;
using ObjCRuntime;
using System.IO;
using MacPropertyGrid;
using CocoaUtils;
using TestToolMac.CustomUI.VDDropdownListInternals;
using MacPropertyGrid.VisualDesign.Wrappers;
using PhotoTestTool2;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.Methods;

namespace TestToolMac.CustomUI
{
    [Register("VDStickerEditorCellView")]
    public partial class VDStickerEditorCellView : DropDownEditorCellViewBase
    {

        #region Constructors
        /// <summary>
        /// Starts empty, so a lookup before the first GetDropdownItems call returns null.
        /// </summary>
        private NSMutableArray<VDDropdownListItemInfo> dropDownItems =
            new NSMutableArray<VDDropdownListItemInfo>();
    
        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public VDStickerEditorCellView(NSCoder coder) : base (coder)
        {
        }

        // Called when created from unmanaged code
        protected internal VDStickerEditorCellView(NativeHandle handle) : base (handle)
        {
        }
        #endregion

        protected override DropDownImageEditorCellContent GetDropdownEditorView()
        {
            return dropdownEditorView;
        }

        protected override NSMutableArray<VDDropdownListItemInfo> GetDropdownItems()
        {
            // The as cast gives null both for a missing context and for any other context type.
            SQMethodRasterization raster = ContextInstance as SQMethodRasterization;
            if(raster != null)
            {
                // Name carries the blending description for display, while ShortName keeps the
                // bare sprite name.
                var spritesData = raster.Sprites.Select(x => new VDDropdownListItemInfo()
                {
                    Name = x.GetNameWithBlending(),
                    ShortName = x.Name,
                    ImagePath = x.LayerPngPath,
                    WrappedValue = ObjectWrapper.Create(x),
                }).ToArray();
                // The field is replaced with a new array rather than changed in place, so an array
                // handed out earlier keeps its old items.
                dropDownItems = new NSMutableArray<VDDropdownListItemInfo>(spritesData);
            }
            else
            {
                // Without a rasterization context the list becomes empty instead of null, so
                // callers can always enumerate it.
                dropDownItems = new NSMutableArray<VDDropdownListItemInfo>();
            }
            return dropDownItems;
        }

        protected override VDDropdownListItemInfo DropdownItemByWrappedObject(ObjectWrapper objectWrapper)
        {
            // This compares the objects inside the wrappers, not the wrappers themselves, so a
            // separate wrapper around the same sprite can still match, and the result is null when
            // nothing does.
            return dropDownItems.AsEnumerable().FirstOrDefault(x => x.WrappedValue.WrappedObject == objectWrapper.WrappedObject);
        }
    }
}
