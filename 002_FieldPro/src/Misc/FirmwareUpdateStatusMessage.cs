namespace FieldPro.Misc
{
    /// <summary>
    /// Carries a status text of the firmware upload and its message type (MSGTYPE_STATUS, MSGTYPE_LOG, MSGTYPE_DEBUG).
    /// </summary>
    public class FirmwareUpdateStatusMessage
    {
        public string Status { get; set; }
        public uint MsgType { get; set; }
        #region Constructor
        public FirmwareUpdateStatusMessage(string status, uint msgType)
        {
            this.Status = status;
            this.MsgType = msgType;
        }
        #endregion
    }
}
