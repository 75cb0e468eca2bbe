using System;
using System.Text;
using WelviRen;

namespace WelviRen.Example
{
    /// <summary>
    /// Lists the ports, then links to an instrument over TCP, stores data under a command and reads
    /// it back. Usage: WelviRen.Example.exe address port
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            foreach (ComPort p in new ComPortFinder(enablePortUpdate: false).GetPortList())
                Console.WriteLine("Port: " + p);

            var port = new TORLANORPort();
            port.SetIP(args[0], int.Parse(args[1]));
            if (!port.OpenPort("TCP", out string msg))
            {
                Console.WriteLine(msg);
                return 1;
            }
            byte[] data = Encoding.ASCII.GetBytes("hello");
            Console.WriteLine("SendCMD: " + port.SendCMD(0x10, data.Length, data));
            byte[] reply = port.SendCMDGetData(0x10);
            Console.WriteLine("Reply: " + (reply == null ? "none" : Encoding.ASCII.GetString(reply)));
            port.Close();
            return reply == null ? 1 : 0;
        }
    }
}
