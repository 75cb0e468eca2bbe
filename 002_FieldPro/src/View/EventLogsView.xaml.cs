using System.Windows;
using System.Windows.Controls;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for EventLogsView.xaml
    /// </summary>
    public partial class EventLogsView : UserControl
    {
        public EventLogsView()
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
