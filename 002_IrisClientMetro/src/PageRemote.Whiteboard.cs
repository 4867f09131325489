/*
 * Handles the remote page's whiteboard side: dragging the onboarding panel between pages, clearing
 * the text input when a timer fires, setting up a whiteboard session, and sharing a saved image. A
 * horizontal drag moves PanelFTUE through a shared composite transform, and on release it snaps to
 * the current, next or previous page. Session setup either shows the first-use intro and writes a
 * settings node recording that it was seen, or shows a hint that closes itself after eight
 * seconds. It then copies the user's swipe and auto-clear settings into the session's annotation
 * info.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Graphics.Display;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using IrisClientMetro.Common;
using IrisClientMetro.Settings;
using MetroHelpers;
using Windows.Storage.Pickers.Provider;
using Windows.Storage;
using System.Collections.Concurrent;
using Windows.System.Display;
using Windows.System;
using Windows.UI.Xaml.Media.Imaging;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Graphics.Imaging;
using Windows.UI;
using Windows.Security.Cryptography.Core;
using Windows.UI.Popups;
using Windows.ApplicationModel;
using Windows.UI.Xaml.Shapes;

namespace IrisClientMetro
{
    public sealed partial class PageRemote : LayoutAwarePage
    {
       
        private async void m_ScrollViewer_ManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
        {
            ApplicationViewState stateVisual = ApplicationView.Value;

            // While this flag is set, each new drag step ends the gesture at once, so no movement
            // is applied.
            if (m_bForceManipulationsToEnd)
            {
                e.Complete();
                return;
            }

            if (m_bDisablePageScroll == false)
            {
                if (stateVisual != ApplicationViewState.Snapped)
                {
                    // The total offset, not the step's delta, drives the transform, so the panel
                    // follows the finger from where the gesture began; the completed handler
                    // resets it to 0.
                    m_fAccumTransitionX += e.Delta.Translation.X;
                    m_CompositeTransform.TranslateX = m_fAccumTransitionX;
                    // Page 1 or lower does not slide on a rightward drag (positive X), and page 2
                    // or higher does not slide on a leftward drag, though TranslateX above is
                    // still updated.
                    if (m_CurIndex <= 1 && m_fAccumTransitionX > 0
                        || m_CurIndex >= 2 && m_fAccumTransitionX < 0)
                    {
                        // ignore
                    }
                    else
                    {
                        await SlideFlipView(PanelFTUE, TimeSpan.FromSeconds(0.05), e.Delta.Translation.X);
                    }
                }
            }

            e.Handled = true;
        }

        private async void m_ScrollViewer_ManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
        {
            ApplicationViewState stateVisual = ApplicationView.Value;

            if (m_bDisablePageScroll == false)
            {
                if (stateVisual != ApplicationViewState.Snapped)
                {
                    // A release must pass 100 pixels either way to change page; anything shorter
                    // springs back to the current index. For example, releasing at -150 from index
                    // 1 moves to index 2 when PAGE_COUNT is above 2.
                    if (m_CompositeTransform.TranslateX < -100)
                    {
                        if (m_CurIndex < PAGE_COUNT - 1)
                            m_CurIndex++;

                        await TransitionFlipView(PanelFTUE, TimeSpan.FromSeconds(0.5), m_CurIndex);
                    }
                    else if (m_CompositeTransform.TranslateX > 100)
                    {
                        // The lower bound is 1, not 0, so a rightward swipe never goes below page
                        // 1.
                        if (m_CurIndex > 1)
                            m_CurIndex--;

                        await TransitionFlipView(PanelFTUE, TimeSpan.FromSeconds(0.5), m_CurIndex);
                    }
                    else
                    {
                        await TransitionFlipView(PanelFTUE, TimeSpan.FromSeconds(0.5), m_CurIndex);
                    }

                    e.Handled = true;
                    m_fAccumTransitionX = 0;
                }
            }
        }

        /// <summary>
        /// Attaches a one-shot handler only: the caller must set the interval and start the timer.
        /// When it fires, the timer stops and both text boxes are emptied.
        /// </summary>
        private void ClearInputTextOnTick(DispatcherTimer timer)
        {
            timer.Tick += (objA, objB) =>
            {
                timer.Stop();
                TextBoxBuffer.Text = "";
                InputTB.Text = "";
            };
        }

        private async void InitWhiteboardSession(App appCurrent)
        {
            SettingItem rootItem = appCurrent.RootSettingItem;
            SettingItem firstTimeItem = rootItem.Find("FirstTimeUsingWB");
            // No stored flag means the whiteboard has not been used before, so the intro is shown
            // with the app bar hidden until its next button is pressed.
            if (firstTimeItem == null)
            {
                AppBar(false);
                ssvFTWB.backToUpFront();
                GridFTWB.Visibility = Visibility.Visible;
                ssvFTWB.OnNextButtonClick = () =>
                {
                    GridFTWB.Visibility = Visibility.Collapsed;
                    // The handler removes itself so that later next-button clicks do not collapse
                    // the intro grid again.
                    ssvFTWB.OnNextButtonClick = null;
                    AppBar(true);
                };

                // The flag is written under a new "WB" node and saved at once, so later sessions
                // take the hint branch.
                SettingItem wbItem = new SettingItem();
                wbItem.Name = "WB";
                firstTimeItem = new SettingItem();
                firstTimeItem.Name = "FirstTimeUsingWB";
                firstTimeItem.Value = false;
                wbItem.Add(firstTimeItem);
                appCurrent.RootSettingItem.Add(wbItem);
                await appCurrent.SaveSettingFile(appCurrent.RootSettingItem);
            }
            else
            {
                GridWBSessionHint.Visibility = Visibility.Visible;
                GridWBSessionHint.Opacity = 0.8;
                txtWBSessionHint.Text = App.GetResString("WB_053");
                sbWBSessionHint.Begin();

                // Hides the hint after 8000 ms; the timer stops itself so this runs once.
                DispatcherTimer tmr2 = new DispatcherTimer();
                tmr2.Interval = TimeSpan.FromMilliseconds(8000);
                tmr2.Tick += (sender2, obj2) =>
                {
                    tmr2.Stop();
                    GridWBSessionHint.Visibility = Visibility.Collapsed;
                };
                tmr2.Start();
            }

            m_annoToolBar.doSyncCommand(true);

            // Both settings are stored as numbers; any value above 0 counts as on.
            if (appCurrent.UserSettingFile.TwoFingerSwipe > 0)
            {
                appCurrent.RemoteSessionData.AnnotationInfo.TwoFingerSwipe = true;
            }
            else
            {
                appCurrent.RemoteSessionData.AnnotationInfo.TwoFingerSwipe = false;
            }
            Enable2FingerSwipe(appCurrent.RemoteSessionData.AnnotationInfo.TwoFingerSwipe);

            if (appCurrent.UserSettingFile.AutoClear > 0)
            {
                appCurrent.RemoteSessionData.AnnotationInfo.AutoClear = true;
            }
            else
            {
                appCurrent.RemoteSessionData.AnnotationInfo.AutoClear = false;
            }
        }

        private async void OnDataRequested(DataTransferManager sender, DataRequestedEventArgs args)
        {
            App appCurrent = App.GetAppInstance();
            args.Request.Data.Properties.Title = "Selrono Whiteboard Image";
            args.Request.Data.Properties.ContentSourceApplicationLink = new Uri("ms-sdk-sharesourcecs:navigate?page=" + this.GetType().Name);

            // The deferral keeps the share request open while the file is read asynchronously.
            DataRequestDeferral deferral = args.Request.GetDeferral();
            IAsyncOperation<StorageFile> operation = ApplicationData.Current.LocalFolder.GetFileAsync("data\\image.jpg");
            operation.Completed += (asyncOp, asyncStatus) =>
            {
                StorageFile file = null;
                try
                {
                    try
                    {
                        file = asyncOp.GetResults();
                        List<StorageFile> storageItems = new List<StorageFile>();
                        storageItems.Add(file);
                        args.Request.Data.SetStorageItems(storageItems);
                    }
                    catch (Exception ex)
                    {
                        // A missing file is only logged, so the share goes ahead with no storage
                        // items.
                        App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("File 'image.jpg' not found"), ex);
                    }
                }
                finally
                {
                    // Runs on success or failure, so the remote side always gets the DONE
                    // file-transfer message and the deferral is always completed.
                    this.CurrentConnectManager.AnnotationSendFileTransferCommandChannelMessage(FILE_TRANSFER.DONE, appCurrent.RemoteSessionData.Address, appCurrent.RemoteSessionData.PortCommand, null, appCurrent.RemoteSessionData.StreamerKey);
                    deferral.Complete();
                }
            };
        }
    }
}
