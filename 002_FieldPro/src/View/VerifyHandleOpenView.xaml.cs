using System.Windows;
using FieldPro.Misc;

namespace FieldPro.View
{
    /// <summary>
    /// Asks the user to confirm that the protector's handle is open; OK confirms, closing cancels.
    /// </summary>
    public partial class VerifyHandleOpenView : Dialog
    {
        public VerifyHandleOpenView()
        {
            InitializeComponent();
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            result = MessageBoxResult.OK;
            Close();
        }
    }
}
