namespace FieldPro.Interfaces
{
    public enum MessageResponse
    {
        Affirmative,
        Negative,
        Cancel
    }

    public enum MessageButtonStyle
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel
    }

    public enum MessageType
    {
        Information,
        Question,
        Error
    }

    /// <summary>
    /// Shows messages and dialogs to the user; view models reach it through this interface so that
    /// they do not depend on windows.
    /// </summary>
    public interface IDialogService
    {
        MessageResponse ShowMessageBox(string message, string title, MessageButtonStyle buttonStyle, MessageType messageType);

        MessageResponse ShowMessageBox(FieldPro.Misc.Dialog dialog);
    }
}
