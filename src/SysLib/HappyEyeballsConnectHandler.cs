using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;

namespace SysLib;

/// <summary>
/// Connection factory implementing the Happy Eyeballs algorithm (RFC 8305) as a drop-in
/// <c>SocketsHttpHandler.ConnectCallback</c>: when a host resolves to both IPv6 and IPv4, address
/// families are interleaved and connection attempts are started a short interval apart, so whichever
/// family is reachable first wins instead of hanging for the full IPv6 attempt timeout before
/// falling back to IPv4.
/// </summary>
public static class HappyEyeballsConnectHandler
{
    /// <summary>Head start given to each address before the next attempt races it (RFC 8305 §5).</summary>
    private static readonly TimeSpan ConnectionAttemptDelay = TimeSpan.FromMilliseconds(250);

    /// <summary>Hard ceiling for one connection attempt, so a blackholed address cannot hang forever.</summary>
    private static readonly TimeSpan PerAttemptTimeout = TimeSpan.FromSeconds(10);

    public static async ValueTask<Stream> ConnectAsync(
        SocketsHttpConnectionContext context,
        CancellationToken cancellationToken)
    {
        var endPoint = context.DnsEndPoint;

        IPAddress[] addresses;
        if (IPAddress.TryParse(endPoint.Host, out var literal))
        {
            // An IP literal skips DNS. If it contradicts a requested family, the list is empty and
            // the connect fails as HostNotFound.
            addresses =
                endPoint.AddressFamily is AddressFamily.Unspecified || literal.AddressFamily == endPoint.AddressFamily
                    ? [literal]
                    : [];
        }
        else
        {
            addresses = await Dns
                .GetHostAddressesAsync(endPoint.Host, endPoint.AddressFamily, cancellationToken)
                .ConfigureAwait(false);
        }

        // Addresses of any family other than IPv6 or IPv4 are dropped here, which can also empty
        // the queue.
        var connectionQueue = Interleave(addresses);
        if (connectionQueue.Count is 0)
        {
            // No usable address: reported like a failed name lookup (WSAHOST_NOT_FOUND).
            throw new SocketException((int)SocketError.HostNotFound);
        }

        var attemptCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        var pending = new List<Task<Socket>>(connectionQueue.Count);
        var failures = new List<Exception>();
        Socket? winner = null;

        // The winner is removed from pending by HarvestAsync; whatever is still pending is cancelled
        // and torn down by DrainAsync in the background, which also disposes attemptCts.
        try
        {
            for (var i = 0; i < connectionQueue.Count; i++)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                var ipEndPoint = new IPEndPoint(connectionQueue[i], endPoint.Port);
                pending.Add(TryConnectAsync(ipEndPoint, attemptCts.Token));

                using var delayCts = new CancellationTokenSource();
                // The last address gets no tick, so HarvestAsync waits until it or an earlier
                // attempt wins, or all fail. With queue [v6a, v4a, v6b] and no early result,
                // attempts start at 0, 250 and 500 ms.
                var delay = i == connectionQueue.Count - 1
                    ? null
                    : Task.Delay(ConnectionAttemptDelay, delayCts.Token);

                winner = await HarvestAsync(pending, failures, delay).ConfigureAwait(false);
                delayCts.Cancel(); // tick served its purpose; don't orphan the timer task
                if (winner is not null)
                {
                    break;
                }
            }
        }
        finally
        {
            // Runs on every exit path, including exceptions, so losing sockets and attemptCts are
            // always released; it is deliberately not awaited.
            _ = DrainAsync(pending, winner, attemptCts);
        }

        if (winner is not null)
        {
            try
            {
                // ownsSocket: true makes the stream close the socket. If construction throws, the
                // socket is disposed here instead.
                return new NetworkStream(winner, ownsSocket: true);
            }
            catch
            {
                winner.Dispose();
                throw;
            }
        }

        // Caller cancellation takes precedence over any attempt failures collected before it.
        cancellationToken.ThrowIfCancellationRequested();

        if (failures.Count is 1)
        {
            // Rethrows the single failure with its original stack trace instead of wrapping it.
            ExceptionDispatchInfo.Throw(failures[0]);
        }

        if (failures.Count > 1)
        {
            throw new AggregateException(
                $"All {failures.Count} connection attempts to '{endPoint.Host}' failed.", failures);
        }

        // No attempt connected and none reported an error.
        throw new SocketException((int)SocketError.HostUnreachable);
    }

    /// <summary>RFC 8305 §4: strictly alternate families (IPv6 first), preserving each family's order.</summary>
    private static List<IPAddress> Interleave(IPAddress[] addresses)
    {
        var v6 = addresses.Where(a => a.AddressFamily is AddressFamily.InterNetworkV6).ToList();
        var v4 = addresses.Where(a => a.AddressFamily is AddressFamily.InterNetwork).ToList();
        var interleaved = new List<IPAddress>(v6.Count + v4.Count);

        // Example: IPv6 [A, B, C] and IPv4 [x] yield A, x, B, C.
        for (var i = 0; i < Math.Max(v6.Count, v4.Count); i++)
        {
            if (i < v6.Count)
            {
                interleaved.Add(v6[i]);
            }

            if (i < v4.Count)
            {
                interleaved.Add(v4[i]);
            }
        }

        return interleaved;
    }

    /// <summary>
    /// Waits for the first attempt to connect, or for the head-start tick; a faulted attempt is
    /// recorded, and once no attempt is left in flight the next host address is raced immediately.
    /// </summary>
    private static async Task<Socket?> HarvestAsync(List<Task<Socket>> pending, List<Exception> failures, Task? delay)
    {
        while (pending.Count > 0)
        {
            var watched = new List<Task>(pending.Count + 1);
            watched.AddRange(pending);
            if (delay is not null)
            {
                watched.Add(delay);
            }

            var first = await Task.WhenAny(watched).ConfigureAwait(false);
            if (ReferenceEquals(first, delay))
            {
                return null; // head-start elapsed: time to race the next address
            }

            var completed = (Task<Socket>)first;
            pending.Remove(completed);

            // A cancelled attempt has no Exception and is not recorded as a failure. If every
            // attempt faults before the tick, the loop empties and the next address starts
            // immediately.
            if (completed.IsCompletedSuccessfully)
            {
                return completed.Result;
            }

            if (completed.Exception is { } ex)
            {
                failures.AddRange(ex.InnerExceptions);
            }
        }

        return null;
    }

    /// <summary>
    /// Cancels whatever was losing the race and disposes its socket — including attempts that succeed
    /// during the teardown — while leaving the winner (if any) untouched for the caller.
    /// </summary>
    private static async Task DrainAsync(List<Task<Socket>> pending, Socket? winner, CancellationTokenSource cts)
    {
        try
        {
            try
            {
                // Cancelling the shared token stops every loser still connecting.
                await cts.CancelAsync().ConfigureAwait(false);
            }
            catch
            {
                // best effort
            }

            // Each loser is awaited so that one finishing with a connected socket is still
            // disposed, never leaked.
            foreach (var task in pending)
            {
                try
                {
                    var socket = await task.ConfigureAwait(false);
                    if (!ReferenceEquals(socket, winner))
                    {
                        socket.Dispose();
                    }
                }
                catch
                {
                    // cancelled or failed loser; its socket (if any) was never delivered
                }
            }
        }
        finally
        {
            // Disposed only after all attempts settle, so no attempt observes a disposed token
            // source.
            cts.Dispose();
        }
    }

    private static async Task<Socket> TryConnectAsync(IPEndPoint ipEndPoint, CancellationToken ct)
    {
        // NoDelay disables Nagle's algorithm, so small writes go out without coalescing delay.
        var socket = new Socket(ipEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
        try
        {
            using (var timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(ct))
            {
                timeoutCts.CancelAfter(PerAttemptTimeout);
                try
                {
                    await socket.ConnectAsync(ipEndPoint, timeoutCts.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (!ct.IsCancellationRequested)
                {
                    // Only the per-attempt timeout lands here, because the filter excludes caller
                    // or race cancellation. It becomes a recorded TimedOut failure rather than a
                    // cancellation.
                    throw new SocketException((int)SocketError.TimedOut);
                }
            }
            ct.ThrowIfCancellationRequested(); // losers cancelled at the buzzer are torn down, not returned
            return socket;
        }
        catch
        {
            // Any failure, timeout or cancellation disposes the socket, so only a returned socket
            // outlives the attempt.
            socket.Dispose();
            throw;
        }
    }
}
