/*
 * Implements a button whose face image switches between a default and a pressed bitmap, acting as
 * a toggle on its own or as one member of a radio-style set when it has a non-negative GroupId. A
 * static dictionary shared by every instance maps group numbers to their member buttons. Setting
 * GroupId moves the button from its old list to its new one, and setting IsPressed to true clears
 * every other member of the group. Pointer presses on the face image drive that state. The bitmaps
 * stay null until setDefaultIcon runs.
 */
using System.Collections.Generic;
using System;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Media;
using Windows.Foundation;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml;

namespace IrisClientMetro.Common
{
    public sealed partial class ImageButton : Button
    {
        /// <summary>
        /// Assigned only in setDefaultIcon; before that, setting IsPressed puts a null source on
        /// imgFace.
        /// </summary>
        private BitmapImage m_biDefault;
        private BitmapImage m_biHover;
        private BitmapImage m_biPressed;
        private bool m_bIsPressed;

        /// <summary>
        /// Buttons are shared across all instances by group number and stay listed until their
        /// GroupId changes.
        /// </summary>
        static private Dictionary<int, List<ImageButton>> m_dicGroupButtons = new Dictionary<int, List<ImageButton>>();

        public bool IsPressed
        {
            get { return m_bIsPressed; }
            set
            {
                if (value)
                {
                    // GroupId is checked only on presses, so releasing a button never touches its
                    // group.
                    imgFace.Source = m_biPressed;

                    if (GroupId >= 0)
                    {
                        // Each other member is set to false, which re-enters this setter only down
                        // the false branch, so there is no further recursion.
                        setStatesForGroup(GroupId, this);    
                    }
                }
                else
                {
                    imgFace.Source = m_biDefault;
                }

                // Stored last, so while the others are being cleared this button still reports its
                // previous value.
                m_bIsPressed = value;
            }
        }

        public int GroupId
        {
            get { return m_nGroupId; }

            set
            {
                // Negative values mean "no group": the button leaves its old group and joins none.
                saveButtonGroup(m_nGroupId, value);
                
                // Assigned after saveButtonGroup so the old id is still known when leaving the old
                // list.
                m_nGroupId = value;
            }
        }

        private int m_nGroupId = -1;


        public ImageButton()
        {
            this.InitializeComponent();
        }

        private void addToGroup(int nGroupId)
        {
            if (nGroupId >= 0)
            {
                List<ImageButton> lstButtons = null;
                Boolean bRet = m_dicGroupButtons.TryGetValue(nGroupId, out lstButtons);
                if (bRet && lstButtons != null)
                {
                    // Skipping a button that is already listed keeps each list free of duplicates.
                    if (lstButtons.IndexOf(this) < 0)
                    {
                        // A newcomer joining a group that already has a pressed member is forced
                        // to unpressed, so at most one stays pressed; with no pressed member it
                        // keeps its own state.
                        foreach (ImageButton btn in lstButtons)
                        {
                            if (btn.IsPressed)
                            {
                                IsPressed = false;
                                break;
                            }
                        }

                        lstButtons.Add(this);
                    }
                }
                else
                {
                    // The first button with a given id creates that id's list.
                    lstButtons = new List<ImageButton>();
                    lstButtons.Add(this);
                    m_dicGroupButtons.Add(nGroupId, lstButtons);
                }
            }
        }

        private void removeFromGroup(int nGroupId)
        {
            if (nGroupId >= 0)
            {
                List<ImageButton> lstButtons = null;
                Boolean bRet = m_dicGroupButtons.TryGetValue(nGroupId, out lstButtons);
                if (bRet && lstButtons != null)
                {
                    // Emptied lists stay in the dictionary and are reused by later joiners.
                    lstButtons.Remove(this);
                }
            }
        }

        private void saveButtonGroup(int nOldGroupId, int nNewGroupId)
        {
            // Assigning the current id again does nothing, so the button keeps its place and
            // state.
            if (nOldGroupId != nNewGroupId)
            {
                removeFromGroup(nOldGroupId);
                addToGroup(nNewGroupId);
            }
        }

        private void setStatesForGroup(int nGroupId, ImageButton btnPressed)
        {
            if (nGroupId >= 0)
            {
                List<ImageButton> lstButtons = null;
                Boolean bRet = m_dicGroupButtons.TryGetValue(nGroupId, out lstButtons);
                if (bRet && lstButtons != null)
                {
                    foreach (ImageButton btn in lstButtons)
                    {
                        if (btn != btnPressed)
                        {
                            btn.IsPressed = false;
                        }
                    }
                }
            }
        }

        public void setDefaultIcon(string strDefaultIconUri, string strPressedIconUri, string strHoverIconUri)
        {
            if (strDefaultIconUri.IndexOf("ms-appx://") != 0)
            {
                strDefaultIconUri = "ms-appx://" + strDefaultIconUri;
            }
            m_biDefault = new BitmapImage(new Uri(strDefaultIconUri, UriKind.RelativeOrAbsolute));

            if (strHoverIconUri.IndexOf("ms-appx://") != 0)
            {
                strHoverIconUri = "ms-appx://" + strHoverIconUri;
            }
            m_biHover = new BitmapImage(new Uri(strHoverIconUri, UriKind.RelativeOrAbsolute));

            if (strPressedIconUri.IndexOf("ms-appx://") != 0)
            {
                strPressedIconUri = "ms-appx://" + strPressedIconUri;
            }
            m_biPressed = new BitmapImage(new Uri(strPressedIconUri, UriKind.RelativeOrAbsolute));

            // Reapplies the current state so new icons show at once.
            imgFace.Source = (IsPressed) ? m_biPressed : m_biDefault;
        }

        private void OnimgFacePointerPressed(object sender, PointerRoutedEventArgs args)
        {
            // Forwards the event to Button's own pointer handling first.
            base.OnPointerPressed(args);

            if (GroupId >= 0)
            {
                // Clicking an already pressed grouped button is ignored, so a group cannot be left
                // with none pressed by clicking.
                if (!IsPressed)
                {
                    IsPressed = true;
                }  
            }
            else
            {
                // Ungrouped buttons flip state on every press.
                IsPressed = !IsPressed;
            }
        }
    }
}
