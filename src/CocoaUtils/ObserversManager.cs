using System;
using System.Collections.Generic;
using Foundation;

namespace CocoaUtils;

/// <summary>
/// Keeps the key-value observers a controller adds, and removes them all when it is disposed
/// </summary>
public class ObserversManager : IDisposable
{
    private readonly List<IDisposable> observers = new();

    public void AddObserver(NSObject obj, string key, NSKeyValueObservingOptions options, Action<NSObservedChange> callback)
    {
        // The token AddObserver returns is kept; disposing it ends that observation.
        observers.Add(obj.AddObserver(key, options, callback));
    }

    public void Dispose()
    {
        foreach (var observer in observers)
            observer.Dispose();
        // Clearing stops a second Dispose from disposing the tokens again and lets the manager
        // take new observers.
        observers.Clear();
    }
}
