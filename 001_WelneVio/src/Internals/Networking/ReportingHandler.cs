using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using WelneVio.Internals.InternalErrorLogging;
using WelneVio.Internals.Queuing;

namespace WelneVio.Internals.Networking {
    /// <summary>
    /// Reads the queue that every reporting stream appends to, and posts each message to the analytics service.
    /// </summary>
    internal sealed class ReportingHandler {
        private readonly ICircularBuffer<OutboundMessage> MessageQueue;
        private readonly Uri ServiceAddress;
        private readonly HttpClient Http = new HttpClient();
        // One pass at a time, so that the messages leave in queue order.
        private readonly SemaphoreSlim Sending = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Without a service address (or with one that is not an absolute address) nothing is sent, and the messages stay queued.
        /// </summary>
        public ReportingHandler(ICircularBuffer<OutboundMessage> messageQueue, string serviceAddress) {
            MessageQueue = messageQueue;
            Uri.TryCreate(serviceAddress, UriKind.Absolute, out ServiceAddress);
        }

        /// <summary>
        /// Sends the queue until it is empty, oldest message first. A message the service did not take
        /// goes back at the end of the queue, the pass stops there and the failure is logged, not thrown.
        /// </summary>
        public async Task SendQueuedAsync() {
            if (ServiceAddress == null) return;

            await Sending.WaitAsync();
            try {
                OutboundMessage message;
                while (MessageQueue.TryDequeue(out message)) {
                    try {
                        string json = JsonSerializer.Serialize(message, OutboundMessageJson.Default.OutboundMessage);
                        using (var response = await Http.PostAsync(ServiceAddress, new StringContent(json, Encoding.UTF8, "application/json"))) {
                            response.EnsureSuccessStatusCode();
                        }
                    } catch (Exception ex) {
                        MessageQueue.Enqueue(message);
                        LoggingManager.Instance.LogError("Sending to " + ServiceAddress + " failed.", ex);
                        return;
                    }
                }
            } finally {
                Sending.Release();
            }
        }
    }
}
