/*
 * Prepares the collection editor to open the rasterization editor for a user image. With EditNew,
 * GetAdditionalItems creates a rasterization bound to the given sprite, and GetItemsToEdit then
 * selects the first of those new items. With EditExisting, no items are created and the supplied
 * rasterization is edited. In both cases the editor is pointed at the EditableParamsHack property.
 * For None, both methods return null.
 */
using PhotoTestTool2.CustomUI.CollectionEditor;
using PhotoTestTool2.TemplateExport;
using System.Linq;

namespace PhotoTestTool2.Methods
{
    public class RasterizationService : IStartupService<SQMethodBase>
    {
        /// <summary>
        /// Edit and Create are aliases of EditExisting and EditNew and compare equal to them.
        /// </summary>
        public enum StartupAction
        {
            None,
            EditExisting,
            EditNew,
            // The main window's names: edit the layer's sticker, add one
            Edit = EditExisting,
            Create = EditNew,
        }

        private readonly TemplateUserImageInfo UserImage;
        private readonly TemplateSpriteInfo Sprite;
        private readonly SQMethodRasterization Rasterization;
        private readonly StartupAction Action;

        public RasterizationService(TemplateUserImageInfo UserImage, TemplateSpriteInfo Sprite, SQMethodRasterization Rasterization, StartupAction Action)
        {
            this.UserImage = UserImage;
            this.Sprite = Sprite;
            this.Rasterization = Rasterization;
            this.Action = Action;
        }


        public SQMethodBase[] GetAdditionalItems(IItemDescriptor<SQMethodBase> itemDescriptor)
        {
            if (Action == StartupAction.EditNew)
            {
                // CreateSilent's preparation binds the method to the template's first sprite. The
                // assignment that follows must come after it to replace that sprite with the
                // requested one.
                var method = itemDescriptor.CreateSilent(typeof(SQMethodRasterization)) as SQMethodRasterization;
                method.Sprite = Sprite;
                return new[] { method };
            }
            return null;
        }

        public SQMethodBase[] GetItemsToEdit(SQMethodBase[] additionalItems, out string propertyName)
        {
            propertyName = nameof(SQMethodRasterization.EditableParamsHack);
            if (Action == StartupAction.EditNew)
            {
                // Relies on receiving the array produced by GetAdditionalItems. A null array makes
                // Take throw.
                return additionalItems.Take(1).ToArray();
            }
            else if (Action == StartupAction.EditExisting)
            {
                return new[] { Rasterization };
            }
            return null;
        }
    }
}
