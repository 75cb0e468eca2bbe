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
    /// ART test: reads the relay's measurements, fills a CalcResults with them and checks them
    /// against the limits of the protector's open or closed state.
    /// </summary>
    public class ARTTestViewModel : FPViewModelBase
    {
        private string _results;

        public RelayCommand CheckOpenCommand { get; private set; }
        public RelayCommand CheckClosedCommand { get; private set; }

        /// <summary>
        /// Passed or failed, the failing values, then the readings.
        /// </summary>
        public string Results
        {
            get { return _results; }
            private set { Set(() => Results, ref _results, value); }
        }

        public ARTTestViewModel(IDialogService dialogService) : base(dialogService)
        {
            CheckOpenCommand = new RelayCommand(EventLogger.LogAction(async () => await RunTestAsync(CalcResults.NPState.Open)), CheckRelayCanBeRead, true);
            CheckClosedCommand = new RelayCommand(EventLogger.LogAction(async () => await RunTestAsync(CalcResults.NPState.Close)), CheckRelayCanBeRead, true);
            Messenger.Default.Register<RelayInUseMessage>(this, message =>
            {
                CheckOpenCommand.RaiseCanExecuteChanged();
                CheckClosedCommand.RaiseCanExecuteChanged();
            });
        }

        /// <summary>
        /// Reads the measurements and checks them; returns whether every check passed.
        /// </summary>
        public async Task<bool> RunTestAsync(CalcResults.NPState state)
        {
            Results = "";
            if (await WithPortAsync(() => DoReadRelayMonStatAsync(rm.GetString("art_test_error_title"), rm.GetString("art_test_error"))) != 0)
            {
                Results = rm.GetString("art_test_failed");
                return false;
            }
            return CheckReading(state);
        }

        /// <summary>
        /// Checks the measurements last read from the relay and shows the results.
        /// </summary>
        public bool CheckReading(CalcResults.NPState state)
        {
            CalcResults calc = ReadResults();
            bool pass = calc.CheckResults(state);
            Results = rm.GetString(pass ? "art_test_pass" : "art_test_failed") + "\n" + calc.results + "\n" + calc;
            return pass;
        }

        /// <summary>
        /// Voltages and currents are read in relay units (tenths of a volt, tenths of a mA); the
        /// net voltages' phase angles follow the measured phase rotation.
        /// </summary>
        private static CalcResults ReadResults()
        {
            byte units = RelayAPI.GetUnits();
            try
            {
                RelayAPI.SetUnits((byte)RelayAPI.ParameterUnits.Secondary, RelayAPI.S_SCALED);
                double rotation = Value(RelayAPI.VAL_PHROT) == RelayAPI.PHROT_CBA ? 120 : (Value(RelayAPI.VAL_PHROT) == RelayAPI.PHROT_ABC ? -120 : 0);
                return new CalcResults
                {
                    VND1_rms = Value(RelayAPI.VAL_NV1) / 10, VND2_rms = Value(RelayAPI.VAL_NV2) / 10, VND3_rms = Value(RelayAPI.VAL_NV3) / 10,
                    VNI1_rms = Value(RelayAPI.VAL_NV1) / 10, VNI2_rms = Value(RelayAPI.VAL_NV2) / 10, VNI3_rms = Value(RelayAPI.VAL_NV3) / 10,
                    VD1_rms = Value(RelayAPI.VAL_VD1) / 10, VD2_rms = Value(RelayAPI.VAL_VD2) / 10, VD3_rms = Value(RelayAPI.VAL_VD3) / 10,
                    I1_rms = Value(RelayAPI.VAL_I1) / 10, I2_rms = Value(RelayAPI.VAL_I2) / 10, I3_rms = Value(RelayAPI.VAL_I3) / 10,
                    VND1_VND2_ang = rotation, VND1_VND3_ang = -rotation,
                    VNI1_VNI2_ang = rotation, VNI1_VNI3_ang = -rotation,
                    VN1_VD1_ang = Value(RelayAPI.VAL_VA1), VN2_VD2_ang = Value(RelayAPI.VAL_VA2), VN3_VD3_ang = Value(RelayAPI.VAL_VA3),
                    VN1_I1_ang = Value(RelayAPI.VAL_IA1), VN2_I2_ang = Value(RelayAPI.VAL_IA2), VN3_I3_ang = Value(RelayAPI.VAL_IA3),
                };
            }
            finally
            {
                RelayAPI.SetUnits(units, RelayAPI.S_SCALED);
            }
        }

        private static double Value(ushort key)
        {
            RelayAPI.GetValue(key, out int val);
            return val;
        }
    }
}
