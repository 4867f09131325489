namespace IrisClientMetro
{
    public sealed partial class PageLogin : global::IrisClientMetro.Common.LayoutAwarePage, global::Windows.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", " 4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void Connect(int connectionId, object target)
        {
        switch(connectionId)
            {
            case 1:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element1 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element1).Click += this.BtnProductImproveYes_Click;
                }
                break;
            case 2:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element2 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element2).Click += this.BtnProductImproveNo_Click;
                }
                break;
            case 3:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element3 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element3).Click += this.BtnPopupSendPasswordOK_Click;
                }
                break;
            case 4:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element4 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element4).Click += this.Btn2SVVerify_Click;
                }
                break;
            case 5:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element5 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element5).Click += this.Btn2SVCancel_Click;
                }
                break;
            case 6:
                {
                    global::Windows.UI.Xaml.UIElement element6 = (global::Windows.UI.Xaml.UIElement)(target);
                    ((global::Windows.UI.Xaml.UIElement)element6).KeyUp += this.Txt2SVCode_KeyUp;
                }
                break;
            case 7:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element7 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element7).Click += this.BtnContinue_Click;
                }
                break;
            case 8:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element8 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element8).Click += this.BtnGo_Click;
                }
                break;
            case 9:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element9 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element9).Click += this.BtnAgreeTOS_Click;
                }
                break;
            case 10:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element10 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element10).Click += this.BtnDisagreeTOS_Click;
                }
                break;
            case 11:
                {
                    global::Windows.UI.Xaml.UIElement element11 = (global::Windows.UI.Xaml.UIElement)(target);
                    ((global::Windows.UI.Xaml.UIElement)element11).PointerPressed += this.PanelLogin_PointerPressed;
                }
                break;
            case 12:
                {
                    global::Windows.UI.Xaml.UIElement element12 = (global::Windows.UI.Xaml.UIElement)(target);
                    ((global::Windows.UI.Xaml.UIElement)element12).PointerPressed += this.PanelLogin_PointerPressed;
                }
                break;
            case 13:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element13 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element13).Click += this.BtnForgetPassword_Click;
                }
                break;
            case 14:
                {
                    global::Windows.UI.Xaml.Controls.TextBox element14 = (global::Windows.UI.Xaml.Controls.TextBox)(target);
                    ((global::Windows.UI.Xaml.Controls.TextBox)element14).TextChanged += this.TxtBoxForgotPwdEmail_TextChanged;
                    global::Windows.UI.Xaml.UIElement element14RootVisual = ((global::Windows.UI.Xaml.UIElement)element14);
                    element14RootVisual.GotFocus += this.TxtBoxForgotPwdEmail_TextChanged;
                    element14RootVisual.LostFocus += this.TxtBoxForgotPwdEmail_Unfocus;
                    element14RootVisual.KeyUp += this.TxtBoxForgotPwdEmail_KeyUp;
                }
                break;
            case 15:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element15 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element15).Click += this.BtnBackForgotPwd_Click;
                }
                break;
            case 16:
                {
                    global::Windows.UI.Xaml.UIElement element16 = (global::Windows.UI.Xaml.UIElement)(target);
                    ((global::Windows.UI.Xaml.UIElement)element16).PointerPressed += this.PanelLogin_PointerPressed;
                }
                break;
            case 17:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element17 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element17).Click += this.BtnLogin_Click;
                }
                break;
            case 18:
                {
                    global::Windows.UI.Xaml.Controls.TextBox element18 = (global::Windows.UI.Xaml.Controls.TextBox)(target);
                    global::Windows.UI.Xaml.UIElement element18RootVisual = ((global::Windows.UI.Xaml.UIElement)element18);
                    element18RootVisual.GotFocus += this.TxtBoxLoginEmailFocus;
                    element18RootVisual.LostFocus += this.TxtBoxLoginEmailUnFocus;
                    ((global::Windows.UI.Xaml.Controls.TextBox)element18).TextChanged += this.TxtBoxLoginEmailChanged;
                    element18RootVisual.KeyUp += this.PasswordBoxLoginPassword_KeyUp;
                }
                break;
            case 19:
                {
                    global::Windows.UI.Xaml.UIElement element19 = (global::Windows.UI.Xaml.UIElement)(target);
                    global::Windows.UI.Xaml.UIElement element19RootVisual = ((global::Windows.UI.Xaml.UIElement)element19);
                    element19RootVisual.GotFocus += this.TxtPasswordBoxLoginPasswordFocus;
                    element19RootVisual.LostFocus += this.TxtPasswordBoxLoginPasswordUnfocus;
                }
                break;
            case 20:
                {
                    global::Windows.UI.Xaml.Controls.PasswordBox element20 = (global::Windows.UI.Xaml.Controls.PasswordBox)(target);
                    ((global::Windows.UI.Xaml.Controls.PasswordBox)element20).PasswordChanged += this.PasswordBoxLoginPasswordChanged;
                    global::Windows.UI.Xaml.UIElement element20RootVisual = ((global::Windows.UI.Xaml.UIElement)element20);
                    element20RootVisual.GotFocus += this.PasswordBoxLoginPasswordFocus;
                    element20RootVisual.LostFocus += this.PasswordBoxLoginPasswordUnFocus;
                    element20RootVisual.KeyUp += this.PasswordBoxLoginPassword_KeyUp;
                }
                break;
            case 21:
                {
                    global::Windows.UI.Xaml.UIElement element21 = (global::Windows.UI.Xaml.UIElement)(target);
                    ((global::Windows.UI.Xaml.UIElement)element21).PointerReleased += this.TextBlockForgotPwd_PointerReleased;
                }
                break;
            case 22:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ToggleButton element22 = (global::Windows.UI.Xaml.Controls.Primitives.ToggleButton)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ToggleButton)element22).Unchecked += this.CheckBoxStayLogin_Unchecked;
                }
                break;
            case 23:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element23 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element23).Click += this.BtnBackLogin_Click;
                }
                break;
            case 24:
                {
                    global::Windows.UI.Xaml.UIElement element24 = (global::Windows.UI.Xaml.UIElement)(target);
                    ((global::Windows.UI.Xaml.UIElement)element24).PointerPressed += this.PanelLogin_PointerPressed;
                }
                break;
            case 25:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element25 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element25).Click += this.BtnCreateAccount_Click;
                }
                break;
            case 26:
                {
                    global::Windows.UI.Xaml.Controls.TextBox element26 = (global::Windows.UI.Xaml.Controls.TextBox)(target);
                    ((global::Windows.UI.Xaml.Controls.TextBox)element26).TextChanged += this.TxtBoxCreateEmailChanged;
                    global::Windows.UI.Xaml.UIElement element26RootVisual = ((global::Windows.UI.Xaml.UIElement)element26);
                    element26RootVisual.LostFocus += this.MailBoxUnFocus;
                    element26RootVisual.GotFocus += this.TxtBoxCreateEmail_GotFocus;
                    element26RootVisual.KeyUp += this.TxtBoxCreateEmail_KeyUp;
                }
                break;
            case 27:
                {
                    global::Windows.UI.Xaml.Controls.TextBox element27 = (global::Windows.UI.Xaml.Controls.TextBox)(target);
                    ((global::Windows.UI.Xaml.Controls.TextBox)element27).TextChanged += this.TxtBoxCreateConfirmEmailChanged;
                    global::Windows.UI.Xaml.UIElement element27RootVisual = ((global::Windows.UI.Xaml.UIElement)element27);
                    element27RootVisual.LostFocus += this.ConfirmMailBoxUnFocus;
                    element27RootVisual.GotFocus += this.TxtBoxCreateConfirmEmail_GotFocus;
                }
                break;
            case 28:
                {
                    global::Windows.UI.Xaml.Controls.PasswordBox element28 = (global::Windows.UI.Xaml.Controls.PasswordBox)(target);
                    ((global::Windows.UI.Xaml.Controls.PasswordBox)element28).PasswordChanged += this.PasswordBoxCreatePasswordChanged;
                    global::Windows.UI.Xaml.UIElement element28RootVisual = ((global::Windows.UI.Xaml.UIElement)element28);
                    element28RootVisual.GotFocus += this.PasswordBoxCreatePasswordFocus;
                    element28RootVisual.LostFocus += this.PasswordBoxCreatePasswordUnFocus;
                    element28RootVisual.KeyUp += this.TxtBoxCreateEmail_KeyUp;
                }
                break;
            case 29:
                {
                    global::Windows.UI.Xaml.UIElement element29 = (global::Windows.UI.Xaml.UIElement)(target);
                    ((global::Windows.UI.Xaml.UIElement)element29).GotFocus += this.TextPasswordBoxCreatePasswordFocus;
                }
                break;
            case 30:
                {
                    global::Windows.UI.Xaml.Controls.PasswordBox element30 = (global::Windows.UI.Xaml.Controls.PasswordBox)(target);
                    ((global::Windows.UI.Xaml.Controls.PasswordBox)element30).PasswordChanged += this.PasswordBoxCreateConfirmPasswordChanged;
                    global::Windows.UI.Xaml.UIElement element30RootVisual = ((global::Windows.UI.Xaml.UIElement)element30);
                    element30RootVisual.KeyUp += this.TxtBoxCreateEmail_KeyUp;
                    element30RootVisual.GotFocus += this.PasswordBoxCreateConfirmPasswordFocus;
                    element30RootVisual.LostFocus += this.PasswordBoxCreateConfirmPasswordUnFocus;
                }
                break;
            case 31:
                {
                    global::Windows.UI.Xaml.UIElement element31 = (global::Windows.UI.Xaml.UIElement)(target);
                    ((global::Windows.UI.Xaml.UIElement)element31).GotFocus += this.TextPasswordBoxCreateConfirmPasswordFocus;
                }
                break;
            case 32:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element32 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element32).Click += this.BtnBackCreateAccount_Click;
                }
                break;
            case 33:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element33 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element33).Click += this.BtnQuickLogin_Click;
                }
                break;
            case 34:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element34 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element34).Click += this.BtnSlideToPageCreateAccount_Click;
                }
                break;
            case 35:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element35 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element35).Click += this.BtnSlideToPageLogin_Click;
                }
                break;
            case 36:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element36 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element36).Click += this.BtnSlideToPageCreateAccount_Click;
                }
                break;
            case 37:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element37 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element37).Click += this.BtnSlideToPageLogin_Click;
                }
                break;
            default:
                break;
            }
            this._contentLoaded = true;
        }
    }
}
