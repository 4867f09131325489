/*
 * Moves text between the system clipboard and UTF-8 byte buffers. SetTextContent places incoming
 * bytes on the clipboard as text, and GetTextContent reads clipboard text back as bytes.
 * GetTextContent suppresses text identical to what it last returned, tracked in a static field
 * that only GetTextContent updates.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Windows.ApplicationModel.DataTransfer;
using Windows.UI.Core;
using Windows.UI.Xaml;

namespace IrisClientMetro
{
    public class ST2Clipboard
    {
        static string m_strLastSendText = "";
        /// <summary>
        /// Only the first length bytes are read, so length must not exceed the array size.
        /// </summary>
        public static void SetTextContent( byte[] byteArray, int length )
        {
            DataPackage dataPackage = new DataPackage();
            string text = Encoding.UTF8.GetString(byteArray, 0, length);

            byte[] nullfreeByteArray = new byte[length];

            int readIndex = 0;
            int writeIndex = 0;

            // Drops every zero byte before decoding, e.g. length 3 with bytes 41 00 42 leaves
            // writeIndex at 2 and the text "AB".
            for (readIndex = 0; readIndex < length; readIndex++) {
                if (byteArray[readIndex] != 0) {
                    nullfreeByteArray[writeIndex] = byteArray[readIndex];
                    writeIndex++;
                }
            }

            text = Encoding.UTF8.GetString(nullfreeByteArray, 0, writeIndex);

            dataPackage.SetText(text);
            try {
                // Clipboard failures are logged, not thrown, so callers get no signal.
                Clipboard.SetContent(dataPackage);
            }
            catch (Exception e)
            {
                App.logManager.Log(LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Can't copy to clipboard: {0}", e.Message));
            }
        }



        public static async Task<byte[]> GetTextContent()
        {
            DataPackageView dataPackageView = Clipboard.GetContent();
            String strText = "";
            byte[] byteArray = null;
                        
            if (dataPackageView.Contains(StandardDataFormats.Text))
            {
                try
                {
                    strText = await dataPackageView.GetTextAsync();
                    // Returns null when the text equals the last returned text, when no text
                    // format is present, or when reading fails.
                    if (strText != m_strLastSendText)
                    {
                        byteArray = Encoding.UTF8.GetBytes(strText);

                        m_strLastSendText = strText;
                    }
                }
                catch (Exception e)
                {
                    App.logManager.Log(LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Error retrieving Text format from Clipboard: {0}", e.Message));
                }
            }
            else
            {
                App.logManager.Log(LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Text format is not available in clipboard"));
            }

            return byteArray;
        }
    }
}
