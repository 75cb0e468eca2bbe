/*
 * Drives one device link over a serial COM port, a USB serial adapter found through the FTDIBUS
 * registry entries, or a TCP connection, and runs a small framed command protocol on top of it.
 * OpenPort(string, out string) picks the transport from the port string and sets usingTCP, and
 * that flag then routes IsOpen, Close, Write, Read, ReadByte, Flush and GetChar to either sPort or
 * nPort. Open failures are reported through portErrorValue, which holds one of the ERR_ constants,
 * together with portErrorMessage and portExceptionMsg; later calls overwrite these fields. A
 * command exchange is Login (ESC answered by ACK), then PakTX (SOH, command, length, data and
 * checksum answered by ACK), then, for SendCMDGetData, ReceivePacket for the reply, all on the one
 * open link in that order.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using System.Resources;
using System.Reflection;

namespace WelviRen
    {
    public class TORLANORPort
        {
        public const int ERR_NONE = 0;                          //No Error
        public const int ERR_NODRIVERS = -1;                    //No TORLANOR USB Drivers found
        public const int ERR_NOPORT = -2;                       //No TORLANOR USB Comm Port Found
        public const int ERR_OPENINGPORT = -3;                  //Port Open returned false but no exception
        public const int ERR_EXCEPTION = -4;                    //Port Open Exception
        public const int ERR_NOTCONNECTED = -5;                 //Communication attempted but not connected
        public const int ERR_TIMEOUT = -6;                      //Communication response timed out
        public const int ERR_COMMFAIL = -7;                     //Did not receive ACK after sending command
        public const int ERR_ALREADYPOLLING = -8;               //Attempt to call PollBatteryStatus when a poll is active
        public const int ERR_INUSE = -9;                        //Port is already in use by another device/application   


        /// <summary>
        /// Resource lookups for user-facing error text. Every lookup is paired with ?? and an
        /// English default, so a key that yields null still produces a message.
        /// </summary>
        private static readonly ResourceManager rm = new ResourceManager("WelviRen.Properties.Resources", Assembly.GetExecutingAssembly());

        protected const byte ESC = 27;          //escape character
        protected const byte ACK = 6;           //acknowledge character
        protected const byte SOH = 1;           //start of header character

        protected static readonly byte[] EscapeSequence = { ESC };             //esc character in a byte array for writing without casting each time
        protected static readonly byte[] StartOfHeader = { SOH };             //soh character in a byte array for writing without casting each time

        /// <summary>
        /// Name of the last link that opened successfully: the COM name for serial and USB,
        /// "host:port" for TCP. It is set only when the open worked and is not cleared by Close.
        /// </summary>
        public string LastPort { get; private set; }


        /// <summary>
        /// Created once with the class, so the serial path always has a port object; the TCP client
        /// is created anew for each connection attempt in OpenPort(string, int).
        /// </summary>
        protected TORLANORSerialPort sPort = new TORLANORSerialPort();

        /// <summary>
        /// Null until the first TCP open attempt.
        /// </summary>
        protected TORLANORTcpPort nPort;

        /// <summary>
        /// Selects the transport that every I/O member uses. OpenPort(string, out string) sets it
        /// before opening, so after a switch IsOpen reports on the newly selected transport, not
        /// the old one.
        /// </summary>
        protected bool usingTCP = false;

        /// <summary>
        /// Last ERR_ code from an open attempt or USB lookup. The parameterless OpenPort passes it
        /// as the out argument of GetUSBPort, so it is rewritten even when that lookup succeeds.
        /// </summary>
        public int portErrorValue;

        public string portErrorMessage;

        /// <summary>
        /// Message of the last caught exception. Only the ERR_EXCEPTION and ERR_INUSE texts include
        /// it, and it is not reset on success, so it can describe an older failure.
        /// </summary>
        public string portExceptionMsg;

        

        /// <summary>
        /// Matched as a substring of FTDIBUS registry key names by GetUSBPort; SetUSBID replaces
        /// it.
        /// </summary>
        private string USBID = "VID_0403+PID_BE20";     //Default TORLANOR USB VID & PID 

        /// <summary>
        /// When true, Write sends a buffer as one single-byte transport write per byte instead of
        /// one call, and Write(string) on serial does the same per character.
        /// </summary>
        private bool InterCharDelay = false;

        
        public TORLANORPort()
            {

            }


        /// <summary>
        /// Calling it with no argument restores the default ID.
        /// </summary>
        public void SetUSBID(string usbID = "VID_0403+PID_BE20")
            {
            USBID = usbID;
            }


        public void SetInterCharDelay(bool doDelay)
            {
            InterCharDelay = doDelay;
            }


        /// <summary>
        /// Returns the serial port object even while TCP is selected; anything written through it
        /// bypasses the routing and TX logging of this class.
        /// </summary>
        public SerialPort GetSerialPort()
            {
            return sPort;
            }


        /// <summary>
        /// Opens the link named by port. Exactly "USB" searches the registry for the adapter,
        /// exactly "TCP" uses the address stored by SetIP, and any string containing "COM" is
        /// parsed as a port number. On failure it returns false with msg set to a localized text
        /// chosen from portErrorValue; on success msg is empty.
        /// </summary>
        public bool OpenPort(string port, out string msg)
            {
            if (port.Equals("USB"))
                {
                usingTCP = false;
                // The parameterless overload does the registry lookup and the open, leaving the
                // reason for a failure in portErrorValue for the switch below to turn into text.
                if (!OpenPort())
                    {
                    switch (portErrorValue)
                        {
                        case ERR_NODRIVERS:
                            portErrorMessage = rm?.GetString("serial_err_nodrivers") ?? "Could not find TORLANOR USB Optical Interface\nMake sure the device is connected and drivers are properly installed";
                            break;
                        case ERR_NOPORT:
                            portErrorMessage = rm?.GetString("serial_err_noport") ?? "TORLANOR USB Optical Interface Comm Port Not Found.\nIs the optical head plugged in?";
                            break;
                        case ERR_OPENINGPORT:
                            portErrorMessage = rm?.GetString("serial_err_openingport") ?? "An error occurred while opening port";
                            break;
                        case ERR_EXCEPTION:
                            // The exception text is followed by the caught message, while the
                            // ERR_INUSE text below puts the caught message first.
                            portErrorMessage = (rm?.GetString("serial_err_exception") ?? "Exception occurred while opening port") + ":  " + portExceptionMsg;
                            break;
                        case ERR_INUSE:
                            portErrorMessage = portExceptionMsg + "  " + (rm?.GetString("serial_err_inuse") ?? "Is the serial port in use by another application?");
                            break;
                        default:
                            portErrorMessage = rm?.GetString("serial_err_unknown") ?? "Unknown error occurred while opening port";
                            break;
                        }
                    msg = portErrorMessage;
                    return false;
                    }
                }
            else if (port.Equals("TCP"))
                {
                //try to open the TCP channel
                sPort.Close();                          // a serial or USB link would stay held
                // Set before validation, so IsOpen and later I/O already target the TCP link even
                // when the checks below fail.
                usingTCP = true;
                // IPAddr and TCPPort are set only by SetIP, so SetIP has to succeed before a "TCP"
                // open can pass this check.
                if (!IPHelpers.CheckValidIPInfo(IPAddr, TCPPort))
                    {
                    portErrorMessage = rm?.GetString("tcp_invalid_ipport") ?? "Invalid IP/Port";
                    msg = portErrorMessage;
                    return false;
                    }
                if (!OpenPort(IPAddr, TCPPort))
                    {
                    
                    switch (portErrorValue)
                        {
                        case ERR_EXCEPTION:
                            portErrorMessage = (rm?.GetString("serial_err_exception") ?? "Exception occurred while opening port") + ":  " + portExceptionMsg;
                            break;
                        case ERR_OPENINGPORT:
                            portErrorMessage = rm?.GetString("serial_err_openingport") ?? "An error occurred while opening port";
                            break;
                        default:
                            portErrorMessage = rm?.GetString("serial_err_unknown") ?? "Unknown error occurred while opening port";
                            break;
                        }
                    msg = portErrorMessage;
                    return false;
                    }
                }

            else if (port.Contains("COM"))
                {
                usingTCP = false;
                // A name such as "COM3 (USB Serial Port)" is split at spaces, and the first token
                // "COM3" loses its first three characters, leaving "3" to parse. Anything before
                // "COM" in that token, as in "XCOM3", leaves "M3", which does not parse and is
                // rejected here.
                string[] token = port.Split(' ');
                if(!int.TryParse(token[0].Substring(3),out int intPort))
                {
                    msg = "Invalid Port: " + port;
                    return false;
                }
                // COM0 makes the int overload report ERR_NOPORT, which has no case in this switch
                // and so gets the default text.
                if (!OpenPort(intPort))
                {
                    switch (portErrorValue)
                    {
                        case ERR_INUSE:
                            portErrorMessage = portExceptionMsg + "  " + (rm?.GetString("serial_err_inuse") ?? "Is the serial port in use by another application?");
                            break;
                        case ERR_EXCEPTION:
                            portErrorMessage = (rm?.GetString("serial_err_exception") ?? "Exception occurred while opening port") + ":  " + portExceptionMsg;
                            break;
                        case ERR_OPENINGPORT:
                            portErrorMessage = rm?.GetString("serial_err_openingport") ?? "An error occurred while opening port";
                            break;
                        default:
                            portErrorMessage = rm?.GetString("serial_err_unknown") ?? "Unknown error occurred while opening port";
                            break;
                    }
                    msg = portErrorMessage;
                        return false;
                    }
                }

              // Reached after any branch that did not return; portErrorMessage is cleared so an
              // earlier failure text is not left behind.
              portErrorMessage = "";
            msg = portErrorMessage;
            return true;
            }


        /// <summary>
        /// IPAddr and TCPPort hold the address from the last SetIP call, and TCPSelected records
        /// whether that call succeeded; GetIP requires TCPSelected.
        /// </summary>
        private string IPAddr;
        private int TCPPort;
        private bool TCPSelected;

        /// <summary>
        /// Stores the address for a later "TCP" open only when IPHelpers accepts it. A rejected
        /// pair clears any address stored before, so a bad call undoes an earlier good one.
        /// </summary>
        public bool SetIP(string ipAddr, int tcpPort)
        {
            if (IPHelpers.CheckValidIPInfo(ipAddr, tcpPort))
            {
                IPAddr= ipAddr;
                TCPPort = tcpPort;
                TCPSelected = true;
                return true;
            }
            else
            {
                IPAddr= null;
                TCPPort = 0;
                TCPSelected = false;
                return false;
            }
        }

        /// <summary>
        /// Reports the stored address only when SetIP last succeeded and the pair still passes
        /// validation; otherwise the outputs are null and 0.
        /// </summary>
        public bool GetIP(out string ipAddr, out int tcpPort)
        {
            if (TCPSelected && IPHelpers.CheckValidIPInfo(IPAddr, TCPPort))
            {
                ipAddr = IPAddr;
                tcpPort = TCPPort;
                return true;
            }
            else
            {
                ipAddr = null;
                tcpPort = 0;
                return false;
            }
        }






        /// <summary>
        /// Finds the COM name Windows assigned to the adapter by scanning subkeys of
        /// HKLM\SYSTEM\CurrentControlSet\Enum\FTDIBUS and reading PortName under each matching
        /// key's 0000\Device Parameters. It returns false with ERR_NODRIVERS when the FTDIBUS key
        /// is missing, no subkey matches, or a matching subkey has no PortName. Only IOException is
        /// caught here, so other registry errors reach the caller.
        /// </summary>
        public bool GetUSBPort(out string port, out int error)
            {
            port = "";
            portErrorValue = error = ERR_NONE;
            RegistryKey reg_ftdibus = null;
            try
                {
                string retval = "";
                reg_ftdibus = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\FTDIBUS");
                if (reg_ftdibus == null)
                    {
                    portErrorValue = error = ERR_NODRIVERS;
                    return false;
                    }
                
                // First pass accepts key names containing the ID followed by the fixed serial
                // suffix. The loop does not stop at a match, so when several keys match, the last
                // one enumerated supplies the port name.
                foreach (String keyName in reg_ftdibus.GetSubKeyNames())       // try with serial # for current drivers
                    {
                    if (keyName.Contains(USBID +"+12345678A"))     //must contain this serial # 
                        {
                        retval = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\FTDIBUS\" + keyName + @"\0000\Device Parameters", "PortName", null);
                        // A matching key without PortName ends the search at once with
                        // ERR_NODRIVERS, even if a later key would have had one.
                        if (retval == null)
                            {
                            retval = "";
                            portErrorValue = error = ERR_NODRIVERS;
                            return false;
                            }
                        }
                    }
                
                // The second pass runs only when the first found nothing: the key is reopened and
                // any name containing the ID followed by "+" is accepted, whatever serial follows.
                if(retval =="")
                    {
                    reg_ftdibus.Close();
                    reg_ftdibus = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\FTDIBUS");
                    foreach (String keyName in reg_ftdibus.GetSubKeyNames())       // try with blank serial # for old drivers
                        {
                        if (keyName.Contains(USBID + "+"))
                            {
                            retval = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\FTDIBUS\" + keyName + @"\0000\Device Parameters", "PortName", null);
                            if (retval == null)
                                {
                                retval = "";
                                portErrorValue = error = ERR_NODRIVERS;
                                return false;
                                }
                            }
                        }
                    }

                if (retval == "")
                    {
                    portErrorValue = error = ERR_NODRIVERS;
                    return false;
                    }

                port = retval;
                return true;
                }
            catch (System.IO.IOException e)
                {
                error = ERR_EXCEPTION;
                portErrorValue = ERR_EXCEPTION;
                portExceptionMsg = e.Message;
                return false;
                }
            finally
                {
                // Closes whichever FTDIBUS handle is current, including the one reopened for the
                // second pass.
                reg_ftdibus?.Close();
                }
            }


        /// <summary>
        /// USB open. It resolves the port name from the registry, opens that port if no link is
        /// open, and leaves portErrorValue as ERR_NONE, ERR_NODRIVERS, ERR_OPENINGPORT, ERR_INUSE,
        /// ERR_EXCEPTION or ERR_NOPORT. A link that is already open is kept and reported as
        /// success, even if it is not the port the registry names.
        /// </summary>
        protected bool OpenPort()
        {
            try
            {
                // portErrorValue is the out argument, so a failed lookup leaves its ERR_ code
                // (ERR_NODRIVERS or ERR_EXCEPTION) in place for the caller's switch.
                if (!GetUSBPort(out string port, out portErrorValue))
                {
                    return false;
                }

                if (!IsOpen)
                {
                    Open(port);
                }
                if (IsOpen)
                {
                    portErrorValue = ERR_NONE;
                    return true;
                }

                portErrorValue = ERR_OPENINGPORT;
                return false;
            }
            catch (UnauthorizedAccessException e)
            {
                // SerialPort.Open throws this when access to the port is denied, which includes
                // the port already being open in another process, so it is reported as ERR_INUSE.
                portErrorValue = ERR_INUSE;
                portExceptionMsg = e.Message;
                return false;
            }
            catch (Exception e)
            {
                portErrorValue = ERR_EXCEPTION;
                portExceptionMsg = e.Message;
                // Other failures re-read the registry to tell a missing device apart from an open
                // error: if the registry still names a port but Windows no longer lists it among
                // current serial ports, the code becomes ERR_NOPORT. If this second lookup fails,
                // its own code replaces ERR_EXCEPTION, since GetUSBPort also writes
                // portErrorValue.
                if (!GetUSBPort(out string port, out int error)) return false;
                portErrorValue = ERR_EXCEPTION;         // GetUSBPort cleared it
                if (!SerialPort.GetPortNames().Contains(port))
                {
                    portErrorValue = ERR_NOPORT;
                }

                return false;
            }
        }

        /// <summary>
        /// Serial open by number. Port 0 is refused with ERR_NOPORT before any open is tried, and
        /// as on the USB path, an already open link is left open and reported as success.
        /// </summary>
        protected bool OpenPort(int comPort)
            {
            try
                {
                if (!IsOpen)
                    {
        
                        if (comPort == 0)
                            {
                            portErrorValue = ERR_NOPORT;
                            return false;
                            }
                        
                        Open("COM" + comPort);
                    
                    }

               
                if (IsOpen)
                    {
                    portErrorValue = ERR_NONE;
                    return true;
                    }

                portErrorValue = ERR_OPENINGPORT;
                return false;
                }

            catch (UnauthorizedAccessException e)
                {
                portErrorValue = ERR_INUSE;
                portExceptionMsg = e.Message;
                return false;
                }
            catch (Exception e)
                {
                
                portErrorValue = ERR_EXCEPTION;
                portExceptionMsg = e.Message;
                return false;
                }
            }




        /// <summary>
        /// TCP open. Port 0 gives ERR_NOPORT; otherwise, while no link is open, a new client
        /// replaces nPort before connecting, so each attempt starts from an unused TcpClient.
        /// </summary>
        protected bool OpenPort(string host, int port)
            {
            try
                {
                if (!IsOpen)
                    {

                    if (port == 0)
                        {
                        portErrorValue = ERR_NOPORT;
                        return false;
                        }

                    nPort = new TORLANORTcpPort();
                    // TORLANORTcpPort.Open catches connection errors itself, so a failed connect
                    // usually shows up below as ERR_OPENINGPORT, not as an exception.
                    Open(host, port);

                    }


                if (IsOpen)
                    {
                    portErrorValue = ERR_NONE;
                    return true;
                    }

                portErrorValue = ERR_OPENINGPORT;
                return false;
                }

            catch (Exception e)
                {

                portErrorValue = ERR_EXCEPTION;
                portExceptionMsg = e.Message;
                return false;
                }
            }

        /// <summary>
        /// True only for the transport usingTCP selects; a link still open on the other transport
        /// is not reported.
        /// </summary>
        public bool IsOpen
            {

            get
                {
                if (usingTCP)
                    {
                    if (nPort != null)
                        {
                        return nPort.Connected;
                        }
                    }
                else
                    {
                    if (sPort != null)
                        {
                        return sPort.IsOpen;
                        }
                    }

                return false;
                }


            }





        /// <summary>
        /// Wakes the device before each command. It discards pending input so that a stale byte
        /// cannot be taken for the answer, sends ESC, and accepts only ACK within 250 ms; a
        /// timeout, a closed port or any other byte gives false.
        /// </summary>
        private bool Login()
            {
            if (!IsOpen)
                {
                Debug.WriteLine("Login: port closed");
                return false;
                }

            Flush();
            Write(EscapeSequence, 0, EscapeSequence.Length);
            int c = GetChar(250);

            if (c == ACK) return true;

            return false;
            }

        /// <summary>
        /// Closes only the transport that usingTCP selects and leaves the other as it is. The close
        /// is logged even when nothing was open.
        /// </summary>
        public void Close()
            {
            if (usingTCP)
                {
                if (nPort != null)
                    {
                    nPort.Close();
                    }
                }
            else
                {
                if (sPort != null)
                    {
                    sPort.Close();
                    }
                }

            EventLogger.Write("Close Port");
            }

        /// <summary>
        /// Serial open shared by the USB and COM paths. Because sPort is declared as
        /// TORLANORSerialPort, sPort.Open calls that class's Open rather than the plain SerialPort
        /// one. Exceptions from the open are not caught here; the OpenPort overloads turn them into
        /// ERR_ codes, and the log line is then skipped.
        /// </summary>
        protected void Open(string comPort)


            {
            if (IsOpen)
                {
                Close();
                }

            // SerialPort refuses a PortName change while the port is open, which is why any open
            // link is closed first.
            sPort.PortName = comPort;
            sPort.Open();

            if (IsOpen)
                {
                // LastPort changes only on success, so a failed open keeps the previous name.
                LastPort = comPort;
                }

            EventLogger.Write("Open Port: " + comPort);
            }

        /// <summary>
        /// Needs nPort to exist, which OpenPort(string, int) guarantees by creating it first.
        /// </summary>
        public void Open(string host, int port)
            {
            if (IsOpen)
                {
                Close();
                }

            nPort.Open(host, port, 20000);

            if (IsOpen)
                {
                LastPort = string.Format("{0}:{1}", host, port);
                }
            EventLogger.Write(string.Format("Open Port (TCP): {0}:{1}", host, port));
            }

        /// <summary>
        /// Writes to the selected transport and logs the bytes as TX; while no link is open,
        /// nothing is written or logged. With InterCharDelay on, a 3-byte buffer becomes three
        /// 1-byte writes at offset, offset + 1 and offset + 2.
        /// </summary>
        public void Write(byte[] buffer, int offset, int count)
            {
            if (!IsOpen)
                {
                return;
                }

            if (usingTCP)
                {
                if (nPort != null)
                    {
                    if (!InterCharDelay)
                        {
                        nPort.Write(buffer, offset, count);
                        }
                    else
                        {
                        for (int i = 0; i < count; i++)
                            {
                            nPort.Write(buffer, offset + i, 1);
                            }
                        }
                    }
                }
            else
                {
                if (sPort != null)
                    {
                    if (!InterCharDelay)
                        {
                        sPort.Write(buffer, offset, count);
                        }
                    else
                        {
                        for (int i = 0; i < count; i++)
                            {
                            sPort.Write(buffer, offset + i, 1);
                            }
                        }
                    }
                }

            EventLogger.WriteComm(EventLoggerCommDir.TX, buffer, offset, count, sPort?.PortName);
            }

        /// <summary>
        /// Text write. On serial the string is encoded by SerialPort, and with InterCharDelay each
        /// character is written as its own one-character string.
        /// </summary>
        public void Write(string text)
            {

            if (!IsOpen)
                {
                return;
                }

            if (usingTCP)
                {
                if (nPort != null)
                    {
                    return;
                    }
                }
            else
                {
                if (sPort != null)
                    {
                    if (!InterCharDelay)
                        {
                        sPort.Write(text);
                        }
                    else
                        {
                        foreach (char c in text)
                            {
                            sPort.Write(c.ToString());
                            }
                        }
                    }
                }

            EventLogger.WriteComm(EventLoggerCommDir.TX, text, sPort?.PortName);
            }

        /// <summary>
        /// Returns the count the transport read, which may be less than count, or -1 when no link
        /// is open. Callers loop until all bytes have arrived, as ReceivePacket does, and each read
        /// waits at most the ReadTimeout last set by GetChar.
        /// </summary>
        protected int Read(byte[] buffer, int offset, int count)
            {
            if (!IsOpen)
                {
                return -1;
                }

            if (usingTCP)
                {
                if (nPort != null)
                    {
                    return nPort.Read(buffer, offset, count);
                    }
                }
            else
                {
                if (sPort != null)
                    {
                    
                    return sPort.Read(buffer, offset, count);
                    
                    }
                }

            EventLogger.WriteComm(EventLoggerCommDir.RX, buffer, offset, count, sPort?.PortName);
            return -1;
            }


        /// <summary>
        /// Returns the next byte as 0 to 255, or -1 when no link is open or the TCP stream has
        /// ended, and logs each value as RX. A timeout surfaces as an exception, which GetChar
        /// catches.
        /// </summary>
        protected int ReadByte()
            {
            int value = -1;

            if (!IsOpen)
                {
                return -1;
                }

            if (usingTCP)
                {
                if (nPort != null)
                    {
                    value = nPort.ReadByte();
                    }
                }
            else
                {
                if (sPort != null)
                    {
                    value = sPort.ReadByte();
                    
                    }
                  
                }

            EventLogger.WriteComm(EventLoggerCommDir.RX, value, sPort?.PortName);
            return value;
            }

        /// <summary>
        /// Sends one framed packet: SOH, command, a length byte, len data bytes and a one-byte
        /// checksum, then waits up to 1000 ms for ACK. Input is flushed first so that the ACK read
        /// at the end cannot be an older byte. dat may be null only when len is 0 and must
        /// otherwise hold at least len bytes.
        /// </summary>
        private bool PakTX(byte cmd, byte[] dat, int len)
            {
            byte s;

            if (dat == null && len != 0) return false;
            if (dat != null && dat.Length < len) return false;

            Flush();
            PutChar(SOH);
            PutChar(cmd);
            // The checksum starts as command plus length modulo 256, and each data byte is added
            // with byte wrap-around. For cmd 0x10 and data {0x01, 0x02}, 0x10 + 2 gives 0x12, then
            // 0x13, then 0x15, which is sent.
            s = (byte)(cmd + len & 0xff);
            PutChar((byte)len);

            if (len != 0)
                {
                
                Write(dat, 0, len);

                }

            for (int i = 0; i < len; i++)
                {
                s += dat[i];
                }

            PutChar(s);

            if (GetChar(1000) == ACK)    // test for acknowledge
                {
                return true;
                }

            Debug.WriteLine("Leaving pakTX, no ACK");
            return false;
            }

        /// <summary>
        /// Reads one reply frame: any ACK bytes before it are skipped, then come SOH, a command
        /// byte, a one-byte length, that many data bytes and a checksum. It returns only the data
        /// bytes (an empty array for length 0), or null on a timeout, a closed port, a missing SOH
        /// or a checksum mismatch.
        /// </summary>
        protected virtual byte[] ReceivePacket()
            {
            byte cks;
            int c, low;

            do
                {
                // Each byte read waits at most 1000 ms, so a reply that starts later than that
                // after the last ACK gives null.
                c = GetChar(1000);
                if (c == -1) return null;
                }

            while (c == ACK);

            if (c != SOH) return null;          // The first byte must be the soh code, exit if not soh code

            // The reply's command byte is not compared with the command sent; it only enters the
            // checksum.
            c = GetChar(1000);

            if (c == -1) return null;

            low = GetChar(1000);                // LSB

            if (low == -1) return null;

            int length = low;


            int i;

            byte[] datavals = new byte[length];
            i = 0;
       

            try
                {
                while (i != length)
                    {
                    // These reads use the 1000 ms ReadTimeout set by the GetChar calls before, and
                    // they loop because one Read can return only part of the remaining bytes; a
                    // result of 0 or less means the link ended or is closed.
                    int n = Read(datavals, i, length - i);
                    if (n <= 0) return null;
                    i += n;
                    }
                }
            catch (Exception e) when (e is TimeoutException || e is System.IO.IOException)   // a TCP read timeout is an IOException
                {
                Debug.WriteLine(sPort?.PortName + " Leaving pakRX, timeout");
                return null;
                }

            // Same rule as PakTX: command plus length, then each data byte, all modulo 256. A
            // reply with command 0x20 and data {0xFF} sums to 0x20 + 1 + 0xFF = 0x120, so its
            // checksum byte must be 0x20.
            cks = (byte)(c + low & 0xff);

            for (i = 0; i < length; i++)
                {
                cks += datavals[i];
                }

            int checksum = GetChar(1000);

            if (checksum == -1)
                return null;

            // checksum is the int from GetChar, 0 to 255 at this point, and is compared with the
            // byte sum after promotion to int.
            if (cks != checksum) return null;

            return datavals;
            }

        /// <summary>
        /// Command without data: a Login handshake and then the packet. True means the device
        /// acknowledged both; no reply packet is read.
        /// </summary>
        public bool SendCMD(byte cmd)
        {

            if (!Login())
            {
                return false;
            }

            if (!PakTX(cmd, null, 0))
            {
                return false;
            }
            

            return true;
        }
        /// <summary>
        /// Same as the one-argument form, with len bytes of dat sent after the length byte; the
        /// arguments come in the order length, then array, unlike PakTX.
        /// </summary>
        public bool SendCMD(byte cmd, int len, byte[] dat)
        {
            if (!Login())
            {
                return false;
            }

            if (!PakTX(cmd, dat, len))
            {
                return false;
            }

          

            return true;
        }

        /// <summary>
        /// Command that expects a reply: Login, packet, then ReceivePacket. Null means one of the
        /// three steps failed, and an empty array means a reply of length 0.
        /// </summary>
        public byte[] SendCMDGetData(byte cmd)
        {


            if (!Login())
            {
                return null;
            }

            if (!PakTX(cmd, null, 0))
            {
                return null;
            }


            return ReceivePacket();
        }


        /// <summary>
        /// Changes the serial port even while TCP is selected; TORLANORSerialPort.setbaud reads
        /// 0xC200 as 115200.
        /// </summary>
        public void Setbaud(ushort baud)
            {
            if (sPort != null)
                {
                sPort.setbaud(baud);
                EventLogger.Write(string.Format("Setbaud: {0}", baud));
                }
            }

        /// <summary>
        /// The cast keeps only the low 16 bits: 115200 is 0x1C200 and becomes 0xC200, which setbaud
        /// maps back to 115200, while 9600 passes through unchanged.
        /// </summary>
        public void Setbaud(int baud)
            {
            if (sPort != null)
                {
                sPort.setbaud((ushort)baud);
                EventLogger.Write(string.Format("Setbaud: {0}", baud));
                }
            }

        /// <summary>
        /// On serial this discards bytes already received, which Login and PakTX rely on to drop
        /// stale input before waiting for ACK; on TCP it calls NetworkStream.Flush.
        /// </summary>
        public void Flush()
            {
            if (usingTCP)
                {
                if (nPort != null)
                    {
                    nPort.flush();
                    }
                }
            else
                {
                if (sPort != null)
                    {
                    sPort.flush();
                    }
                }

            EventLogger.Write(sPort?.PortName + " Flush");
            }

        /// <summary>
        /// Blocks the calling thread for d milliseconds.
        /// </summary>
        public void Delay(ushort d)
            {
            Thread.Sleep(d);
            }

        /// <summary>
        /// Reads one byte with a timeout in milliseconds, where 0 means 10000, and returns 0 to
        /// 255, or -1 on a timeout, a closed port or an ended stream. The timeout stays set on the
        /// port, so later Read calls use it too.
        /// </summary>
        public virtual short GetChar(ushort timeOut)
            {
            try
                {
                if (!IsOpen)
                    {
                    EventLogger.Write("getChar: port closed");
                    Debug.WriteLine("getChar: port closed");
                    return -1;
                    }

                if (timeOut == 0) timeOut = 10000;
                if (usingTCP)
                    {
                    if (nPort != null)
                        {
                        nPort.ReadTimeout = timeOut;
                        }
                    }
                else
                    {
                    if (sPort != null)
                        {
                        sPort.ReadTimeout = timeOut;
                        }
                    }

                // The cast to short keeps -1 and 0 to 255 unchanged.
                return (short)ReadByte();
                }
            catch (Exception e) when (e is TimeoutException || e is System.IO.IOException)   // a TCP read timeout is an IOException
                {
                EventLogger.Write("getChar: timeout");
                Debug.WriteLine("getChar: timeout");
                return -1;
                }
            }

        /// <summary>
        /// Sends one byte through Write, so InterCharDelay and TX logging apply to it as they do to
        /// any buffer.
        /// </summary>
        public virtual void PutChar(byte dat)
            {
            if (!IsOpen)
                {
                Debug.WriteLine("putChar: port closed");
                EventLogger.Write("putChar: port closed");
                return;
                }

            byte[] b = { dat };

            Write(b, 0, b.Length);

            }

        /// <summary>
        /// Copies n bytes from unmanaged memory and sends them, preceded by SOH when sendSOH is
        /// non-zero, so datPtr must point to at least n readable bytes. No checksum is added and no
        /// ACK is awaited, unlike PakTX.
        /// </summary>
        public virtual void PutN(IntPtr datPtr, ushort n, byte sendSOH)
            {
            if (!IsOpen)
                {
                EventLogger.Write("putN: port closed");
                Debug.WriteLine("putN: port closed");
                return;
                }

            byte[] dat = new byte[n];
            Marshal.Copy(datPtr, dat, 0, n);

            if (sendSOH != 0)
                {
                Write(StartOfHeader, 0, StartOfHeader.Length);
                }

            Write(dat, 0, dat.Length);
            }
        }
    }
