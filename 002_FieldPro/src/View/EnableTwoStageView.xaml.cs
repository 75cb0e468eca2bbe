using System.Windows;
using FieldPro.Misc;

namespace FieldPro.View
{
    /// <summary>
    /// Asks whether the two-stage trip mode just chosen is wanted; No puts the previous mode back.
    /// </summary>
    public partial class EnableTwoStageView : Dialog
    {
        public EnableTwoStageView()
        {
            InitializeComponent();
        }

        private void OnYes(object sender, RoutedEventArgs e)
        {
            result = MessageBoxResult.Yes;
            Close();
        }

        private void OnNo(object sender, RoutedEventArgs e)
        {
            result = MessageBoxResult.No;
            Close();
        }
    }
}
