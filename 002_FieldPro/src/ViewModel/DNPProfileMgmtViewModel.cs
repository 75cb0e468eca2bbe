using FieldPro.Interfaces;

namespace FieldPro.ViewModel
{
    public class DNPProfileMgmtViewModel : FPViewModelBase
    {
        public DNPProfileMgmtViewModel(IDialogService dialogService) : base(dialogService)
        {
        }
    }
}
