using System.Windows;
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

        private void OnSaveJPG(object sender, RoutedEventArgs e)
        {
            TracesPicture.SaveJPG(Traces);
        }

        private void OnPrint(object sender, RoutedEventArgs e)
        {
            TracesPicture.Print(Traces);
        }
    }
}
