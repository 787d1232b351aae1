using System.Windows;
using _pelriRix.code.Notify;

namespace _pelriRix
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            NotifyEngine.Start(Dispatcher);
            new MainWindow().Show();
        }

        /// <summary>
        /// NotifyEngine.Stop is not called: the engine thread is a background thread.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            Settings.Current.Save();
            base.OnExit(e);
        }
    }
}
