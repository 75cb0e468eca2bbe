using System.Collections.Generic;
using System.Linq;
using WelviRen;
using Xunit;

namespace WelviRen.Tests
{
    public class ComPortTests
    {
        [Fact]
        public void OrdersByPortNumberWithUsbAndTcpFirstAndSelectsByLabel()
        {
            var ports = new List<ComPort>
            {
                new ComPort("COM10 (Serial1)", "COM10"),
                new ComPort("COM3 (Serial0)", "COM3"),
                new ComPort("TCP", "TCP"),
            };
            ports.Sort();
            Assert.Equal(new[] { "TCP", "COM3", "COM10" }, ports.Select(p => p.Port));

            ComPort.SelectPort(ports, "COM3 (Serial0)");
            Assert.Equal(new[] { false, true, false }, ports.Select(p => p.PortSelected));
            Assert.Equal(new ComPort("other", "COM3"), ports[1]);
        }
    }
}
