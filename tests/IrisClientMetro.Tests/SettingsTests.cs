using IrisClientMetro.Settings;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void DefaultOptionsReadBackAsSaved()
        {
            AppSettingFile file = new AppSettingFile();
            file.ConstructDefaultSettings();

            // Stored as text; the background mode is the seconds value "10" (off), read as a number.
            Assert.Equal(10, file.GetValue<int>("Account", "BackgroundMode"));
            Assert.Equal("True", file.GetValue<string>("Account", "ShowOffline"));
            Assert.Equal("False", file.GetValue<string>("Account", "AdaptiveBandwidth"));
            Assert.Equal("True", file.GetValue<string>("Account", AppSettingFile.PARAM_PRODUCT_IMPROVE));
            string missing;
            Assert.False(file.GetValue("Video", "ShowOffline", out missing));
        }

        [Fact]
        public void UserSettingsKeepValuesPerHost()
        {
            UserSettingFile file = new UserSettingFile("test.rcs");
            file.ConstructDefaultSettings();

            file.SetResolutionIndex("uuid-1", 2);
            file.SetPort("uuid-1", 5900);

            Assert.Equal(2, file.GetResolutionIndex("uuid-1"));
            Assert.Equal(5900, file.GetPort("uuid-1"));
            Assert.Equal(0, file.GetResolutionIndex("uuid-2"));
            Assert.Equal(6783, file.GetPort("uuid-2"));
            Assert.Equal(-1, file.GetTrackPadHintsDisplay());
        }

        [Fact]
        public void StoreReceiptGivesTheProductAndPurchaseDate()
        {
            ReceiptInfo receipt = AccountSetting.ParseFeatureListInfo(
                "<Receipt Version=\"1.0\" ReceiptDate=\"2026-01-02T03:04:05Z\" CertificateId=\"c1\" ReceiptDeviceId=\"d1\">" +
                "<ProductReceipt Id=\"r1\" AppId=\"a1\" ProductId=\"p1\" PurchaseDate=\"2026-01-02T03:04:00Z\" ProductType=\"Durable\"/>" +
                "</Receipt>");

            Assert.Equal(1, receipt.m_nReceiptType);
            Assert.Equal("p1", receipt.m_strProductId);
            Assert.Equal("r1", receipt.m_strReceiptId);
            Assert.Equal("2026-01-02T03:04:00Z", receipt.m_strPurchaseDate);
            Assert.Equal("d1", receipt.m_strReceiptDeviceId);
        }
    }
}
