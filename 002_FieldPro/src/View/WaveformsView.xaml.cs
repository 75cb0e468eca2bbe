using System.Windows.Controls;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for WaveformsView.xaml
    /// </summary>
    public partial class WaveformsView : UserControl
    {
        public WaveformsView()
        {
            InitializeComponent();
        }
    }
}
