using FieldPro.Interfaces;

namespace FieldPro.ViewModel
{
    public class DNPValuesViewModel : FPViewModelBase
    {
        public DNPValuesViewModel(IDialogService dialogService) : base(dialogService)
        {
        }
    }
}
