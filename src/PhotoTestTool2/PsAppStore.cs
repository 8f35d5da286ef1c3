/*
 * Lends one cached Photoshop application object to callbacks, creating it through PS on demand and
 * tearing it down afterwards when the borrowing call was the one that created it. Writers run
 * under PhotoshopIpcLock. Read-only borrowers skip the lock only when PS reports concurrent reads
 * as supported. The static instance field is the shared state: Instance fills it, and
 * TeardownInstance and Recreate clear or replace it. COM and aggregate failures with known codes
 * are rethrown as the tool's own exception types, and any other failure propagates unchanged.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using PhotoTestTool2.Parallelism;
using Exception = System.Exception;

namespace PhotoTestTool2
{
    [DebuggerNonUserCode]
    public static class PsAppStore
    {
        private const string MutexName = "TestTool2_PhotoshopMutexName_E21C56A3-0CB6-45E8-BFAC-D1CA64ECFDBE";

        public const int RPC_E_CALL_REJECTED = unchecked((int)0x80010001);
        public const int RPC_E_SERVERCALL_RETRYLATER = unchecked((int)0x8001010A);

        private const int RPC_E_DISCONNECTED = unchecked((int)0x80010108);
        private const int RPC_S_SERVER_UNAVAILABLE = unchecked((int)0x800706BA);
        private const int RPC_S_CALL_FAILED = unchecked((int)0x800706BE);
        private const int CO_E_SERVER_EXEC_FAILURE = unchecked((int)0x80080005);

        public delegate void ApplicationCallback(Photoshop.Application app);

        private static readonly IpcLock PhotoshopIpcLock = new IpcLock(MutexName);

        /// <summary>
        /// Shared cached application; null means the next Instance read creates a new one.
        /// </summary>
        private static Photoshop.Application instance;

        /// <summary>
        /// Gets the instance object.
        /// </summary>
        private static Photoshop.Application Instance
        {
            get { return instance ?? (instance = PS.CreateApplication()); }
        }

        /// <summary>
        /// Recreates the instance object.
        /// </summary>
        public static void Recreate()
        {
            // Only replaces an existing instance, so calling Recreate before any borrow creates
            // nothing.
            if (instance != null)
            {
                instance = PS.RecreateApplication();
            }
        }

        public static void BorrowApplication(ApplicationCallback callback)
        {
            BorrowApplication(false, callback);
        }

        public static void BorrowApplication(bool doNotSyncISwearIWillOnlyRead, ApplicationCallback callback)
        {
            // Without concurrent-read support every borrow is serialized, whatever the caller
            // promised.
            if (!PS.IsConcurrentReadsSupported)
            {
                doNotSyncISwearIWillOnlyRead = false;
            }

            Photoshop.Application locInstance = null;
            bool cleanupNeeded = true;

            try
            {
                // True when this call is about to create the instance and so owns its teardown;
                // when an instance is already cached it stays false and the object is left for
                // later borrowers.
                cleanupNeeded = instance == null;

                if (doNotSyncISwearIWillOnlyRead)
                {
                    locInstance = Instance;
                    callback(locInstance);
                }
                else
                {
                    PhotoshopIpcLock.ExecuteWithLock(() =>
                    {
                        // Read again inside the lock, because another holder may have created or
                        // torn down the instance while this call waited.
                        cleanupNeeded = instance == null;
                        locInstance = Instance;
                        try
                        {
                            callback(locInstance);
                        }
                        finally
                        {
                            if (cleanupNeeded)
                            {
                                TeardownInstance(locInstance);
                            }
                            // Clearing the local stops the outer finally from tearing the same
                            // object down a second time.
                            locInstance = null;
                        }
                    });
                }
            }
            catch (AggregateException ex)
            {
                var ourException = WrapPhotoshopException(ex);
                if (ourException != null)
                {
                    throw ourException;
                }
                // No mapping exists for this error, so the original exception is rethrown with its
                // stack intact.
                throw;
            }
            catch (COMException ex)
            {
                var ourException = WrapPhotoshopException(ex);
                if (ourException != null)
                {
                    throw ourException;
                }
                throw;
            }
            finally
            {
                // The local is non-null here only on the read-only path, which has no teardown of
                // its own.
                if (locInstance != null && cleanupNeeded)
                {
                    TeardownInstance(locInstance);
                }
            }
        }

        private static void TeardownInstance(Photoshop.Application app)
        {
            try
            {
                // The cache is cleared only when teardown reports success; on false the same
                // object stays cached and the next borrow reuses it.
                if (PS.TeardownApplication(app))
                {
                    instance = null;
                }
            }
            catch (Exception)
            {
                // A failing teardown still drops the cached object, so the next borrow creates a
                // fresh one.
                instance = null;
            }
        }

        private static Exception WrapPhotoshopException(COMException exception)
        {
            // Returns null for any code not listed, which makes the caller rethrow the original
            // COMException.
            switch (exception.ErrorCode)
            {
                case RPC_E_SERVERCALL_RETRYLATER:
                    return new PhotoshopRetryLaterException(exception);
                case RPC_E_DISCONNECTED:
                case RPC_S_SERVER_UNAVAILABLE:
                case RPC_S_CALL_FAILED:
                case CO_E_SERVER_EXEC_FAILURE:
                    return new PhotoshopUnavailableException(exception.ErrorCode, exception);
                case unchecked((int)0x80042260):
                case 16002:
                    return new PhotoshopCustomInteropException(exception);
                case -1743:
                    // This code is surfaced as UnauthorizedAccessException, with the wrapped
                    // interop exception kept as its inner exception.
                    return new UnauthorizedAccessException(exception.Message, new PhotoshopCustomInteropException(exception));
            }

            return null;
        }

        private static Exception WrapPhotoshopException(AggregateException exception)
        {
            // Maps to retry-later only when every inner exception is a retry-later COMException; a
            // single other failure among them returns null. All also returns true for an empty
            // InnerExceptions list.
            if (exception.InnerExceptions.All(x => x is COMException && ((COMException) x).ErrorCode == RPC_E_SERVERCALL_RETRYLATER))
            {
                return new PhotoshopRetryLaterException(exception);
            }

            return null;
        }
    }
}
