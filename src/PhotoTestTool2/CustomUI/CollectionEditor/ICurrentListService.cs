/*
 * Exposes the list an editor currently holds as a read-only view of class-typed items.
 */
using System.Collections.Generic;

namespace PhotoTestTool2.CustomUI.CollectionEditor
{
    public interface ICurrentListService<T> where T : class
    {
        IReadOnlyList<T> CurrentList { get; }
    }
}
