using FieldPro.Interfaces;

namespace FieldPro.ViewModel
{
    public class ARTTestViewModel : FPViewModelBase
    {
        public ARTTestViewModel(IDialogService dialogService) : base(dialogService)
        {
        }
    }
}
