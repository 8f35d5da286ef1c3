namespace PhotoTestTool2.Project.Xml
{
    /// <summary>
    /// An item of a <see cref="SmartCollection{ItemType, KeyType}"/>, keyed by its own key.
    /// </summary>
    public interface ISmartCollectionItem<KeyType>
    {
        /// <summary>
        /// Every item type shown returns its serialized id here.
        /// </summary>
        KeyType Key { get; }
    }
}
