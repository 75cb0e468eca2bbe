using System.Windows.Controls;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for PolarView.xaml
    /// </summary>
    public partial class PolarView : UserControl
    {
        public PolarView()
        {
            InitializeComponent();
        }
    }
}
