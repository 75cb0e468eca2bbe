using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using FieldPro.Interfaces;
using FieldPro.Misc;

namespace FieldPro.View
{
    /// <summary>
    /// Interaction logic for tableDialogView.xaml
    /// </summary>
    public partial class tableDialogView : Window
    {
        /// <summary>
        /// Default returned when the window is closed by any means other than a button.
        /// </summary>
        private MessageBoxResult result = MessageBoxResult.Cancel;

        public tableDialogView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows a modal table and returns the button pressed. When the header count differs from
        /// the data column count, nothing is shown and Cancel is returned. Closing the window
        /// without a button also yields Cancel, the initial value of result.
        /// </summary>
        public static MessageBoxResult Show(string topMessage, string bottomMessage, string title, string[] headerRow, string [,]dataRows, MessageButtonStyle buttonStyle, Window owner = null)
        {
            if (headerRow.Length != dataRows.GetLength(1))
                return MessageBoxResult.Cancel;

            var dialog = new tableDialogView();
            dialog.Owner = owner;
            dialog.Title = title;
            dialog.txtTopMessage.Text = topMessage;
            dialog.txtBottomMessage.Text = bottomMessage;
            // Layout is one table column per header entry, a header row group, then one row group
            // per data row.
            var table = dialog.dataTable;
            table.BorderBrush = new SolidColorBrush(Colors.Black);
            table.BorderThickness = new Thickness(1);
            table.CellSpacing = 0;
            table.FontFamily = new System.Windows.Media.FontFamily("Arial");
            table.FontWeight = FontWeights.Bold;
            // Columns match the header length, which the guard above made equal to the data column
            // count.
            for (int i = 0; i < headerRow.Length; i++)
            {
                table.Columns.Add(new TableColumn() { });
            }

            // Add the first (title) row.
            var row1 = new TableRow();
            for (int i = 0; i < headerRow.Length; i++)
            {
                var cell = new TableCell(new Paragraph(new Run(headerRow[i])));
                cell.BorderBrush = new SolidColorBrush(Colors.Black);
                cell.BorderThickness = new Thickness(1);
                cell.TextAlignment = System.Windows.TextAlignment.Center;
                row1.Cells.Add(cell);
            }
            var group1 = new TableRowGroup();
            group1.Rows.Add(row1);
            table.RowGroups.Add(group1);

            // Add the data rows.
            for (int row = 0; row < dataRows.GetLength(0); row++)
            {
                row1 = new TableRow();
                for (int column = 0; column < dataRows.GetLength(1); column++)
                {
                    var cell = new TableCell(new Paragraph(new Run(dataRows[row, column])));
                    cell.BorderBrush = new SolidColorBrush(Colors.Black);
                    cell.BorderThickness = new Thickness(1);
                    cell.TextAlignment = System.Windows.TextAlignment.Center;
                    row1.Cells.Add(cell);
                }
                var group = new TableRowGroup();
                group.Rows.Add(row1);
                table.RowGroups.Add(group);
            }

            // Each style sets which buttons show and what result they store before closing. A
            // style not listed here leaves the buttons as the markup defines them, with no click
            // handlers added.
            switch (buttonStyle)
            {
                case MessageButtonStyle.OK:
                    dialog.btnAffirm.Content = "OK";
                    dialog.btnAffirm.Click += (sender, e) =>
                    {
                        dialog.result = MessageBoxResult.OK;
                        dialog.Close();
                    };
                    dialog.btnAffirm.Visibility = Visibility.Visible;
                    // Hidden rather than Collapsed, so unused buttons still take up their layout
                    // space.
                    dialog.btnNegative.Visibility = Visibility.Hidden;
                    dialog.btnCancel.Visibility = Visibility.Hidden;
                    break;
                case MessageButtonStyle.OKCancel:
                    dialog.btnAffirm.Content = "OK";
                    dialog.btnAffirm.Click += (sender, e) =>
                    {
                        dialog.result = MessageBoxResult.OK;
                        dialog.Close();
                    };
                    dialog.btnAffirm.Visibility = Visibility.Visible;
                    dialog.btnCancel.Content = "Cancel";
                    dialog.btnCancel.Click += (sender, e) =>
                    {
                        dialog.result = MessageBoxResult.Cancel;
                        dialog.Close();
                    };
                    dialog.btnCancel.Visibility = Visibility.Visible;
                    dialog.btnNegative.Visibility = Visibility.Hidden;
                    break;
                case MessageButtonStyle.YesNo:
                    dialog.btnAffirm.Content = "Yes";
                    dialog.btnAffirm.Click += (sender, e) =>
                    {
                        dialog.result = MessageBoxResult.Yes;
                        dialog.Close();
                    };
                    dialog.btnAffirm.Visibility = Visibility.Visible;
                    dialog.btnNegative.Content = "No";
                    dialog.btnNegative.Click += (sender, e) =>
                    {
                        dialog.result = MessageBoxResult.No;
                        dialog.Close();
                    };
                    dialog.btnNegative.Visibility = Visibility.Visible;
                    dialog.btnCancel.Visibility = Visibility.Hidden;
                    break;
                case MessageButtonStyle.YesNoCancel:
                    dialog.btnAffirm.Content = "Yes";
                    dialog.btnAffirm.Click += (sender, e) =>
                    {
                        dialog.result = MessageBoxResult.Yes;
                        dialog.Close();
                    };
                    dialog.btnAffirm.Visibility = Visibility.Visible;
                    dialog.btnNegative.Content = "No";
                    dialog.btnNegative.Click += (sender, e) =>
                    {
                        dialog.result = MessageBoxResult.No;
                        dialog.Close();
                    };
                    dialog.btnNegative.Visibility = Visibility.Visible;
                    dialog.btnCancel.Content = "Cancel";
                    dialog.btnCancel.Click += (sender, e) =>
                    {
                        dialog.result = MessageBoxResult.Cancel;
                        dialog.Close();
                    };
                    dialog.btnCancel.Visibility = Visibility.Visible;
                    break;
            }

            // Without an owner, CenterOwner has nothing to centre on, so the dialog is placed by
            // hand around the stored main window centre once its size is known.
            if (dialog.Owner == null)
            {
                dialog.WindowStartupLocation = WindowStartupLocation.Manual;
                dialog.Loaded += Dialog_Loaded;
            }
            else
            {
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            dialog.ShowDialog();
            return dialog.result;
        }

        /// <summary>
        /// Runs after layout so ActualWidth and ActualHeight are set; a 300 by 200 dialog with
        /// centre (800, 450) gets Left 650 and Top 350.
        /// </summary>
        private static void Dialog_Loaded(object sender, RoutedEventArgs e)
        {
            ((Window)sender).Left = GlobalSetup.MainWindowCenterPoint.X - ((Window)sender).ActualWidth / 2;
            ((Window)sender).Top = GlobalSetup.MainWindowCenterPoint.Y - ((Window)sender).ActualHeight / 2;
        }
    }
}
