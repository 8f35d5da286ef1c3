using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks.Dataflow;
using Microsoft.Extensions.Logging;
using PhotoTestTool2.Logging;

namespace PhotoTestTool2.Parallelism
{
    /// <summary>
    /// Three-stage pipeline. The init stage runs beforeProcessing once per run. The processing
    /// stage runs items in parallel under a bounded capacity and, on Windows, a named semaphore.
    /// The display stage runs on displayScheduler. A run starts with the first Add while Ready and
    /// ends when every added item is displayed or when it is cancelled.
    /// </summary>
    public class TPLDataflowBasedProcessing <TTaskDataType> : IDisposable
    {
        #region data members

        private readonly Func<CancellationToken, bool> beforeProcessing;
        private readonly Action<AggregateException?> afterProcessing;
        private readonly Func<TTaskDataType, CancellationToken, Task<TTaskDataType>> processItem;
        private readonly Action<TTaskDataType, CancellationToken> displayItem;
        private readonly Func<int> getMaxDegreeOfParallelism;
        private readonly TaskScheduler displayScheduler;

        private readonly string ipcSemaphoreName;
        private static ILogger Log => CoreLog.For(DiagnosticLogCategories.For(DiagnosticArea.Processing, "PhotoTestTool2.Parallelism.TPLDataflowBasedProcessing"));

        private readonly Func<Task<IDisposable>> ipcLockMethodAsync;


        private CancellationTokenSource cancellationTokenSource;
        private TransformBlock<TTaskDataType, TTaskDataType>? initBlock;
        private TransformBlock<TTaskDataType, TTaskDataType>? processingBlock;
        private ActionBlock<TTaskDataType>? displayBlock;
        private Task? finishing;

        /// <summary>
        /// The exclusive scheduler lets only one item at a time block in the semaphore's WaitOne;
        /// the other items queue behind it instead of each holding a thread.
        /// </summary>
        private readonly TaskFactory exclusiveTaskFactory = new(new ConcurrentExclusiveSchedulerPair().ExclusiveScheduler);
        private readonly static FakeDisposable fakeDisposable = new();

        private enum State { Ready, Processing, Finishing} 
        private int totalCount;
        private int processedCount;
        private int _state;
        /// <summary>
        /// Writes go through Interlocked.Exchange; reads are plain.
        /// </summary>
        private State state { get => (State)_state; set => Interlocked.Exchange(ref _state, (int)value); }

        #endregion

        #region processing state (everything below belongs to the current processing run ONLY)

        // The dataflow blocks (initBlock, processingBlock, displayBlock), the cancellation token source,
        // the progress counters, the finishing task and the processing state are created per processing run
        // (see CreatePipeline) and recreated for every run started via Add.

        private static int runCounter;
        /// <summary>
        /// Run ids come from a static counter, so they stay unique across all instances in the
        /// process.
        /// </summary>
        private int currentRunId;

        #endregion


        #region Construction

        public TPLDataflowBasedProcessing(
            Func<CancellationToken, bool> beforeProcessing,
            Action<AggregateException?> afterProcessing,
            Func<TTaskDataType, CancellationToken, Task<TTaskDataType>> processItem,
            Action<TTaskDataType, CancellationToken> displayItem,
            TaskScheduler displayScheduler, 
            Func<int> getMaxDegreeOfParallelism,
            string semaphoreName)
        {
            this.beforeProcessing = beforeProcessing;
            this.afterProcessing = afterProcessing;
            this.processItem = processItem;
            this.displayItem = displayItem;
            this.displayScheduler = displayScheduler;
            this.getMaxDegreeOfParallelism = getMaxDegreeOfParallelism;
            this.ipcSemaphoreName = semaphoreName;
            this.state = State.Ready;
            this.ipcLockMethodAsync = OperatingSystem.IsWindows() ? this.IpcLockWindowsWaitAsync : this.IpcLockMacWaitAsync;
        }

        #endregion


        #region Processing

        // Must only run while no other processing is active (state == Ready) - it resets the counters and
        // re-links the blocks into a fresh pipeline. It is called lazily from Add when the pipeline is in
        // the Ready state, which is also after cancellation: a cancelled run still drives state to Ready
        // (see the continuation of `finishing` in CreatePipeline), so the next Add starts a brand new pipeline.
        private void CreatePipeline()
        {
            // State is set first, because Add checks it right after this returns.
            state = State.Processing;
            totalCount = 0;
            processedCount = 0;

            // dispose the previous run's token source before creating a new one
            cancellationTokenSource?.Dispose();
            cancellationTokenSource = new CancellationTokenSource();

            // All lambdas capture this local rather than the field, so the next run replacing the
            // field does not redirect this run's callbacks.
            CancellationTokenSource cts = cancellationTokenSource;
            int runId = Interlocked.Increment(ref runCounter);
            // counter of items that entered the processing stage within THIS run (for log correlation)
            int itemSeq = 0;
            currentRunId = runId;

            // read once so one run uses a single, consistent MaxDegreeOfParallelism value
            int maxDegreeOfParallelism = getMaxDegreeOfParallelism();

            Log.LogInformation(
                "[Run {RunId}] Creating processing pipeline. MaxDegreeOfParallelism={MaxDegreeOfParallelism}, IpcSemaphore={IpcSemaphoreName}",
                runId, maxDegreeOfParallelism, this.ipcSemaphoreName);

            cts.Token.Register(() =>
            {
                Log.LogWarning(
                    "[Run {RunId}] Pipeline cancellation token has been CANCELLED. State={State}, Processed={ProcessedCount}/{TotalCount}. Cancelled from:{NewLine}{StackTrace}",
                    runId, this.state, this.processedCount, this.totalCount, Environment.NewLine, Environment.StackTrace);
            });
            
            // This flag is local to each run, so every new pipeline runs beforeProcessing again.
            int initialized = 0;
            initBlock = new(
                item =>
                {
                    using var runScope = CoreLog.BeginPropertiesScope(Log, ("RunId", runId));
                    // beforeProcessing is executed ONLY once per run and always BEFORE any processing
                    if (Interlocked.CompareExchange(ref initialized, 1, 0) == 0)
                    {
                        
                        Log.LogInformation("[Run {RunId}] beforeProcessing started", runId);
                        var swBeforeProcessing = Stopwatch.StartNew();
                        bool continueProcessing;
                        try
                        {
                            continueProcessing = this.beforeProcessing(cts.Token);
                        }
                        catch (Exception ex)
                        {
                            Log.LogError(ex,
                                "[Run {RunId}] beforeProcessing threw after {ElapsedMs} ms",
                                runId, swBeforeProcessing.ElapsedMilliseconds);

                            throw;
                        }
                        Log.LogInformation(
                            "[Run {RunId}] beforeProcessing finished in {ElapsedMs} ms with result {Result}. TokenCancelled={TokenCancelled}",
                            runId, swBeforeProcessing.ElapsedMilliseconds, continueProcessing, cts.IsCancellationRequested);

                        if (!continueProcessing)
                        {
                            Log.LogWarning(
                                "[Run {RunId}] beforeProcessing returned false -> cancelling the pipeline INTERNALLY (not a user action)",
                                runId);
                            cts.Cancel();
                            // Cancelling the shared token ends all three blocks, and throwing
                            // keeps this item away from processingBlock.
                            cts.Token.ThrowIfCancellationRequested();
                        }
                    }
                    
                    return item;
                },
                new() { CancellationToken = cts.Token });



            // BoundedCapacity equals the parallelism, so this block accepts only items it can
            // start. The rest wait in initBlock, which is unbounded, so Post in Add is not refused
            // for capacity.
            processingBlock = new(
                async item =>
                {
                    // sequence number of this item within the run, for log correlation
                    int seq = Interlocked.Increment(ref itemSeq);

                    // every log entry emitted while the item is processed (e.g. from SQMethodImage.ProcessImage)
                    // automatically carries RunId and PipelineItemSeq
                    using var itemScope = CoreLog.BeginPropertiesScope(
                        Log,
                        ("RunId", runId),
                        ("PipelineItemSeq", seq));

                    Log.LogDebug("[Run {RunId}] Item #{Seq}: waiting for the IPC processing slot", runId, seq);
                    var waitSw = Stopwatch.StartNew();

                    // The slot is held for the whole of processItem and is released when the
                    // lambda exits. On Windows, all processes using the same semaphore name
                    // together run at most that many items at once.
                    using var ipcLock = await this.ipcLockMethodAsync().ConfigureAwait(false);

                    Log.LogDebug("[Run {RunId}] Item #{Seq}: IPC processing slot acquired after {ElapsedMs} ms",
                        runId, seq, waitSw.ElapsedMilliseconds);

                    var sw = Stopwatch.StartNew();
                    try
                    {
                        Log.LogInformation("[Run {RunId}] Item #{Seq}: processItem started", runId, seq);

                        var result = await this.processItem(item, cts.Token).ConfigureAwait(false);

                        Log.LogInformation(
                            "[Run {RunId}] Item #{Seq}: processItem finished in {ElapsedMs} ms. TokenCancelled={TokenCancelled}",
                            runId, seq, sw.ElapsedMilliseconds, cts.IsCancellationRequested);

                        return result;
                    }
                    catch (Exception ex)
                    {
                        // A failure in processItem must not leave the pipeline processing items that can
                        // never be displayed: the display stage would never reach the expected items count,
                        // state would stay Processing forever and every subsequent Add call would belong to
                        // a pipeline that will never finish. Cancel the pipeline so it completes deterministically.
                        // (An already requested cancellation is not an error - do not cancel again.)
                        if (!cts.IsCancellationRequested)
                        {
                            Log.LogError(ex,
                                "[Run {RunId}] Item #{Seq}: processItem threw after {ElapsedMs} ms -> cancelling the pipeline INTERNALLY (not a user action), IsCancellationRequested={IsCancellationRequested}",
                                runId, seq, sw.ElapsedMilliseconds, cts.IsCancellationRequested);
                            cts.Cancel();
                        }
                        else
                        {
                            Log.LogDebug(ex,
                                "[Run {RunId}] Item #{Seq}: processItem threw after {ElapsedMs} ms, cancellation had already been requested, IsCancellationRequested={IsCancellationRequested}",
                                runId, seq, sw.ElapsedMilliseconds, cts.IsCancellationRequested);
                        }
                        throw;
                    }
                    finally
                    {
                        Log.LogDebug("[Run {RunId}] Item #{Seq}: releasing the IPC processing slot", runId, seq);
                    }
                },
                new()
                {
                    CancellationToken = cts.Token,
                    MaxDegreeOfParallelism = maxDegreeOfParallelism,
                    EnsureOrdered = false,
                    BoundedCapacity = maxDegreeOfParallelism
                });



            // ActionBlock defaults to a parallelism of 1, so displayItem calls run one at a time
            // on displayScheduler.
            displayBlock = new(
                item =>
                {
                    using var runScope = CoreLog.BeginPropertiesScope(Log, ("RunId", runId));

                    Log.LogDebug("[Run {RunId}] displayItem started", runId);
                    try
                    {
                        this.displayItem(item, cts.Token);
                        Log.LogDebug("[Run {RunId}] displayItem finished", runId);
                    }
                    catch (Exception ex)
                    {
                        // An exception thrown by displayItem is NOT swallowed silently: it must not leave the
                        // pipeline (and WaitAsync) hanging. Cancel the pipeline so it completes deterministically.
                        // (An already requested cancellation is not an error - do not cancel again.)
                        if (!cts.IsCancellationRequested)
                        {
                            Log.LogError(ex, "[Run {RunId}] displayItem threw -> cancelling the pipeline INTERNALLY (not a user action)", runId);
                            cts.Cancel();
                            // Only the call that first requests cancellation rethrows; later
                            // failures are swallowed and counted as not displayed.
                            throw;
                        }
                        else
                        {
                            Log.LogDebug(ex, "[Run {RunId}] displayItem threw, cancellation had already been requested; exception ignored", runId);
                        }
                    }

                    // only items that were actually displayed count towards the completion of the pipeline
                    if (!cts.IsCancellationRequested)
                    {
                        // state may already be set to finishing by another displayItem call for the last item
                        Interlocked.Increment(ref processedCount);
                        Log.LogInformation("[Run {RunId}] Progress: {ProcessedCount}/{TotalCount} items displayed", runId, processedCount, totalCount);
                        // totalCount can still grow while Add sees Processing. Example: with 3
                        // added, the third display gives 3 >= 3 and the run finishes, after which
                        // Add rejects new items.
                        if (processedCount >= totalCount)
                        {
                            Log.LogInformation("[Run {RunId}] All items displayed -> finishing the pipeline", runId);
                            state = State.Finishing;
                            // Completing initBlock flows down the links to processingBlock and
                            // then displayBlock.
                            initBlock.Complete();
                        }
                    }
                    else
                    {
                        Log.LogDebug("[Run {RunId}] Item displayed after cancellation was requested; progress counter is not updated", runId);
                    }
                },
                new() { CancellationToken = cts.Token , TaskScheduler = displayScheduler});

            // Propagation passes both completion and faults downstream, so a fault or cancellation
            // in one block also ends the blocks after it.
            DataflowLinkOptions linkOptionstWithPropagation = new() { PropagateCompletion = true };
            initBlock.LinkTo(processingBlock, linkOptionstWithPropagation);
            processingBlock.LinkTo(displayBlock, linkOptionstWithPropagation);

            // `finishing` completes once the init, processing and display blocks have completed, on normal
            // completion, cancellation and fault alike; its continuation puts the pipeline back into the Ready state.
            this.finishing = Task.WhenAll(initBlock.Completion, processingBlock.Completion, displayBlock.Completion).ContinueWith((_) =>
            {
                // ContinueWith without options runs whatever the outcome, so the run always
                // returns to Ready.
                using var runScope = CoreLog.BeginPropertiesScope(Log, ("RunId", runId));

                Log.LogInformation(
                    "[Run {RunId}] Pipeline completed. InitBlock={InitStatus}, ProcessingBlock={ProcessingStatus}, DisplayBlock={DisplayStatus}, IsCancellationRequested={IsCancellationRequested}, Processed={ProcessedCount}/{TotalCount}",
                    runId, initBlock.Completion.Status, processingBlock.Completion.Status, displayBlock.Completion.Status,
                    cts.IsCancellationRequested, processedCount, totalCount);

                // Collect the inner exceptions of the completion faults of EVERY block, so cancellation
                // noise can be told apart from real faults.
                Exception[] innerExceptions = new[] { initBlock.Completion.Exception, processingBlock.Completion.Exception, displayBlock.Completion.Exception }
                    .Where(ae => ae != null)
                    .SelectMany(ae => ae!.InnerExceptions)
                    .ToArray();

                foreach (Exception ex in innerExceptions)
                {
                    if (ex is OperationCanceledException)
                    {
                        // cancellation is expected whenever the pipeline was stopped - keep it out of the error path
                        Log.LogDebug(ex, "[Run {RunId}] Pipeline block finished with a cancellation exception (filtered out)", runId);
                    }
                    else
                    {
                        Log.LogError(ex, "[Run {RunId}] Pipeline block finished with an exception", runId);
                    }
                }

                // Only real faults are kept. A run that ended by cancellation alone reports null
                // to afterProcessing.
                innerExceptions = innerExceptions.Where(ex => ex is not OperationCanceledException).ToArray();

                // back to Ready state already now, because other processings could started immediately in the Captured event.
                state = State.Ready;

                // pass the aggregated block faults to the callback; if only cancellation was observed,
                // there is no error to report
                var processingException = innerExceptions.Length > 0 ? new AggregateException(innerExceptions) : null;

                Log.LogInformation("[Run {RunId}] afterProcessing started. Errors={ErrorCount}", runId, innerExceptions.Length);
                try
                {
                    // Block faults go to afterProcessing as a value. They surface in WaitAsync
                    // only if afterProcessing throws.
                    this.afterProcessing(processingException);
                }
                catch (Exception ex)
                {
                    Log.LogError(ex, "[Run {RunId}] afterProcessing threw", runId);
                    // Rethrowing faults `finishing`, which WaitAsync then rethrows.
                    throw;
                }
                Log.LogInformation("[Run {RunId}] afterProcessing finished, pipeline is ready", runId);
            }, TaskScheduler.Default);
        }

        /// <summary>
        /// The returned wrapper owns one semaphore slot until it is disposed. The token stops only
        /// waits that have not started yet, because WaitOne itself cannot be cancelled.
        /// </summary>
        private async Task<IDisposable> IpcLockWindowsWaitAsync()
        {
            return await this.exclusiveTaskFactory.StartNew(
                () => new SemaphoreWrapper(this.ipcSemaphoreName, this.getMaxDegreeOfParallelism()),
                cancellationTokenSource.Token)
                .ConfigureAwait(false);
        }
        /// <summary>
        /// Only the block's MaxDegreeOfParallelism limits this path; there is no limit across
        /// processes.
        /// </summary>
        private async Task<IDisposable> IpcLockMacWaitAsync()
        {
            return fakeDisposable;
        }

        /// <summary>
        /// Add item to the processing pipeline
        /// </summary>
        /// <param name="data">Data piece</param>
        /// <returns>Returns true if adding has been successful</returns>
        public bool Add(TTaskDataType data)
        {
            // state Ready means that no other processing is active (the cancellation token source is created
            // for each processing) -> create a brand new pipeline bound to the new cancellation token source
            if (this.state == State.Ready)
            {
                CreatePipeline();
            }

            // dissimilar processing is active -> refuse to post the data
            if (this.state != State.Processing)
            {
                Log.LogWarning("[Run {RunId}] Add rejected: pipeline state is {State}", currentRunId, this.state);
                return false;
            }

            // The count goes up before Post, so the display stage cannot finish the run before
            // this item has been counted.
            Interlocked.Increment(ref totalCount);
            var posted = initBlock!.Post(data);
            if (!posted)
            {
                // Post is refused once initBlock is completed or cancelled, so the count is taken
                // back.
                Interlocked.Decrement(ref totalCount);
            }
            Log.LogDebug("[Run {RunId}] Add: posted={Posted}, TotalCount={TotalCount}", currentRunId, posted, totalCount);
            return posted;
        }

        /// <summary>
        /// Cancel processing.
        /// </summary>
        /// <returns>True if processing is in progress. Otherwise return false.</returns>
        public bool Cancel([CallerMemberName] string callerMember = "", [CallerFilePath] string callerFile = "", [CallerLineNumber] int callerLine = 0)
        {
            // Read before cancelling; cancellation itself does not change the state until the
            // blocks have finished.
            bool processingInProgress = state == State.Processing;
            Log.LogWarning(
                "[Run {RunId}] Cancel() called by {CallerMember} ({CallerFile}:{CallerLine}). State={State}, AlreadyCancelled={AlreadyCancelled}, Processed={ProcessedCount}/{TotalCount}",
                currentRunId, callerMember, callerFile, callerLine, this.state, this.cancellationTokenSource?.IsCancellationRequested, this.processedCount, this.totalCount);
            
            // Don't complete the pipeline. Processing will be cancelled gracefully.
            this.cancellationTokenSource?.Cancel();

            return processingInProgress;
        }

        /// <summary>
        /// Asynchronously requests cancellation of the current processing; the pipeline finishes gracefully.
        /// </summary>
        /// <returns>True if processing was in progress. Otherwise false.</returns>
        public async ValueTask<bool> CancelAsync([CallerMemberName] string callerMember = "", [CallerFilePath] string callerFile = "", [CallerLineNumber] int callerLine = 0)
        {
            bool processingInProgress = state == State.Processing;
            Log.LogWarning(
                "[Run {RunId}] CancelAsync() called by {CallerMember} ({CallerFile}:{CallerLine}). State={State}, AlreadyCancelled={AlreadyCancelled}, Processed={ProcessedCount}/{TotalCount}",
                currentRunId, callerMember, callerFile, callerLine, this.state, this.cancellationTokenSource?.IsCancellationRequested, this.processedCount, this.totalCount);

            // The field is null before the first run, and then there is nothing to cancel.
            await (this.cancellationTokenSource?.CancelAsync() ?? Task.CompletedTask)
                  .ConfigureAwait(false);
            return processingInProgress;
        }

        /// <summary>
        /// Gets a value that indicates whether the cancellation of the processing has been requested, i.e. 
        /// the cancellation token source has been cancelled.
        /// </summary>
        public bool IsCancellationRequested { get => this.cancellationTokenSource?.IsCancellationRequested ?? false; }
        
        /// <summary>
        /// Wait until the current processing begun with <see cref="Add(TTaskDataType)"/> has finished.
        /// </summary>
        /// <returns>True if processing was done. False if there was no processing / nothing to wait for.</returns>
        public async Task<bool> WaitAsync()
        {
            // The field is read once because a new run may replace it. After any run has finished,
            // the old task stays here, so this returns true at once.
            var finishing = this.finishing; // Use returned task.
            if (finishing != null)
            {
                Log.LogDebug("[Run {RunId}] WaitAsync: waiting for the pipeline to finish", currentRunId);
                try
                {
                    await finishing.ConfigureAwait(false);
                }
                catch (OperationCanceledException ex)
                {
                    Log.LogDebug(ex, "[Run {RunId}] WaitAsync: pipeline finished with cancellation", currentRunId);
                }
                catch (AggregateException ex)
                {
                    // WaitAsync is the "wait for completion" call, not an error path - cancellation must not
                    // propagate from it. Genuine faults (any inner exception that is NOT an
                    // OperationCanceledException) are rethrown.
                    if (!ex.InnerExceptions.All(x => x is OperationCanceledException))
                    {
                        Log.LogError(ex, "[Run {RunId}] WaitAsync: pipeline finished with errors", currentRunId);
                        throw;
                    }
                    Log.LogDebug(ex, "[Run {RunId}] WaitAsync: pipeline finished with cancellation", currentRunId);
                }
                catch (Exception ex)
                {
                    Log.LogError(ex, "[Run {RunId}] WaitAsync: pipeline finished with an error", currentRunId);
                    throw;
                }
                Log.LogDebug("[Run {RunId}] WaitAsync: done", currentRunId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Wait until current processing finishes. If there is no processing to wait for, return false.
        /// </summary>
        /// <returns>True if processing was done or was aborted. False if there was no processing / nothing to wait for.</returns>
        public bool Wait()
        {
            // .Result wraps failures in AggregateException. Calling this on the thread behind
            // displayScheduler blocks the display stage the wait depends on.
            return WaitAsync().Result;
        }

        #endregion

        #region IDisposable Support
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) below.
            Dispose(true);
            
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the token source is disposed; the blocks are neither completed nor awaited.
                this.cancellationTokenSource?.Dispose();
            }
        }
        #endregion


        /// <summary>
        /// Takes a slot in the constructor and gives it back in Dispose. Each instance opens its
        /// own handle to the named semaphore.
        /// </summary>
        class SemaphoreWrapper : IDisposable
        {
            readonly Semaphore semaphore;
            public SemaphoreWrapper(string semaphoreName, int maxDegreeOfParallelism) 
            {
                // If the named semaphore already exists, these counts are ignored and the first
                // creator's count applies.
                semaphore = new Semaphore(maxDegreeOfParallelism, maxDegreeOfParallelism, semaphoreName);
                semaphore.WaitOne();
            }
            public void Dispose()
            {
                semaphore.Release();
                semaphore.Dispose();
            }
        }
        class FakeDisposable : IDisposable
        {
            public void Dispose(){}
        }
    }
}
