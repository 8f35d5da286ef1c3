/*
 * Keeps named blocking queues and named long-running consumer tasks. A caller creates a collection
 * by name, fills it, and starts a task that drains it through a processor. The second startTask
 * overload moves processed results from one collection into another, forming a pipeline stage.
 * Each task gets a cancellation source linked to the caller's token, stored under the task's name
 * so that cancelTask can reach it. The entries are removed when the task ends. Task names are
 * unique only among tasks still registered, and collection names only among collections not yet
 * removed.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace PhotoTestTool2;

public class ParallelTasks
{
    public interface IElementProcessor
    {
        void ProcessElement(Object element, string taskName, CancellationToken token);
    }

    public interface IElementProcessor2
    {
        object ProcessElement(Object element, CancellationToken token);
    }

    public interface ITaskProcessor
    {
        void BeforeStart(string name);

        void TaskFinished(string name, Task task);
    }

    public ParallelTasks()
    {
        collections = new ConcurrentDictionary<string, BlockingCollection<object>>();
        tasks = new ConcurrentDictionary<string, Task>();
        cancellactions = new ConcurrentDictionary<string, CancellationTokenSource>();

        // LongRunning suggests dedicated threads, because consumers block inside
        // GetConsumingEnumerable while waiting for items.
        taskFactory = new TaskFactory(TaskCreationOptions.LongRunning, TaskContinuationOptions.None);
    }
    /// <summary>
    /// Checks and creates in two separate steps, so a concurrent creation of the same name can
    /// still make createCollection throw.
    /// </summary>
    public BlockingCollection<object> getOrCreateCollection(string name)
    {
        if (hasCollection(name))
        {
            return getCollection(name);
        }
        else
        {
            return createCollection(name);
        }
    }

    /// <summary>
    /// Creates non-bounding BlockingCollection
    /// </summary>
    /// <param name="name">Name of the collection</param>
    /// <exception cref="ArgumentException">Name is already used</exception>
    public BlockingCollection<object> createCollection(string name)
    {
        var collection = new BlockingCollection<object>();
        if (!collections.TryAdd(name, collection))
        {
            throw new ArgumentException(Properties.StringResources.ParalleltaskExKeyAlreadyExists, "name");
        }

        return collection;
    }

    public bool hasCollection(string name)
    {
        return collections.ContainsKey(name);
    }

    public BlockingCollection<object> getCollection(string name)
    {
        // Returns null when no collection has that name.
        return collections.GetValueOrDefault(name);
    }

    /// <summary>
    /// Only requests cancellation; the task's continuation removes the registry entries.
    /// </summary>
    public bool cancelTask(string name)
    {
        if (cancellactions.ContainsKey(name))
        {
            cancellactions[name].Cancel();
            return true;
        }

        return false;
    }
    public void startTask(String taskName, String collectionName, ParallelTasks.IElementProcessor processor, ParallelTasks.ITaskProcessor taskProcessor,
                                                       Boolean cancelOnException, Boolean completeAddingIfEmpty)
    {
        startTask(taskName, collectionName, processor, taskProcessor, CancellationToken.None, cancelOnException, completeAddingIfEmpty);
    }
    public void startTask(String taskName, String collectionName, ParallelTasks.IElementProcessor processor, ParallelTasks.ITaskProcessor taskProcessor,
                                                        CancellationToken token, Boolean cancelOnException, Boolean completeAddingIfEmpty)
    {
        // Linked, so either the caller's token or cancelTask stops the consuming loop.
        var cts = CancellationTokenSource.CreateLinkedTokenSource(token);
        if (!cancellactions.TryAdd(taskName, cts))
        {
            throw new ArgumentException(Properties.StringResources.ParalleltaskExKeyAlreadyExists, "taskName");
        }
        // The dictionary indexer throws KeyNotFoundException if the collection was never created
        // or was already removed by an earlier task's continuation.
        var collection = collections[collectionName];
        var task = taskFactory.StartNew(() =>
        {
            try
            {
                taskProcessor.BeforeStart(taskName);
                // Blocks while the queue is empty. The loop ends once adding is completed and the
                // queue is drained, or throws OperationCanceledException on cancellation.
                foreach (var element in collection.GetConsumingEnumerable(cts.Token))
                {
                    processor.ProcessElement(element, taskName, cts.Token);
                    // With completeAddingIfEmpty, the first time the queue is empty after an
                    // element is processed, the collection closes. The loop then ends instead of
                    // waiting, and any later Add throws.
                    if (collection.Count == 0 && completeAddingIfEmpty)
                    {
                        collection.CompleteAdding();
                    }
                }
            }
            catch (Exception ex)
            {
                if (cancelOnException)
                {
                    cts.Cancel();
                }

                // Cancellation is swallowed, so the task completes normally. Any other exception
                // faults the task, and TaskFinished can see the fault through the task it
                // receives.
                if (ex is not OperationCanceledException)
                {
                    throw;
                }
            }
        });
        if (!tasks.TryAdd(taskName, task))
        {
            throw new ArgumentException(Properties.StringResources.ParalleltaskExKeyAlreadyExists, "taskName");
        }
        // FromCurrentSynchronizationContext requires startTask to be called on a thread with a
        // synchronization context, such as a UI thread; otherwise it throws. The continuation
        // empties the queue, drops the collection, task and cancel entries so the names can be
        // reused, and then reports TaskFinished.
        task.ContinueWith((t) =>
        {
            //remove items from the queue if exception occurse
            while (collection.Count > 0)
            {
                collection.Take();
            }
            collections.TryRemove(collectionName, out _);
            tasks.TryRemove(taskName, out _);
            cancellactions.TryRemove(taskName, out _);

            taskProcessor.TaskFinished(taskName, task);
        },
        TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Pipeline variant: each element taken from fromCollection is processed and added to
    /// toCollection. It neither completes adding on toCollection nor removes either collection. Its
    /// continuation runs on the default scheduler and removes only the task and cancel entries.
    /// </summary>
    public void startTask(String taskName, String fromCollectionName, String toCollectionName, ParallelTasks.IElementProcessor2 processor, CancellationToken token,
        Boolean cancelOnException)
    {
        var cts = CancellationTokenSource.CreateLinkedTokenSource(token);
        if (!cancellactions.TryAdd(taskName, cts))
        {
            throw new ArgumentException(Properties.StringResources.ParalleltaskExKeyAlreadyExists, "taskName");
        }
        var fromCollection = collections[fromCollectionName];
        var toCollection = collections[toCollectionName];
        var task = taskFactory.StartNew(() =>
        {
            try
            {
                foreach (var element in fromCollection.GetConsumingEnumerable(cts.Token))
                {
                    var result = processor.ProcessElement(element, cts.Token);
                    // The collection is unbounded, so Add does not wait for space. It throws if
                    // toCollection has already completed adding.
                    toCollection.Add(result, cts.Token);
                }
            }
            catch (Exception e)
            {
                if (cancelOnException)
                {
                    cts.Cancel();
                }

                if (e is not OperationCanceledException)
                    throw;
            }
        });
        if (!tasks.TryAdd(taskName, task))
        {
            throw new ArgumentException(Properties.StringResources.ParalleltaskExKeyAlreadyExists, "taskName");
        }
        task.ContinueWith((t) =>
        {
            tasks.TryRemove(taskName, out _);
            cancellactions.TryRemove(taskName, out _);
        });
    }

    /// <summary>
    /// Does nothing if the name is unknown or the task has already been removed. Wait rethrows a
    /// fault wrapped in an AggregateException.
    /// </summary>
    public void WaitForTask(string name)
    {
        if (tasks.TryGetValue(name, out var task))
        {
            task.Wait();
        }
    }

    /// <summary>
    /// All registries are keyed by name and shared between callers and the continuations that clean
    /// them up.
    /// </summary>
    private ConcurrentDictionary<string, BlockingCollection<object>> collections;
    private ConcurrentDictionary<string, Task> tasks;
    private ConcurrentDictionary<string, CancellationTokenSource> cancellactions;
    private TaskFactory taskFactory;
}
