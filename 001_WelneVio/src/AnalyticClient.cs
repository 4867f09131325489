using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using WelneVio.Clients.Composite;
using WelneVio.Internals;
using WelneVio.Internals.DataProviders;
using WelneVio.Internals.Networking;
using WelneVio.Internals.Queuing;

namespace WelneVio
{
    /// <summary>
    /// What the app calls: one CompositeClient over the shared queue, whose messages the reporting
    /// handler sends to the analytics service.
    /// </summary>
    public static class AnalyticClient
    {
        /// <summary>
        /// The environment variable that holds the analytics service's address, read by Initialize.
        /// Without it the messages stay queued.
        /// </summary>
        internal const string ServiceAddressSetting = "WELNEVIO_SERVICE_ADDRESS";

        /// <summary>
        /// Messages kept while they can't be sent; past that the oldest give way.
        /// </summary>
        private const int QueueSize = 1000;

        private static readonly object InitializeLock = new object();
        private static ReportingHandler Reporter;
        // Set last, so that whoever sees the client also sees the handler.
        private static volatile CompositeClient Client;

        /// <summary>
        /// Only the first call builds the client; later calls keep it and its key.
        /// </summary>
        public static void Initialize(string apiKey)
        {
            lock (InitializeLock)
            {
                if (Client != null) return;

                var queue = new FixedSizeCircularBuffer<OutboundMessage>(QueueSize);
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WelneVio");
                Reporter = new ReportingHandler(queue, Environment.GetEnvironmentVariable(ServiceAddressSetting));
                Client = new CompositeClient(apiKey, queue, new DataProviders(folder));
            }
        }

        public static void SessionEvent(string name)
        {
            Report(client => client.SessionEventAsync(name));
        }

        public static void SessionEvent(string name, IDictionary<string, string> state)
        {
            Report(client => client.SessionEventAsync(name, state));
        }

        /// <summary>
        /// Fire-and-forget like CompositeClient's wrappers: the record is queued by every stream,
        /// then the handler sends the queue. Before Initialize there is no key to report under, so
        /// the record is dropped and that is logged.
        /// </summary>
        private static async void Report(Func<CompositeClient, Task> record)
        {
            CompositeClient client = Client;
            if (client == null)
            {
                WelneVioInternals.LogInternalError("Initialize");
                return;
            }
            await record(client);
            await Reporter.SendQueuedAsync();
        }
    }
}
