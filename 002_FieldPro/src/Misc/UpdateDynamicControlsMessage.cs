namespace FieldPro.Misc
{
    /// <summary>
    /// Carries no data; every dynamic control re-reads its value from the relay.
    /// </summary>
    public class UpdateDynamicControlsMessage
    {
        #region Constructor
        public UpdateDynamicControlsMessage()
        {
        }
        #endregion
    }
}
