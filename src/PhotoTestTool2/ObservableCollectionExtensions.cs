/*
 * Adds a forward linear search that starts at a given index and compares with the default equality
 * comparer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PhotoTestTool2;

public static class ObservableCollectionExtensions
{
    public static int IndexOf<T>(this ObservableCollection<T> collection, T item, int startIndex)
    {
        ArgumentNullException.ThrowIfNull(collection);
        // startIndex may equal Count, which finds nothing and returns -1. Values above Count or
        // below zero throw.
        ArgumentOutOfRangeException.ThrowIfGreaterThan(startIndex, collection.Count);
        ArgumentOutOfRangeException.ThrowIfNegative(startIndex);
        var comparer = EqualityComparer<T>.Default;
        var count = collection.Count;
        for (var i = startIndex; i < count; i++)
        {
            if (comparer.Equals(collection[i], item))
            {
                return i;
            }
        }

        return -1;
    }
}
