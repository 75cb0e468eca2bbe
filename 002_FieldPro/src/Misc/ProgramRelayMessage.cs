namespace FieldPro.Misc
{
    /// <summary>
    /// Carries no data; asks for the settings to be programmed into the relay.
    /// </summary>
    public class ProgramRelayMessage
    {
        #region Constructor
        public ProgramRelayMessage()
        {
        }
        #endregion
    }
}
