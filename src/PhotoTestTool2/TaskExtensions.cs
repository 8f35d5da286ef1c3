/*
 * Awaits a task for callers that do not handle its failures, logging them instead of rethrowing.
 * Cancellation is ignored, and with no logger the errors are dropped silently.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace PhotoTestTool2
{
    public static class TaskExtensions
    {
        public static async Task AwaitWithLoggingAsync(
            this Task task,
            ILogger? logger = null,
            string? message = null,
            params object[] args
            )
        {
            try
            {
                await task.ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Swallow cancellation exceptions.
            }
            catch (AggregateException aggregateEx)
            {
                // await rethrows a faulted task's first exception, so this branch runs when that
                // exception is itself an AggregateException. The wrapper is logged, and then each
                // non-cancellation inner exception is logged again with the same message.
                if (logger is not null)
                    logger.LogError(aggregateEx, message, args);

                foreach (var ex in aggregateEx.InnerExceptions.Where(x => x is not OperationCanceledException))
                {
                    if (logger is not null)
                        logger.LogError(ex, message, args);
                }
            }
            catch (Exception ex)
            {
                // Any other failure is logged once with the caller's message template and
                // arguments, and is not rethrown.
                if (logger is not null)
                    logger.LogError(ex, message, args);
            }
        }
    }
}
