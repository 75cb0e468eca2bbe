/*
 * Carries one integer progress value, set through the constructor, as a single message object.
 */
using System;
using FieldPro.Properties;
using GalaSoft.MvvmLight.Messaging;

namespace FieldPro.Misc
{
    public class FirmwareUpdateProgressMessage
    {
        public int Progress { get; set;}
        #region Constructor
        public FirmwareUpdateProgressMessage(int prog)
        {
            this.Progress = prog;
        }
        #endregion
    }
}
