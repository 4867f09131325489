using System;
using System.Collections.Generic;
using System.Linq;

using System.Collections.Concurrent;
using Windows.Foundation;
using Windows.System.Threading;
using System.Threading;
using Windows.UI.Core;

namespace IrisClientMetro
{
    public abstract class BaseConnectManager
    {
        public enum CommandPriority
        {
            High = 0,
            Normal = 1,
        }
        /// <summary>
        /// The cap counts entries in dictionaryConnectionData, not sockets that are actually open.
        /// </summary>
        public const int MAX_CONCURRENT_STREAMS = 64;   /// IIS will shut down the connection when the concurrent count is more than 128

        protected ConnectorDelegate[] connectors;                   /// all connectors for every available command

        private IAsyncAction threadPoolWorkItem;                    /// use threadpool to invoke this manager(connect/disconnect).

        /// <summary>
        /// Queues to save the commands. 
        /// </summary>
        private ConcurrentQueue<NetworkingCmdItem> queueCommand = new ConcurrentQueue<NetworkingCmdItem>();
        private ConcurrentQueue<NetworkingCmdItem> queuePrioritizedCommand = new ConcurrentQueue<NetworkingCmdItem>();


        /// <summary>
        /// make the pair between the key(composed of IP + Port + Command) and the data have the indepedent handler request
        /// this dictionary is for the UI callback
        /// </summary>
        protected ConcurrentDictionary<ulong, CommonConnectionData> dictionaryConnectionData = new ConcurrentDictionary<ulong, CommonConnectionData>();

        /// <summary>
        /// Thread control event
        /// </summary>
        private EventWaitHandle eventStoppingManager;

        /// <summary>
        /// Between UI and MetroNetworking, UICallback() will be the receiver and dealing with message.
        /// It's a abstract function , so every device should reimplement it.
        /// </summary>
        /// <param name="data">data and receive/send content</param>
        /// <param name="nErrCode">the error code while in connection</param>
        protected abstract void UICallback(CommonConnectionData data, int nErrCode);
        protected static CoreDispatcher coreDispatcher;
        /// <summary>
        /// Constructor 
        /// </summary>
        public BaseConnectManager()
        {
            // Manual reset keeps the stopped state visible to every check until Start() resets it.
            eventStoppingManager = new EventWaitHandle(false, EventResetMode.ManualReset);
        }

        public virtual void Initialize()
        {
            // There is one slot per command enum value. Subclasses fill in the slots after calling
            // base.Initialize().
            connectors = new ConnectorDelegate[Enum.GetValues(typeof(CommunicatingCommandType)).Length];
        }

        /// <summary>
        /// The Start() is called before the thread creation
        /// Could resever some initial works
        /// </summary>
        protected virtual void OnStarting()
        {

        }
        /// <summary>
        /// The Stop() is called before stopping the thread
        /// Could resever some threads joining
        /// </summary>
        protected virtual void OnStopping()
        {

        }
        /// <summary>
        /// Called after the thread is stopped
        /// </summary>
        /// <param name="status"></param>
        protected virtual void OnRunCompleted(AsyncStatus status)
        {

        }
        /// <summary>
        /// Start connect manager to handle the commands
        /// </summary>
        public void Start()
        {
            OnStarting();

            eventStoppingManager.Reset();

            // Start() does not create a second worker while one is still referenced; AddCommand
            // clears a failed reference before calling Start().
            if (threadPoolWorkItem == null)
            {
                threadPoolWorkItem = Windows.System.Threading.ThreadPool.RunAsync(new WorkItemHandler(Run), WorkItemPriority.Normal);
                threadPoolWorkItem.Completed = new AsyncActionCompletedHandler(RunCompleted);
            }
            

        }
        /// <summary>
        /// Stop the connect manager. Then all connections will be terminated
        /// </summary>
        public void Stop()
        {
            OnStopping();

            if (threadPoolWorkItem != null)
            {
                // Cancel only changes the status that Run polls, so the loop exits after its
                // current iteration.
                threadPoolWorkItem.Cancel();
                threadPoolWorkItem = null;
            }
            

            // The event is set after the work item reference is cleared, so InvokeUIThreadHandler
            // stops delivering results before the connections are released.
            eventStoppingManager.Set();

            ReleaseAllConnections();
           
        }

        public void SetCoreDispatcher(CoreDispatcher dispatcher)
        {
            coreDispatcher = dispatcher;
        }


        /// <summary>
        /// Release all connections by iterating "dictionaryConnectionData"
        /// </summary>
        public void ReleaseAllConnections()
        {
            // iterate all connection data to release all of them
            KeyValuePair<ulong, CommonConnectionData>[] array = dictionaryConnectionData.ToArray();
            foreach (var kvp in array)
            {
                CommonConnectionData data = kvp.Value;
                if (data != null)
                {
                    App.logManager.Log(this,
                        LogManager.LogLevel.LOG_LEVEL_DEBUG,
                        string.Format("Release connection data command {0} to {1}:{2}", 
                            data.cmdItem.CommandType, (data.socket.Information.RemoteAddress == null )? "" : data.socket.Information.RemoteAddress.DisplayName, data.socket.Information.RemotePort));
                    data.Dispose();
                }
            }
            dictionaryConnectionData.Clear();
        }

        public virtual void Dump()
        {
             throw new NotImplementedException("Dump() not implemented yet");
        }

        /// <summary>
        /// Main entry of the process handling commands
        /// </summary>
        /// <param name="action">Best to know </param>
        private void Run(IAsyncAction action)
        {
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, "Connect Manager started...");

            do
            {
                NetworkingCmdItem cmdItem;

                if (!queuePrioritizedCommand.TryDequeue(out cmdItem)) // deal with the higher priority first
                {
                    // The connection cap applies only to the normal queue; prioritized commands
                    // are dequeued even when the dictionary already holds MAX_CONCURRENT_STREAMS
                    // entries.
                    if (dictionaryConnectionData.Count >= MAX_CONCURRENT_STREAMS ||     // want to control the total number of connections
                        !queueCommand.TryDequeue(out cmdItem))    // grab commands from the queue
                    {
                        // Sleeping briefly when nothing can be taken keeps the loop from spinning
                        // on an empty queue or while the cap is reached.
                        IRISUtil.Sleep(20);
                        continue;
                    }
                }
                // A delayed command is pushed back to the tail of the normal queue, so one not yet
                // due is re-checked only after every other queued command has been dequeued once.
                // A delayed command that came off the priority queue also lands in the normal
                // queue, though AddCommand never delays High commands.
                if (cmdItem.Time2Execute > DateTime.Now)
                {
                    queueCommand.Enqueue(cmdItem);
                    continue;
                }
                // operate the command
                if (connectors != null && cmdItem.CommandType < (uint)connectors.Length && connectors[cmdItem.CommandType] != null)
                {
                    connectors[cmdItem.CommandType](cmdItem);
                }
                else
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING,
                                                   string.Format("No corresponding connectors for command:{0}", cmdItem.CommandType));
                }
            } while (action.Status != AsyncStatus.Canceled);
        }
        /// <summary>
        /// Change the state to stop AS THE THREAD IS TERMINATED
        /// </summary>
        /// <param name="action">thread pool action handling this task</param>
        /// <param name="status">status</param>
        private void RunCompleted(IAsyncAction action, AsyncStatus status)
        {

            OnRunCompleted(status);

            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, "Connect Manager terminated...");
        }




        /*****************************************************/
        /*  Helper                                           */
        /*****************************************************/


      
        protected ulong GenConnectDataKey(long nAddress, long nPort, long nCommand)
        {
            // The numeric address is turned into its decimal string so that both overloads hash
            // the address the same way.
            return GenConnectDataKey(nAddress.ToString(), nPort, nCommand);
        }


        /// <summary>
        /// Helper function to generate the unique key according to IP, port and command
        /// </summary>
        /// <param name="strAddress">IP address</param>
        /// <param name="nPort">port</param>
        /// <param name="nCommand">command</param>
        /// <returns></returns>
        protected ulong GenConnectDataKey(string strAddress, long nPort, long nUserData = long.MaxValue)
        {
            // Hash, shifted port and user data are added as unsigned values, so overflow wraps
            // silently. For example, port 80 contributes 80 << 16 = 5242880. Different
            // address/port/command triples can produce the same key, and TryAdd then fails for the
            // second one.
            return (ulong)strAddress.GetHashCode() +
                    ((ulong)(nPort << 16)) +
                    ((ulong)nUserData);
        }

        protected ulong GenConnectDataKey(string strAddress, long nPort, string strUserData)
        {
            // The address hash fills the upper 32 bits, and the port and user data hash are OR-ed
            // into the lower 32 bits. A user data hash with bits set at or above bit 16 overlaps
            // the port bits.
            if (strUserData == null)
                return ((ulong)strAddress.GetHashCode() << 32) | ((uint)nPort << 16);
            else
                return ((ulong)strAddress.GetHashCode() << 32) | ((uint)nPort << 16 | (uint)strUserData.GetHashCode());
        }

        /// <summary>
        /// Helper function to check if a connection with the specified IP, port and command is present
        /// </summary>
        /// <param name="strAddress">IP address</param>
        /// <param name="nPort">port</param>
        /// <param name="nCommand">command</param>
        /// <returns></returns>
        protected bool ContainsConnection(string strAddress, long nPort, long nCommand = long.MaxValue)
        {
            return dictionaryConnectionData.ContainsKey(GenConnectDataKey(strAddress, nPort, nCommand));
        }


        protected bool ContainsConnection(string strAddress, long nPort, string strUserData)
        {
            return dictionaryConnectionData.ContainsKey(GenConnectDataKey(strAddress, nPort, strUserData));
        }
        /// <summary>
        /// Helper function to add a connection with the specified IP, port and command
        /// </summary>
        /// <param name="data">connection data to be added</param>
        /// <param name="strAddress">IP address</param>
        /// <param name="nPort">port</param>
        /// <param name="nCommand">command(chat content, image, map, texting)</param>
        /// <returns></returns>
        protected bool TryAddConnection(CommonConnectionData data, string strAddress, long nPort, long nCommand = long.MaxValue)
        {
            return dictionaryConnectionData.TryAdd(GenConnectDataKey(strAddress, nPort, nCommand), data);
        }
        /// <summary>
        /// Helper function to add a connection with the specified IP, port and command
        /// </summary>
        /// <param name="data">connection data to be added</param>
        /// <param name="strAddress">IP address</param>
        /// <param name="nPort">port</param>
        /// <param name="nCommand">command(chat content, image, map, texting)</param>
        /// <returns></returns>
        protected bool TryAddConnection(CommonConnectionData data, string strAddress, long nPort, string strUserData)
        {
            return dictionaryConnectionData.TryAdd(GenConnectDataKey(strAddress, nPort, strUserData), data);
        }
        /// <summary>
        /// Helper function to release a connection directly
        /// </summary>
        /// <param name="nKey">connection key</param>
        /// <param name="data">connection data</param>
        protected void ReleaseConnectionDataDirectly(ulong nKey, CommonConnectionData data)
        {
            // remove connection and release it first
            CommonConnectionData connectData = null;
            if (!dictionaryConnectionData.TryRemove(nKey, out connectData))
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format(
                                "Cannot remove connection data with key {0:x}", nKey));
            }
            else if (connectData.socket.Information.RemoteAddress != null)
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, 
                    string.Format("Connection data in dictionary with key {0:x}, IP {1}:{2} has been removed", 
                    nKey, connectData.socket.Information.RemoteAddress.DisplayName, connectData.socket.Information.RemotePort));    
            else if (data != null && data.socket.Information.RemoteAddress != null)
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, 
                    string.Format("Connection data with key {0:x}, IP {1}:{2} has been removed", 
                    nKey, data.socket.Information.RemoteAddress.DisplayName, data.socket.Information.RemotePort));
            else
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL,
                    string.Format("Connection data with key {0:x} has been removed", nKey));

            // The data passed in by the caller takes precedence over the removed entry, so only
            // one of them is disposed.
            if(data != null)
                data.Dispose();
            else if (connectData != null)
                connectData.Dispose();
        }


        /// <summary>
        /// Helper function to retrieve connection data
        /// </summary>
        /// <param name="nKey">connection key</param>
        /// <param name="data">retrieved connection data for socket reference or other information lookup. Caller is not the owner of data. No need to release it.</param>
        /// <returns></returns>
        protected bool RetrieveConnectionDataDirectly(ulong nKey, out CommonConnectionData data)
        {
            bool bIsRetrieved = false;

            // A stored null counts as not found, so callers can use data whenever this returns
            // true.
            if (dictionaryConnectionData.TryGetValue(nKey, out data) && data != null)
            {
                bIsRetrieved = true;
            }
            return bIsRetrieved;
        }

        /// <summary>
        /// Switch to the main thread so that we can use UJICallbackFunc to deliver the messages between the networking thread and UI thread
        /// </summary>
        /// <param name="data">The common connection data</param>
        /// <param name="nErrCode">The error code while connection</param>
        protected void InvokeUIThreadHandler(CommonConnectionData data, int nErrCode)
        {
            if (this.threadPoolWorkItem == null)
                return;
            // Results are dropped once the worker is no longer running or Stop() has set the
            // event, so UICallback is not invoked after shutdown.
            if (this.threadPoolWorkItem.Status == AsyncStatus.Started && !this.eventStoppingManager.WaitOne(0))
            {
                // SetCoreDispatcher must have been called before any result is delivered. The
                // dispatcher is static, so it is shared by every manager instance.
                BaseConnectManager.coreDispatcher.RunAsync(CoreDispatcherPriority.Normal, 
                    delegate 
                    {
                        UICallback(data, nErrCode);
                    });
            }
        }

        protected void AddCommand(CommunicatingCommandType type, CommunicatingCompletedHandler handler, object param = null, 
            CommandPriority priority = CommandPriority.Normal, int nDelayMilliSeconds = 0)
        {
            NetworkingCmdItem cmdItem = new NetworkingCmdItem((uint)type, handler, param);

            switch (priority)
            {
                case CommandPriority.Normal:
                    // The delay is split into whole seconds and leftover milliseconds, e.g. 2500
                    // becomes 2 s + 500 ms. High priority ignores nDelayMilliSeconds.
                    cmdItem.Time2Execute = cmdItem.Time2Execute.Add(new TimeSpan(0, 0, 0, nDelayMilliSeconds / 1000, nDelayMilliSeconds % 1000));
                    this.queueCommand.Enqueue(cmdItem);
            break;
                case CommandPriority.High:
                default:
                    this.queuePrioritizedCommand.Enqueue(cmdItem);
            break;
            }
            // in case the threadpoolwork item is terminated.
            if (this.threadPoolWorkItem == null || this.threadPoolWorkItem.Status == AsyncStatus.Error)
            {
                // If the stop event is not set within 1 ms, the manager is treated as running, and
                // the failed work item reference is dropped so that Start() creates a new one.
                if (!this.eventStoppingManager.WaitOne(1))
                {
                    this.threadPoolWorkItem = null;
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, 
                                                string.Format("Restart connect manager to execute commands."));
                    this.Start();
                }
            }
        }
    }
}
