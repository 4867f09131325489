/*
 * Collects device, OS, package and locale facts as static read-only properties, each computed from
 * platform APIs on every get except the two device identifiers, which are computed once and cached
 * in private fields. The identifier properties turn raw id data into lowercase hex strings with no
 * separators. If the platform call throws, they log a warning and store a fixed placeholder, so a
 * failed lookup is not retried. The device name is the only value taken from the app's own relay
 * connection manager rather than from the system.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Graphics.Imaging;
using Windows.Media;
using Windows.System.Threading;
using Windows.UI.Core;
using Windows.UI.Popups;
using Windows.Networking;
using Windows.Networking.Connectivity;
using Windows.Networking.Sockets;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.System.Profile;
using Windows.Globalization;
using Windows.ApplicationModel;
using Windows.System;

namespace IrisClientMetro
{
    public static class SystemInfo
    {
        /// <summary>
        /// Cache for UUID; empty means not yet computed, so the first get fills it.
        /// </summary>
        private static string m_strUUID = "";
        public static string UUID
        {
            get
            {
                if (string.IsNullOrEmpty(m_strUUID))
                {
                    try {
                        // EasClientDeviceInformation.Id is a Guid; its string form has dashes,
                        // which are stripped, and the result is lowercased, giving 32 hex
                        // characters.
                        Windows.Security.ExchangeActiveSyncProvisioning.EasClientDeviceInformation deviceInformation =
                    new Windows.Security.ExchangeActiveSyncProvisioning.EasClientDeviceInformation();
                        m_strUUID = deviceInformation.Id.ToString();
                        m_strUUID = m_strUUID.Replace("-", "");
                        m_strUUID = m_strUUID.ToLower();
                    }
                    catch (Exception ex)
                    {
                        // A non-empty fallback is stored so later gets return it without calling
                        // the platform again.
                        m_strUUID = "00000000000000000000000000000000";
                        App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Fail to get EasClientDeviceInformation.Id:"), ex);
                    }
                }
                return m_strUUID;
            }
        }
        /// <summary>
        /// Returns "Windows" followed by "RT" on Arm packages, or by the architecture enum name
        /// otherwise, for example "WindowsX64".
        /// </summary>
        public static string m_strOSPlatform
        {
            get
            {
                string strTemp = "Windows";
                Windows.System.ProcessorArchitecture nArch = Windows.ApplicationModel.Package.Current.Id.Architecture;
                switch (nArch)
                {
                    case Windows.System.ProcessorArchitecture.Arm:
                        {
                            strTemp += "RT";
                            break;
                        }
                    default:
                        {
                            strTemp += nArch.ToString();
                            break;
                        }
                }
                return strTemp;
            }
        }
        public static string m_strOSVer
        {
            get
            {
                // The Analytics types are looked up by name at run time so the code still runs
                // where they don't exist; if either is missing, the version reported is the fixed
                // "8.x".
                Type analyticsInfo = Type.GetType("Windows.System.Profile.AnalyticsInfo, Windows, ContentType=WindowsRuntime");
                Type analyticsVersionInfo = Type.GetType("Windows.System.Profile.AnalyticsVersionInfo, Windows, ContentType=WindowsRuntime");
                if ((analyticsInfo != null) &&
                    (analyticsVersionInfo != null))
                {
                    System.Reflection.PropertyInfo versionInfoProperty = System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(analyticsInfo, "VersionInfo");
                    // VersionInfo is static, hence the null target; DeviceFamilyVersion is then
                    // read from the returned instance.
                    var deviceVersionInfo = versionInfoProperty.GetValue(null);
                    System.Reflection.PropertyInfo deviceFamilyVerProperty = System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(analyticsVersionInfo, "DeviceFamilyVersion");
                    var deviceFamilyVer = deviceFamilyVerProperty.GetValue(deviceVersionInfo);

                    long version;
                    // DeviceFamilyVersion is the decimal string of a 64-bit number; if it doesn't
                    // parse, the same "8.x" fallback is used.
                    if (!long.TryParse(deviceFamilyVer.ToString(), out version))
                    {
                        return "8.x";
                    }
                    // Each 16-bit slice of the number becomes one version part, high to low; for
                    // example 2814750460870656 is 10<<48 plus 10586<<16 and yields "10.0.10586.0".
                    Version ver = new Version((ushort)(version >> 48),
                                               (ushort)(version >> 32),
                                               (ushort)(version >> 16),
                                               (ushort)(version));
                    return ver.ToString();
                }
                else
                {
                    return "8.x";
                }
            }
        }
        public static string m_strDevName
        {
            get
            {
                // Taken from the relay connection manager's broker, or empty while no such manager
                // exists.
                var mgr = App.GetConnectManager(CONNECT_TYPE.ctRelay);
                if (mgr != null)
                    return mgr.networkBroker.DeviceName;
                return "";
            }
        }
        public static string m_strEnvVer = "";
        public static string m_strManufacturer = "Unknown";
        /// <summary>
        /// Cache for DeviceID, filled by the first get whether the lookup succeeds or fails.
        /// </summary>
        private static string m_strDevID = "";
        public static string DeviceID
        {
            get
            {
                if (string.IsNullOrEmpty(m_strDevID))
                {


                    try
                    {
                        // The Id buffer of the package-specific hardware token is the source; the
                        // certificate and signature are fetched but not used.
                        var token = Windows.System.Profile.HardwareIdentification.GetPackageSpecificToken(null);
                        var hardwareId = token.Id;
                        var hardwareCertificate = token.Certificate;
                        var hardwareSignature = token.Signature;

                        var dataReader = Windows.Storage.Streams.DataReader.FromBuffer(hardwareId);

                        //Read the ID from the buffer.
                        byte[] bytes = new byte[hardwareId.Length];
                        dataReader.ReadBytes(bytes);
                        // BitConverter gives pairs like "0A-1B"; removing dashes and lowercasing
                        // yields "0a1b".
                        m_strDevID = BitConverter.ToString(bytes);
                        m_strDevID = m_strDevID.Replace("-", "");
                        m_strDevID = m_strDevID.ToLower();
                    }
                    catch (Exception e)
                    {
                        // As with UUID, the placeholder stops further attempts for the life of the
                        // process.
                        m_strDevID = "00000000000000000000000000000000";
                        App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Fail to get DeviceID:"), e);
                    }
                }
                return m_strDevID;
            }
        }
        public static string m_strVersion
        {
            get
            {
                try
                {
                    PackageVersion version = Windows.ApplicationModel.Package.Current.Id.Version;
                    return string.Format("{0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);
                }
                catch (Exception)
                {
                    return "2.0.0.0";
                }
            }
        }

        public static string Language
        {
            get
            {
                // Uses the first preferred app language; any tag containing the Hans or Hant
                // script is reduced to zh-CN or zh-TW, so "zh-Hans-CN" becomes "zh-CN", and all
                // other tags pass through unchanged.
                string strLanguage = ApplicationLanguages.Languages[0];
                if (strLanguage.Contains("Hans"))
                {
                    strLanguage = "zh-CN";
                }
                else if (strLanguage.Contains("Hant"))
                {
                    strLanguage = "zh-TW";
                }
                return strLanguage;
            }
        }

        /// <summary>
        /// Recomputed from the hardware token on every get; unlike DeviceID it has no try block, so
        /// an exception from the token call reaches the caller.
        /// </summary>
        public static string m_macaddr
        {
            get {
                string strMac = string.Empty;
                var token = Windows.System.Profile.HardwareIdentification.GetPackageSpecificToken(null);
                
                using (var dataReader = Windows.Storage.Streams.DataReader.FromBuffer(token.Id))
                { 
                    // The Id is walked as 4-byte records, one ReadBytes of 4 per step, advancing
                    // index by 4 until it reaches the buffer length.
                    for (int index = 0;(ulong)index < token.Id.Length; index += 4)
                    { 
                        byte[] bytes = new byte[4];
                        dataReader.ReadBytes(bytes);
                        // Only records whose first byte is one of the listed values and whose
                        // second byte is zero contribute; their last two bytes are appended as
                        // four lowercase hex digits, so {1,0,0xAB,0x12} adds "ab12".
                        if (bytes[0] == 1 ||
                            bytes[0] == 2 ||
                            bytes[0] == 3 ||
                            bytes[0] == 9 )
                        {
                            if (bytes[1] == 0)
                            {
                                strMac += string.Format("{0:x02}{1:x02}", bytes[2], bytes[3]);
                            }
                        }
                    }  
                }
                // Empty when no record matches.
                return strMac; 
            }
        }
        
    }
}
