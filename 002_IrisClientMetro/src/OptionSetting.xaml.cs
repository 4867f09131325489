/*
 * Backs a settings panel that copies saved options from the app's root setting tree into toggle
 * switches and a background-mode combo box, and writes the user's changes back. The constructor
 * reads each option through the lookup helpers, sets the controls, and only then attaches the
 * change handlers. Each handler updates the matching setting item as a "True"/"False" or numeric
 * string, records an analytics event, and awaits saving the whole tree to the setting file. Some
 * handlers also push the new value into live app state, such as the offline filter or the
 * connection managers' bandwidth flag.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Notifications;

namespace IrisClientMetro
{
    public sealed partial class OptionSetting
    {
        /// <summary>
        /// Stored when background running is off, and returned by GetBackgroundMode when there is
        /// no usable value. It is also passed as the number base in GetBackgroundMode's parse.
        /// </summary>
        private const int BACKGROUND_MODE_OFF = 10;
        private const int BACKGROUND_MODE_1 = 300;  // 백그라운드 실행 사용: 약 5분
        private const int BACKGROUND_MODE_2 = 600;  // 백그라운드 실행 사용: 약 10분
        private const int BACKGROUND_MODE_3 = 1800; // 백그라운드 실행 사용: 약 30분
        private const int BACKGROUND_MODE_ALWAYS = -1;  // 백그라운드 실행 사용: 항상

        /// <summary>
        /// Reads the live switch rather than the stored setting, so it shows a toggle as soon as
        /// the user flips it.
        /// </summary>
        public bool ShowOffline
        {
            get { return this.toggledSwitch_ShowOfflineComputers.IsOn; }
        }

        public OptionSetting()
        {
			this.InitializeComponent();
			// Sizes the panel's main grid to the window height once, when the panel is built.
			GridOptionMain.Height = Window.Current.Bounds.Height;
			App app = App.GetAppInstance();
			// A missing setting item counts as on, because the lookup returns 1 by default.
			if (IsProductImprove() == 0)
			{
				this.toggled_ProductImprove.IsOn = false;
			}
			else
			{ 
				this.toggled_ProductImprove.IsOn = true;
			}

			if (GetSettingValue("AdaptiveBandwidth") == 0)
			{
				this.togglesWitch_optimizeNetwork.IsOn = false;
			}
			else
			{
				this.togglesWitch_optimizeNetwork.IsOn = true;
			}

			if (GetSettingValue("ShowOffline") == 0)
			{
				this.toggledSwitch_ShowOfflineComputers.IsOn = false;
			}
			else
			{
				this.toggledSwitch_ShowOfflineComputers.IsOn = true;
			}

			int nBackgroundMode = GetBackgroundMode();
			// Maps the stored seconds to a combo index: 300→1, 600→2, 1800→3, -1→4. Any other
			// value, including 10 or a 0 from a missing string, selects index 0 (off).
			switch (nBackgroundMode)
			{
				case BACKGROUND_MODE_1: this.cbBackgroundMode.SelectedIndex = 1; break;
				case BACKGROUND_MODE_2: this.cbBackgroundMode.SelectedIndex = 2; break;
				case BACKGROUND_MODE_3: this.cbBackgroundMode.SelectedIndex = 3; break;
				case BACKGROUND_MODE_ALWAYS: this.cbBackgroundMode.SelectedIndex = 4; break;
				default: this.cbBackgroundMode.SelectedIndex = 0; break;
			}

			// The handlers are attached only after the controls are preset, so the assignments
			// above do not trigger saves or analytics events.
			this.togglesWitch_optimizeNetwork.Toggled += optimizeNetworkToggled;
			this.toggled_ProductImprove.Toggled += helpImproveToggled;
			this.toggledSwitch_ShowOfflineComputers.Toggled += showOfflineToggled;
			this.cbBackgroundMode.SelectionChanged += backgroundModeSelectionChanged;
		}

		/// <summary>
		/// Returns 1 unless the "ProductImprove" item exists and its value is exactly "False"
		/// (case-sensitive), in which case it returns 0.
		/// </summary>
		public int IsProductImprove()
		{
			int bImprove = 1;
			App app = App.GetAppInstance();

			IrisClientMetro.Settings.SettingItem settingItemRoot = app.RootSettingItem;
			IrisClientMetro.Settings.SettingItem settingItem = settingItemRoot.Find("ProductImprove");
			if (settingItem != null)
			{
				String str = settingItem.Value as String;
				if (str.Equals("False"))
				{
					bImprove = 0;
				}
			}

			return bImprove;
		}

		/// <summary>
		/// Returns the stored "BackgroundMode" value: 300, 600, 1800, -1, or 10 when the item is
		/// absent or its text cannot be parsed.
		/// </summary>
		public int GetBackgroundMode()
		{
			int nBackgroundMode = BACKGROUND_MODE_OFF;

			App app = App.GetAppInstance();
			IrisClientMetro.Settings.SettingItem settingItemRoot = app.RootSettingItem;
			IrisClientMetro.Settings.SettingItem settingItem = settingItemRoot.Find("BackgroundMode");
			if (settingItem != null)
			{
				String strValue = settingItem.Value as String;
				try
				{
					// The second argument is the number base, so the string is read as decimal:
					// "600" gives 600 and "-1" gives -1. A null string yields 0, and text that
					// cannot be parsed throws, so the catch leaves 10.
					nBackgroundMode = System.Convert.ToInt32(strValue, BACKGROUND_MODE_OFF);
				}
				catch { }
			}

			return nBackgroundMode;
		}

		/// <summary>
		/// The same flag rule as IsProductImprove for any item name: a missing item or any value
		/// other than "False" gives 1.
		/// </summary>
		public int GetSettingValue(String strItemName)
		{
			int bValue = 1;

			App app = App.GetAppInstance();
			IrisClientMetro.Settings.SettingItem settingItemRoot = app.RootSettingItem;
			IrisClientMetro.Settings.SettingItem settingItem = settingItemRoot.Find(strItemName);
			if (settingItem != null)
			{
				String str = settingItem.Value as String;
				if (str.Equals("False"))
				{
					bValue = 0;
				}
			}

			return bValue;
		}

        private void MySettingsBackClicked(object sender, RoutedEventArgs e)
        {
            // This is an exact type comparison, so a parent that is a Popup subclass or another
            // container is left open. The system settings pane is then shown again.
            if (this.Parent.GetType() == typeof(Windows.UI.Xaml.Controls.Primitives.Popup))
            {
                Windows.UI.Xaml.Controls.Primitives.Popup _parent = (Windows.UI.Xaml.Controls.Primitives.Popup)this.Parent;
                _parent.IsOpen = false;
            }
			Windows.UI.ApplicationSettings.SettingsPane.Show();
        }

        async void backgroundModeSelectionChanged(object sender, RoutedEventArgs e)
        {
			var cb = sender as Windows.UI.Xaml.Controls.ComboBox;

			App app = App.GetAppInstance();
			int nBackgroundMode = BACKGROUND_MODE_OFF;
			// The reverse of the constructor's mapping; for example, index 3 stores "1800".
			switch (cb.SelectedIndex)
			{
				case 1: nBackgroundMode = BACKGROUND_MODE_1; break;
				case 2: nBackgroundMode = BACKGROUND_MODE_2; break;
				case 3: nBackgroundMode = BACKGROUND_MODE_3; break;
				case 4: nBackgroundMode = BACKGROUND_MODE_ALWAYS; break;
				default: nBackgroundMode = BACKGROUND_MODE_OFF; break;
			}
			IrisClientMetro.Settings.SettingItem settingItemRoot = app.RootSettingItem;
			IrisClientMetro.Settings.SettingItem settingItem = settingItemRoot.Find("BackgroundMode");
			// Unlike the toggle handlers, this handler creates the item when it is absent, so the
			// choice is always stored.
			if (settingItem == null)
			{
				settingItem = new IrisClientMetro.Settings.SettingItem("BackgroundMode", System.Convert.ToString(nBackgroundMode));
				settingItemRoot.Add(settingItem);
			}
			else
			{
				settingItem.Value = System.Convert.ToString(nBackgroundMode);
			}

			Dictionary<string, string> dicLog = new Dictionary<string, string>();
			dicLog.Add("BackgroundMode", System.Convert.ToString(nBackgroundMode));
			Analytics.LogEvent(Analytics.EVENT_OPTION_BACKGROUND_MODE, dicLog);
			// Saves the entire setting tree, not just this item.
			await app.SaveSettingFile(app.RootSettingItem);
		}

        async void showOfflineToggled(object sender, RoutedEventArgs e)
		{
			var _toggleSwitch = e.OriginalSource as Windows.UI.Xaml.Controls.ToggleSwitch;
			App app = App.GetAppInstance();
			IrisClientMetro.Settings.SettingItem settingItemRoot = app.RootSettingItem;
			IrisClientMetro.Settings.SettingItem settingItem = settingItemRoot.Find("ShowOffline");
			// If the item is absent, nothing is stored, logged or applied, and
			// app.EnableShowOffline keeps its previous value.
			if (settingItem != null)
			{
				if (_toggleSwitch.IsOn == true)
					settingItem.Value = "True";
				else
					settingItem.Value = "False";
				app.EnableShowOffline = _toggleSwitch.IsOn;

				Dictionary<string, string> dicLog = new Dictionary<string, string>();
				dicLog.Add("ShowOffline", _toggleSwitch.IsOn.ToString());
				Analytics.LogEvent(Analytics.EVENT_OPTION_SHOW_OFFLINE, dicLog);
				await app.SaveSettingFile(app.RootSettingItem);
			}
        }

        async void optimizeNetworkToggled(object sender, RoutedEventArgs e)
		{
			var _toggleSwitch = e.OriginalSource as Windows.UI.Xaml.Controls.ToggleSwitch;
			App app = App.GetAppInstance();

			IrisClientMetro.Settings.SettingItem settingItemRoot = app.RootSettingItem;
			IrisClientMetro.Settings.SettingItem settingItem = settingItemRoot.Find("AdaptiveBandwidth");
			// Storing and the analytics event depend on the item existing, but the log line and
			// the connection-manager updates below run either way.
			if (settingItem != null)
			{
				if (_toggleSwitch.IsOn == true)
					settingItem.Value = "True";
				else
					settingItem.Value = "False";

				Dictionary<string, string> dicLog = new Dictionary<string, string>();
				dicLog.Add("NetworkOptimization", _toggleSwitch.IsOn.ToString());
				Analytics.LogEvent(Analytics.EVENT_OPTION_NETWORK_OPTIMIZATION, dicLog);
				await app.SaveSettingFile(app.RootSettingItem);
			}

			App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("Turn adaptive bandwidth {0}", _toggleSwitch.IsOn ? "on" : "off"));
			// The relay and direct connection managers receive the same flag, so both connection
			// types follow the switch.
			App.GetConnectManager(CONNECT_TYPE.ctRelay).EnableAdaptiveBandwidth = _toggleSwitch.IsOn;
			App.GetConnectManager(CONNECT_TYPE.ctST2Direct).EnableAdaptiveBandwidth = _toggleSwitch.IsOn;
		}

        async void helpImproveToggled(object sender, RoutedEventArgs e)
		{
			var _toggleSwitch = e.OriginalSource as Windows.UI.Xaml.Controls.ToggleSwitch;
			App app = App.GetAppInstance();
			
			IrisClientMetro.Settings.SettingItem settingItemRoot = app.RootSettingItem;
			IrisClientMetro.Settings.SettingItem settingItem = settingItemRoot.Find("ProductImprove");
			if (settingItem != null)
			{
				// Both branches finish saving the tree before the analytics session starts.
				if (_toggleSwitch.IsOn == true)
				{
					settingItem.Value = "True";
					await app.SaveSettingFile(app.RootSettingItem);
				}
				else
				{
					settingItem.Value = "False";
					await app.SaveSettingFile(app.RootSettingItem);
				}
				// Runs after saving, whether the switch was turned on or off.
				Analytics.StartSession(Analytics.ApiKey);
			}
		}
    }
}
