using System.Collections.Generic;
using System.Threading.Tasks;
using FieldPro.Interfaces;
using FieldPro.Misc;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using RelayAPINS;
using WelviRen;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// Shows the relay's DNP3 points: for each analog input, binary input, analog output, binary
    /// output and binary counter its index, the value it maps and its value.
    /// </summary>
    public class DNPValuesViewModel : FPViewModelBase
    {
        private List<string> _values = new List<string>();

        public RelayCommand ReadCommand { get; private set; }

        /// <summary>
        /// One line a point, e.g. "AI 0 (16385): 1200".
        /// </summary>
        public List<string> Values
        {
            get { return _values; }
            private set { Set(() => Values, ref _values, value); }
        }

        public DNPValuesViewModel(IDialogService dialogService) : base(dialogService)
        {
            ReadCommand = new RelayCommand(EventLogger.LogAction(async () => await ReadAsync()), CheckRelayCanBeRead, true);
            Messenger.Default.Register<RelayInUseMessage>(this, message => ReadCommand.RaiseCanExecuteChanged());
        }

        public async Task<int> ReadAsync()
        {
            return await WithPortAsync(() => Task.Run(() =>
            {
                int n = (int)RelayAPI.DNPVALUESIZE;
                short[][] maps = { new short[n], new short[n], new short[n], new short[n], new short[n] };
                int[][] vals = { new int[n], new int[n], new int[n], new int[n], new int[n] };
                int retval = RelayAPI.GetDNPValues(out ushort numAI, out ushort numBI, out ushort numAO, out ushort numBO, out ushort numBC,
                    maps[0], maps[1], maps[2], maps[3], maps[4], vals[0], vals[1], vals[2], vals[3], vals[4]);
                if (retval != 0)
                {
                    CommError(rm.GetString("readerror") + ": " + retval);
                    return retval;
                }
                string[] kinds = { "AI", "BI", "AO", "BO", "BC" };
                int[] counts = { numAI, numBI, numAO, numBO, numBC };
                List<string> lines = new List<string>();
                for (int k = 0; k < kinds.Length; k++)
                {
                    for (int i = 0; i < counts[k]; i++)
                    {
                        lines.Add(string.Format("{0} {1} ({2}): {3}", kinds[k], i, maps[k][i], vals[k][i]));
                    }
                }
                Values = lines;
                return 0;
            }));
        }
    }
}
