using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using FieldPro.Interfaces;
using FieldPro.Misc;
using FieldPro.Properties;
using FieldPro.ViewModel;
using HexUploadLibNS;
using GalaSoft.MvvmLight.Messaging;
using RelayAPINS;
using Xunit;

namespace FieldPro.Tests
{
    /// <summary>
    /// FieldPro's relay jobs over the link to the instrument stand-in, through the relay stand-in.
    /// </summary>
    public class RelayJobTests
    {
        readonly RelaySteps steps;

        public RelayJobTests()
        {
            Relay.Start();
            steps = new RelaySteps();
        }

        internal static string Text(string key) => Resources.ResourceManager.GetString(key);

        static DynamicDropDown IOCSetting(IOCTabViewModel tab)
        {
            return tab.TabContents.OfType<DynamicDropDownCurrent>().Single();
        }

        [Fact]
        public void ReadShowsTheRelaysValuesOnTheScreens()
        {
            var monitor = new MonitorViewModel();
            var status = new StatusTabViewModel();

            Assert.Equal(0, steps.Read());

            Assert.Equal("120.0V", monitor.VN1.Val);
            Assert.Equal("2500.0mA", monitor.I1.Val);
            Assert.True(status.TabContents.OfType<DynamicStatusCheckBox>().Single(c => c.ControlName == Text("relay_close")).Val);
        }

        [Fact]
        public void AChangedSettingIsProgrammedAndReadBack()
        {
            var tab = new IOCTabViewModel();
            Assert.Equal(0, steps.Read());
            DynamicDropDown setting = IOCSetting(tab);
            Assert.Equal(50000, setting.Val);

            setting.Val = 60000;
            Assert.Equal(0, steps.Program());
            RelayAPI.PurgeData();
            Assert.Equal(0, steps.Read());

            Assert.Equal(60000, setting.Val);
            Assert.Equal("6.00 A", setting.OptionList[setting.Val]);
        }

        [Fact]
        public void ASettingOutOfRangeFailsTheRangeCheck()
        {
            Assert.Equal(0, steps.Read());
            RelayAPI.SetParm(RelayAPI.PARM_IOC_THRESH, 1);

            Assert.Equal((int)RelayAPI.ReturnCodes.ParameterOutOfRange, steps.Program());
            RelayAPI.PurgeData();
            Assert.Equal(0, steps.Read());
            Assert.Equal(0, RelayAPI.GetValue(RelayAPI.PARM_IOC_THRESH, out int threshold));
            Assert.Equal(50000, threshold);
        }

        /// <summary>
        /// Only a full read allows programming; a monitor and status read does not.
        /// </summary>
        [Fact]
        public void AMonitorReadAloneDoesNotAllowProgramming()
        {
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            Relay.Port.SetIP("127.0.0.1", ((IPEndPoint)silent.LocalEndpoint).Port);
            Assert.NotEqual(0, steps.Read());
            silent.Stop();
            Relay.Start();

            Assert.Equal(0, steps.ReadMonStat());
            Assert.False(steps.CanBeProgrammed);
            Assert.Equal(0, steps.Read());
            Assert.True(steps.CanBeProgrammed);
        }

        /// <summary>
        /// An update only shows the relay's value: a value that is neither OnVal nor OffVal is
        /// shown unchecked and stays in the relay data.
        /// </summary>
        [Fact]
        public void AnUpdateLeavesACheckBoxValueThatIsNeitherOnNorOff()
        {
            var tab = new IOCTabViewModel();
            Assert.Equal(0, steps.Read());
            DynamicCheckBox enable = tab.TabContents.OfType<DynamicCheckBox>().Single();
            enable.Val = true;

            RelayAPI.SetParm(180, 2);
            Messenger.Default.Send(new UpdateDynamicControlsMessage());

            Assert.False(enable.Val);
            Assert.Equal(0, RelayAPI.GetValue(180, out int value));
            Assert.Equal(2, value);
        }

        [Fact]
        public void CurrentsFollowTheChosenUnits()
        {
            var monitor = new MonitorViewModel();
            var tab = new IOCTabViewModel();
            RelayAPI.SetUnits(RelayAPI.U_PROTECTOR, RelayAPI.S_SCALED);

            Assert.Equal(0, steps.Read());

            Assert.Equal("800.0A", monitor.I1.Val);
            DynamicDropDown setting = IOCSetting(tab);
            Assert.Equal("1600 A", setting.OptionList[setting.Val]);
        }

        [Fact]
        public void ANewSerialNumberIsReadBack()
        {
            var serial = new SetSerialViewModel(null);
            serial.NewSerial = "12x";
            Assert.False(serial.SerialOK);

            Assert.Equal(0, steps.WithPort(() => RelayAPI.DoIt(RelayAPI.DO_SETSERIAL, 777)));
            Assert.Equal(0, steps.Read());

            Assert.Equal("777", serial.OldSerial);
        }

        [Fact]
        public void LogoProgrammingTakesEitherAddressesOrText()
        {
            var logo = new V2LogoViewModel(null) { V2LogoRTU = "12", V2LogoHC = "3" };
            Assert.True(logo.ProgAddrLogoCommand.CanExecute(null));
            Assert.False(logo.ProgCustomLogoCommand.CanExecute(null));

            logo.V2LogoHC = "x";
            Assert.False(logo.ProgAddrLogoCommand.CanExecute(null));
            Assert.True(logo.ProgCustomLogoCommand.CanExecute(null));
        }

        /// <summary>
        /// API version, the saved settings (word 0 their count, word n setting n) and the MD5 sum.
        /// </summary>
        static string SettingsString(int ctRatio)
        {
            var data = new byte[4 * 14];
            data[0] = 13;
            data[4 * 13] = (byte)ctRatio;
            data[4 * 13 + 1] = (byte)(ctRatio >> 8);
            string body = "24" + string.Concat(data.Select(b => b.ToString("X2")));
            using (MD5 md5 = MD5.Create())
            {
                return body + string.Concat(md5.ComputeHash(Encoding.ASCII.GetBytes(body)).Select(b => b.ToString("X2")));
            }
        }

        [Fact]
        public void ASettingsStringRestoresSettingsAndABadOneIsRefused()
        {
            var restore = new RetrieveSettingsFromStringViewModel();
            string good = SettingsString(2000);
            Assert.Equal(0, steps.Read());
            Assert.True(steps.CanOperate);

            restore.SettingsString = "vault 7," + good.Substring(0, 40) + "F" + good.Substring(41);
            Assert.False(restore.SettingsStringOK);
            restore.SettingsString = "vault 7," + good;
            Assert.True(restore.SettingsStringOK);
            restore.LoadSettingsStringCommand.Execute(null);

            Assert.Equal(0, RelayAPI.GetValue(RelayAPI.PARM_CTRATIO, out int ctRatio));
            Assert.Equal(2000, ctRatio);
            Assert.True(restore.IsDataFromFile);
            Assert.False(steps.CanOperate);
        }

        [Fact]
        public void FFTReadIsOffWhileTheRelayIsInUse()
        {
            var fft = new FFTViewModel(null);
            Messenger.Default.Send(new RelayInUseMessage(true));
            Assert.False(fft.ReadFFTCommand.CanExecute(null));
            Messenger.Default.Send(new RelayInUseMessage(false));
            Assert.True(fft.ReadFFTCommand.CanExecute(null));
        }

        [Fact]
        public void EventLogReasonsAndProtectorStatesHaveLabels()
        {
            Assert.Equal(Text("reason_trip"), EventLogsViewModel.ReasonToLabel(RelayAPI.REASON_TRIP));
            Assert.Equal(Text("npstat_close_fail"), EventLogsViewModel.NPStatusToLabel(RelayAPI.LOG_NPSTAT_CLOSE_FAIL));
            Assert.Equal("", EventLogsViewModel.NPStatusToLabel(RelayAPI.LOG_NPSTAT_UNKNOWN));
        }

        [Fact]
        public void TCPSetupAppliesAnAddressAndCloseClearsIt()
        {
            var closed = 0;
            Messenger.Default.Register<OpenCloseTCPSetupWindowMessage>(this, m => closed += m.OpenWindow ? 0 : 1);
            var setup = new TCPSetupViewModel { IPAddr = "127.0.0.2", TCPPort = "x" };
            Assert.False(setup.UseNewSettingsCommand.CanExecute(null));

            setup.TCPPort = "4000";
            setup.UseNewSettingsCommand.Execute(null);
            Assert.True(Relay.Port.GetIP(out string ip, out int port));
            Assert.Equal("127.0.0.2:4000", ip + ":" + port);

            setup.CloseWindowCommand.Execute(null);
            Assert.False(Relay.Port.GetIP(out ip, out port));
            Assert.Equal(2, closed);
            Messenger.Default.Unregister(this);
        }

        [Fact]
        public void ARelayThatDoesNotAnswerGivesTheCommFailurePath()
        {
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            Relay.Port.SetIP("127.0.0.1", ((IPEndPoint)silent.LocalEndpoint).Port);

            Assert.Equal((int)RelayAPI.ReturnCodes.CommFailure, steps.Read());
            Assert.Equal("read: " + Text("readerror_commfail"), steps.StatusMessage);
            silent.Stop();
        }

        [Fact]
        public void CustomerSettingsFilesAreReadByParameter()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "# customer", "13,1,2000", "", "14,0,7", "15,1,x" });

            Assert.True(steps.LoadCustomerSettings(file, out int[] valid, out int[] value));

            Assert.Equal(new[] { 1, 2000 }, new[] { valid[13], value[13] });
            Assert.Equal(new[] { 0, 7 }, new[] { valid[14], value[14] });
            Assert.Equal(0, valid[15]);
            Assert.False(steps.LoadCustomerSettings(file + ".none", out valid, out value));
        }

        static string FirmwareFile(params string[] records)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, records);
            return file;
        }

        /// <summary>
        /// SendFirmware opens the port around DoSendFirmwareAsync and first asks for the handle
        /// check in a WPF dialog, which Mono cannot load, so the port is opened here.
        /// </summary>
        int Upload(FirmwareUpdateViewModel firmware, string file)
        {
            return steps.WithPort(() => UIThread.Run(() => firmware.DoSendFirmwareAsync(file, HexUploadLib.TARGET_MNPR9_WH)));
        }

        [Fact]
        public void FirmwareIsUploadedWithProgressAndStatus()
        {
            var firmware = new FirmwareUpdateViewModel(null);

            Assert.Equal(0, Upload(firmware, FirmwareFile(":0400100001020304E2", ":00000001FF")));

            Assert.Equal(100, firmware.Progress);
            Assert.Equal("Upload complete", firmware.FirmwareStatus);
        }

        [Fact]
        public void FirmwareWithABadRecordOrACancelIsNotUploaded()
        {
            var firmware = new FirmwareUpdateViewModel(null);

            Assert.NotEqual(0, Upload(firmware, FirmwareFile(":0400100001020304E3", ":00000001FF")));
            Assert.Equal(Text("hexUpload_UploadFailed"), firmware.FirmwareStatus);

            Messenger.Default.Register<FirmwareUpdateProgressMessage>(this, m => Messenger.Default.Send(new FirmwareUpdateCancelMessage()));
            Assert.NotEqual(0, Upload(firmware, FirmwareFile(":0400100001020304E2", ":0400140005060708CE", ":00000001FF")));
            Assert.Equal(Text("hexUpload_UploadCanceled"), firmware.FirmwareStatus);
            Messenger.Default.Unregister(this);
        }

        [Fact]
        public void FirmwareFileVersionReadsTheSameInAnyCulture()
        {
            string file = Path.ChangeExtension(Path.GetTempFileName(), ".frw");
            File.WriteAllLines(file, new[] { "FRW,01,01,250,03142021,0000", ":00000001FF" });
            var info = new FirmwareInfo();
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            bool read = FirmwareInfo.GetFirmwareFileData(file, ref info);
            Thread.CurrentThread.CurrentCulture = culture;

            Assert.True(read);
            Assert.Equal(1.25, info.WHFirmwareVersion);
            Assert.Equal(new DateTime(2021, 3, 14), info.WHFirmwareDate);
        }

        [Fact]
        public void FirmwareCancelStillWorksAfterAGarbageCollection()
        {
            var firmware = new FirmwareUpdateViewModel(null);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            bool canceled = false;
            Messenger.Default.Register<FirmwareUpdateCancelMessage>(this, m => canceled = true);

            firmware.CancelCommand.Execute(null);

            Messenger.Default.Unregister(this);
            Assert.True(canceled);
        }
    }
}
