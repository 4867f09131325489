/*
 * Shows a horizontally sliding strip of eight panels that the user drags between, one panel per
 * page. The constructor fills the text elements with localized strings and calls backToUpFront,
 * which installs a fresh TranslateTransform, resets to page 0 and builds the table of page
 * offsets. Drag deltas move that transform directly. When the drag ends, the code picks a page and
 * animates the transform to it through a storyboard that is awaited as a task. The button only
 * forwards to the OnNextButtonClick callback.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Navigation;
using Windows.Foundation;
using Windows.Storage.Streams;
using System.Threading.Tasks;

using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Input;

namespace IrisClientMetro.Common
{
    /// <summary>
    /// A user control which provides silder template function.
    /// </summary>
    public sealed partial class SlideScrollViewer : UserControl
    {
        TranslateTransform m_translateTransform;
        /// <summary>
        /// Offset of each page from page 0; the transform's X is the negation of the current page's
        /// entry.
        /// </summary>
        double[] m_fSlidePos;
        int m_nCurPage;
        const double m_fWidthOfPic = 560;
        const double m_fInterval = 215;
        const int m_nTotalPage = 8;

        public SlideScrollViewer()
        {
            this.InitializeComponent();
            WB_OOBE_001.Text = App.GetResString("WB_OOBE_001");
            WB_001.Text = App.GetResString("WB_001");
            WB_002.Text = App.GetResString("WB_002");
            WB_005.Text = App.GetResString("WB_005");
            WB_015.Content = App.GetResString("WB_015");
            WB_016.Text = App.GetResString("WB_016");
            WB_020.Text = App.GetResString("WB_020");
            WB_022.Text = App.GetResString("WB_022");
            WB_023.Text = App.GetResString("WB_023");
            WB_025.Text = App.GetResString("WB_025");
            WB_029.Text = App.GetResString("WB_029");
            WB_030.Text = App.GetResString("WB_030");
            WB_050.Text = App.GetResString("WB_050");
            WB_057.Text = App.GetResString("WB_057");
            WB_057_1.Text = App.GetResString("WB_057");
            WB_058.Text = App.GetResString("WB_058");
            WB_062.Text = App.GetResString("WB_062");
            WB_063.Text = App.GetResString("WB_063");
            // Must run after InitializeComponent, since it uses PanelFTWB and GridFTWB1.
            backToUpFront();
        }

        void moveContent(double fDelta)
        {
            m_translateTransform.X = m_translateTransform.X + fDelta;
        }

        private void OnPanelFTWBManipulationDelta(
            object sender,
            ManipulationDeltaRoutedEventArgs args)
        {
            // On page 0, every rightward delta is dropped, not only those that would pass the left
            // edge; the last page likewise drops every leftward delta.
            double dTranslationX = args.Delta.Translation.X;

            //first page
            if (m_nCurPage == 0 && dTranslationX > 0)
            {
                return;
            }

            //last page
            if (m_nCurPage == m_nTotalPage - 1 && dTranslationX < 0)
            {
                return;
            }

            moveContent(args.Delta.Translation.X);
        }

        private async void OnPanelFTWBManipulationCompleted(
            object sender,
            ManipulationCompletedRoutedEventArgs args)
        {
            // X below the page's resting value means the strip was dragged left, towards the next
            // page. An X exactly at rest takes the else branch, where the offset of 0 changes
            // nothing.
            if (m_translateTransform.X < -m_fSlidePos[m_nCurPage])
            {
                if (m_nCurPage != m_nTotalPage - 1)
                {
                    double dOffset = Math.Abs(m_translateTransform.X - (-m_fSlidePos[m_nCurPage]));
                    // The page changes only past 215 pixels of travel. For example, on page 1
                    // (rest at -775), releasing at X = -1000 gives 225, so the page becomes 2.
                    if (dOffset > m_fInterval)
                    {
                        m_nCurPage++;
                    }
                }
            }
            else
            {
                if (m_nCurPage != 0)
                {
                    double dOffset = Math.Abs(-m_fSlidePos[m_nCurPage] - m_translateTransform.X);
                    if (dOffset > m_fInterval)
                    {
                        m_nCurPage--;
                    }
                }
            }
            // Runs even when the page is unchanged, so a short drag snaps back to the current
            // page's rest position.
            await TransitionFlipView(
                PanelFTWB,
                TimeSpan.FromMilliseconds(300),
                m_nCurPage);
        }

        private void OnButtonClick(object sender, RoutedEventArgs args)
        {
            if (OnNextButtonClick != null)
            {
                OnNextButtonClick();
            }
        }

        async Task TransitionFlipView(StackPanel flipView, TimeSpan duration, int TargetIndex)
        {
            var transition = new DoubleAnimation();
            Storyboard.SetTarget(transition, m_translateTransform);
            Storyboard.SetTargetProperty(transition, "TranslateTransform.X");
            transition.From = m_translateTransform.X;
            transition.To = -m_fSlidePos[TargetIndex];
            transition.Duration = duration;
            var storyboard = new Storyboard();
            storyboard.Children.Add(transition);
            await this.BeginStoryboardAsync(storyboard);
        }

        public async Task BeginStoryboardAsync(Storyboard storyboard)
        {
            var tcs = new TaskCompletionSource<object>();
            // Declared as null first so the lambda can refer to itself and unsubscribe. Without
            // unsubscribing, a second Completed event would call SetResult again, which throws.
            EventHandler<object> eh = null;
            eh = (object sender, object args) =>
            {
                storyboard.Completed -= eh;
                tcs.SetResult(args);
            };
            storyboard.Completed += eh;
            storyboard.Begin();
            await tcs.Task;
        }

        public void backToUpFront()
        {
            // Replaces any earlier transform, so a reset also drops any drag offset left over from
            // before. The new transform starts at X = 0, which matches page 0.
            PanelFTWB.RenderTransform = null;
            m_translateTransform = new TranslateTransform();
            PanelFTWB.RenderTransform = m_translateTransform;
            m_nCurPage = 0;

            m_fSlidePos = new double[m_nTotalPage];

            m_fSlidePos[0] = 0;
            for (int i = 1; i < m_nTotalPage; i++)
            {
                // Each step adds one picture plus one gap (560 + 215 = 775), giving 0, 775, 1550,
                // … up to 5425 for page 7.
                m_fSlidePos[i] = m_fSlidePos[i - 1] + m_fWidthOfPic + m_fInterval;
            }
            // Centers the first picture in the window, e.g. a width of 1366 gives (1366 − 560) / 2
            // = 403.
            double fLeftMargin = (App.m_WindowWidth - m_fWidthOfPic) / 2;
            GridFTWB1.Margin = new Thickness(fLeftMargin, 0, m_fInterval, 0);
        }

        /// <summary>
        /// Optional callback; OnButtonClick checks it for null before calling it.
        /// </summary>
        public Action OnNextButtonClick;
    }
}
