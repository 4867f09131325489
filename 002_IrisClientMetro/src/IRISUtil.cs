using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Windows.ApplicationModel.Core;
using Windows.Networking;
using Windows.Networking.Sockets;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace IrisClientMetro
{
    /// <summary>
    /// Helpers shared by the connection, session and page code.
    /// </summary>
    public static class IRISUtil
    {
        public static void Sleep(int nMilliseconds)
        {
            System.Threading.Thread.Sleep(nMilliseconds);
        }

        /// <summary>
        /// Dotted IPv4 text to the number the connect managers carry, first octet in the lowest
        /// byte (the order of the 0x00ffffff subnet mask), e.g. "192.168.1.5" gives 0x0501A8C0.
        /// Anything but four decimal octets gives false and 0.
        /// </summary>
        public static bool IPv4StringToLong(string strIP, out long nAddress)
        {
            nAddress = 0;
            if (string.IsNullOrEmpty(strIP))
            {
                return false;
            }

            string[] octets = strIP.Split('.');
            if (octets.Length != 4)
            {
                return false;
            }

            long nValue = 0;
            for (int i = 0; i < 4; i++)
            {
                byte b;
                if (!Regex.IsMatch(octets[i], "^[0-9]{1,3}$") || !byte.TryParse(octets[i], out b))
                {
                    return false;
                }
                nValue |= (long)b << (8 * i);
            }

            nAddress = nValue;
            return true;
        }

        public static string IPv4LongToString(long nAddress)
        {
            return string.Format("{0}.{1}.{2}.{3}", nAddress & 0xff, (nAddress >> 8) & 0xff, (nAddress >> 16) & 0xff, (nAddress >> 24) & 0xff);
        }

        /// <summary>
        /// True for a dotted IPv4 address.
        /// </summary>
        public static bool IPCheck(string strIP)
        {
            long nAddress;
            return IPv4StringToLong(strIP, out nAddress);
        }

        /// <summary>
        /// Resolves a host name to its first IPv4 address; "" when it cannot be resolved.
        /// </summary>
        public static async Task<string> DomainNameConvertToIP(string strDomainName)
        {
            try
            {
                IReadOnlyList<EndpointPair> endpointPairs = await DatagramSocket.GetEndpointPairsAsync(new HostName(strDomainName), "0");
                foreach (EndpointPair endpoint in endpointPairs)
                {
                    if (endpoint.RemoteHostName != null && IPCheck(endpoint.RemoteHostName.CanonicalName))
                    {
                        return endpoint.RemoteHostName.CanonicalName;
                    }
                }
            }
            catch (Exception)
            {
                // Not resolvable: the caller reports the address as unknown.
                return "";
            }
            return "";
        }

        /// <summary>
        /// True for a dotted host name whose last label is alphabetic, such as
        /// "relay.example.com"; an IPv4 address is not one.
        /// </summary>
        public static bool IsPatternFQDN(string strAddress)
        {
            if (string.IsNullOrEmpty(strAddress))
            {
                return false;
            }
            return Regex.IsMatch(strAddress, @"^([A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?\.)+[A-Za-z]{2,63}\.?$");
        }

        public static string ToHexString(byte[] btData)
        {
            if (btData == null)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder(btData.Length * 2);
            foreach (byte b in btData)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// SHA-1 of the UTF-8 text: the 20-byte form of account names and passwords on the wire.
        /// </summary>
        public static byte[] ComputeHash(string strData)
        {
            return ComputeHash(Encoding.UTF8.GetBytes(strData));
        }

        public static byte[] ComputeHash(byte[] btData)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                return sha1.ComputeHash(btData);
            }
        }

        /// <summary>
        /// The 20-byte sha1_auth of an account sign-in: SHA-1 over the account, its password and,
        /// when the streamer has one, the streamer's password hash.
        /// </summary>
        public static byte[] AuthenticationHash(string strAccount, string strPassword, byte[] pwdHash)
        {
            return HashOf(strAccount, strPassword, pwdHash);
        }

        /// <summary>
        /// The sha1_auth of a shared streamer: SHA-1 over the share token, the share key and the
        /// streamer's password hash when there is one.
        /// </summary>
        public static byte[] AuthenticationShareHash(string strToken, string strKey, byte[] pwdHash)
        {
            return HashOf(strToken, strKey, pwdHash);
        }

        static byte[] HashOf(string strFirst, string strSecond, byte[] pwdHash)
        {
            List<byte> data = new List<byte>();
            data.AddRange(Encoding.UTF8.GetBytes(strFirst ?? ""));
            data.AddRange(Encoding.UTF8.GetBytes(strSecond ?? ""));
            if (pwdHash != null)
            {
                data.AddRange(pwdHash);
            }
            return ComputeHash(data.ToArray());
        }

        /// <summary>
        /// The key ID the relay probe names a streamer by, so that the key itself is sent only on
        /// connect: the hex SHA-1 of the relay key. False, leaving strKeyID alone, for no key.
        /// </summary>
        public static bool DecodeSRCKeyID(string strKey, ref string strKeyID)
        {
            if (string.IsNullOrEmpty(strKey))
            {
                return false;
            }
            strKeyID = ToHexString(ComputeHash(strKey)).ToLowerInvariant();
            return true;
        }

        /// <summary>
        /// Depth-first search of the visual tree under parent for a T with the given name; null
        /// when there is none.
        /// </summary>
        public static DependencyObject FindChildControl<T>(DependencyObject parent, string strName) where T : FrameworkElement
        {
            int nCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < nCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T element = child as T;
                if (element != null && element.Name == strName)
                {
                    return element;
                }

                DependencyObject found = FindChildControl<T>(child, strName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Path markup ("M0,0 L10,10 ...") to a Geometry, through the XAML parser.
        /// </summary>
        public static Geometry PathMarkupToGeometry(string strPathMarkup)
        {
            string xaml = "<Path xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"><Path.Data>" + strPathMarkup + "</Path.Data></Path>";
            Path path = XamlReader.Load(xaml) as Path;
            Geometry geometry = path.Data;
            // A geometry may belong to one element only.
            path.Data = null;
            return geometry;
        }

        /// <summary>
        /// Runs action on the UI thread after nMilliseconds; callable from any thread.
        /// </summary>
        public static async void DeferRunning4UI(int nMilliseconds, Action action)
        {
            CoreDispatcher dispatcher = CoreApplication.MainView.CoreWindow.Dispatcher;
            await Task.Delay(nMilliseconds);
            await dispatcher.RunAsync(CoreDispatcherPriority.Normal, () => action());
        }

        /// <summary>
        /// "AARRGGBB" (a Color's text without its '#') to the Color; "RRGGBB" is opaque.
        /// </summary>
        public static Color hexStr2Color(string strHex)
        {
            uint argb = Convert.ToUInt32(strHex, 16);
            if (strHex.Length <= 6)
            {
                argb |= 0xff000000;
            }
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        /// <summary>
        /// The local time of day as eight BCD digits HHMMSScc (cc in hundredths of a second), e.g.
        /// 13:45:07.25 gives 0x13450725.
        /// </summary>
        public static uint GetBCDTime()
        {
            DateTime now = DateTime.Now;
            int[] digits = { now.Hour, now.Minute, now.Second, now.Millisecond / 10 };
            uint nBCD = 0;
            foreach (int n in digits)
            {
                nBCD = (nBCD << 8) | (uint)(((n / 10) << 4) | (n % 10));
            }
            return nBCD;
        }
    }
}
