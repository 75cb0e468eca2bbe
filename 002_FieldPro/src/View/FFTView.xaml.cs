using System.Windows.Controls;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for FFTView.xaml
    /// </summary>
    public partial class FFTView : UserControl
    {
        public FFTView()
        {
            InitializeComponent();
        }
    }
}
