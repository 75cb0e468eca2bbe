namespace FieldPro.Misc
{
    /// <summary>
    /// Carries a new text for the status line.
    /// </summary>
    public class UpdateStatusMessage
    {
        public string Status { get; set; }
        #region Constructor
        public UpdateStatusMessage(string status)
        {
            this.Status = status;
        }
        #endregion
    }
}
