/*
 * Tests two settings readers: AccountSetting.ParseFeatureListInfo, which turns store receipt XML
 * into a ReceiptInfo, and the private AppSettingFile.ParseSettings, reached by reflection, which
 * fills a SettingItem tree that GetValue reads by section and name.
 */
using System.Reflection;
using IrisClientMetro.Settings;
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

            // A ProductReceipt of type Durable yields receipt type 1; the ids and date come from
            // that element, the device id from the Receipt root.
            Assert.Equal(1, receipt.m_nReceiptType);
            Assert.Equal("p1", receipt.m_strProductId);
            Assert.Equal("r1", receipt.m_strReceiptId);
            Assert.Equal("2026-01-02T03:04:00Z", receipt.m_strPurchaseDate);
            Assert.Equal("d1", receipt.m_strReceiptDeviceId);
        }

        // The settings file holds "[Section]" and "name=value" lines as SaveParameters writes
        // them, so a value is read back whole whatever characters it holds.
        [Fact]
        public void SavedValueWithASemicolonOrBracketIsReadBackWhole()
        {
            var file = new AppSettingFile();
            var root = new SettingItem { Name = "root" };
            // m_rootItem is private, so reflection sets it to the same root that ParseSettings is
            // then given.
            typeof(AppSettingFile).GetField("m_rootItem", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(file, root);
            string[] lines = { "[Account]", "LastPW=a;b[c]", "QueryTag=[x]", "ShowOffline=True", "" };

            typeof(AppSettingFile).GetMethod("ParseSettings", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(file, new object[] { root, lines, 0 });

            // Semicolons and brackets inside a value stay part of it, and a value that starts with
            // '[' is not taken for a section header.
            Assert.Equal("a;b[c]", file.GetValue<string>("Account", "LastPW"));
            Assert.Equal("[x]", file.GetValue<string>("Account", "QueryTag"));
            Assert.Equal("True", file.GetValue<string>("Account", "ShowOffline"));
        }
    }
}
