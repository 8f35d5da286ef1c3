/*
 * Stores items in a dictionary under each item's own Key, so at most one item exists per key and
 * adding an item with an existing key replaces it. The callback given to the constructor signals
 * content changes. It is called once per Add or AddRange, even when nothing new was added, and
 * also by MarkChanged. Remove, Clear and RemoveAll call it only when something was actually
 * removed. Enumeration, ToArray and CopyTo follow the dictionary's value order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PhotoTestTool2.Project.Xml
{
    /// <summary>
    /// Collection of items keyed by their own key, with helper methods for filtering and bulk removal
    /// </summary>
    public class SmartCollection<ItemType,KeyType> : ICollection<ItemType> where ItemType : ISmartCollectionItem<KeyType>
    {
        readonly Dictionary<KeyType, ItemType> innerDict;
        readonly Action changedCallback;


        public SmartCollection(Action changedCallback)
        {
            this.changedCallback = changedCallback;
            innerDict = new Dictionary<KeyType, ItemType>();
        }

        public void Add(ItemType item)
        {
            // Replacing an existing entry leaves Count unchanged, but the callback still fires.
            innerDict[item.Key] = item; //overwrites
            changedCallback();
        }

        public void AddRange(IEnumerable<ItemType> collection)
        {
            // The check happens before any item is stored, so a null argument changes nothing and
            // raises no callback.
            if (collection == null)
                throw new ArgumentNullException("collection");

            foreach (var item in collection)
                innerDict[item.Key] = item;

            // This runs even when the collection was empty.
            changedCallback(); //call once after adding all items
        }

        /// <summary>
        /// Returns default(ItemType), which is null for reference types, when the key is absent.
        /// Use TryGet to tell a missing key apart from a stored default.
        /// </summary>
        public ItemType Get(KeyType key)
        {
            ItemType val = default(ItemType);
            innerDict.TryGetValue(key, out val);
            return val;
        }

        public bool TryGet(KeyType key, out ItemType item)
            => innerDict.TryGetValue(key, out item);

        /// <summary>
        /// Matches by key only, so a different object with the same Key removes the stored item.
        /// </summary>
        public bool Remove(ItemType item) => Remove(item.Key);

        public bool Remove(KeyType key)
        {
            var ret = innerDict.Remove(key);
            if (ret)
                changedCallback();

            return ret;
        }
        
        public void Clear()
        {
            if (Count > 0)
            {
                innerDict.Clear();
                changedCallback();
            }
        }
        public void MarkChanged() => changedCallback();

        public IEnumerable<KeyType> Keys => innerDict.Keys;

        public ItemType[] ToArray() => innerDict.Values.ToArray();

        #region ICollection methods
        public int Count => innerDict.Count;

        public bool IsReadOnly => false;

        /// <summary>
        /// Unlike Remove, this compares values by scanning the dictionary rather than looking up
        /// item.Key.
        /// </summary>
        public bool Contains(ItemType item) => innerDict.ContainsValue(item);

        public void CopyTo(ItemType[] array, int arrayIndex)
            => innerDict.Values.CopyTo(array, arrayIndex);

        public System.Collections.Generic.IEnumerator<ItemType> GetEnumerator()
            => innerDict.Values.GetEnumerator();

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
            => innerDict.Values.GetEnumerator();

        #endregion

        /// <summary>
        /// Fileter the elements from curret collection which satisfy the predicate
        /// </summary>
        /// <returns>Flitered collection.</returns>
        /// <param name="predicate">The predicate used for filtering</param>
        public SmartCollection<ItemType, KeyType> Filter(Func<ItemType, bool> predicate)
        {
            // The result has its own dictionary holding the same item references, but it shares
            // this collection's callback. Changing the filtered copy therefore calls the
            // original's callback, while the original's contents stay as they were.
            var col = new SmartCollection<ItemType, KeyType>(changedCallback);

            foreach(var kv in innerDict.Where(e => predicate(e.Value)))
                col.innerDict[kv.Key] = kv.Value;

            return col;
        }

        /// <summary>
        /// Removes all pieces that pass the filter
        /// </summary>
        /// <returns>Number of removed items</returns>
        /// <param name="predicate">The removal predicate</param>
        public int RemoveAll(Func<ItemType, bool> predicate)
        {
            // Keys are collected into an array first, because removing from a Dictionary while
            // enumerating it throws InvalidOperationException. The callback fires once for the
            // whole batch.
            var toRemove = innerDict.Where(e => predicate(e.Value)).Select(e => e.Key).ToArray();
            if (toRemove.Length == 0)
                return 0;
            foreach (var key in toRemove)
                innerDict.Remove(key);

            changedCallback();
            return toRemove.Length;
        }
    }
}
