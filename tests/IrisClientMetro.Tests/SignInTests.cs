using IrisClientMetro;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class SignInTests
    {
        // The backend status read on HTTP 500: the INFO attributes, the notice text and its link.
        [Fact]
        public void ParseBEStatus_ReadsInfoAttributesTextAndLink()
        {
            const string strStatus =
                "<status>\n" +
                "  <info kind=\"maintenance\" NO=\"12\" severity=\"high\" until=\"2026-12-15T06:00:00Z\">\n" +
                "    <text>The service is under maintenance.</text>\n" +
                "    <link>https://status.example/</link>\n" +
                "  </info>\n" +
                "</status>";
            BEStatusResult status = new BEStatusResult();

            Assert.True(BackendMessageExtractor.parseBEStatus(strStatus, ref status));
            Assert.Equal("maintenance", status.Kind);
            Assert.Equal("12", status.Number);
            Assert.Equal("high", status.Severity);
            Assert.Equal("2026-12-15T06:00:00Z", status.Until);
            Assert.Equal("The service is under maintenance.", status.NotificationText);
            Assert.Equal("https://status.example/", status.URL);
        }

        [Fact]
        public void ParseBEStatus_TextDirectlyInInfoIsTheNotice()
        {
            BEStatusResult status = new BEStatusResult();

            BackendMessageExtractor.parseBEStatus("<status><info kind=\"notice\">Back at noon.</info></status>", ref status);

            Assert.Equal("notice", status.Kind);
            Assert.Equal("Back at noon.", status.NotificationText);
        }

        [Fact]
        public void ParseBEStatus_NoInputLeavesTheResultUntouched()
        {
            BEStatusResult status = new BEStatusResult();

            Assert.False(BackendMessageExtractor.parseBEStatus(null, ref status));
            Assert.Equal("", status.NotificationText);
            Assert.Equal("", status.Kind);
        }

        // A document cut short is logged and read as far as it goes: the status reports it as not
        // parsed, and the error message keeps the text found before the break.
        [Fact]
        public void MalformedReplies_AreLoggedAndReadUpToTheBreak()
        {
            App.logManager = App.logManager ?? new LogManager();
            BEStatusResult status = new BEStatusResult();

            Assert.False(BackendMessageExtractor.parseBEStatus("<status><info kind=\"notice\">", ref status));
            Assert.Equal("notice", status.Kind);
            Assert.Equal("Wrong password", BackendMessageExtractor.ParseErrorCodeMessage("<errors><error>Wrong password</error><error>"));
        }

        // Stay signed in: the password saved encrypted with the page's key comes back at the next
        // start; nothing saved decrypts to null, so no automatic sign-in follows.
        [Fact]
        public void SavedPassword_ComesBackFromItsEncryptedForm()
        {
            string strSaved = AESCrypt.AES_Encrypt("secret-pw", "<aes-key>");

            Assert.NotEqual("secret-pw", strSaved);
            Assert.Equal("secret-pw", AESCrypt.AES_Decrypt(strSaved, "<aes-key>"));
            Assert.Null(AESCrypt.AES_Decrypt("", "<aes-key>"));
        }
    }
}
