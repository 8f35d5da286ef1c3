/*
 * Reports hit counts to an external web counter by issuing a single HTTP GET per call and
 * discarding the response body.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

using SysLib;

namespace PhotoTestTool2
{
    public static class HitInformerStats
    {
        public static async Task SendHit(int counterId)
        {
            // Convenience overload that reports exactly one hit.
            await SendHit(counterId, 1).ConfigureAwait(false);
        }

        public static async Task SendHit(int counterId, int hitsCount)
        {
            var random = new Random();
            var ci = CultureInfo.InvariantCulture;
            // Numbers are formatted with the invariant culture so the query string has no
            // culture-specific digits, and the random r value makes each request URL different.
            var uri = $"http://hits.informer.com/log.php?id={counterId.ToString(ci)}&c={hitsCount.ToString(ci)}&r={random.Next().ToString(ci)}";
            using var client = HappyEyeballs.CreateHttpClient();
            // Request failures propagate to the caller; the answer bytes are read only so that the
            // request completes.
            var answer = await client.GetByteArrayAsync(uri).ConfigureAwait(false);
        }
    }
}
