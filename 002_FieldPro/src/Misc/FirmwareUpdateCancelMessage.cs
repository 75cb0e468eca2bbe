/*
 * Has no members beyond an empty constructor, so only its type carries meaning.
 */
using FieldPro.Properties;
using GalaSoft.MvvmLight.Messaging;

namespace FieldPro.Misc
{
    public class FirmwareUpdateCancelMessage
    {
        #region Constructor
        public FirmwareUpdateCancelMessage()
        {
        }
        #endregion
    }
}
