using System.Windows.Controls;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for ItemPanelView.xaml
    /// </summary>
    public partial class ItemPanelView : UserControl
    {
        public ItemPanelView()
        {
            InitializeComponent();
        }
    }
}
