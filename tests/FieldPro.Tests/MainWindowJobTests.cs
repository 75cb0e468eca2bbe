using System;
using System.IO;
using System.Linq;
using FieldPro.ViewModel;
using RelayAPINS;
using Xunit;

namespace FieldPro.Tests
{
    /// <summary>
    /// The jobs the main window reaches through MainViewModel and the registered view models.
    /// </summary>
    public class MainWindowJobTests
    {
        readonly RelaySteps steps;

        public MainWindowJobTests()
        {
            Relay.Start();
            steps = new RelaySteps();
        }

        [Fact]
        public void ChoosingASimulatedRelayPutsItOnTheLink()
        {
            var main = new MainViewModel(null);
            try
            {
                Assert.Equal(RelayAPI.GetSimRelayCount(), main.RelaySims.Count);

                main.RelaySims[1].RelaySimChangeCommand.Execute(null);

                Assert.Equal(new[] { false, true, false }, main.RelaySims.Select(s => s.RelaySimSelected));
                Assert.Equal(main.RelaySims[1].Label, main.StatusMessage);
            }
            finally
            {
                // The INCOM tab's special drop-down cannot update under Mono (it can show a WPF
                // dialog), so the tabs stop listening before the read.
                foreach (ItemPanelViewModel tab in main.Tabs)
                {
                    tab.Cleanup();
                }
                main.Cleanup();
            }
            Assert.Equal(0, steps.Read());
            Assert.Equal("11.065", RelayAPI.FormatRelayVersion());
        }

        [Fact]
        public void ArtTestPassesAnOpenReadingWithoutCurrentAndFailsItClosed()
        {
            string sim = Path.GetTempFileName();
            File.WriteAllLines(sim, new[] { "16391=0", "16392=0", "16393=0" });
            Environment.SetEnvironmentVariable("RELAYAPI_SIM", sim);
            try
            {
                Relay.Start();
            }
            finally
            {
                Environment.SetEnvironmentVariable("RELAYAPI_SIM", null);
            }
            var art = new ARTTestViewModel(null);
            Assert.Equal(0, steps.ReadMonStat());

            Assert.True(art.CheckReading(CalcResults.NPState.Open), art.Results);
            Assert.False(art.CheckReading(CalcResults.NPState.Close));
            Assert.StartsWith(RelayJobTests.Text("art_test_failed"), art.Results);
        }

        [Fact]
        public void ADNPProfileFileIsCheckedAgainstTheRelay()
        {
            var dnp = new DNPProfileMgmtViewModel(null) { FileName = Path.GetTempFileName() };
            File.WriteAllBytes(dnp.FileName, new byte[] { 4, 0, 1, 2, 3, 4 });
            Assert.Equal(0, steps.Read());

            dnp.CheckCommand.Execute(null);
            Assert.True(dnp.ProfileNeedsLoading);

            File.WriteAllBytes(dnp.FileName, new byte[] { 5, 0 });
            Assert.False(dnp.ReadDNPProfileFile(dnp.FileName));
        }

        [Fact]
        public void DNPValuesAreReadAndListed()
        {
            var values = new DNPValuesViewModel(null);

            Assert.Equal(0, UIThread.Run(values.ReadAsync));

            Assert.Contains("AI 0 (16385): 1200", values.Values);
        }
    }
}
