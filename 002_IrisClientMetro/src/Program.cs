using System.Threading;
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml;

namespace IrisClientMetro
{
    /// <summary>
    /// Override of the application Main.
    /// Runs the app.
    /// </summary>
    public static class Program
    {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", " 4.0.0.0")]
        private static void Main(string[] args)
        {
            global::WinRT.ComWrappersSupport.InitializeComWrappers();
            Application.Start((p) =>
            {
                SynchronizationContext.SetSynchronizationContext(new global::Windows.System.DispatcherQueueSynchronizationContext(global::Windows.System.DispatcherQueue.GetForCurrentThread()));
                new App();
            });
        }
    }
}
