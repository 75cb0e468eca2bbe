using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using FieldPro.Misc;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for RetrieveSettingsFromStringView.xaml
    /// </summary>
    public partial class RetrieveSettingsFromStringView : Window
    {
        public RetrieveSettingsFromStringView()
        {
            InitializeComponent();
            // Closes only on a message with OpenWindow false; messages that ask to open leave the
            // window alone.
            Messenger.Default.Register<OpenCloseRetrieveSettingsFromStringWindowMessage>(this,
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
