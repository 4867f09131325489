/*
 * Declares the logging calls twice, as void calls in ILoggingApi and as Tasks in IAsyncLoggingApi,
 * with the same overloads in the same order. IClient and IAsyncClient combine these with the
 * session and commerce interfaces. InstanceClient implements the Task form by queuing one message
 * per call, so awaiting one of its Tasks completes once the message is in the queue.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WelneVio.Models.Exceptions;

namespace WelneVio.Clients {
    /// <summary>
    /// Log messages at five levels, each with optional exception and name/value pairs.
    /// </summary>
    internal interface ILoggingApi {
        /// <summary>
        /// Each level has four overloads: message alone, with state, with exception, and with both;
        /// the absent parts reach the message as null.
        /// </summary>
        void Trace(string message);
        void Trace(string message, IDictionary<string, string> state);
        void Trace(string message, Exception exception);
        void Trace(string message, Exception exception, IDictionary<string, string> state);
        void Info(string message);
        void Info(string message, IDictionary<string, string> state);
        void Info(string message, Exception exception);
        void Info(string message, Exception exception, IDictionary<string, string> state);
        void Debug(string message);
        void Debug(string message, IDictionary<string, string> state);
        void Debug(string message, Exception exception);
        void Debug(string message, Exception exception, IDictionary<string, string> state);
        /// <summary>
        /// In InstanceClient, Error and Fatal differ from the other levels only by the Kind string
        /// the message carries.
        /// </summary>
        void Error(string message);
        void Error(string message, IDictionary<string, string> state);
        void Error(string message, Exception exception);
        void Error(string message, Exception exception, IDictionary<string, string> state);
        void Fatal(string message);
        void Fatal(string message, IDictionary<string, string> state);
        void Fatal(string message, Exception exception);
        void Fatal(string message, Exception exception, IDictionary<string, string> state);

        /// <summary>
        /// Keeps an exception that is about to end the app, so that it can be reported on a later launch.
        /// </summary>
        void SaveLastChanceException(LastChanceExceptionRecord lastChanceException);

        /// <summary>
        /// Reports the exceptions kept by SaveLastChanceException and forgets them.
        /// </summary>
        void ReportLastChanceExceptions();
    }

    /// <summary>
    /// Task twins of ILoggingApi, one per call; InstanceClient returns an already completed Task
    /// for every level, since its queuing is synchronous.
    /// </summary>
    internal interface IAsyncLoggingApi {
        Task TraceAsync(string message);
        Task TraceAsync(string message, IDictionary<string, string> state);
        Task TraceAsync(string message, Exception exception);
        Task TraceAsync(string message, Exception exception, IDictionary<string, string> state);
        Task InfoAsync(string message);
        Task InfoAsync(string message, IDictionary<string, string> state);
        Task InfoAsync(string message, Exception exception);
        Task InfoAsync(string message, Exception exception, IDictionary<string, string> state);
        Task DebugAsync(string message);
        Task DebugAsync(string message, IDictionary<string, string> state);
        Task DebugAsync(string message, Exception exception);
        Task DebugAsync(string message, Exception exception, IDictionary<string, string> state);
        Task ErrorAsync(string message);
        Task ErrorAsync(string message, IDictionary<string, string> state);
        Task ErrorAsync(string message, Exception exception);
        Task ErrorAsync(string message, Exception exception, IDictionary<string, string> state);
        Task FatalAsync(string message);
        Task FatalAsync(string message, IDictionary<string, string> state);
        Task FatalAsync(string message, Exception exception);
        Task FatalAsync(string message, Exception exception, IDictionary<string, string> state);
        /// <summary>
        /// InstanceClient writes the record as one JSON line to a file per API key, so its Task
        /// finishes only after the file write.
        /// </summary>
        Task SaveLastChanceExceptionAsync(LastChanceExceptionRecord lastChanceException);
        /// <summary>
        /// InstanceClient queues the saved lines with their original timestamps and session IDs,
        /// then deletes the file; with no file it does nothing.
        /// </summary>
        Task ReportLastChanceExceptionsAsync();
    }
}
