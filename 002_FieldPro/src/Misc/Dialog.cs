/*
 * Modal window base: Show blocks until the window closes, then returns result, which defaults to
 * Cancel.
 */
using System.Windows;

namespace FieldPro.Misc
{
    public abstract class Dialog : Window
    {
        protected MessageBoxResult result = MessageBoxResult.Cancel;

        public Dialog()
        {
        }

        public MessageBoxResult Show()
        {
            this.ShowDialog();
            return this.result;
        }
    }
}
