/*
 * Wraps one FirmwareInfo record, null by default, as a message object.
 */
namespace FieldPro.Misc
{
    public class FirmwareInfoMessage
    {
        public FirmwareInfo FWinfo { get; set; }
        public FirmwareInfoMessage(FirmwareInfo _fwInfo = null)
        {
            this.FWinfo = _fwInfo;
        }
    }
}
