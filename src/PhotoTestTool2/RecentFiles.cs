/*
 * Keeps a most-recently-used list of file paths in application settings as two index-aligned
 * StringCollections, one of paths and one of optional base64 preview images. The static
 * constructor repairs the stored data once before first use. Each mutating method edits both
 * collections at the same index and then saves the settings. Add moves or inserts a path at index
 * 0 through ShiftAndAddRecentData and evicts the last entry when the list is full. GetEntries
 * reads the pair back as display entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using IOLib;
using PhotoTestTool2.Properties;
using SixLabors.ImageSharp;
using static System.Convert;

namespace PhotoTestTool2
{
    public static class RecentFiles
    {
        static RecentFiles()
        {
            bool changed = false;

            var pair = GetCollections();
            // When the lengths disagree, the previews can't be matched to paths, so all of them
            // are replaced with nulls rather than trimmed.
            if (pair.RecentFiles.Count != pair.MetaData.Count)
            {
                pair.MetaData.Clear();
                for (int i = 0, len = pair.RecentFiles.Count; i < len; i++)
                {
                    pair.MetaData.Add(null);
                }

                changed = true;
            }

            // Trims from the end down to MaxCount; with 12 entries and MaxCount 10, indices 11 and
            // 10 are removed.
            for (int i = pair.RecentFiles.Count - 1, max = MaxCount - 1; i > max; i--)
            {
                pair.RecentFiles.RemoveAt(i);
                pair.MetaData.RemoveAt(i);
                changed = true;
            }

            var invalidIndices = new List<int>();
            for (int i = 0, len = pair.RecentFiles.Count; i < len; i++)
            {
                string recentFile = pair.RecentFiles[i];
                try
                {
                    // Relative paths are resolved against the current directory; a path that Path
                    // rejects with ArgumentException is marked for removal.
                    if (!Path.IsPathRooted(recentFile))
                    {
                        pair.RecentFiles[i] = Path.GetFullPath(recentFile);
                        changed = true;
                    }
                }
                catch (ArgumentException)
                {
                    invalidIndices.Add(i);
                }
            }

            if (invalidIndices.Count > 0)
            {
                // Removing in descending order keeps the stored indices valid: for marked indices
                // 2 and 5, deleting 5 first leaves index 2 pointing at the same entry.
                for (int i = invalidIndices.Count - 1; i >= 0; i--)
                {
                    pair.RecentFiles.RemoveAt(invalidIndices[i]);
                    pair.MetaData.RemoveAt(invalidIndices[i]);
                }

                changed = true;
            }

            if (changed)
            {
                Settings.Save();
            }
        }

        /// <summary>
        /// A lazy iterator. Each entry's display name is the bare file name unless that name,
        /// compared case-insensitively, occurs more than once in the list, in which case the full
        /// path is shown; C:\a\x.png and D:\b\X.png both display as full paths.
        /// </summary>
        public static IEnumerable<Entry> GetEntries()
        {
            var pair = GetCollections();

            int cnt;
            if (pair.RecentFiles.Count > 0)
            {
                var fileNameUseCount = new Dictionary<string, int>(pair.RecentFiles.Count, StringComparer.OrdinalIgnoreCase);

                for (int i = 0, len = pair.RecentFiles.Count; i < len; i++)
                {
                    string filePath = pair.RecentFiles[i];
                    string fileName  = Path.GetFileName(filePath);

                    if (fileNameUseCount.TryGetValue(fileName, out cnt))
                    {
                        fileNameUseCount[fileName] = cnt + 1;
                    }
                    else
                    {
                        fileNameUseCount.Add(fileName, 1);
                    }                    
                }

                for (var i = 0; i < pair.RecentFiles.Count; i++)
                {
                    string filePath = pair.RecentFiles[i];
                    string previewPath = pair.MetaData[i];

                    string fileName = Path.GetFileName(filePath);
                    string displayName = fileNameUseCount[fileName] > 1 ? filePath : fileName;
                    
                    yield return new Entry(displayName, filePath, previewPath);
                }
            }
        }
        
        /// <summary>
        /// An existing entry keeps its preview when moved to the top, while a new path starts with
        /// a null preview; for [A, B, C], adding C gives [C, A, B].
        /// </summary>
        public static void Add(string filePath)
        {
            filePath = FixPath(filePath);
            var pair = GetCollections();

            int currentIndex = IndexOf(pair.RecentFiles, filePath);
            if (currentIndex == 0) //item is at the first position
            {
                return;                
            }

            if (currentIndex < 0) //not in collection
            {
                //add new element
                if (pair.RecentFiles.Count < MaxCount)
                {
                    // Grows the list by one empty slot while below MaxCount; once the list is
                    // full, no slot is added and the shift pushes the last entry out.
                    pair.RecentFiles.Add(null);
                    pair.MetaData.Add(null);
                }

                //last element will be overwriten
                ShiftAndAddRecentData(pair, filePath, null, pair.RecentFiles.Count - 1);
            }
            else //in collection but at non first position
            {
                //update collection by moving the image path to the top
                ShiftAndAddRecentData(pair, pair.RecentFiles[currentIndex], pair.MetaData[currentIndex], currentIndex);
            }

            Settings.Save();
        }

        /// <summary>
        /// Returns true only when a matching path was found and removed; settings are saved only in
        /// that case.
        /// </summary>
        public static bool Remove(string filePath)
        {
            filePath = FixPath(filePath);
            var pair = GetCollections();
            if (pair.RecentFiles.Count == 0)
            {
                return false;
            }

            int currentIndex = IndexOf(pair.RecentFiles, filePath);
            bool result = currentIndex >= 0;
            if (result)
            {
                pair.RecentFiles.RemoveAt(currentIndex);
                pair.MetaData.RemoveAt(currentIndex);
                Settings.Save();
            }

            return result;
        }

        public static void Clear()
        {
            var pair = GetCollections();
            if (pair.RecentFiles.Count > 0)
            {
                pair.RecentFiles.Clear();
                pair.MetaData.Clear();
                Settings.Save();
            }
        }

        public static void SetPreview(string filePath, string previewPath)
        {
            filePath = FixPath(filePath);
            var pair = GetCollections();

            int currentIndex = IndexOf(pair.RecentFiles, filePath);
            if (currentIndex >= 0)
            {
                // The whole preview file is read and stored as base64 in the path's metadata slot.
                // For a path not in the list the file is never read, and read errors propagate to
                // the caller.
                string previewBase64 = Convert.ToBase64String(File.ReadAllBytes(previewPath));
                pair.MetaData[currentIndex] = previewBase64;
                Settings.Save();
            }
        }

        /// <summary>
        /// Wraps the settings' own collection objects, so edits through RecentFiles and MetaData
        /// change the settings directly.
        /// </summary>
        private class CollectionsPair
        {
            private readonly Tuple<StringCollection, StringCollection> container;

            public CollectionsPair(StringCollection recent, StringCollection previews)
            {
                container = new Tuple<StringCollection, StringCollection>(recent, previews);
            }

            public StringCollection RecentFiles => container.Item1;

            public StringCollection MetaData => container.Item2;
        }

        private static Properties.Settings Settings => Properties.Settings.Default;

        /// <summary>
        /// At least 1, so a zero or negative setting still keeps one entry.
        /// </summary>
        private static int MaxCount => Math.Max(1, Settings.MaxRecentFilesNo);

        private static CollectionsPair GetCollections()
        {
            var s = Settings;

            // Missing settings collections are created empty, so callers never see null.
            if (s.RecentFiles == null)
            {
                s.RecentFiles = new StringCollection();
            }

            if (s.RecentFilesMetaData == null)
            {
                s.RecentFilesMetaData = new StringCollection();
            }

            return new CollectionsPair(s.RecentFiles, s.RecentFilesMetaData);
        }

        private static string FixPath(string filePath)
        {
            return Path.IsPathRooted(filePath) ? filePath : Path.GetFullPath(filePath);
        }

        private static bool PathEquals(string filePath, string anotherFilePath)
        {
            return FilePathUtils.ComparePaths(filePath, anotherFilePath);
        }

        /// <summary>
        /// Linear search using FilePathUtils.ComparePaths; returns the first match or -1.
        /// </summary>
        private static int IndexOf(StringCollection collection, string item)
        {
            for (int i = 0, max = collection.Count; i < max; i++)
            {
                if (PathEquals(collection[i], item))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Moves entries 0..index-1 down one slot, overwriting the entry at index, then writes the
        /// new path and preview at 0; index must be below Count. For index 2 in [A, B, C], C is
        /// overwritten and the list becomes [new, A, B].
        /// </summary>
        private static void ShiftAndAddRecentData(CollectionsPair pair, string path, string meta, int index)
        {
            for (int i = index; i > 0; i--)
            {
                pair.RecentFiles[i] = pair.RecentFiles[i - 1];
                pair.MetaData[i] = pair.MetaData[i - 1];
            }
            pair.RecentFiles[0] = path;
            pair.MetaData[0] = meta;
        }

        public class Entry
        {
            public string name;
            public string path;
            public string previewBase64;

            public Entry(string name, string path, string previewBase64)
            {
                this.name = name;
                this.path = path;
                this.previewBase64 = previewBase64;
            }

            public Image GetPreview()
            {
                try
                {
                    // A null or malformed preview makes FromBase64String throw. Any failure,
                    // including an undecodable image, falls back to the NoPreview resource;
                    // otherwise a 64-pixel thumbnail is returned.
                    using (var img = Image.Load(FromBase64String(previewBase64)))
                    {
                        return ImageUtilsCore.GetThumbnailImage(img, new SixLabors.ImageSharp.Size(64), true, true);
                    }
                }
                catch (Exception)
                {
                    return Image.Load(Resources.NoPreview);
                }
            }
        }
    }
}
