#pragma warning disable 1591

namespace IrisClientMetro
{
    partial class AnnotationHelp : global::Windows.UI.Xaml.Controls.UserControl
    {

        /// <summary>
        /// Set once content is loaded so InitializeComponent never loads the XAML or looks up the
        /// named fields a second time.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent()
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///src/AnnotationHelp.xaml"), global::Windows.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}

#pragma warning restore 1591
