using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using FieldPro.ViewModel;
using RelayAPINS;
using Xunit;

namespace FieldPro.Tests
{
    /// <summary>
    /// FieldPro's own rules that need no relay.
    /// </summary>
    public class RulesTests
    {
        static CalcResults GoodOpenReading()
        {
            return new CalcResults
            {
                VND1_rms = 120, VND2_rms = 121, VND3_rms = 119,
                VND1_VND2_ang = 120, VND1_VND3_ang = -120,
                VD1_rms = 2, VD2_rms = 2, VD3_rms = 2,
                VN1_VD1_ang = 10, VN2_VD2_ang = 10, VN3_VD3_ang = 10,
                I1_rms = 1, I2_rms = 1, I3_rms = 1,
            };
        }

        [Fact]
        public void ArtTestPassesAGoodOpenReadingInEitherPhaseRotation()
        {
            CalcResults r = GoodOpenReading();
            Assert.True(r.CheckResults(CalcResults.NPState.Open), r.results);
            Assert.Equal("", r.results);

            r.VND1_VND2_ang = -120;
            r.VND1_VND3_ang = 120;
            Assert.True(r.CheckResults(CalcResults.NPState.Open), r.results);
        }

        [Fact]
        public void ArtTestPassesAClosedReadingAndSkipsTheAngleOfASmallCurrent()
        {
            var r = new CalcResults
            {
                VNI1_rms = 120, VNI2_rms = 120, VNI3_rms = 120,
                VNI1_VNI2_ang = -118, VNI1_VNI3_ang = 122,
                I1_rms = 500, VN1_I1_ang = 30,
                I2_rms = 100, VN2_I2_ang = 170,
                VD1_rms = 0.1,
            };
            Assert.True(r.CheckResults(CalcResults.NPState.Close), r.results);
        }

        [Fact]
        public void ArtTestFailsAValueOutOfRange()
        {
            CalcResults r = GoodOpenReading();
            r.I3_rms = 5;
            Assert.False(r.CheckResults(CalcResults.NPState.Open));
            Assert.NotEqual("", r.results);

            Assert.False(new CalcResults { VNI1_rms = 120, VNI2_rms = 120, VNI3_rms = 120, VNI1_VNI2_ang = 120, VNI1_VNI3_ang = -120, VD1_rms = 0.2 }
                .CheckResults(CalcResults.NPState.Close));
        }

        [Theory]
        [InlineData(0x0902, 0, "09.02")]
        [InlineData(0x1120, 0, "11.20")]
        [InlineData(0x8902, 7, "09.02")]
        [InlineData(0x8C1E, 0, "12.030")]
        [InlineData(0x8C1E, 3100, "12.030.3100")]
        public void FormatsRelayVersions(int ver, int rev, string text)
        {
            Assert.Equal(text, RelayAPI.FormatRelayVersion(ver, rev));
        }

        /// <summary>
        /// A comma decimal would split the radius in two for the path syntax.
        /// </summary>
        [Fact]
        public void PolarArcPathsHoldWholeNumbersInAnyCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            var arc = new ObservableArc();
            arc.UpdateArc(new Point(0, 0), new Point(0.5, 0), 0.123456, false, true);
            Thread.CurrentThread.CurrentCulture = culture;

            Assert.Equal("M 10000,11000 A 1235,1235 0 0 1 15000,11000", arc.Path);
        }

        [Fact]
        public void HexDatesReadAsMonthDayYear()
        {
            Assert.True(RelayAPI.HexDateToDateTime(0x12312009, out DateTime dt));
            Assert.Equal(new DateTime(2009, 12, 31), dt);
            Assert.False(RelayAPI.HexDateToDateTime(0x13012009, out dt));
            Assert.False(RelayAPI.HexDateToDateTime("2009-12-31", out dt));
        }
    }
}
