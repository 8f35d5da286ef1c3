/*
 * Runs an action under a named system mutex and throws PhotoshopLockedException at once instead of
 * waiting if another holder has it.
 */
using System;
using System.Threading;
using PhotoTestTool2;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.Parallelism {
	class IpcLock {
		private readonly string name;

		public IpcLock(string name) {
			this.name = name;
		}

		public void ExecuteWithLock(Action action) {
			using (var mutex = new Mutex(false, name)) {
				var owned = false;
				try {
					try {
						// A zero timeout makes this a non-blocking try; an abandoned mutex is
						// still acquired, so it counts as owned.
						owned = mutex.WaitOne(0);
					} catch (AbandonedMutexException) {
						owned = true;
					}
					if (owned) {
						action();
					} else {
						throw new PhotoshopLockedException(StringResources.PhotoshopAlreadyLocked);
					}
				} finally {
					if (owned) {
						mutex.ReleaseMutex();
					}
				}
			}
		}
	}
}
