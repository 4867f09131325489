using System.Collections.Generic;
using System.Threading.Tasks;
using WelneVio.Internals;

namespace WelneVio.Clients.Composite {
    internal sealed partial class CompositeClient {
        /// <summary>
        /// Like the logging methods: the checks only log, and the streams get the event one after
        /// another in key order until one throws.
        /// </summary>
        public async Task SessionEventAsync(string name) {
            if (string.IsNullOrEmpty(name)) WelneVioInternals.LogInternalError("name");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.SessionEventAsync(name);
            }
        }

        /// <summary>
        ///     <see cref="IAsyncSessionApi.SessionEventAsync(string,System.Collections.Generic.IDictionary{string,string})" />
        /// </summary>
        public async Task SessionEventAsync(string name, IDictionary<string, string> state) {
            if (string.IsNullOrEmpty(name)) WelneVioInternals.LogInternalError("name");
            if (state == null) WelneVioInternals.LogInternalError("state");

            foreach (var reportClient in ReportingStreams) {
                await reportClient.SessionEventAsync(name, state);
            }
        }
    }
}
