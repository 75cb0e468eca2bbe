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
    }
}
