using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using FieldPro.Misc;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for FirmwareUpdateView.xaml
    /// </summary>
    public partial class FirmwareUpdateView : Window
    {
        public FirmwareUpdateView()
        {
            InitializeComponent();
            Messenger.Default.Register<OpenCloseFirmwareUpdateWindowMessage>(this,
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
