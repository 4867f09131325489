using Xunit;

namespace IrisClientMetro.Tests
{
    public class SettingsTests
    {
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
