using System.Windows;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for ARTTestView.xaml
    /// </summary>
    public partial class ARTTestView : Window
    {
        public ARTTestView()
        {
            InitializeComponent();
        }

        private void OnExit(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
