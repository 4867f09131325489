using System;

namespace WelneVio.Internals.InternalErrorLogging {
    /// <summary>
    /// The SDK's own error log. It writes to the trace listeners and never throws back at the app.
    /// </summary>
    internal sealed class LoggingManager {
        public static readonly LoggingManager Instance = new LoggingManager();

        private LoggingManager() {}

        public void LogError(string message, Exception exception) {
            System.Diagnostics.Trace.WriteLine("WelneVio: " + message + (exception == null ? "" : Environment.NewLine + exception));
        }
    }
}
