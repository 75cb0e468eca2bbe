/*
 * Serial port preset to 9600 baud, 8 data bits, no parity, one stop bit, no handshake and RTS on,
 * whose Open runs SerialPortFixer.Execute on the port name first.
 */
using System.IO.Ports;

using SerialPortTester;

namespace WelviRen
{
    public class TORLANORSerialPort : SerialPort
    {
        public TORLANORSerialPort()
        {
            Parity = Parity.None;
            DataBits = 8;
            StopBits = StopBits.One;
            Handshake = Handshake.None;
            BaudRate = 9600;
            RtsEnable = true;
        }

        /// <summary>
        /// Hides SerialPort.Open, so the fixer runs only when called through this type, as
        /// TORLANORPort does.
        /// </summary>
        public void Open()
        {
            SerialPortFixer.Execute(PortName);

            base.Open();
        }

        public void setbaud(ushort baud)
        {
            // A ushort cannot hold 115200, so its low 16 bits, 0xC200, serve as its code.
            if (baud == 0xC200)
            {
                BaudRate = 115200;
            }
            else
            {
                BaudRate = baud;
            }
        }

        public void flush()
        {
            DiscardInBuffer();
        }
    }
}
