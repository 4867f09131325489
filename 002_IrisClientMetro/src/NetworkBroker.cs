/*
 * Tracks whether the device is online, its local IPv4 address as a long, and a subnet mask, and
 * reports connectivity changes to one caller-supplied handler. The constructor takes an initial
 * reading and subscribes to the platform's NetworkStatusChanged event. Each event refreshes the
 * flag and, when connected, the address and mask, then logs and forwards the new state. The
 * handler runs through the dispatcher captured when the handler property was set, so the callback
 * arrives on that window's thread.
 */
using System;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.Networking.Connectivity;
using Windows.Networking;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices.WindowsRuntime;

namespace IrisClientMetro
{
    public class NetworkBroker
    {
        private string m_strDeviceName;
        private bool isNetworkAvailable = false;
        private NetworkStatusChangedEventHandler m_networkStatusChangedHandler = null;
        private long nLocalIPAddress;
        private long nSubnetMask;
        private CoreDispatcher coreDispatcher;

        public string DeviceName { 
            get{
                return m_strDeviceName;
            }
            set{
                m_strDeviceName = value;
            }
        }

        /// <summary>
        /// constructor : initialize network status
        /// </summary>
        public NetworkBroker()
        {
            // Must be cleared before GetLocalIPAddress runs, since that method fills DeviceName
            // only while it is empty.
            m_strDeviceName = "";
            // Initial availability only checks that an internet connection profile exists; later
            // changes use a different test, NetworkInterface.GetIsNetworkAvailable.
            ConnectionProfile connections = NetworkInformation.GetInternetConnectionProfile();        

            if (connections == null)
            {
                isNetworkAvailable = false;
            }
            else
            {
                isNetworkAvailable = true;                
            }

            nLocalIPAddress = GetLocalIPAddress();
            nSubnetMask = GetSubnetMask();

            NetworkInformation.NetworkStatusChanged += new NetworkStatusChangedEventHandler(OnNetworkInformationNetworkStatusChanged);
            
        }

        private void OnNetworkInformationNetworkStatusChanged(object sender)
        {
            isNetworkAvailable = NetworkInterface.GetIsNetworkAvailable();
            if(isNetworkAvailable == true)
            {
                nLocalIPAddress = GetLocalIPAddress();
                nSubnetMask = GetSubnetMask();
            }
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Network status changed. Now {0}.", isNetworkAvailable ? "connected" : "dicsonnected"));
            // Nothing is forwarded until OnNetworkStatusChangedHandler has been set, because that
            // setter also supplies the dispatcher.
            if(coreDispatcher != null && m_networkStatusChangedHandler != null)
                coreDispatcher.RunAsync(CoreDispatcherPriority.Normal, () => m_networkStatusChangedHandler(isNetworkAvailable));
        }

        private long GetLocalIPAddress()
        {
            System.Collections.Generic.IReadOnlyList<HostName> hostNames = NetworkInformation.GetHostNames();

            long nLocalIPAddress = 0;
            foreach (var hostName in hostNames)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("hostname={0}", hostName.DisplayName));
            }

            foreach (var hostName in hostNames)
            {
                // The first host name that parses as IPv4 wins; non-IPv4 names seen before it
                // supply DeviceName, and only the earliest of them is kept.
                if (IRISUtil.IPv4StringToLong(hostName.DisplayName, out nLocalIPAddress))
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, hostName.DisplayName);
                    break;
                }
                else if (DeviceName == "") {
                    DeviceName = hostName.DisplayName;
                }
            }
            return nLocalIPAddress;
        }

        public bool IsNetworkAvailable
        {
            get
            {
                return isNetworkAvailable;
            }
        }

        public NetworkStatusChangedEventHandler OnNetworkStatusChangedHandler
        {
            get
            {
                return m_networkStatusChangedHandler;
            }
            set
            {
                // Takes the dispatcher of the window current on the setting thread; status changes
                // are later marshalled to it.
                coreDispatcher = Window.Current.Dispatcher;
                m_networkStatusChangedHandler = value;
            }
        }

        public long LocalAddress
        {
            get
            {
                return nLocalIPAddress;
            }            
        }
        public long SubnetMask
        {
            get
            {
                return nSubnetMask;
            }
        }

        public Int64 GetSubnetMask()
        {
            // A fixed value, not read from any adapter.
            Int64 nSubnetMask = 0x00ffffff;
            return nSubnetMask;
        }
    }
}
