using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using IOLib;

// ReSharper disable once CheckNamespace
namespace PhotoTestTool2;

/// <summary>
/// Represents a stack of results, that backed at once, and can't be changed after that
/// </summary>
public class ProcessingResultsHistoryStore : IDisposable, IEnumerable<ProcessingResultsHistoryStore.HistoryItem>
{
    /// <summary>
    /// Represents a result that current and previous buffers can return
    /// </summary>
    /// <param name="Path">Location of a result file</param>
    public record HistoryItem(string Path, bool IsVideo);

    /// <summary>
    /// Slot 0 holds the current result and slot 1 the previous one.
    /// </summary>
    private const int Depth = 2;

    /// <summary>
    /// Entries may be null: setting PreviousResult on an empty store leaves slot 0 null.
    /// </summary>
    private readonly List<HistoryItem?> storedValues = new(capacity: Depth);
    private bool disposed;


    /// <summary>
    /// Puts a result into store depth
    /// </summary>
    public void Push(string newResult, bool isVideo)
    {
        // When full, the previous entry and its file are dropped before the new one goes in front.
        if (storedValues.Count >= Depth)
        {
            var x = storedValues.Last();
            // should delete an extra file before actually losing an item from store
            storedValues.RemoveAt(storedValues.Count - 1);
            RemoveFile(x?.Path!);
        }

        // The store keeps its own copy, so callers may delete or reuse newResult afterwards. If
        // the copy throws, the dropped entry is already gone.
        var copiedFilePath = CopyFile(newResult, isVideo);
        storedValues.Insert(0, new HistoryItem(copiedFilePath, isVideo));
    }


    /// <summary>
    /// Resets the store, deleting the stored files
    /// </summary>
    public void Clear()
    {
        foreach (var path in storedValues)
        {
            RemoveFile(path?.Path!);
        }

        storedValues.Clear();
    }

    private static string CopyFile(string path, bool isVideo)
    {
        // Video copies always get the "mp4" extension; other results keep the source extension.
        var copiedFilePath = FilePathUtils.GetTempFilePath(isVideo ? "mp4" : Path.GetExtension(path));
        File.Copy(path, copiedFilePath);
        return copiedFilePath;
    }

    /// <summary>
    /// Blank paths are ignored. A file that cannot be deleted now is scheduled for deletion at the
    /// next reboot.
    /// </summary>
    private static void RemoveFile(string path)
    {
        if (string.IsNullOrWhiteSpace(path))
            return;

        try
        {
            FilesystemUtils.DeleteFile(path, false);
        }
        catch (IOException)
        {
            FilesystemUtils.MoveFileEx(path, null,
                FilesystemUtils.MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
        }
    }

    /// <summary>
    /// Represents a first (most likely) a previously processed result, that will be replaced with a new one
    /// </summary>
    public HistoryItem? CurrentResult
    {
        get => storedValues.FirstOrDefault();
        set
        {
            // value.Path is the source to copy from; the stored item points at the copy.
            ThrowIfValueIsInvalid(value);

            // remove file first, then create a new one
            RemoveFile(CurrentResult?.Path!);

            var copiedFilePath = CopyFile(value.Path, value.IsVideo);

            var actualValue = value with { Path = copiedFilePath };
            // On an empty store this creates slot 0; otherwise it replaces slot 0 and Count stays
            // the same.
            if (storedValues.Count < 1)
            {
                storedValues.Add(actualValue);
            }
            else
            {
                storedValues[0] = actualValue;
            }
        }
    }

    private static void ThrowIfValueIsInvalid([NotNull] HistoryItem? value)
    {
        ArgumentNullException.ThrowIfNull(value, nameof(value));
        if (string.IsNullOrWhiteSpace(value.Path))
        {
            throw new ArgumentException("value.Path should contain value");
        }
    }

    /// <summary>
    /// Represents a last, previously processed result, that will be replaced with the current one 
    /// </summary>
    public HistoryItem? PreviousResult
    {
        get => storedValues.Skip(1).FirstOrDefault();
        set
        {
            ThrowIfValueIsInvalid(value);

            // remove file first, then create a new one
            RemoveFile(PreviousResult?.Path!);

            var copiedFilePath = CopyFile(value.Path, value.IsVideo);

            var actualValue = value with { Path = copiedFilePath };
            // Pads slot 0 with null when the store is empty, so the value lands at index 1 and
            // Count becomes 2 with CurrentResult null.
            if (storedValues.Count < 2)
            {
                if (storedValues.Count < 1)
                    storedValues.Add(null);
                storedValues.Add(actualValue);
            }
            else
            {
                storedValues[1] = actualValue;
            }
        }
    }

    /// <summary>
    /// Returns a count of results inside store
    /// </summary>
    public int Count => storedValues.Count;

    /// <summary>
    /// Runs once; disposing clears the store and deletes every copied file.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (disposed)
            return;

        if (disposing)
        {
            Clear();
        }

        disposed = true;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Enumeration can yield null entries, see PreviousResult.
    /// </summary>
    public IEnumerator<HistoryItem> GetEnumerator() => storedValues.GetEnumerator()!;

    IEnumerator IEnumerable.GetEnumerator() => storedValues.GetEnumerator();
}
