using System.Windows;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for DNPValuesView.xaml
    /// </summary>
    public partial class DNPValuesView : Window
    {
        public DNPValuesView()
        {
            InitializeComponent();
        }

        private void OnExit(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
