/*
 * Counts nested requests to suppress events, so a caller can switch events off for a scope. Each
 * guard increments the counter when it is created and decrements it when it is disposed. Events
 * count as enabled only while the counter is zero, so every guard must be disposed exactly once.
 */
using System;
using System.Diagnostics;

namespace ControlLibrary
{
    [DebuggerDisplay("EventsSuppressor count: {suppressEventsCount}")]
    public class EventsSuppressor
    {
        public class EventsSuppressorGuard : IDisposable
        {
            private readonly EventsSuppressor parent;

            public EventsSuppressorGuard(EventsSuppressor parent)
            {
                this.parent = parent;
                this.parent.DisableEvents();
            }

            public void Dispose()
            {
                parent.EnableEvents();
                GC.SuppressFinalize(this);
            }
        }

        private int suppressEventsCount;

        private void DisableEvents()
            => suppressEventsCount++;

        private void EnableEvents()
        {
            // Refuses to go below zero, so an unmatched EnableEvents throws instead of leaving the
            // counter negative and events reported as disabled.
            if(suppressEventsCount == 0)
            {
                throw new InvalidOperationException("No corresponding call to DisableEvents was detected before EnableEvents call.");
            }

            suppressEventsCount--;
        }

        public EventsSuppressorGuard CreateGuard() => new EventsSuppressorGuard(this);

        public bool EventsEnabled => suppressEventsCount == 0;
    }
}
