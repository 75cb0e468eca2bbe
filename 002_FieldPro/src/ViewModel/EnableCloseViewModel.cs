using FieldPro.Interfaces;

namespace FieldPro.ViewModel
{
    public class EnableCloseViewModel : FPViewModelBase
    {
        public EnableCloseViewModel(IDialogService dialogService) : base(dialogService)
        {
        }
    }
}
