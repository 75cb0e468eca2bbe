/*
 * Shows modal message boxes for the rest of the program and turns the user's choice into the
 * program's own three-way MessageResponse. Three overloads share this: a plain text box, a box
 * with a table, and a prebuilt Dialog window. The first two log what they show and the result
 * through EventLogger, while the Dialog overload logs nothing. Each overload reduces OK and Yes to
 * Affirmative, No to Negative, and every other result to Cancel.
 */
using FieldPro.Misc;
using FieldPro.View;
using System;
using WelviRen;
using System.Windows;
using FieldPro.ViewModel;


namespace FieldPro.Services
{
    public class DialogService : FieldPro.Interfaces.IDialogService
    {
        /// <summary>
        /// Converts the program's button and icon enums to their WPF counterparts, logs the text,
        /// and shows it through MessageBoxEx.
        /// </summary>
        public Interfaces.MessageResponse ShowMessageBox(string message, string title, Interfaces.MessageButtonStyle buttonStyle, Interfaces.MessageType messageType)
        {
            MessageBoxButton btnStyle;
            switch (buttonStyle)
            {
                case Interfaces.MessageButtonStyle.OK:
                    btnStyle = MessageBoxButton.OK;
                    break;
                case Interfaces.MessageButtonStyle.OKCancel:
                    btnStyle = MessageBoxButton.OKCancel;
                    break;
                case Interfaces.MessageButtonStyle.YesNo:
                    btnStyle = MessageBoxButton.YesNo;
                    break;
                case Interfaces.MessageButtonStyle.YesNoCancel:
                    btnStyle = MessageBoxButton.YesNoCancel;
                    break;
                // Any button style without a case here is shown as a single OK button.
                default:
                    btnStyle = MessageBoxButton.OK;
                    break;
            }

            MessageBoxImage msgType;
            switch (messageType)
            {
                case Interfaces.MessageType.Information:
                    // Information and any unmatched type both use the Asterisk icon, and Error
                    // uses Hand.
                    msgType = MessageBoxImage.Asterisk;
                    break;
                case Interfaces.MessageType.Question:
                    msgType = MessageBoxImage.Question;
                    break;
                case Interfaces.MessageType.Error:
                    msgType = MessageBoxImage.Hand;
                    break;
                default:
                    msgType = MessageBoxImage.Asterisk;
                    break;
            }

            EventLogger.Write(string.Format("DialogBox ({0}):  {1} - {2}", messageType, title, message));
            
            MessageBoxResult result;
            // The box is owned by the main window only when this runs on the UI thread and that
            // window exists; otherwise it is placed at GlobalSetup.MainWindowCenterPoint instead.
            if (Application.Current.Dispatcher.CheckAccess() && Application.Current.MainWindow != null)
            {
                result = MessageBoxEx.Show(Application.Current.MainWindow, message, title, btnStyle, msgType);
            }
            else
            {
                result = MessageBoxEx.Show(GlobalSetup.MainWindowCenterPoint, message, title, btnStyle, msgType);
            }

            EventLogger.Write(string.Format("DialogBox Result: {0}", result));

            // A box closed without a button reports a result other than OK, Yes or No, so it
            // counts as Cancel here.
            if (result == MessageBoxResult.OK || result == MessageBoxResult.Yes)
            {
                return Interfaces.MessageResponse.Affirmative;
            }
            else if (result == MessageBoxResult.No)
            {
                return Interfaces.MessageResponse.Negative;
            }
            else
            {
                return Interfaces.MessageResponse.Cancel;
            }
        }

        public Interfaces.MessageResponse ShowMessageBox(string topMessage, string bottomMessage, string title, string[] headerRow, string[,] dataRows, Interfaces.MessageButtonStyle buttonStyle, Interfaces.MessageType messageType)
        {
            // The header needs one cell per column of dataRows: 3 headers against a 2x4 table
            // returns Cancel at once, with nothing logged or shown.
            if (headerRow.Length != dataRows.GetLength(1))
            {
                return Interfaces.MessageResponse.Cancel;
            }

            // The log entry gets the title line, then the header and each data row as
            // tab-separated lines, then bottomMessage.
            string logmessage = string.Format("DialogBox ({0}):  {1} - {2}\n", messageType, title, topMessage);

            for (int i = 0; i < headerRow.Length; i++)
            {
                logmessage += headerRow[i] + "\t";
            }
            logmessage += "\n";
            for (int i = 0; i < dataRows.GetLength(0); i++)
            {
                for (int j = 0; j < dataRows.GetLength(1); j++)
                {
                    logmessage += dataRows[i, j] + "\t";
                }
                logmessage += "\n";
            }
            logmessage += bottomMessage;

            EventLogger.Write(logmessage);

            // Unlike the first overload, this one has no thread check before reading MainWindow,
            // and messageType is used only in the log.
            MessageBoxResult result = tableDialogView.Show(topMessage, bottomMessage, title, headerRow, dataRows, buttonStyle, Application.Current.MainWindow);
            
            EventLogger.Write(string.Format("DialogBox Result: {0}", result));

            if (result == MessageBoxResult.OK || result == MessageBoxResult.Yes)
            {
                return Interfaces.MessageResponse.Affirmative;
            }
            else if (result == MessageBoxResult.No)
            {
                return Interfaces.MessageResponse.Negative;
            }
            else
            {
                return Interfaces.MessageResponse.Cancel;
            }
        }

        /// <summary>
        /// Shows a caller-built Dialog owned by the main window, and does not log.
        /// </summary>
        public Interfaces.MessageResponse ShowMessageBox(Dialog dialog)
        {
            // If setting the owner throws, the dialog still opens, centered on the screen.
            try
            {
                dialog.Owner = Application.Current.MainWindow;
                dialog.WindowStartupLocation = dialog.Owner == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
            }
            catch (Exception)
            {
                dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            MessageBoxResult result = dialog.Show();

            if (result == MessageBoxResult.OK || result == MessageBoxResult.Yes)
            {
                return Interfaces.MessageResponse.Affirmative;
            }
            else if (result == MessageBoxResult.No)
            {
                return Interfaces.MessageResponse.Negative;
            }
            else
            {
                return Interfaces.MessageResponse.Cancel;
            }
        }
    }

}
