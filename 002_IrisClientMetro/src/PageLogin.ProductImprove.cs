/*
 * Records the user's answer to the product-improvement prompt on the login page: it looks up two
 * entries in the app's root settings tree, stores the choice and a shown flag as the strings
 * "True"/"False", starts an analytics session and saves the settings file.
 */
using IrisClientMetro.Common;
using IrisClientMetro.Settings;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media.Imaging;

namespace IrisClientMetro
{
    public sealed partial class PageLogin : LayoutAwarePage
    {
        private async void SaveImprovementChoice(bool enable)
        { 
            var app = App.GetAppInstance();
            var RootSettingItem = app.RootSettingItem;
            var ImprovementShown = RootSettingItem.Find("ImprovementShown");
            var ProductImprove = RootSettingItem.Find("ProductImprove");
            // If either entry is missing, nothing is changed, started or saved.
            if (ProductImprove == null || ImprovementShown == null)
                return;
            if (enable)
            {
                ProductImprove.Value = "True";
            }
            else
            {
                ProductImprove.Value = "False";
            }
            ImprovementShown.Value = "True";
            Analytics.StartSession(Analytics.ApiKey);
            await app.SaveSettingFile(app.RootSettingItem);
        }
    }
}
