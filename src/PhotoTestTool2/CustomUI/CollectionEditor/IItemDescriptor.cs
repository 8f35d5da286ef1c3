/*
 * Describes how a collection editor treats one item type: naming, creating, enabling, deleting,
 * copying through the clipboard, wrapping, unwrapping and validating items. Init supplies a
 * message box provider for the implementation to use. DocumentationId is overloaded to work from
 * either an item or a type, and CreateSilent creates an item from a given Type.
 */
using System;
using System.Collections.Generic;

namespace PhotoTestTool2.CustomUI.CollectionEditor
{
    public interface IItemDescriptor<T> where T : class
    {
        void Init(SystemDialogs.IMessageBoxProvider messageBoxProvider);

        string GetName(T item);

        bool CanDelete(T item);

        T Create();

        T CreateSilent(Type type);

        string DocumentationId(T item);

        string DocumentationId(Type t);

        bool CanCopy(T item);

        bool ClipboardHasItems();

        void CopyToClipboard(T[] items);

        T[] CopyFromClipboard();

        bool GetEnabled(T item);

        void SetEnabled(T item, bool state);

        bool CanDisable(T item);

        Type[] CreateNewItemTypes();

        /// <summary>
        /// Wrap and Unwrap both map a sequence of items to a sequence of the same item type, and
        /// WrapActionName supplies the label for the wrap action.
        /// </summary>
        IEnumerable<T> Wrap(IEnumerable<T> items);
        IEnumerable<T> Unwrap(IEnumerable<T> items);

        string WrapActionName();

        string GetItemSourceName();

        bool Validate(IEnumerable<T> items);
    }
}
