namespace FieldPro.Misc
{
    /// <summary>
    /// Carries no data; sent after a dynamic control changed a setting.
    /// </summary>
    public class ChangedDynamicControlsMessage
    {
        #region Constructor
        public ChangedDynamicControlsMessage()
        {
        }
        #endregion
    }
}
