/*
 * Tests the WelneVio analytics code. AnalyticClient posts a session event as JSON to the address
 * held in an environment setting; ReportingHandler leaves queued messages in place when it cannot
 * send; CompositeClient enqueues one message per API key, in key order, and stops at the first
 * enqueue that throws; FixedSizeCircularBuffer drops its oldest item when full. FreePort picks a
 * local port and KeyRecordingQueue stands in for the queue to record keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;
using WelneVio;
using WelneVio.Clients.Composite;
using WelneVio.Internals.DataProviders;
using WelneVio.Internals.Networking;
using WelneVio.Internals.Queuing;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class WelneVioTests
    {
        [Fact]
        public async Task SessionEventReachesTheServiceAtTheAddressSetting()
        {
            int port = FreePort();
            using var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
            // The service address is read from the environment variable named by
            // ServiceAddressSetting; it and XDG_DATA_HOME, pointed at a fresh temp directory, are
            // set before Initialize runs.
            Environment.SetEnvironmentVariable(AnalyticClient.ServiceAddressSetting, "http://127.0.0.1:" + port + "/events");

            AnalyticClient.Initialize("KEY-1");
            AnalyticClient.Initialize("KEY-2");
            // The wait for a request starts before the event is sent, and the 10-second bound
            // below makes a lost request fail the test instead of hanging it.
            var received = listener.GetContextAsync();
            AnalyticClient.SessionEvent("REMOTE_SESSION", new Dictionary<string, string> { { "relay", "yes" } });

            HttpListenerContext context = await received.WaitAsync(TimeSpan.FromSeconds(10));
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            // Closing the response answers the client's POST.
            context.Response.Close();
            JsonElement message = JsonDocument.Parse(body).RootElement;
            Assert.Equal("POST /events", context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath);
            Assert.Equal("SessionEvent", message.GetProperty("Kind").GetString());
            Assert.Equal("REMOTE_SESSION", message.GetProperty("Message").GetString());
            Assert.Equal("yes", message.GetProperty("State").GetProperty("relay").GetString());
            // The second Initialize kept the first client.
            Assert.Equal("KEY-1", message.GetProperty("ApiKey").GetString());
        }

        [Theory]
        [InlineData(null)]
        [InlineData("refused")]
        [InlineData("not an address")]
        [InlineData("ftp://localhost/")]
        public async Task MessagesStayQueuedWhileTheyCantBeSent(string address)
        {
            // "refused" becomes a port FreePort has just released, so nothing listens there and
            // the connection is refused.
            if (address == "refused") address = "http://127.0.0.1:" + FreePort() + "/";
            var queue = new FixedSizeCircularBuffer<OutboundMessage>(4);
            var message = new OutboundMessage { Message = "E" };
            queue.Enqueue(message);

            // SendQueuedAsync returns normally for each address tried here.
            await new ReportingHandler(queue, address).SendQueuedAsync();

            Assert.True(queue.TryDequeue(out OutboundMessage left));
            // The very same object stays at the head of the queue.
            Assert.Same(message, left);
        }

        [Theory]
        [InlineData("SessionEvent")]
        [InlineData("SessionEventWithState")]
        [InlineData("FatalWithState")]
        [InlineData("FatalWithException")]
        [InlineData("FatalWithExceptionAndState")]
        public async Task CompositeClientReportsInKeyOrderAndStopsAtTheFirstFailingStream(string call)
        {
            var dataProviders = new DataProviders(Directory.CreateTempSubdirectory().FullName);

            // A key given twice is reported twice.
            var queue = new KeyRecordingQueue();
            await Call(new CompositeClient(new[] { "B", "A", "B" }, queue, dataProviders), call);
            Assert.Equal(new[] { "B", "A", "B" }, queue.Keys);

            queue = new KeyRecordingQueue();
            var client = new CompositeClient(new[] { "A", KeyRecordingQueue.FailingKey, "C" }, queue, dataProviders);
            // FailingKey sits second, so its enqueue throws IOException, which reaches the caller;
            // "A" was already recorded and "C" is never tried.
            await Assert.ThrowsAsync<IOException>(() => Call(client, call));
            Assert.Equal(new[] { "A" }, queue.Keys);
        }

        [Fact]
        public void CircularBufferWrapsAndOverwritesTheOldestWhenFull()
        {
            var buffer = new FixedSizeCircularBuffer<int>(3);
            buffer.Enqueue(1);
            buffer.Enqueue(2);
            Assert.True(buffer.TryDequeue(out int first));
            buffer.Enqueue(3);
            buffer.Enqueue(4);
            // After 1 is taken the buffer holds 2; 3 and 4 fill it to its capacity of 3 as 2, 3,
            // 4, and 5 replaces the oldest, 2, leaving 3, 4, 5.
            buffer.Enqueue(5);

            var rest = new List<int>();
            while (buffer.TryDequeue(out int item)) rest.Add(item);
            Assert.Equal(1, first);
            Assert.Equal(new[] { 3, 4, 5 }, rest);
        }

        private static Task Call(CompositeClient client, string call)
        {
            // The five call names map to the SessionEventAsync and FatalAsync overloads; any other
            // name falls to the one taking message, exception and state.
            var state = new Dictionary<string, string> { { "k", "v" } };
            var exception = new InvalidOperationException();
            switch (call)
            {
                case "SessionEvent": return client.SessionEventAsync("E");
                case "SessionEventWithState": return client.SessionEventAsync("E", state);
                case "FatalWithState": return client.FatalAsync("M", state);
                case "FatalWithException": return client.FatalAsync("M", exception);
                default: return client.FatalAsync("M", exception, state);
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose a free port; it is read and the socket released for
            // the test to use.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        /// <summary>
        /// Keeps the API key of each message; the stream of FailingKey throws.
        /// </summary>
        private sealed class KeyRecordingQueue : ICircularBuffer<OutboundMessage>
        {
            public const string FailingKey = "FAILS";
            public readonly List<string> Keys = new List<string>();

            public void Enqueue(OutboundMessage item)
            {
                // The throw comes before Keys.Add, so the failing key is never recorded.
                if (item.ApiKey == FailingKey) throw new IOException("stream failed");
                Keys.Add(item.ApiKey);
            }

            public bool TryDequeue(out OutboundMessage item)
            {
                // Dequeue never yields a message, since this fake keeps only the keys of what is
                // enqueued.
                item = null;
                return false;
            }
        }
    }
}
