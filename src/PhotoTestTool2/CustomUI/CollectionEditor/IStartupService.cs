/*
 * Supplies an editor's startup data: extra items built with an item descriptor, and then the items
 * to edit plus a property name returned through an out parameter. GetItemsToEdit takes an
 * additionalItems array of the same type that GetAdditionalItems returns.
 */
namespace PhotoTestTool2.CustomUI.CollectionEditor
{
    public interface IStartupService<T> where T : class
    {
        T[] GetAdditionalItems(IItemDescriptor<T> itemDescriptor);
        T[] GetItemsToEdit(T[] additionalItems, out string propertyName);
    }
}
