/*
 * Guards a resource file by opening a sibling ".lock" file with FileShare.None, so a second open
 * fails with IOException, which is reported as AlreadyLockedException. A static per-path counter,
 * shared by every instance and copy in the process, counts Lock and Copy calls. Unlock decrements
 * it, and only the call that reaches zero closes the stream and deletes the lock file. Dispose
 * unlocks once if this instance is still locked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IOLib;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.Parallelism {
	public class FileLock : IDisposable {
		/// <summary>
		/// Keyed by resource path; the entry created by the first Lock stays in the dictionary at
		/// zero afterwards.
		/// </summary>
		private static readonly IDictionary<string, int> counters = new Dictionary<string, int>();
		/// <summary>
		/// Only assigned on macOS; elsewhere it is null and Lock skips the call.
		/// </summary>
		private static readonly Action<FileInfo>? platformSpecificOpenAdditions;
		private FileStream? fileStream;
		private bool locked;
		public readonly string ResourcePath;
		private bool disposed;

		static FileLock() {
			if (OperatingSystem.IsMacOS()) {
				platformSpecificOpenAdditions = HideLockFileOnMacOs;
			}
		}

		private static void HideLockFileOnMacOs(FileInfo fileInfo) {
			try {
				fileInfo.Attributes |= FileAttributes.Hidden;
			} catch (Exception) {
			}
		}

		[Serializable]
		public class AlreadyLockedException : Exception {
			public AlreadyLockedException(string msg) : base(msg) { }
		}

		[Serializable]
		public class AlreadyUnlockedException : Exception {
			public AlreadyUnlockedException(string msg) : base(msg) { }
		}

		public FileLock(bool initialLock, bool checkExistence, string path) {
			if (checkExistence && !File.Exists(path)) {
				throw new IOException(string.Format(StringResources.FileLockFileDoesNotExistsFmt1, path));
			}
			this.ResourcePath = path;
			LockPath = path + ".lock";
			if (initialLock) {
				Lock();
			}
		}

		public string LockPath { get; private set; }

		public FileLock Copy() {
			// Shares this instance's stream and raises the path count, so the original and the
			// copy each need an Unlock before the lock file is released.
			var copy = new FileLock(false, true, this.ResourcePath);
			copy.fileStream = fileStream;
			copy.locked = locked;
			++counters[ResourcePath];
			return copy;
		}

		public void Lock() {
			try {
				var fileInfo = new FileInfo(LockPath);
				fileStream = fileInfo.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
				platformSpecificOpenAdditions?.Invoke(fileInfo);
			} catch (IOException) {
				throw new AlreadyLockedException(string.Format(StringResources.LockFileAlreadyLockedFmt1, ResourcePath));
			}
			if (!counters.ContainsKey(ResourcePath)) {
				counters[ResourcePath] = 0;
			}
			++counters[this.ResourcePath];
			locked = true;
		}

		public bool TryLock() {
			try {
				Lock();
				return true;
			} catch (AlreadyLockedException) {
			}

			return false;
		}

		public void Unlock() {
			if (counters[this.ResourcePath] == 0) {
				throw new AlreadyUnlockedException("Project " + ResourcePath + " already fully unlocked. It looks like there are some unpaired calls to Lock/Unlock in your code.");
			}
			--counters[this.ResourcePath];
			// Example: Lock then Copy gives 2, the first Unlock leaves 1 and the file stays, and
			// the second releases it.
			if (counters[this.ResourcePath] == 0) {
				if (fileStream != null) {
					fileStream.Close();
					fileStream.Dispose();
					fileStream = null;
				}
				if (locked) {
					FilesystemUtils.DeleteFile(LockPath, false);
				}
				locked = false;
			}
		}

		private void Dispose(bool disposing) {
			if (disposed) {
				return;
			}

			// Unlock sets locked to false only when the count reaches zero.
			if (disposing && locked) {
				this.Unlock();
			}

			disposed = true;
		}

		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
