using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using FieldPro.Misc;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for AboutView.xaml
    /// </summary>
    public partial class AboutView : Window
    {
        public AboutView()
        {
            InitializeComponent();
            // Closes only on a message with OpenWindow false; messages that ask to open leave the
            // window alone.
            Messenger.Default.Register<OpenCloseAboutWindowMessage>(this,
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
