/*
 * Directory and file operations on top of System.IO: moving and copying directory trees, clearing
 * and deleting folders and files, and a Windows MoveFileEx binding. MoveDirectory tries a direct
 * move and otherwise copies file by file, recursing into subdirectories before deleting the
 * source. File deletion funnels through DeleteFile(FileInfo), which clears the read-only flag.
 * Instead of deleting, it can move the file into a Trash folder under a name from
 * FilePathUtils.GetNonExistingFilePath. ClearFolder and the string overload reuse it.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;


namespace IOLib;

// ReSharper disable once ArrangeNamespaceBody
// ReSharper disable once CheckNamespace
public static partial class FilesystemUtils
{
    /// <summary>
    /// Bit values are passed straight to MoveFileEx, so they must match the Win32 constants;
    /// MOVEFILE_DELAY_UNTIL_REBOOT is an alias of DelayUntilReboot.
    /// </summary>
    [Flags]
    public enum MoveFileFlags : int
    {
        None = 0,
        ReplaceExisting = 0x00000001,
        CopyAllowed = 0x00000002,
        DelayUntilReboot = 0x00000004,
        WriteThrough = 0x00000008,
        CreateHardlink = 0x00000010,
        FailIfNotTrackable = 0x00000020,
        MOVEFILE_DELAY_UNTIL_REBOOT = DelayUntilReboot,
    }

    /// <summary>
    /// Inputs are trimmed after the null and blank checks; the source must exist and the
    /// destination must not.
    /// </summary>
    public static void
        MoveDirectory(string sourceDirName, string destDirName) {
        if (sourceDirName == null) {
            throw new ArgumentNullException(nameof(sourceDirName), "The source directory cannot be null.");
        }

        if (destDirName == null) {
            throw new ArgumentNullException(nameof(destDirName), "The destination directory cannot be null.");
        }

        if (string.IsNullOrWhiteSpace(sourceDirName)) {
            throw new ArgumentException("The source directory cannot be empty.", nameof(sourceDirName));
        }

        if (string.IsNullOrWhiteSpace(destDirName)) {
            throw new ArgumentException("The destination directory cannot be empty.", nameof(destDirName));
        }

        sourceDirName = sourceDirName.Trim();
        destDirName = destDirName.Trim();
        DirectoryInfo sourceDirInfo = new(sourceDirName);
        DirectoryInfo destDirInfo = new(destDirName);
        if (!sourceDirInfo.Exists) {
            throw new DirectoryNotFoundException("The path specified by sourceDirName is invalid: " + sourceDirName);
        }

        if (destDirInfo.Exists) {
            throw new IOException("The path specified by destDirName already exists: " + destDirName);
        }

        // Roots are compared by name ignoring case, and only a match gets a single Directory.Move
        // attempt. On Windows an IOException from it reaches the caller instead of falling through
        // to the copy.
        if (sourceDirInfo.Root.Name.Equals(destDirInfo.Root.Name, StringComparison.InvariantCultureIgnoreCase)) {
            try {
                Directory.Move(sourceDirName, destDirName);
                return;
            }
            catch (IOException) when (!OperatingSystem.IsWindows()) {
                // a single root can span several volumes here; copy instead
            }
        }

        // Create the destination directory
        Directory.CreateDirectory(destDirName);

        // Get the files in the source directory and copy to the destination directory (cannot just move files, because of cross-volume move)
        foreach (FileInfo file in sourceDirInfo.GetFiles()) {
            // The destination folder was just created empty, so names from one source folder
            // cannot clash; CopyTo without overwrite would throw if one did.
            string fileDest = Path.Combine(destDirName, file.Name);
            file.CopyTo(fileDest);
        }

        // recursively move sub-directories
        foreach (DirectoryInfo subDir in sourceDirInfo.GetDirectories()) {
            string subDirDest = Path.Combine(destDirName, subDir.Name);
            // Each recursive call creates its own destination subfolder and deletes its source
            // subfolder before returning, so the final delete below removes what remains.
            MoveDirectory(subDir.FullName, subDirDest);
        }
        // Delete the source directory
        Directory.Delete(sourceDirName, true);
    }


    /// <summary>
    /// Merges into dst if it already exists. overwrite is passed to each File.Copy, so with false
    /// an existing file throws. Names are taken as the text after the last platform separator.
    /// </summary>
    public static void CopyDirectory(string src, string dst, bool overwrite = false) {
        ArgumentNullException.ThrowIfNull(src);
        ArgumentNullException.ThrowIfNull(dst);

        if (Directory.Exists(dst) == false) {
            Directory.CreateDirectory(dst);
        }

        foreach (string file in Directory.GetFiles(src)) {
            var split = file.Split(Path.DirectorySeparatorChar);
            string dstFile = split.Last();
            File.Copy(file, Path.Combine(dst, dstFile), overwrite);
        }

        foreach (string folder in Directory.GetDirectories(src)) {
            var split = folder.Split(Path.DirectorySeparatorChar);
            string newDstFolder = split.Last();
            CopyDirectory(folder, Path.Combine(dst, newDstFolder), overwrite);
        }
    }

    /// <summary>
    /// Empties the folder but keeps it: a missing folder is a no-op, files go through DeleteFile so
    /// read-only ones are cleared first, and subfolders are deleted recursively.
    /// </summary>
    public static void ClearFolder(string path) {
        DirectoryInfo di = new(path);

        if (!di.Exists) {
            return;
        }

        foreach (FileInfo file in di.GetFiles()) {
            DeleteFile(file);
        }

        foreach (DirectoryInfo dir in di.GetDirectories()) {
            dir.Delete(true);
        }
    }

    /// <summary>
    /// With ignoreExceptions false, every error from Directory.Delete reaches the caller. With
    /// true, a blank path is skipped and IO and access errors are swallowed; other exception types
    /// still propagate.
    /// </summary>
    public static void DeleteDirectory(string path, bool ignoreExceptions = false) {
        if (!ignoreExceptions) {
            Directory.Delete(path, true);
            return;
        }

        if (string.IsNullOrWhiteSpace(path)) {
            return;
        }

        try {
            Directory.Delete(path, true);
        }
        catch (IOException) {
            //ignored
        }
        catch (UnauthorizedAccessException) {
            //ignored
        }
    }

    private static class NativeMethods
    {
        /// <summary>
        /// SetLastError lets callers read the Win32 error after a false result through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [SupportedOSPlatform("windows")]
        public static extern bool MoveFileEx(string lpExistingFileName, string? lpNewFileName,
            MoveFileFlags dwFlags);
    }

    /// <summary>
    /// On any platform other than Windows, returns false without calling the native function; a
    /// null destination is passed through unchanged.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public static bool MoveFileEx(string lpExistingFileName, string? lpNewFileName,
        MoveFileFlags dwFlags) {
        return OperatingSystem.IsWindows() && NativeMethods.MoveFileEx(lpExistingFileName, lpNewFileName, dwFlags);
    }

    /// <summary>
    /// A missing file is a no-op. The read-only flag is cleared first because deleting a read-only
    /// file fails on Windows.
    /// </summary>
    public static void DeleteFile(FileInfo fileInfo, bool deleteIntoRecycleBin = false) {
        if (fileInfo.Exists == false) {
            return;
        }

        if (fileInfo.IsReadOnly) {
            fileInfo.IsReadOnly = false;
        }

        if (deleteIntoRecycleBin) {
            // the user's Trash (~/.Trash), a name taken there gets a number
            string trashPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".Trash");
            Directory.CreateDirectory(trashPath);
            // The file keeps its name in the trash unless that name is taken, in which case a
            // numbered name such as "a (1).txt" is used.
            fileInfo.MoveTo(FilePathUtils.GetNonExistingFilePath(Path.Combine(trashPath, fileInfo.Name)));
            return;
        }

        File.Delete(fileInfo.FullName);
    }

    /// <returns><c>false</c> if the file could not be deleted and <paramref name="noExceptions"/> kept the error back</returns>
    public static bool DeleteFile(this string path, bool noExceptions = false, bool deleteIntoRecycleBin = false) {
        // Returns true whenever no exception occurred, including when the file did not exist.
        if (!noExceptions) {
            DeleteFile(new FileInfo(path), deleteIntoRecycleBin);
            return true;
        }

        if (string.IsNullOrWhiteSpace(path)) {
            return false;
        }

        try {
            DeleteFile(new FileInfo(path), deleteIntoRecycleBin);
            return true;
        }
        catch (IOException) {
            //ignored
        }
        catch (UnauthorizedAccessException) {
            //ignored
        }

        return false;
    }

    /// <summary>
    /// Overwrites dstPath, then clears any read-only flag the copy carried over so the copy can be
    /// written.
    /// </summary>
    public static void CopyForWrite(string srcPath, string dstPath) {
        File.Copy(srcPath, dstPath, true);
        var fi = new FileInfo(dstPath);
        if (fi.IsReadOnly) {
            fi.IsReadOnly = false;
        }
    }

    /// <summary>
    /// Any exception, including a missing file or a malformed path, yields null rather than a size.
    /// </summary>
    public static long? TryGetFileSize(string path) {
        try {
            var info = new FileInfo(path);
            return info.Length;
        }
        catch { }

        return null;
    }
}
