// Stand-in for SerialPortTester.SerialPortFixer, an outside snippet that clears the Windows serial
// driver's abort-on-error state of a port before it is opened. Serial ports under Mono have no such
// state, so Execute leaves the port as it is and SerialPort.Open reports any real fault itself.
namespace SerialPortTester
{
    public static class SerialPortFixer
    {
        public static void Execute(string portName)
        {
        }
    }
}
