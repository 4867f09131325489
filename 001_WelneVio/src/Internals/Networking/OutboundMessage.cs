using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace WelneVio.Internals.Networking {
    /// <summary>
    /// One record as it is queued and sent to the analytics service (as JSON of these properties).
    /// </summary>
    internal sealed class OutboundMessage {
        public string ApiKey { get; set; }
        public string DeviceId { get; set; }
        public string SessionId { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        /// <summary>
        /// What was recorded: a log level, "SessionEvent", "InAppPurchase", "TrialConversion" or "LastChanceException".
        /// </summary>
        public string Kind { get; set; }
        /// <summary>
        /// The log message, event name or product ID.
        /// </summary>
        public string Message { get; set; }
        public string Exception { get; set; }
        public IDictionary<string, string> State { get; set; }
    }

    [JsonSerializable(typeof(OutboundMessage))]
    internal sealed partial class OutboundMessageJson : JsonSerializerContext {
    }
}
