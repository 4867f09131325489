/*
 * Holds one purchase receipt's fields as public members, for callers to fill and read. Every
 * string starts as "", so an unset field reads as empty rather than null. The receipt type starts
 * at 0.
 */
using IrisAudioWinRT;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Collections.Concurrent;

using Windows.Storage.Streams;
using Windows.Foundation;
using Windows.UI.Popups;

using Windows.Storage;

namespace IrisClientMetro
{
    public class ReceiptInfo
    {
        //menu settings item
        public int m_nReceiptType;
        public string m_strReceiptDate = "";

        //info for receipt
        public string m_strReceiptDeviceId = "";
        public string m_strReceiptId = "";
        public string m_strAppId = "";
        public string m_strProductId = "";
        public string m_strLicenseType = "";
        public string m_strProductType = "";
        public string m_strPurchaseDate = "";
        public string m_strCertificateId = "";

        public ReceiptInfo()
        {
        }

    }
}
