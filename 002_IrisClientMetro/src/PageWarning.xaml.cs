/*
 * Sizes a warning control to fill the current window and lets callers set its title and message
 * text. The constructor hooks the window's SizeChanged event and runs the layout once, so the grid
 * matches the window before any resize happens. Each layout pass rebuilds the rows as a quarter, a
 * half and a quarter of the window height. It rebuilds the columns as a fixed 800-wide centre
 * between two equal margins. The OK button closes the control when a Popup hosts it.
 */
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using IrisClientMetro;


// The User Control item template is documented at http://go.microsoft.com/fwlink/?LinkId=234236

namespace IrisClientMetro
{
    public sealed partial class PageWarning : UserControl
    {
        static int m_nRetryTimes = 0;

        public PageWarning()
        {
            this.InitializeComponent();
            Window currentWindow = Window.Current;

            currentWindow.SizeChanged += OnWindowSizeChanged;


            // Null arguments are fine here because the handler reads Window.Current directly and
            // never reads its parameters.
            OnWindowSizeChanged(null, null);

        }

        private void BtnCancel_Click(object sender, RoutedEventArgs args)
        {


        }

        private void BtnOk_Click(object sender, RoutedEventArgs args)
        {

            // Does nothing unless the control's direct parent is a Popup.
            Popup popup = this.Parent as Popup;
            if(popup !=null)
            popup.IsOpen = false;

        }



        void OnWindowSizeChanged(object sender, WindowSizeChangedEventArgs args)
        {
            App thisapp = App.GetAppInstance();
            if (thisapp == null)
                return;


            // Bounds are truncated to whole units as uint, and the row heights below use integer
            // division. For example, a height of 1002 gives rows of 250, 501 and 250.
            uint dRequiredWidth = (uint)Window.Current.Bounds.Width;
            uint dRequiredHeight = (uint)Window.Current.Bounds.Height;

            this.Width = GridPageWarningMain.Width = dRequiredWidth;


            //设置grid的RowDefinition


            GridPageWarningMain.RowDefinitions.Clear();

            RowDefinition rd1 = new RowDefinition();
            GridLength gl1 = new GridLength(dRequiredHeight / 4);
            rd1.Height = gl1;
            GridPageWarningMain.RowDefinitions.Add(rd1);

            RowDefinition rd2 = new RowDefinition();
            GridLength gl2 = new GridLength(dRequiredHeight / 2);
            rd2.Height = gl2;
            GridPageWarningMain.RowDefinitions.Add(rd2);

            RowDefinition rd3 = new RowDefinition();
            GridLength gl3 = new GridLength(dRequiredHeight / 4);
            rd3.Height = gl3;
            GridPageWarningMain.RowDefinitions.Add(rd3);

            GridPageWarningMain.ColumnDefinitions.Clear();

            ColumnDefinition cd0 = new ColumnDefinition();
            // The side columns split the width left over by the 800-wide centre. For example, a
            // width of 1366 gives margins of 283 each.
            cd0.Width = new GridLength((dRequiredWidth-800) / 2);
            GridPageWarningMain.ColumnDefinitions.Add(cd0);

            ColumnDefinition cd1 = new ColumnDefinition();
            cd1.Width = new GridLength(800);
            GridPageWarningMain.ColumnDefinitions.Add(cd1);

            ColumnDefinition cd2 = new ColumnDefinition();
            cd2.Width = new GridLength((dRequiredWidth - 800) / 2);
            GridPageWarningMain.ColumnDefinitions.Add(cd2);

            Grid1MsgWarningMain.Height = Window.Current.Bounds.Height / 2;


        }

        //外围调用
        public void setContent(string strTitle, string strMsg)
        {


            TxtTitleMsg.Text = strTitle;
            TxtMsg.Text = strMsg;


        }




    }
}
