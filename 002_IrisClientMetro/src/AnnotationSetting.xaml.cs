/*
 * Settings panel for two annotation options, two-finger swipe and auto clear. The constructor
 * fills the labels from resource strings, sizes the layout from the window height, and sets each
 * toggle from the user setting file before attaching its handler. The toggle handlers store 0 or 1
 * in the user setting file and set the modified flag. When the panel loses focus with that flag
 * set, it copies both toggle states into the remote session data, updates the remote page if one
 * exists, and saves the setting file. The back button closes the hosting popup and shows the
 * system settings pane again.
 */
using System;

// The User Control item template is documented at http://go.microsoft.com/fwlink/?LinkId=234236

namespace IrisClientMetro
{
    public sealed partial class AnnotationSetting : Windows.UI.Xaml.Controls.UserControl
    {
        private IrisClientMetro.Settings.SettingItem m_itemSection;
        /// <summary>
        /// Set by either toggle handler and checked in OnLostFocus, so a panel nobody changed
        /// writes nothing to the session and does not save.
        /// </summary>
        private bool m_bModified;

        public AnnotationSetting()
        {
            this.InitializeComponent();

            WB_006.Text = App.GetResString("WB_006");
            WB_008.Text = App.GetResString("WB_008");
            WB_009.Text = App.GetResString("WB_009");
            WB_011.Text = App.GetResString("WB_011");
            WB_012.Text = App.GetResString("WB_012");
            WB_024.Text = App.GetResString("WB_024");

            btnHelp.Content = App.GetResString("WB_026");
            // The grid and its scroll viewer both get the window height minus a fixed 83. This is
            // read once, at construction.
            gdMain.Height = App.m_WindowHeight - 83;
            ScrollViewerMain.Height = App.m_WindowHeight - 83;



            // Touch 2-Finger Swipe
            int nVal = getSettingValue("2-FingerSwipe");
            // The switch is set before its Toggled handler is attached, so this first value does
            // not run the handler or mark the panel as modified.
            toggledSwitch_2FingerSwipe.IsOn = (nVal > 0);
            toggledSwitch_2FingerSwipe.Toggled += new Windows.UI.Xaml.RoutedEventHandler(OntoggledSwitch_2FingerSwipeToggled);


            // Touch Auto Clear
            nVal = getSettingValue("AutoClear");
            toggledSwitch_AutoClear.IsOn = (nVal > 0);
            toggledSwitch_AutoClear.Toggled += new Windows.UI.Xaml.RoutedEventHandler(OntoggledSwitch_AutoClearToggled);
        }
        private void MySettingsBackClicked(object sender, Windows.UI.Xaml.RoutedEventArgs args)
        {
            // The type check is exact, so the popup is closed only when this control's direct
            // parent is a Popup itself.
            if (this.Parent.GetType() == typeof(Windows.UI.Xaml.Controls.Primitives.Popup))
            {
                ((Windows.UI.Xaml.Controls.Primitives.Popup)this.Parent).IsOpen = false;
            }
            Windows.UI.ApplicationSettings.SettingsPane.Show();
        }
        private void OnbtnHelpClick(object sender, Windows.UI.Xaml.RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
        }
        /// <summary>
        /// Turns a setting name into its stored int. A name it doesn't know returns 0, which the
        /// constructor treats as off. A stored 1, or any positive value, turns the switch on.
        /// </summary>
        private int getSettingValue(string strItemName)
        {
            int nVal = 0;

            App app = App.GetAppInstance();
            if (strItemName == "2-FingerSwipe")
            {
                nVal = app.UserSettingFile.TwoFingerSwipe;
            }
            else if (strItemName == "AutoClear")
            {
                nVal = app.UserSettingFile.AutoClear;
            }

            return nVal;
        }
        private void OntoggledSwitch_2FingerSwipeToggled(object sender, Windows.UI.Xaml.RoutedEventArgs args)
        {
            // The switch is taken from the event's OriginalSource, not from sender.
            Windows.UI.Xaml.Controls.ToggleSwitch toggle = args.OriginalSource as Windows.UI.Xaml.Controls.ToggleSwitch;

            // Modify Session Setting
            App app = App.GetAppInstance();
            if (toggle.IsOn == true)
            {
                // The setting file stores the flag as an int: 1 for on, 0 for off.
                app.UserSettingFile.TwoFingerSwipe = 1;
            }
            else
            {
                app.UserSettingFile.TwoFingerSwipe = 0;
            }

            m_bModified = true;
        }
        private async void OntoggledSwitch_AutoClearToggled(object sender, Windows.UI.Xaml.RoutedEventArgs args)
        {
            Windows.UI.Xaml.Controls.ToggleSwitch toggle = args.OriginalSource as Windows.UI.Xaml.Controls.ToggleSwitch;

            // Modify Session Setting
            App app = App.GetAppInstance();
            if (toggle.IsOn == true)
            {
                app.UserSettingFile.AutoClear = 1;
            }
            else
            {
                app.UserSettingFile.AutoClear = 0;
            }

            m_bModified = true;
        }
        async protected override void OnLostFocus(Windows.UI.Xaml.RoutedEventArgs args)
        {
            base.OnLostFocus(args);
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Leaving annotation setting page."));

            // Apply session data when focus has been lost.
            // This is a last resporting action. Should always apply changes by other experinces.
            if (m_bModified == true)
            {
                App app = App.GetAppInstance();
                // Only this method pushes the values to the session data and the remote page. The
                // toggle handlers change only the setting file.
                app.RemoteSessionData.AnnotationInfo.TwoFingerSwipe = this.toggledSwitch_2FingerSwipe.IsOn;
                {
                    // With no remote page open, only the session data changes here.
                    if (app.RemotePage != null)
                    {
                        app.RemotePage.Enable2FingerSwipe(this.toggledSwitch_2FingerSwipe.IsOn);
                    }
                }

                app.RemoteSessionData.AnnotationInfo.AutoClear = this.toggledSwitch_AutoClear.IsOn;
                // Saved after the session is updated, so the setting file keeps the values that
                // were just applied.
                await app.UserSettingFile.SaveAsync();
            }
        }
    }
}
