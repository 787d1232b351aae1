/*
 * Shows the notification engine's message collection in the message list and the current settings'
 * location list in the location grid.
 */
using System.Windows;
using _pelriRix.code.Notify;

namespace _pelriRix
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            MessageList.ItemsSource = NotifyEngine.NotificationMessageCollection;
            LocationGrid.ItemsSource = Settings.Current.LocationSettings;
        }
    }
}
