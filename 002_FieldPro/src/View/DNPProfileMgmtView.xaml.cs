using System.Windows;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for DNPProfileMgmtView.xaml
    /// </summary>
    public partial class DNPProfileMgmtView : Window
    {
        public DNPProfileMgmtView()
        {
            InitializeComponent();
        }

        private void OnExit(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
