/*
 * Drives a two-page swipeable purchase popup and the Store purchase behind its buy button. Touch
 * manipulation on StackPanelAAP moves the panel live through SlideFlipView and, when the drag
 * ends, snaps it to a page through TransitionFlipView. Both animation methods start from the
 * shared m_fCurViewPosition and await BeginStoryboardAsync. The buy button closes the parent popup
 * and runs BuyFromStore, which buys an inactive in-app product through CurrentApp and passes the
 * receipt to the relay connect manager. Initialize sizes the control to the window, loads the
 * button images and appends the SPID to the buy text.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Windows.ApplicationModel.Store;
using Windows.Foundation;
using Windows.Storage;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace IrisClientMetro
{
    public sealed partial class PopupPurchaseAAP : UserControl
    {
        /// <summary>
        /// Number of pages. m_CurPageIndex runs from 1 to this value, and m_SlidePos holds one X
        /// offset per page.
        /// </summary>
        const int PAGE_COUNT = 2;
        Popup m_parentPopup = null;
        string m_SPID = "";
        TransformGroup m_TransformGroup;
        CompositeTransform m_CompositeTransform;
        /// <summary>
        /// Checked on each ManipulationDelta to end the gesture early; ManipulationStarting clears
        /// it.
        /// </summary>
        bool m_bForceManipulationsToEnd;
        /// <summary>
        /// Sum of the drag's X deltas since the last ManipulationCompleted, which resets it to 0.
        /// </summary>
        double m_fAccumTransitionX = 0;

        /// <summary>
        /// 1-based page number; TransitionFlipView indexes m_SlidePos with this value minus 1.
        /// </summary>
        int m_CurPageIndex = 1;
        /// <summary>
        /// X offset the panel was last animated to. Every slide or page animation starts here and
        /// overwrites it with its target, so the next animation continues from the same place.
        /// </summary>
        double m_fCurViewPosition = 0.0f;
        double[] m_SlidePos = new double[PAGE_COUNT];

        public bool m_bWantToBuy = false;

        public PopupPurchaseAAP(Popup parent)
        {
            this.InitializeComponent();
            m_parentPopup = parent;

            // Page 1 sits at X 0 and page 2 at 670, so showing page 2 means translating the panel
            // by -670.
            m_SlidePos[0] = 0.0f;
            m_SlidePos[1] = 670;

            // Wide enough for both 670-unit pages side by side.
            StackPanelAAP.Width = 1340.0f;

            m_bForceManipulationsToEnd = false;
            // Each manipulation handler marks its event handled, so the gesture is not routed on
            // to parent elements.
            StackPanelAAP.ManipulationStarting += StackPanelAAP_ManipulationStarting;
            StackPanelAAP.ManipulationStarted += StackPanelAAP_ManipulationStarted;
            StackPanelAAP.ManipulationDelta += StackPanelAAP_ManipulationDelta;
            StackPanelAAP.ManipulationCompleted += StackPanelAAP_ManipulationCompleted;
            StackPanelAAP.ManipulationInertiaStarting += StackPanelAAP_ManipulationInertiaStarting;
            
            InitManipulationTransforms();
        }

        public void Initialize()
        {
            // Relay connect manager. When it is null, m_SPID and TextBuyFor are left unchanged.
            ConnectManager cm = App.GetConnectManager(CONNECT_TYPE.ctRelay);   

            // Fills the whole current window.
            this.Width = Window.Current.Bounds.Width;
            this.Height = Window.Current.Bounds.Height;

            ImageBrush spaceImage = new ImageBrush();
            spaceImage.ImageSource = new Windows.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:/Images/BtnAAP_N.png"));
            BtnBuyAAP.Background = spaceImage;


            ImageBrush CloseImage = new ImageBrush();
            CloseImage.ImageSource = new Windows.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:/Images/BtnAAPClose_N.png"));
            BtnClose.Background = CloseImage;

            if (cm != null)
            {
                // The Contains check stops repeated Initialize calls from appending the SPID
                // again. For example, "Buy for" with SPID "X" becomes "Buy for X" only once.
                if (!TextBuyFor.Text.Contains(cm.SPID))
                {
                    TextBuyFor.Text += " " + cm.SPID;
                }
                m_SPID = cm.SPID;
            }
        }

        private void InitManipulationTransforms()
        {
            // m_CompositeTransform.TranslateX later holds the running drag total, which
            // ManipulationCompleted compares with its ±20 threshold.
            m_TransformGroup = new TransformGroup();
            m_CompositeTransform = new CompositeTransform();

            m_TransformGroup.Children.Add(m_CompositeTransform);
        }

        void StackPanelAAP_ManipulationStarting(object sender, ManipulationStartingRoutedEventArgs e)
        {
            m_bForceManipulationsToEnd = false;
            e.Handled = true;
        }

        void StackPanelAAP_ManipulationStarted(object sender, ManipulationStartedRoutedEventArgs e)
        {
            e.Handled = true;
        }

        async private void StackPanelAAP_ManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
        {
            // Ends the gesture without moving the panel when m_bForceManipulationsToEnd is set.
            if (m_bForceManipulationsToEnd)
            {
                e.Complete();
                return;
            }

            m_fAccumTransitionX += e.Delta.Translation.X;

            // Mirrors the accumulated drag, so ManipulationCompleted can tell which way and how
            // far the finger went.
            m_CompositeTransform.TranslateX = m_fAccumTransitionX;

            // Moves the panel by this event's delta only. The nominal 0.05 s is halved by
            // SlideFlipView to 0.025 s.
            await SlideFlipView(StackPanelAAP, TimeSpan.FromSeconds(0.05), e.Delta.Translation.X);
            e.Handled = true;
        }

        async private void StackPanelAAP_ManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
        {
            // A drag of more than 20 units to the left moves forward. For example, a total of -150
            // on page 1 goes to page 2 and animates from the dragged position to -670. On the last
            // page the index stays, and the panel snaps back.
            if (m_CompositeTransform.TranslateX < -20)
            {
                if (m_CurPageIndex < PAGE_COUNT)
                {
                    m_CurPageIndex++;
                    ImagePageIndicator.Source = new Windows.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:/Images/IAP_indicator02.png"));
                }

                await TransitionFlipView(StackPanelAAP, TimeSpan.FromSeconds(0.5), m_CurPageIndex);
            }
            else if (m_CompositeTransform.TranslateX > 20)
            {
                // Reached when the drag goes more than 20 units to the right. On page 1 the index
                // stays, and the panel snaps back to 0.
                if (m_CurPageIndex > 1)
                {
                    m_CurPageIndex--;
                    ImagePageIndicator.Source = new Windows.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:/Images/IAP_indicator01.png"));
                }
                await TransitionFlipView(StackPanelAAP, TimeSpan.FromSeconds(0.5), m_CurPageIndex);
            }
            else
            {
                // Drags within ±20 snap back to the current page.
                await TransitionFlipView(StackPanelAAP, TimeSpan.FromSeconds(0.5), m_CurPageIndex);
            }

            e.Handled = true;
            // Resets the total for the next gesture; the next ManipulationDelta rebuilds
            // TranslateX from this zero.
            m_fAccumTransitionX = 0;
        }

        async private void ImagePageIndicator_PointerReleased(object sender, RoutedEventArgs e)
        {
            // With two pages, tapping the indicator toggles between them: page 2 goes to page 1,
            // and page 1 goes to page 2.
            if (m_CurPageIndex > 1)
            {
                m_CurPageIndex--;
                ImagePageIndicator.Source = new Windows.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:/Images/IAP_indicator01.png"));
                await TransitionFlipView(StackPanelAAP, TimeSpan.FromSeconds(0.5), m_CurPageIndex);
            }
            else
            {
                m_CurPageIndex++;
                ImagePageIndicator.Source = new Windows.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:/Images/IAP_indicator02.png"));
                await TransitionFlipView(StackPanelAAP, TimeSpan.FromSeconds(0.5), m_CurPageIndex);
            }
        }

        void StackPanelAAP_ManipulationInertiaStarting(object sender, ManipulationInertiaStartingRoutedEventArgs e)
        {
            // Inertia is only marked handled; ManipulationCompleted picks the page from the drag
            // total.
            e.Handled = true;
        }

        async private Task TransitionFlipView(StackPanel flipView, TimeSpan duration, int TargetIndex)
        {
            TranslateTransform currentTransform = new TranslateTransform();

            // A new TranslateTransform replaces the panel's RenderTransform on every call, so the
            // start value comes from m_fCurViewPosition and not from the previous transform.
            flipView.RenderTransform = currentTransform;

            DoubleAnimation animationX = new DoubleAnimation();

            Storyboard.SetTarget(animationX, currentTransform);
            Storyboard.SetTargetProperty(animationX, "TranslateTransform.X");

            animationX.From = m_fCurViewPosition;
            // Negative because later pages shift the panel left. TargetIndex must be 1 to
            // PAGE_COUNT, or the array index is out of range.
            animationX.To = -m_SlidePos[TargetIndex - 1];  
            // Stored before the animation runs, so a following call starts from this target even
            // if this animation is still playing.
            m_fCurViewPosition = (double)animationX.To;

            // Plays for half the given duration; for example, 0.5 s becomes 0.25 s.
            animationX.Duration = TimeSpan.FromSeconds(duration.TotalSeconds / 2);

            // Ease-out with power 2 starts fast and slows into the target.
            PowerEase PowerEaseOut = new PowerEase();
            PowerEaseOut.EasingMode = EasingMode.EaseOut;
            PowerEaseOut.Power = 2.0;

            animationX.EasingFunction = PowerEaseOut;

            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(animationX);

            await BeginStoryboardAsync(storyboard);
        }

        async private Task SlideFlipView(StackPanel flipView, TimeSpan duration, double fOffset)
        {
            TranslateTransform currentTransform = new TranslateTransform();

            flipView.RenderTransform = currentTransform;

            DoubleAnimation animationX = new DoubleAnimation();

            Storyboard.SetTarget(animationX, currentTransform);
            Storyboard.SetTargetProperty(animationX, "TranslateTransform.X");

            animationX.From = m_fCurViewPosition;
            // Relative move: from -670 with an offset of 30, the panel goes to -640.
            animationX.To = m_fCurViewPosition + fOffset;
            m_fCurViewPosition = (double)animationX.To;

            animationX.Duration = TimeSpan.FromSeconds(duration.TotalSeconds / 2);

            PowerEase PowerEaseOut = new PowerEase();
            PowerEaseOut.EasingMode = EasingMode.EaseOut;
            PowerEaseOut.Power = 2.0;

            animationX.EasingFunction = PowerEaseOut;

            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(animationX);

            await BeginStoryboardAsync(storyboard);
        }

        public static Task BeginStoryboardAsync(Storyboard storyboard)
        {
            // The task completes when the storyboard raises Completed, and its result is that
            // event's argument.
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
            EventHandler<object> eh = null;
            eh = (s, e) =>
            {
                // Unsubscribes first, so the handler and SetResult run only once for this
                // storyboard.
                storyboard.Completed -= eh;
                tcs.SetResult(e);
            };

            // Subscribed before Begin, so the completion cannot be missed.
            storyboard.Completed += eh;
            storyboard.Begin();
            return tcs.Task;
        }

        async private void BtnBuyAAP_Click(object sender, RoutedEventArgs args)
        {
            ImageBrush CloseImage = new ImageBrush();
            CloseImage.ImageSource = new Windows.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:/Images/BtnAAP_C.png"));
            BtnBuyAAP.Background = CloseImage;

            // Public flag set before the Store purchase starts; it stays true whatever the
            // purchase outcome.
            m_bWantToBuy = true;

            if (m_parentPopup != null)
            {
                m_parentPopup.IsOpen = false;
            }
            // Not awaited because BuyFromStore is async void. The click handler returns while the
            // purchase runs, and failures are logged inside BuyFromStore.
            BuyFromStore();
        }

        /// <summary>
        /// Buys the first in-app product of the app's Store listing whose licence is not active yet,
        /// then reports the purchase with its receipt to the backend, which adds it to the signed-in
        /// account.
        /// </summary>
        async private void BuyFromStore()
        {
            try
            {
                LicenseInformation license = CurrentApp.LicenseInformation;
                ListingInformation listing = await CurrentApp.LoadListingInformationAsync();
                // Picks the first listed product whose licence is not active, skipping products
                // already owned.
                ProductListing product = listing.ProductListings.Values.FirstOrDefault(p => !license.ProductLicenses[p.ProductId].IsActive);
                // Null when the listing is empty or every product already has an active licence;
                // nothing is bought then.
                if (product == null)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "No product to buy in the Store listing.");
                    return;
                }

                PurchaseResults result = await CurrentApp.RequestProductPurchaseAsync(product.ProductId);
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Purchase of {0}: {1}", product.ProductId, result.Status));
                // Cancelled or failed purchases stop here; only a Succeeded status sends anything
                // to the backend.
                if (result.Status != ProductPurchaseStatus.Succeeded)
                {
                    return;
                }

                // Receipt details for the backend. The call after them casts the relay manager to
                // ST2ConnectManager, so a null or different manager throws, and the catch below
                // logs it.
                PurchaseInfo info = new PurchaseInfo();
                info.m_strSKU = product.ProductId;
                // The purchase date is read from the receipt XML by
                // AccountSetting.ParseFeatureListInfo.
                info.m_strTimestamp = AccountSetting.ParseFeatureListInfo(result.ReceiptXml).m_strPurchaseDate;
                info.m_strTransaction = result.TransactionId.ToString();
                info.m_strReceipt = result.ReceiptXml;
                (App.GetConnectManager(CONNECT_TYPE.ctRelay) as ST2ConnectManager).Purchase("", 0, PurchaseHandler, info);
            }
            catch (Exception ex)
            {
                // Any exception from the Store APIs, receipt parsing or the backend call ends up
                // here and is only logged.
                App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Store purchase failed", ex);
            }
        }

        private void PurchaseHandler(NetworkingCmdItem item, object objData, int nErrCode)
        {
            // Logs the backend error code at warning level whatever its value; no retry or UI
            // change follows.
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Purchase sent to the backend: result {0}", nErrCode));
        }

        /// <summary>
        /// Hover shows the _H image, leaving restores _N and pressing shows _C. Each change builds
        /// a new ImageBrush.
        /// </summary>
        private void BtnBuyAAP_PointerEntered(object sender, RoutedEventArgs args)
        {
            ImageBrush spaceImage = new ImageBrush();
            spaceImage.ImageSource = new Windows.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:/Images/BtnAAP_H.png"));
            BtnBuyAAP.Background = spaceImage;
        }

        private void BtnBuyAAP_PointerExited(object sender, RoutedEventArgs args)
        {
            ImageBrush spaceImage = new ImageBrush();
            spaceImage.ImageSource = new Windows.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:/Images/BtnAAP_N.png"));
            BtnBuyAAP.Background = spaceImage;

        }

        private void BtnBuyAAP_PointerPressed(object sender, RoutedEventArgs args)
        {
            ImageBrush spaceImage = new ImageBrush();
            spaceImage.ImageSource = new Windows.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:/Images/BtnAAP_C.png"));
            BtnBuyAAP.Background = spaceImage;
        }

        /// <summary>
        /// Same three-image pattern as the buy button, using the BtnAAPClose images.
        /// </summary>
        private void BtnClose_PointerEntered(object sender, RoutedEventArgs args)
        {
            ImageBrush spaceImage = new ImageBrush();
            spaceImage.ImageSource = new Windows.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:/Images/BtnAAPClose_H.png"));
            BtnClose.Background = spaceImage;
        }

        private void BtnClose_PointerExited(object sender, RoutedEventArgs args)
        {
            ImageBrush spaceImage = new ImageBrush();
            spaceImage.ImageSource = new Windows.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:/Images/BtnAAPClose_N.png"));
            BtnClose.Background = spaceImage;
        }

        private void BtnClose_PointerPressed(object sender, RoutedEventArgs args)
        {
            ImageBrush spaceImage = new ImageBrush();
            spaceImage.ImageSource = new Windows.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:/Images/BtnAAPClose_C.png"));
            BtnClose.Background = spaceImage;
        }

        async private void BtnClose_Clicked(object sender, RoutedEventArgs args)
        {
            ImageBrush CloseImage = new ImageBrush();
            CloseImage.ImageSource = new Windows.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:/Images/BtnAAPClose_C.png"));
            BtnClose.Background = CloseImage;

            if (m_parentPopup != null)
            {
                m_parentPopup.IsOpen = false;
            }

            // Resets the carousel to page 1 after closing, so the popup's content starts from the
            // first page the next time it is shown.
            if (m_CurPageIndex > 1)
            {
                m_CurPageIndex--;
                ImagePageIndicator.Source = new Windows.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:/Images/IAP_indicator01.png"));
                await TransitionFlipView(StackPanelAAP, TimeSpan.FromSeconds(0.5), m_CurPageIndex);
            }
        }

        public void SetNormalBuy(bool bNormalBuy)
        {
            // Exactly one of the two panels is visible: PanelBuyAAP when true, PanelUnableConnect
            // when false.
            if (bNormalBuy)
            {
                PanelUnableConnect.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                PanelBuyAAP.Visibility = Windows.UI.Xaml.Visibility.Visible;
            }
            else
            {
                PanelBuyAAP.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                PanelUnableConnect.Visibility = Windows.UI.Xaml.Visibility.Visible;
            }
        }
    }
}
