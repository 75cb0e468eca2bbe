using System.Threading.Tasks;
using FieldPro.Interfaces;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using FieldPro.Misc;
using Microsoft.Win32;
using WelviRen;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// Loads a DNP3 profile file, checks whether the relay needs it and programs it into the relay.
    /// </summary>
    public class DNPProfileMgmtViewModel : FPViewModelBase
    {
        private string _fileName;
        private bool _profileNeedsLoading;

        public RelayCommand BrowseCommand { get; private set; }
        public RelayCommand CheckCommand { get; private set; }
        public RelayCommand LoadCommand { get; private set; }

        public string FileName
        {
            get { return _fileName; }
            set { Set(() => FileName, ref _fileName, value); }
        }

        /// <summary>
        /// The result of the last check: the relay's profile differs from the file's.
        /// </summary>
        public bool ProfileNeedsLoading
        {
            get { return _profileNeedsLoading; }
            private set { Set(() => ProfileNeedsLoading, ref _profileNeedsLoading, value); }
        }

        public DNPProfileMgmtViewModel(IDialogService dialogService) : base(dialogService)
        {
            BrowseCommand = new RelayCommand(EventLogger.LogAction(Browse), true);
            CheckCommand = new RelayCommand(EventLogger.LogAction(() => ProfileNeedsLoading = CheckDNPProfile(FileName)), CheckRelayCanBeProgrammed, true);
            LoadCommand = new RelayCommand(EventLogger.LogAction(Load), CheckRelayCanBeProgrammed, true);
            Messenger.Default.Register<RelayInUseMessage>(this, message =>
            {
                CheckCommand.RaiseCanExecuteChanged();
                LoadCommand.RaiseCanExecuteChanged();
            });
        }

        private void Browse()
        {
            OpenFileDialog dlg = new OpenFileDialog { Filter = "DNP3 (*.dnp)|*.dnp" };
            if (dlg.ShowDialog() == true)
            {
                FileName = dlg.FileName;
            }
        }

        /// <summary>
        /// Programs the file's profile into the relay; returns -1 when the file can't be read.
        /// </summary>
        public async Task<int> LoadAsync()
        {
            if (!ReadDNPProfileFile(FileName))
            {
                return -1;
            }
            return await WithPortAsync(DoLoadProfileAsync);
        }

        private async void Load()
        {
            await LoadAsync();
        }
    }
}
