using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using FieldPro.Misc;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for V2LogoView.xaml
    /// </summary>
    public partial class V2LogoView : Window
    {
        public V2LogoView()
        {
            InitializeComponent();
            // Closes only on a message with OpenWindow false; messages that ask to open leave the
            // window alone.
            Messenger.Default.Register<OpenCloseV2LogoWindowMessage>(this,
                message =>
                {
                    if (!message.OpenWindow)
                    {
                        Close();
                    }
                }
            );
        }

        private void CustomLogoOnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Filtering works on the Win32 virtual key code rather than the WPF Key value, so the
            // numeric range below refers to virtual key codes.
            var key = KeyInterop.VirtualKeyFromKey(e.Key);

            //allow only keys with virtual key codes 32 to 95 or backspace
            if (key >= 32 && key <= 95 || key == 8)
            {
            }
            else
            {
                // Marking the event handled stops every key outside the allowed range from
                // reaching the text input.
                e.Handled = true;
            }
        }
    }
}
