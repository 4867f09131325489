/*
 * Turns each SDK call into one OutboundMessage stamped with this stream's API key, the device and
 * session IDs and the current UTC time, and appends it to a queue shared with other streams and
 * read by ReportingHandler. Logging, session and purchase calls differ only in the Kind string and
 * in what fills Message and State. Last-chance exceptions take a detour through a per-key file:
 * SaveLastChanceExceptionAsync appends serialized messages, and ReportLastChanceExceptionsAsync,
 * on a later call, moves them into the queue and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using WelneVio.Internals.DataProviders;
using WelneVio.Internals.Networking;
using WelneVio.Internals.Queuing;
using WelneVio.Models;
using WelneVio.Models.Exceptions;

namespace WelneVio.Clients.Instance {
    /// <summary>
    /// One reporting stream: every call becomes one OutboundMessage under this stream's API key,
    /// appended to the shared queue.
    /// </summary>
    internal sealed class InstanceClient : IAsyncClient {
        private readonly DataProviders DataProvider;
        /// <summary>
        /// Shared with other streams; when it is full, each enqueue drops the oldest message.
        /// </summary>
        private readonly ICircularBuffer<OutboundMessage> MessageQueue;
        private readonly string ApiKey;
        // The saved last-chance exceptions of this key, one JSON message a line.
        private readonly string LastChanceExceptionFile;

        public InstanceClient(DataProviders dataProviders, ICircularBuffer<OutboundMessage> messageQueue, string apiKey) {
            DataProvider = dataProviders;
            MessageQueue = messageQueue;
            ApiKey = apiKey;
            // Named by key, so streams with different keys keep separate files: key "abc" gives
            // LastChanceExceptions-abc in the storage folder.
            LastChanceExceptionFile = Path.Combine(dataProviders.StorageFolder, "LastChanceExceptions-" + apiKey);
        }

        /// <summary>
        /// Each overload only fixes the Kind and passes null for the parts it lacks.
        /// </summary>
        public Task TraceAsync(string message) { return Enqueue("Trace", message, null, null); }
        public Task TraceAsync(string message, IDictionary<string, string> state) { return Enqueue("Trace", message, null, state); }
        public Task TraceAsync(string message, Exception exception) { return Enqueue("Trace", message, exception, null); }
        public Task TraceAsync(string message, Exception exception, IDictionary<string, string> state) { return Enqueue("Trace", message, exception, state); }
        public Task InfoAsync(string message) { return Enqueue("Info", message, null, null); }
        public Task InfoAsync(string message, IDictionary<string, string> state) { return Enqueue("Info", message, null, state); }
        public Task InfoAsync(string message, Exception exception) { return Enqueue("Info", message, exception, null); }
        public Task InfoAsync(string message, Exception exception, IDictionary<string, string> state) { return Enqueue("Info", message, exception, state); }
        public Task DebugAsync(string message) { return Enqueue("Debug", message, null, null); }
        public Task DebugAsync(string message, IDictionary<string, string> state) { return Enqueue("Debug", message, null, state); }
        public Task DebugAsync(string message, Exception exception) { return Enqueue("Debug", message, exception, null); }
        public Task DebugAsync(string message, Exception exception, IDictionary<string, string> state) { return Enqueue("Debug", message, exception, state); }
        public Task ErrorAsync(string message) { return Enqueue("Error", message, null, null); }
        public Task ErrorAsync(string message, IDictionary<string, string> state) { return Enqueue("Error", message, null, state); }
        public Task ErrorAsync(string message, Exception exception) { return Enqueue("Error", message, exception, null); }
        public Task ErrorAsync(string message, Exception exception, IDictionary<string, string> state) { return Enqueue("Error", message, exception, state); }
        public Task FatalAsync(string message) { return Enqueue("Fatal", message, null, null); }
        public Task FatalAsync(string message, IDictionary<string, string> state) { return Enqueue("Fatal", message, null, state); }
        public Task FatalAsync(string message, Exception exception) { return Enqueue("Fatal", message, exception, null); }
        public Task FatalAsync(string message, Exception exception, IDictionary<string, string> state) { return Enqueue("Fatal", message, exception, state); }

        /// <summary>
        /// The event name travels in Message, as a log text does.
        /// </summary>
        public Task SessionEventAsync(string name) { return Enqueue("SessionEvent", name, null, null); }
        public Task SessionEventAsync(string name, IDictionary<string, string> state) { return Enqueue("SessionEvent", name, null, state); }

        public Task InAppPurchaseCompleteAsync(InAppPurchaseRecord purchase) {
            // The product ID becomes Message; price and currency go into State.
            return Enqueue("InAppPurchase", purchase.ProductId, null, PriceState(purchase.Price, purchase.CurrencyCode));
        }

        public Task TrialConversionCompleteAsync(TrialConversionRecord purchase) {
            // There is no product here, so Message is null.
            return Enqueue("TrialConversion", null, null, PriceState(purchase.Price, purchase.CurrencyCode));
        }

        /// <summary>
        /// Appended to this key's file, which outlives the app.
        /// </summary>
        public async Task SaveLastChanceExceptionAsync(LastChanceExceptionRecord lastChanceException) {
            // The message is built now, so its timestamp and session ID are those of the failing
            // launch, not of the launch that later reports it.
            OutboundMessage message = CreateMessage("LastChanceException", lastChanceException.Message, lastChanceException.Exception, null);
            // AppendAllTextAsync creates the file when it is missing; the trailing newline keeps
            // one message per line for ReadAllLinesAsync.
            await File.AppendAllTextAsync(LastChanceExceptionFile, JsonSerializer.Serialize(message, OutboundMessageJson.Default.OutboundMessage) + "\n");
        }

        /// <summary>
        /// Queues the messages saved under this key, then deletes the file so each is reported once.
        /// </summary>
        public async Task ReportLastChanceExceptionsAsync() {
            if (!File.Exists(LastChanceExceptionFile)) return;

            // A line that does not deserialize throws here, before the delete, so the file is
            // kept. Queued messages keep the API key they were saved with.
            foreach (string line in await File.ReadAllLinesAsync(LastChanceExceptionFile)) {
                MessageQueue.Enqueue(JsonSerializer.Deserialize(line, OutboundMessageJson.Default.OutboundMessage));
            }
            // The delete comes only after every line is queued; a full queue may still drop the
            // oldest of them.
            File.Delete(LastChanceExceptionFile);
        }

        /// <summary>
        /// Invariant culture keeps the decimal point whatever the device's locale: 4.99m becomes
        /// "4.99", never "4,99", and 5.00m keeps its scale as "5.00".
        /// </summary>
        private static IDictionary<string, string> PriceState(decimal price, string currencyCode) {
            return new Dictionary<string, string> {
                { "Price", price.ToString(CultureInfo.InvariantCulture) },
                { "CurrencyCode", currencyCode }
            };
        }

        private Task Enqueue(string kind, string message, Exception exception, IDictionary<string, string> state) {
            // Queuing is synchronous, so the returned Task is already complete and callers that
            // await it continue at once.
            MessageQueue.Enqueue(CreateMessage(kind, message, exception, state));
            return Task.CompletedTask;
        }

        /// <summary>
        /// The state is copied, so later changes to the caller's dictionary don't reach the message;
        /// a null state gives a message without one.
        /// </summary>
        private OutboundMessage CreateMessage(string kind, string message, Exception exception, IDictionary<string, string> state) {
            // Exception.ToString keeps the type, message and stack trace as plain text, which the
            // serialized message can carry.
            return new OutboundMessage {
                ApiKey = ApiKey,
                DeviceId = DataProvider.DeviceId,
                SessionId = DataProvider.SessionId,
                Timestamp = DateTimeOffset.UtcNow,
                Kind = kind,
                Message = message,
                Exception = exception == null ? null : exception.ToString(),
                State = state == null ? null : new Dictionary<string, string>(state)
            };
        }
    }
}
