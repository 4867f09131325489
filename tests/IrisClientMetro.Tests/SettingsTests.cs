using System.Reflection;
using IrisClientMetro.Settings;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Parses text the way AppSettingFile.ReadAsync does once the file is read (split on '\n').
        /// </summary>
        static AppSettingFile Parse(string text)
        {
            AppSettingFile file = new AppSettingFile();
            SettingItem root = new SettingItem();
            root.Name = "root";
            typeof(AppSettingFile).GetField("m_rootItem", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(file, root);
            object[] args = { root, text.Split('\n'), 0 };
            typeof(AppSettingFile).GetMethod("ParseSettings", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(file, args);
            return file;
        }

        [Fact]
        public void CrlfFileReadsSectionsAndValues()
        {
            AppSettingFile file = Parse("[Video]\r\nFixedTimestampInterval=68000\r\n   \r\n[Account]\r\nShowOffline=False ; shown later\r\nLastPW=a=b\r\n");

            Assert.Equal(68000, file.GetValue<int>("Video", "FixedTimestampInterval"));
            Assert.Equal("False", file.GetValue<string>("Account", "ShowOffline"));
            Assert.Equal("a=b", file.GetValue<string>("Account", "LastPW"));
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
    }
}
