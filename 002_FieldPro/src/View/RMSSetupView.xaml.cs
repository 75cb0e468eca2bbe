using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using FieldPro.Misc;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for RMSSetupView.xaml
    /// </summary>
    public partial class RMSSetupView : Window
    {
        public RMSSetupView()
        {
            InitializeComponent();
            // Closes only on a message with OpenWindow false; messages that ask to open leave the
            // window alone.
            Messenger.Default.Register<OpenCloseRMSSetupWindowMessage>(this,
                message =>
                {
                    if (!message.OpenWindow)
                    {
                        Close();
                    }
                }
            );
        }
    }
}
