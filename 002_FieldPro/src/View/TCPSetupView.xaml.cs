using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using FieldPro.Misc;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for TCPSetupView.xaml
    /// </summary>
    public partial class TCPSetupView : Window
    {
        public TCPSetupView()
        {
            InitializeComponent();
            // Closes only on a message with OpenWindow false; messages that ask to open leave the
            // window alone.
            Messenger.Default.Register<OpenCloseTCPSetupWindowMessage>(this,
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
