using FieldPro.Interfaces;

namespace FieldPro.ViewModel
{
    public class MainViewModel : FPViewModelBase
    {
        public MainViewModel(IDialogService dialogService) : base(dialogService)
        {
        }
    }
}
