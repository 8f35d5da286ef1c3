/*
 * Undo tracker for property edits: it records the first old value of each property of each object,
 * so the edits can be rolled back or accepted. BeginScope creates a child tracker. Committing a
 * child passes its records up to the parent, and committing the root simply discards them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PhotoTestTool2.CustomUI
{
    public class SimpleCancellationService : ICancellationService
    {
        private readonly SimpleCancellationService? parent;
        private readonly List<OriginalValues> originalValues = new List<OriginalValues>();

        public SimpleCancellationService()
        {
        }

        private SimpleCancellationService(SimpleCancellationService parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// True whenever at least one original value has been recorded since the last Commit.
        /// </summary>
        public bool HasChanges => originalValues.Count > 0;

        /// <summary>
        /// Writes each recorded value back through its descriptor. The records are kept, so calling
        /// this again restores the same values.
        /// </summary>
        public void RestoreOriginalValues()
        {
            foreach (var origVal in originalValues)
            {
                foreach (var val in origVal.values)
                {
                    val.Value.descriptor.SetValue(origVal.item, val.Value.value);
                }
            }
        }

        public void StoreOriginalValue(object item, string propertyName, object oldValue)
        {
            PropertyDescriptor propertyDescriptor =
                TypeDescriptor.GetProperties(item).Find(propertyName, false)
                ?? throw new ArgumentException($"Property '{propertyName}' was not found in for the given object", nameof(propertyName));

            StoreOriginalValue(item, propertyDescriptor, oldValue);
        }

        public void StoreOriginalValue(object item, PropertyDescriptor property, object oldValue)
        {
            // Items are matched by reference equality on object, not by Equals.
            var originalValues = this.originalValues.FirstOrDefault(x => x.item == item);

            if (originalValues == null)
            {
                originalValues = new OriginalValues() { item = item };
                this.originalValues.Add(originalValues);
            }

            var propertyName = property.Name;

            // Only the first value for each property is kept. If a property goes 1, then 2, then
            // 3, the record stays 1, and a restore returns it to 1.
            if (!originalValues.values.ContainsKey(propertyName))
            {
                originalValues.values.Add(propertyName, new OriginalValue() { descriptor = property, value = oldValue });
            }
        }

        public IEnumerable<Object> EnumerateChangedItems()
        {
            return originalValues.Select(ov => ov.item);
        }

        public ICancellationService BeginScope()
        {
            return new SimpleCancellationService(this);
        }

        public void Commit()
        {
            // A parent that already has a value for a property keeps it, because
            // StoreOriginalValue ignores later values. So after a child commits, the parent still
            // restores to the values from before both scopes.
            if(parent != null)
            {
                foreach (var origVal in originalValues)
                {
                    foreach (var val in origVal.values)
                    {
                        parent.StoreOriginalValue(origVal.item, val.Value.descriptor, val.Value.value);
                    }
                }
            }
            // The records are cleared in every case. After this, HasChanges is false and
            // RestoreOriginalValues does nothing until new values are stored.
            originalValues.Clear();
        }

        private class OriginalValue
        {
            public required PropertyDescriptor descriptor;
            public object? value;
        }

        private class OriginalValues
        {
            public required object item;
            public readonly IDictionary<string, OriginalValue> values = new Dictionary<string, OriginalValue>();
        }
    }
}
