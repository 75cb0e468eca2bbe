/*
 * Holds a help text and its title together as one object; the constructor sets both, and both stay
 * writable.
 */
using FieldPro.Properties;
using GalaSoft.MvvmLight.Messaging;

namespace FieldPro.Misc
{
    public class DisplayHelpMessage
    {
        public string Message { get; set; }
        public string Title { get; set; }
        #region Constructor
        public DisplayHelpMessage(string message, string title)
        {
            this.Message = message;
            this.Title = title;
        }
        #endregion
    }
}
