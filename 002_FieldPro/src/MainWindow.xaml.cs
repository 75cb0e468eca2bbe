using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using FieldPro.Misc;

namespace FieldPro
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // The splash screen that opened this window closes once it is shown.
            Loaded += (s, e) => Messenger.Default.Send(new OpenCloseSplashScreenWindowMessage(false));
        }
    }
}
