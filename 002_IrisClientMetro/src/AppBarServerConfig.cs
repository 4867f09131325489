/*
 * App bar over the server list. It shows the subset of its buttons picked by a bit mask, and it
 * hosts one light-dismiss popup holding the server settings view, used both to add a new entry and
 * to edit the selected server. Each click handler does its own work, such as opening the popup,
 * checking the network or toggling the search controls, and then raises AppBarBtnClick with the
 * button's flag so that subscribing pages can react. Opening the popup hides the server list's app
 * bar; closing it restores that bar, saves the settings and marks the user file updated. The last
 * mask pushed through EnableButtons is kept so that the no-network state can be rolled back.
 */
using System;
using Windows.ApplicationModel.Core;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.ViewManagement;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Navigation;
using IrisClientMetro.ServerData;

namespace IrisClientMetro
{
	/// <summary>
	/// サーバリスト上部のアプリケーションバー部分です。
	/// </summary>
	public sealed partial class AppBarServerConfig : global::Windows.UI.Xaml.Controls.Page
	{
		private Popup m_PopupCtrl;				// 設定ポップアップ
		private PopupServerSetting m_PopupEdit;	// 設定ポップアップ中の設定画面
        /// <summary>
        /// These are bit flags, one per button. Combine them with | to form the mask that
        /// EnableButtons tests bit by bit; for example, APPBAR_BUTTON_REFRESH |
        /// APPBAR_BUTTON_SEARCH gives 0x82.
        /// </summary>
        public const int APPBAR_BUTTON_HELP = 0x00000001;
        public const int APPBAR_BUTTON_REFRESH = 0x00000002;
        public const int APPBAR_BUTTON_ADD = 0x00000004;
        public const int APPBAR_BUTTON_FAVORITE = 0x00000008;
        public const int APPBAR_BUTTON_EDIT = 0x00000010;
        public const int APPBAR_BUTTON_REMOVE = 0x00000020;
        public const int APPBAR_BUTTON_ADD_NEW = 0x00000040;
        public const int APPBAR_BUTTON_SEARCH = 0x00000080;
        /// <summary>
        /// Holds the last mask shown with bPushState true. The no-network calls pass false, so this
        /// value survives them and RollbackEnableButtonsNoNetwork can restore it.
        /// </summary>
        int m_nButtonsBeforeNoNetwork;
        bool invokeEditPageOnSnapView;

		public AppBarServerConfig()
		{
			m_PopupCtrl = new Popup();
			// A tap outside closes the popup, which saves the settings (PopupClosed).
			m_PopupCtrl.IsLightDismissEnabled = true;
            // The handler is attached before InitializeComponent, so the event already has a
            // subscriber when any click handler raises it. The click handlers invoke the event
            // directly, with no null check.
            AppBarBtnClick = new BtnClickEventHandler(BtnClickProcessor);

            this.InitializeComponent();
			// This call needs the XAML buttons and label text blocks, so it must come after
			// InitializeComponent.
			EnableButtonsGlobal();
			
			// ポップアップを作る
			m_PopupEdit = new PopupServerSetting();		// ポップアップ中の設定画面
			m_PopupCtrl.Child = m_PopupEdit;			// ポップアップに設定画面を入れる
			m_PopupCtrl.IsOpen = false;					// 初期は非表示

			m_PopupCtrl.Opened += PopupOpened;
			m_PopupCtrl.Closed += PopupClosed;

			// The handler is empty, so resizing the window does not move an open popup. The
			// offsets are computed only when a popup opens.
			Window.Current.SizeChanged += OnWindowSizeChanged;
		}

        /// <summary>
        /// このページがフレームに表示されるときに呼び出されます。
        /// </summary>
        /// <param name="e">ページにどのようにして到達したかを表すイベント データ。
        /// このプロパティは通常、ページを構成するために使用します。</param>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
        }

		public void PopupOpened(object sender, object e)
		{
			// This hides the server list's app bar while the settings view is shown. It requires
			// the root frame to be showing a PageServerList, because the results of the as-casts
			// are used without a null check.
			if (m_PopupCtrl.Child == m_PopupEdit)
			{
				m_PopupEdit.Opened();

                Frame rootFrame = Window.Current.Content as Frame;
                PageServerList serverList = rootFrame.Content as PageServerList;
                serverList.SetAppBarVisibility(false);
			}
		}

		public void PopupClosed(object sender, object e)
		{
            // This runs whenever the popup closes: by a tap outside it, by ClosePopup, or by
            // BtnRemove_Click on an open popup. The app bar is restored first, then the settings
            // are saved, then the list is told the user file changed.
            Frame rootFrame = Window.Current.Content as Frame;
            PageServerList serverList = rootFrame.Content as PageServerList;
            serverList.SetAppBarVisibility(true);

            m_PopupEdit.SaveSettings();
            serverList.SetUserFileUpdated();
        }

		public void ClosePopup()
		{
			m_PopupCtrl.IsOpen = false;
		}

		public void EnableButtonsGlobal()
		{
			// This pushes 0x82 as the saved mask, so only the refresh and search buttons are
			// shown.
			EnableButtons(APPBAR_BUTTON_REFRESH | APPBAR_BUTTON_SEARCH);
		}

		public void EnableButtonsEditFavorite()
		{
            EnableButtons(APPBAR_BUTTON_REMOVE | APPBAR_BUTTON_EDIT);
        }

		public void EnableButtonsEditDiscovered()
		{
            EnableButtons(APPBAR_BUTTON_ADD | APPBAR_BUTTON_EDIT);
        }

        public void EnableButtonsNoNetwork()
        {
            // This shows refresh alone and leaves the saved mask untouched. For example, after
            // EnableButtonsGlobal, a later rollback brings the search button back as well.
            int button_set = APPBAR_BUTTON_REFRESH;
     
            EnableButtons(button_set, false);
        }

        public void RollbackEnableButtonsNoNetwork()
        {
            EnableButtons(m_nButtonsBeforeNoNetwork, false);
        }

        public void EnableButtons(int ButtonSet, bool bPushState = true)
        {
            if (bPushState)
            {
                m_nButtonsBeforeNoNetwork = ButtonSet;
            }
            // Each listed button is shown when its bit is set and hidden when it is clear. A mask
            // therefore replaces the whole visible set rather than adding to it.
            ShowButton(BtnHelp, ((ButtonSet & APPBAR_BUTTON_HELP) != 0));
            ShowButton(BtnRefresh, ((ButtonSet & APPBAR_BUTTON_REFRESH) != 0));             // リフレッシュボタン
            ShowButton(BtnSearch, ((ButtonSet & APPBAR_BUTTON_SEARCH) != 0));                // 検索ボタン
            ShowButton(BtnAddNew, ((ButtonSet & APPBAR_BUTTON_ADD_NEW) != 0));              // 新規追加ボタン
            ShowButton(BtnFavorite, ((ButtonSet & APPBAR_BUTTON_FAVORITE) != 0));           // お気に入りアイコン
            ShowButton(BtnEdit, ((ButtonSet & APPBAR_BUTTON_EDIT) != 0));                   // 編集アイコン
            ShowButton(BtnRemove, ((ButtonSet & APPBAR_BUTTON_REMOVE) != 0));               // お気に入りから削除アイコン
        }

        /// <summary>
        /// 該当ボタンを表示するか、隠す
        /// </summary>
        /// <param name="Btn">対象ボタン</param>
        /// <param name="Show">表示=true 隠す=false</param>
        private void ShowButton(Button Btn, bool Show)
        {
            // The current margin is copied so that only Bottom changes: 0 when the button is
            // shown, -100 when hidden. The other sides are kept.
            Thickness th = new Thickness();
            th = Btn.Margin;
            if (Show)
            {
                // The refresh, search and edit buttons have label text blocks, matched here by the
                // button's Name string. Each label's visibility follows its button.
                if (Btn.Name.Equals("BtnRefresh")) textBlock_Refresh_Name.Visibility = Visibility.Visible;
                if (Btn.Name.Equals("BtnSearch")) textBlock_Search_Name.Visibility = Visibility.Visible;
                if (Btn.Name.Equals("BtnEdit")) textBlock_Edit_Name.Visibility = Visibility.Visible;
                th.Bottom = 0;
                Btn.Visibility = Visibility.Visible;
                Btn.IsEnabled = true;
            }
            else
            {
                if (Btn.Name.Equals("BtnRefresh")) textBlock_Refresh_Name.Visibility = Visibility.Collapsed;
                if (Btn.Name.Equals("BtnSearch")) textBlock_Search_Name.Visibility = Visibility.Collapsed;
                if (Btn.Name.Equals("BtnEdit")) textBlock_Edit_Name.Visibility = Visibility.Collapsed;
                th.Bottom = -100;
                Btn.Visibility = Visibility.Collapsed;
                Btn.IsEnabled = false;
            }
            Btn.Margin = th;
        }

        public delegate void BtnClickEventHandler(Object sender, int BtnID, RoutedEventArgs e);
        /// <summary>
        /// Every click handler in this class raises this event after its own work, passing its
        /// button's flag as BtnID.
        /// </summary>
        public event BtnClickEventHandler AppBarBtnClick;


        private void BtnAddNew_Click(object sender, RoutedEventArgs args)
        {
            // Example: a 768-high window and a 400-high border put the popup's top at 768 - 400 -
            // 100 = 268.
            Rect rcBounds = Window.Current.Bounds;
            // The popup's bottom sits 100 above the window's bottom edge.
            double nOffsetY = rcBounds.Height - m_PopupEdit.BorderHeight - 100;
            m_PopupCtrl.VerticalOffset = nOffsetY;

            rcBounds = Window.Current.Bounds;
            // This places the popup flush with the right edge. For example, a 1366-wide window and
            // a 346-wide border give an offset of 1020.
            double nOffsetX = rcBounds.Width - m_PopupEdit.BorderWidth;
            m_PopupCtrl.HorizontalOffset = nOffsetX;

            // 表示系の初期化
            m_PopupEdit.Initialize(null);

            //ポップアップを開く
            m_PopupCtrl.IsOpen = true;

            // The event is raised after the popup has been opened.
            AppBarBtnClick(sender, APPBAR_BUTTON_ADD_NEW, args);
        }



        private void BtnAdd_Click(object sender, RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
            // This handler opens no popup. It only raises the event, so any further handling is
            // left to the subscribers.
            AppBarBtnClick(sender, APPBAR_BUTTON_ADD, args);
        }



        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            PopupEdit(sender, e);

            AppBarBtnClick(sender, APPBAR_BUTTON_EDIT, e);
        }

		private void BtnRefresh_Click(object sender, RoutedEventArgs e)
		{
			App app = App.GetAppInstance();
            if (app != null)
            {
                if (app.ServerListPage != null)
                {
                    // The network check runs before the event is raised, and the app bar is closed
                    // after it. Each step is skipped when the app or its server list page is
                    // missing.
                    app.ServerListPage.CheckNetwork();
                }
            }

            AppBarBtnClick(sender, APPBAR_BUTTON_REFRESH, e);

            if (app != null)
            {
                if (app.ServerListPage != null)
                {
                    app.ServerListPage.CloseAppBar();
                }
            }
        }

        public void UpdateSearchButtonImages()
        {
            //Find the Image UIElement in the Search button control template
            Image Bg = IRISUtil.FindChildControl<Image>(BtnSearch, "BgGlyph") as Image;
            //If it's not found, exit.
            if (Bg == null) return;

            // The image follows App.ShowQuery as it stands at the time of this call.
            if (App.ShowQuery)
                Bg.Source = new BitmapImage(new Uri("ms-appx:/Images/Icon_search_C.png"));
            else
                Bg.Source = new BitmapImage(new Uri("ms-appx:/Images/Icon_search_N.png"));

        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            App app = App.GetAppInstance();
            if (app != null)
            {
                // The toggled value is passed to ShowQueryControls. The button image is then
                // refreshed from App.ShowQuery, so the image changes only if that flag was
                // updated.
                bool new_state = !App.ShowQuery; //toggle it
                if (app.ServerListPage != null)
                {
                    app.ServerListPage.ShowQueryControls(new_state, -1);
                }

                UpdateSearchButtonImages();
            }

            AppBarBtnClick(sender, APPBAR_BUTTON_SEARCH, e);

            if (app != null)
            {
                if (app.ServerListPage != null)
                {
                    app.ServerListPage.CloseAppBar();
                }
            }
        }

        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            AppBarBtnClick(sender, APPBAR_BUTTON_HELP, e);
        }

		private void BtnRemove_Click(object sender, RoutedEventArgs e)
		{
			App app = App.GetAppInstance();
			// Closing an open popup triggers PopupClosed, which saves the settings shown in it.
			m_PopupCtrl.IsOpen = false;

            AppBarBtnClick(sender, APPBAR_BUTTON_REMOVE, e);
           
        }

        private void BtnFavorite_Click(object sender, RoutedEventArgs e)
		{
            AppBarBtnClick(sender, APPBAR_BUTTON_FAVORITE, e);
        }

        private void PopupEdit(object sender, RoutedEventArgs e)
		{
			// 編集ポップアップを開く。
			m_PopupCtrl.VerticalOffset = 0;
			// The settings view's border width puts the popup flush with the right edge of the window.
			Rect rcBounds = Window.Current.Bounds;
			m_PopupCtrl.HorizontalOffset = rcBounds.Width - m_PopupEdit.BorderWidth;
			m_PopupCtrl.HorizontalAlignment = HorizontalAlignment.Right;

			// 表示系の初期化
			ServerDataItem server = null;

			App app = App.GetAppInstance();
			if (app != null)
			{
                // If no server is selected, server stays null. Initialize is then skipped, and the
                // view opens with whatever it last held.
                server = app.GetSelectedServer();
            }

            if (server != null)
            {
                // app cannot be null here, because server is assigned only inside the app null
                // check. The stored WOL, port and resolution index are looked up by the server's
                // UUID.
                m_PopupEdit.Initialize(server, app.UserSettingFile.GetWOL(server.UUID), app.UserSettingFile.GetPort(server.UUID), app.UserSettingFile.GetResolutionIndex(server.UUID));

                m_PopupEdit.WOLFunction(server.IsOnLine);
            }

			//ポップアップを開く
			m_PopupCtrl.IsOpen = true;
		}

		// 全ページ共通処理
		private static void BtnClickProcessor(Object sender, int BtnID, RoutedEventArgs e)
		{
			// Every case only breaks, so this default subscriber does nothing. SEARCH and ADD_NEW
			// have no case and pass through the switch the same way.
			switch (BtnID)
			{
			case APPBAR_BUTTON_HELP:		break;
			case APPBAR_BUTTON_REFRESH:		break;
			case APPBAR_BUTTON_ADD:			break;
			case APPBAR_BUTTON_FAVORITE:		break;
			case APPBAR_BUTTON_EDIT:		break;
			case APPBAR_BUTTON_REMOVE:		break;
			}
		}

		private void OnWindowSizeChanged(Object sender, Windows.UI.Core.WindowSizeChangedEventArgs args)
		{
		}
	}
}
