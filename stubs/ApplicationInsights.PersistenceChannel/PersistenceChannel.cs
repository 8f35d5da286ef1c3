// Stand-in for ApplicationInsights.WindowsServer.PersistenceChannel.PersistenceChannel: the telemetry channel
// that GA's TelemetryClient hands its items to. Telemetry is not sent anywhere: the items are taken and dropped.
using Microsoft.ApplicationInsights.Channel;

namespace ApplicationInsights.WindowsServer.PersistenceChannel
{
    public sealed class PersistenceChannel : ITelemetryChannel
    {
        /// <param name="storageFolderName">Where the real channel keeps the items it has not sent yet.</param>
        /// <param name="sendersCount">How many senders the real channel runs.</param>
        public PersistenceChannel(string storageFolderName, int sendersCount)
        {
            StorageFolderName = storageFolderName;
            SendersCount = sendersCount;
        }

        public string StorageFolderName { get; }

        public int SendersCount { get; }

        public bool? DeveloperMode { get; set; }

        public string EndpointAddress { get; set; }

        public void Send(ITelemetry item)
        {
        }

        public void Flush()
        {
        }

        public void Dispose()
        {
        }
    }
}
