namespace FieldPro.Misc
{
    /// <summary>
    /// Tells every screen that a relay transfer started (true) or ended (false).
    /// </summary>
    public class RelayInUseMessage
    {
        public bool InUse { get; set; }
        #region Constructor
        public RelayInUseMessage(bool inUse)
        {
            this.InUse = inUse;
        }
        #endregion
    }
}
