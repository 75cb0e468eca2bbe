namespace FieldPro.Misc
{
    /// <summary>
    /// Asks for the simulated relay with this index to be used.
    /// </summary>
    public class SetRelaySimMessage
    {
        public int SimRelayIndex { get; set; }
        #region Constructor
        public SetRelaySimMessage(int simRelayIndex)
        {
            this.SimRelayIndex = simRelayIndex;
        }
        #endregion
    }
}
