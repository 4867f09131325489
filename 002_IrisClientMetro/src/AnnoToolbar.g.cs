namespace IrisClientMetro
{
    partial class AnnoToolbar : global::Windows.UI.Xaml.Controls.Page, global::Windows.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ScrollViewer sv3;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ScrollViewer sv2;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnFlipchart;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnCloseGallery;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnSnapshot;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnGallerySnapshot;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnGallery;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnRecording;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Image divide1;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnPencil;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnHighLighter;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnLinesAndShapes;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnText;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnEraser;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnLaserPointer;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Image divide2;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnUndo;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnRedo;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnPage;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnEffect;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnConfig;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnAnnoSwitch;
        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///src/AnnoToolbar.xaml"), global::Windows.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);

            sv3 = (global::Windows.UI.Xaml.Controls.ScrollViewer)this.FindName("sv3");
            sv2 = (global::Windows.UI.Xaml.Controls.ScrollViewer)this.FindName("sv2");
            btnFlipchart = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnFlipchart");
            btnCloseGallery = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnCloseGallery");
            btnSnapshot = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnSnapshot");
            btnGallerySnapshot = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnGallerySnapshot");
            btnGallery = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnGallery");
            btnRecording = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnRecording");
            divide1 = (global::Windows.UI.Xaml.Controls.Image)this.FindName("divide1");
            btnPencil = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnPencil");
            btnHighLighter = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnHighLighter");
            btnLinesAndShapes = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnLinesAndShapes");
            btnText = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnText");
            btnEraser = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnEraser");
            btnLaserPointer = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnLaserPointer");
            divide2 = (global::Windows.UI.Xaml.Controls.Image)this.FindName("divide2");
            btnUndo = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnUndo");
            btnRedo = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnRedo");
            btnPage = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnPage");
            btnEffect = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnEffect");
            btnConfig = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnConfig");
            btnAnnoSwitch = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnAnnoSwitch");
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void Connect(int connectionId, object target)
        {
            switch(connectionId)
            {
            case 1:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element1 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element1.Click += this.OnbtnFlipchartClick;
                }
                break;
            case 2:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element2 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element2.Click += this.OnbtnCloseGalleryClick;
                }
                break;
            case 3:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element3 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element3.Click += this.OnbtnSnapshotClick;
                }
                break;
            case 4:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element4 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element4.Click += this.OnbtnSnapshotClick;
                }
                break;
            case 5:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element5 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element5.Click += this.OnbtnGalleryClick;
                }
                break;
            case 6:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element6 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element6.Click += this.OnbtnRecordingClick;
                }
                break;
            case 7:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element7 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element7.Click += this.OnbtnPencilClick;
                }
                break;
            case 8:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element8 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element8.Click += this.OnbtnHighLighterClick;
                }
                break;
            case 9:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element9 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element9.Click += this.OnbtnLinesAndShapesClick;
                }
                break;
            case 10:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element10 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element10.Click += this.OnbtnTextClick;
                }
                break;
            case 11:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element11 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element11.Click += this.OnbtnEraserClick;
                }
                break;
            case 12:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element12 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element12.Click += this.OnbtnLaserPointerClick;
                }
                break;
            case 13:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element13 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element13.Click += this.OnbtnUndoClick;
                }
                break;
            case 14:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element14 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element14.Click += this.OnbtnRedoClick;
                }
                break;
            case 15:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element15 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element15.Click += this.OnbtnPageClick;
                }
                break;
            case 16:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element16 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element16.Click += this.OnbtnEffectClick;
                }
                break;
            case 17:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element17 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element17.Click += this.OnbtnConfigClick;
                }
                break;
            case 18:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element18 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element18.Click += this.OnbtnAnnoSwitchClick;
                }
                break;
            default:
                break;
            }
            this._contentLoaded = true;
        }
    }
}
