using System.Windows.Controls;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for AuxIOView.xaml
    /// </summary>
    public partial class AuxIOView : UserControl
    {
        public AuxIOView()
        {
            InitializeComponent();
        }
    }
}
