/*
 * Fans each commerce, logging and last-chance-exception call out to one InstanceClient per API
 * key, so one call from the host is recorded once for each key. The constructor copies the keys
 * and builds the per-key clients, which all share the same outbound message queue and data
 * providers. Each Async method checks its arguments and then awaits the per-key clients one at a
 * time, in the order of the keys. Each void method starts its Async counterpart and returns once
 * that reaches an await that does not finish at once. SaveLastChanceException is the one void
 * entry point that blocks until the work completes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WelneVio.Clients.Instance;
using WelneVio.Internals;
using WelneVio.Internals.DataProviders;
using WelneVio.Internals.InternalErrorLogging;
using WelneVio.Internals.Networking;
using WelneVio.Internals.Queuing;
using WelneVio.Models;
using WelneVio.Models.Exceptions;

namespace WelneVio.Clients.Composite {
    internal sealed partial class CompositeClient : IClient, ILoggingApi, ISessionApi, ICommerceApi, IAsyncClient, IAsyncLoggingApi, IAsyncSessionApi, IAsyncCommerceApi {
        /// <summary>
        /// Shared with every InstanceClient built in CreateReportingStreams; it is not copied per
        /// key.
        /// </summary>
        internal readonly DataProviders DataProvider;
        /// <summary>
        /// The single queue that every per-key client is given, so records for all keys end up in
        /// one buffer.
        /// </summary>
        internal readonly ICircularBuffer<OutboundMessage> MessageQueue;
        /// <summary>
        /// A private copy of the keys passed to the constructor; CreateReportingStreams reads it to
        /// decide how many clients to build and which key each one gets.
        /// </summary>
        internal IList<string> ApiKeys;
        /// <summary>
        /// One client per entry in ApiKeys, in the same order; every fan-out loop below walks this
        /// list from first to last.
        /// </summary>
        internal IList<InstanceClient> ReportingStreams;

        /// <summary>
        /// As an async void method it gives the caller nothing to wait on. An exception from the
        /// Async call cannot be caught by the caller; it is rethrown on the synchronization context
        /// that was current when the method started.
        /// </summary>
        public async void InAppPurchaseComplete(InAppPurchaseRecord purchase) {
            await InAppPurchaseCompleteAsync(purchase);
        }

        /// <summary>
        ///     <see cref="ICommerceApi.TrialConversionComplete" />
        /// </summary>
        /// <param name="purchase"></param>
        public async void TrialConversionComplete(TrialConversionRecord purchase) {
            // Fire-and-forget like InAppPurchaseComplete: the caller cannot tell when every key
            // has recorded the conversion.
            await TrialConversionCompleteAsync(purchase);
        }

        /// <summary>
        /// The purchase record is passed unchanged to each stream; nothing here checks it for null.
        /// </summary>
        public async Task InAppPurchaseCompleteAsync(InAppPurchaseRecord purchase) {
            foreach (var reportClient in ReportingStreams) {
                // Each stream is awaited before the next starts, so if one throws, the streams
                // after it never see the purchase and the exception reaches the returned Task.
                await reportClient.InAppPurchaseCompleteAsync(purchase);
            }
        }

        /// <summary>
        /// Same sequential fan-out as InAppPurchaseCompleteAsync, with the same
        /// stop-at-first-failure behaviour.
        /// </summary>
        public async Task TrialConversionCompleteAsync(TrialConversionRecord purchase) {
            foreach (var reportClient in ReportingStreams) {
                await reportClient.TrialConversionCompleteAsync(purchase);
            }
        }

        /// <summary>
        /// Wraps the single key in a one-element array and reuses the collection constructor, so
        /// one key gives exactly one reporting stream.
        /// </summary>
        public CompositeClient(string apiKey, ICircularBuffer<OutboundMessage> outboundMessageQueue, DataProviders dataProviders) : this(new[]{apiKey}, outboundMessageQueue, dataProviders) {}
        /// <summary>
        /// A null apiKeys makes the List copy below throw ArgumentNullException. An empty
        /// collection gives a client with no streams, whose calls all complete without sending
        /// anything.
        /// </summary>
        public CompositeClient(ICollection<string> apiKeys, ICircularBuffer<OutboundMessage> outboundMessageQueue, DataProviders dataProviders) {
            // Copying means later changes to the caller's collection do not add or remove streams.
            ApiKeys = new List<string>(apiKeys);
            // Capacity is preset to the key count; for example, 3 keys reserve 3 slots, which
            // CreateReportingStreams then fills.
            ReportingStreams = new List<InstanceClient>(apiKeys.Count);
            MessageQueue = outboundMessageQueue;
            DataProvider = dataProviders;

            // Must run last, because it reads ApiKeys, DataProvider and MessageQueue, which are
            // only set in the lines above.
            CreateReportingStreams();
        } 

        /// <summary>
        /// Appends and never clears, so a second call would add a further client for each key.
        /// Duplicate keys are not removed either: keys {"a", "a"} give two streams, and every call
        /// is then sent twice under key "a".
        /// </summary>
        internal void CreateReportingStreams() {
            // create one reporting stream per API key, each of which is appending records to the same queue and being read from by the same reporting handler
            foreach (var apikey in ApiKeys) {
                // Every stream gets the same DataProvider and MessageQueue instances and differs
                // only in its key.
                ReportingStreams.Add(new InstanceClient(DataProvider, MessageQueue, apikey));
            }
        }

        /// <summary>
        /// A null exception is ignored, so callers may pass the result of a Task's Exception
        /// property without checking it first.
        /// </summary>
        internal void HandleAggregateException(string methodName, AggregateException ex) {
            if (ex != null) {
                // Flatten turns nested AggregateExceptions into one level, so the log holds the
                // leaf exceptions instead of wrappers within wrappers.
                LoggingManager.Instance.LogError("Aggregate exception for " + methodName, ex.Flatten());
            }
        }

        /// <summary>
        ///     <see cref="ILoggingApi.SaveLastChanceException" />
        /// </summary>
        /// <param name="lastChanceException"></param>
        public void SaveLastChanceException(LastChanceExceptionRecord lastChanceException) {
            // Unlike the other void methods, this one blocks the calling thread until every stream
            // has saved the record.
            try {
                // The work runs on a thread-pool thread, which has no synchronization context.
                // Awaits inside the async call therefore resume on pool threads rather than
                // queuing back to the blocked caller's context; if they did queue back, the outer
                // Wait could never finish.
                Task.Run(() => {
                    // AsAsyncAction and AsTask convert the Task to a Windows Runtime IAsyncAction
                    // and back, so the inner Wait runs on a Task. A failure is thrown here as an
                    // AggregateException, which the outer Wait wraps in a second
                    // AggregateException.
                    SaveLastChanceExceptionAsync(lastChanceException).AsAsyncAction().AsTask().Wait();
                }).Wait();

            } catch (AggregateException ex) {
                // Only AggregateException is caught, and it is logged as it is, without
                // flattening, so the real failure sits two wrappers deep.
                LoggingManager.Instance.LogError("Expected error.", ex);
            }
        }

        

        /// <summary>
        ///     <see cref="ILoggingApi.ReportLastChanceExceptions" />
        /// </summary>
        public async void ReportLastChanceExceptions() {
            // Fire-and-forget; use ReportLastChanceExceptionsAsync to know when every stream has
            // finished reporting.
            await ReportLastChanceExceptionsAsync();
        }

        public async Task ReportLastChanceExceptionsAsync() {
            // Report exceptions from every client
            foreach (var reportClient in ReportingStreams) {
                // Sequential: a failure in one stream's report stops the streams after it from
                // reporting theirs.
                await reportClient.ReportLastChanceExceptionsAsync();
            }
                
        }

        public async Task SaveLastChanceExceptionAsync(LastChanceExceptionRecord lastChanceException) {
            // save exceptions in all clients
            foreach (var reportClient in ReportingStreams) {
                // The same record object goes to every stream, one after another; with two keys it
                // is saved twice, once per stream.
                await reportClient.SaveLastChanceExceptionAsync(lastChanceException);
            }   
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Trace(string)" />
        /// </summary>
        public async void Trace(string message) {
            // Starts TraceAsync without waiting for it, so the trace may not have reached every
            // stream by the time this returns.
            await TraceAsync(message);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Trace(string,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async void Trace(string message, IDictionary<string, string> state) {
            await TraceAsync(message, state);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Trace(string,System.Exception)" />
        /// </summary>
        public async void Trace(string message, Exception exception) {
            await TraceAsync(message, exception);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Trace(string,System.Exception,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async void Trace(string message, Exception exception, IDictionary<string, string> state) {
            await TraceAsync(message, exception, state);
        }


        /// <summary>
        ///     <see cref="ILoggingApi.TraceAsync(string)" />
        /// </summary>
        public async Task TraceAsync(string message) {
            // An empty or null message is only reported to LogInternalError. Nothing here returns
            // afterwards, so unless that call throws, the message still goes to every stream.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");

            // Awaited in key order; a stream that throws stops the loop and leaves the later
            // streams without the trace.
            foreach (var reportClient in ReportingStreams) {
                await reportClient.TraceAsync(message);
            }
        }

        /// <summary>
        ///     <see cref="ILoggingApi.TraceAsync(string, System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async Task TraceAsync(string message, IDictionary<string, string> state) {
            // As in every overload below, the message is checked first, then the state.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");
            // A null state is reported, but it is still passed on to each stream unless
            // LogInternalError throws.
            if (state == null) WelneVioInternals.LogInternalError("state");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.TraceAsync(message, state);
            }
        }

        /// <summary>
        ///     <see cref="ILoggingApi.TraceAsync(string, System.Exception)" />
        /// </summary>
        public async Task TraceAsync(string message, Exception exception) {
            // Only the message is checked; the exception argument is passed on as given, including
            // null.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.TraceAsync(message, exception);
            }

        }

        /// <summary>
        ///     <see cref="ILoggingApi.TraceAsync(string,System.Exception,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async Task TraceAsync(string message, Exception exception, IDictionary<string, string> state) {
            // Both checks run even when the first fails, so an empty message with a null state
            // logs two internal errors.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");
            if (state == null) WelneVioInternals.LogInternalError("state");

            foreach (var reportClient in ReportingStreams) {
                // Message, exception and state all go unchanged to each stream in turn.
                await reportClient.TraceAsync(message, exception, state);
            }
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Info(string)" />
        /// </summary>
        public async void Info(string message) {
            // Same fire-and-forget wrapper as the Trace overloads, here around InfoAsync.
            await InfoAsync(message);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Info(string,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async void Info(string message, IDictionary<string, string> state) {
            await InfoAsync(message, state);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Info(string,System.Exception)" />
        /// </summary>
        public async void Info(string message, Exception exception) {
            await InfoAsync(message, exception);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Info(string,System.Exception,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async void Info(string message, Exception exception, IDictionary<string, string> state) {
            await InfoAsync(message, exception, state);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.InfoAsync(string)" />
        /// </summary>
        public async Task InfoAsync(string message) {
            // Same validation rule as TraceAsync: the problem is reported, and sending still
            // continues unless LogInternalError throws.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.InfoAsync(message);
            }

        }

        /// <summary>
        ///     <see cref="ILoggingApi.InfoAsync(string,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async Task InfoAsync(string message, IDictionary<string, string> state) {
            // For the state overloads, an empty message with a null state gives two internal-error
            // entries, then the fan-out still runs.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");
            if (state == null) WelneVioInternals.LogInternalError("state");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.InfoAsync(message, state);
            }

        }

        /// <summary>
        ///     <see cref="ILoggingApi.InfoAsync(string,System.Exception)" />
        /// </summary>
        public async Task InfoAsync(string message, Exception exception) {
            // The exception is not checked here, matching the Trace overload with the same
            // parameters.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.InfoAsync(message, exception);
            }

        }

        /// <summary>
        ///     <see cref="ILoggingApi.InfoAsync(string,System.Exception,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async Task InfoAsync(string message, Exception exception, IDictionary<string, string> state) {
            // The checks and loop match the other four-argument overloads; only the InstanceClient
            // method called differs.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");
            if (state == null) WelneVioInternals.LogInternalError("state");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.InfoAsync(message, exception, state);
            }

        }

        /// <summary>
        ///     <see cref="ILoggingApi.Debug(string)" />
        /// </summary>
        public async void Debug(string message) {
            // Fire-and-forget wrapper over DebugAsync; the same rules on exceptions from async
            // void apply.
            await DebugAsync(message);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Debug(string,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async void Debug(string message, IDictionary<string, string> state) {
            await DebugAsync(message, state);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Debug(string,System.Exception)" />
        /// </summary>
        public async void Debug(string message, Exception exception) {
            await DebugAsync(message, exception);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Debug(string,System.Exception,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async void Debug(string message, Exception exception, IDictionary<string, string> state) {
            await DebugAsync(message, exception, state);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.DebugAsync(string)" />
        /// </summary>
        public async Task DebugAsync(string message) {
            // Whether a stream drops Debug records is left to InstanceClient; this method forwards
            // to every stream without filtering.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.DebugAsync(message);
            }
        }

        /// <summary>
        ///     <see cref="ILoggingApi.DebugAsync(string,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async Task DebugAsync(string message, IDictionary<string, string> state) {
            // Same two independent checks as the other state overloads.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");
            if (state == null) WelneVioInternals.LogInternalError("state");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.DebugAsync(message, state);
            }

        }

        /// <summary>
        ///     <see cref="ILoggingApi.DebugAsync(string,System.Exception)" />
        /// </summary>
        public async Task DebugAsync(string message, Exception exception) {
            // Only the message is checked; a null exception is passed on.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.DebugAsync(message, exception);
            }

        }

        /// <summary>
        ///     <see cref="ILoggingApi.DebugAsync(string,System.Exception,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async Task DebugAsync(string message, Exception exception, IDictionary<string, string> state) {
            // Each stream receives the same state dictionary instance, not a copy made here.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");
            if (state == null) WelneVioInternals.LogInternalError("state");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.DebugAsync(message, exception, state);
            }

        }

        /// <summary>
        ///     <see cref="ILoggingApi.Error(string)" />
        /// </summary>
        public async void Error(string message) {
            // Fire-and-forget wrapper over ErrorAsync.
            await ErrorAsync(message);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Error(string,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async void Error(string message, IDictionary<string, string> state) {
            await ErrorAsync(message, state);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Error(string,System.Exception)" />
        /// </summary>
        public async void Error(string message, Exception exception) {
            await ErrorAsync(message, exception);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Error(string,System.Exception,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async void Error(string message, Exception exception, IDictionary<string, string> state) {
            await ErrorAsync(message, exception, state);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.ErrorAsync(string)" />
        /// </summary>
        public async Task ErrorAsync(string message) {
            // Same message check as the other levels, with no early return.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.ErrorAsync(message);
            }

        }

        /// <summary>
        ///     <see cref="ILoggingApi.ErrorAsync(string,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async Task ErrorAsync(string message, IDictionary<string, string> state) {
            // Both arguments are checked before any stream is called.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");
            if (state == null) WelneVioInternals.LogInternalError("state");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.ErrorAsync(message, state);
            }

        }

        /// <summary>
        ///     <see cref="ILoggingApi.ErrorAsync(string,System.Exception)" />
        /// </summary>
        public async Task ErrorAsync(string message, Exception exception) {
            // The exception is forwarded without a check, as in the other (message, exception)
            // overloads.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.ErrorAsync(message, exception);
            }

        }

        /// <summary>
        ///     <see cref="ILoggingApi.ErrorAsync(string,System.Exception,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async Task ErrorAsync(string message, Exception exception, IDictionary<string, string> state) {
            // Three-argument form; a failing stream stops the loop, so later keys miss the error
            // record.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");
            if (state == null) WelneVioInternals.LogInternalError("state");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.ErrorAsync(message, exception, state);
            }

        }

        /// <summary>
        ///     <see cref="ILoggingApi.Fatal(string)" />
        /// </summary>
        public async void Fatal(string message) {
            // Fire-and-forget wrapper over FatalAsync; the caller cannot wait for the fatal record
            // to be queued before shutting down.
            await FatalAsync(message);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Fatal(string,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async void Fatal(string message, IDictionary<string, string> state) {
            await FatalAsync(message, state);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Fatal(string,System.Exception)" />
        /// </summary>
        public async void Fatal(string message, Exception exception) {
            await FatalAsync(message, exception);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.Fatal(string,System.Exception,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async void Fatal(string message, Exception exception, IDictionary<string, string> state) {
            await FatalAsync(message, exception, state);
        }

        /// <summary>
        ///     <see cref="ILoggingApi.FatalAsync(string)" />
        /// </summary>
        public async Task FatalAsync(string message) {
            // Same validation as every other level; a fatal message that is empty is still sent
            // unless LogInternalError throws.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.FatalAsync(message);
            }

        }

        /// <summary>
        ///     <see cref="ILoggingApi.FatalAsync(string,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async Task FatalAsync(string message, IDictionary<string, string> state) {
            // A null state is reported, then forwarded.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");
            if (state == null) WelneVioInternals.LogInternalError("state");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.FatalAsync(message, state);
            }

        }

        /// <summary>
        ///     <see cref="ILoggingApi.FatalAsync(string,System.Exception)" />
        /// </summary>
        public async Task FatalAsync(string message, Exception exception) {
            // Only the message is checked; the exception goes to each stream as given.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.FatalAsync(message, exception);
            }

        }

        /// <summary>
        ///     <see cref="ILoggingApi.FatalAsync(string,System.Exception,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async Task FatalAsync(string message, Exception exception, IDictionary<string, string> state) {
            // Both checks run before the loop, independently of each other.
            if (string.IsNullOrEmpty(message)) WelneVioInternals.LogInternalError("message");
            if (state == null) WelneVioInternals.LogInternalError("state");

            foreach (var reportClient in ReportingStreams) {
                // The last stream in key order receives the record last, and only if no earlier
                // stream threw.
                await reportClient.FatalAsync(message, exception, state);
            }

        }
    }
}
