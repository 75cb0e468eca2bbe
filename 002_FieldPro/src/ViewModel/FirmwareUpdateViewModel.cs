using FieldPro.Interfaces;

namespace FieldPro.ViewModel
{
    public class FirmwareUpdateViewModel : FPViewModelBase
    {
        public FirmwareUpdateViewModel(IDialogService dialogService) : base(dialogService)
        {
        }
    }
}
