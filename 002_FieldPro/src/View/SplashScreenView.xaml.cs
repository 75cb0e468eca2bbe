using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using FieldPro.Misc;
using System.Threading;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for SplashScreenView.xaml
    /// </summary>
    public partial class SplashScreenView : Window
    {
        public SplashScreenView()
        {
            InitializeComponent();
            // The splash window stays open until a message with OpenWindow false arrives; an
            // opening message is ignored here.
            Messenger.Default.Register<OpenCloseSplashScreenWindowMessage>(this,
                message =>
                {
                    if (!message.OpenWindow)
                    {
                        Close();
                    }
                }
            );
        }

        private void SplashScreenView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Queued through the dispatcher so the splash window finishes loading and is drawn
            // before the UI thread blocks for one second and then builds the main window.
            Dispatcher.BeginInvoke(new System.Action(() =>
            {
                Thread.Sleep(1000);
                var mainWindow = new MainWindow
                {
                    ShowActivated = true
                };
                mainWindow.Show();
            }));
        }
    }
}
