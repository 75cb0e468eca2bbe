namespace FieldPro.Misc
{
    /// <summary>
    /// Carries no data; the relay data in the API changed without a read, e.g. from a settings string.
    /// </summary>
    public class RelayDataWasUpdatedMessage
    {
        #region Constructor
        public RelayDataWasUpdatedMessage()
        {
        }
        #endregion
    }
}
