using System.Windows;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for SetSerialView.xaml
    /// </summary>
    public partial class SetSerialView : Window
    {
        public SetSerialView()
        {
            InitializeComponent();
        }
    }
}
