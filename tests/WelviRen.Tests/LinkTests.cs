using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using WelviRen;
using Xunit;

namespace WelviRen.Tests
{
    public class LinkTests
    {
        /// <summary>
        /// Starts the instrument stand-in on a free loopback port and returns that port.
        /// </summary>
        internal static int StartInstrument()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() => Instrument.Instrument.Serve(listener)) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        static TORLANORPort Open(int port)
        {
            var link = new TORLANORPort();
            Assert.True(link.SetIP("127.0.0.1", port));
            Assert.True(link.OpenPort("TCP", out string msg), msg);
            return link;
        }

        [Fact]
        public void SendCMDStoresDataThatSendCMDGetDataReturns()
        {
            TORLANORPort link = Open(StartInstrument());
            byte[] data = Encoding.ASCII.GetBytes("relay");

            Assert.True(link.SendCMD(0x10, data.Length, data));
            Assert.Equal(data, link.SendCMDGetData(0x10));
            Assert.Empty(link.SendCMDGetData(0x11));
        }

        /// <summary>
        /// A peer that acknowledges the login and the frame, then sends a reply whose checksum is
        /// one off.
        /// </summary>
        [Fact]
        public void ReplyWithWrongChecksumGivesNull()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream s = client.GetStream();
                    s.ReadByte();                       // ESC
                    s.WriteByte(6);
                    for (int i = 0; i < 4; i++)         // SOH cmd len checksum
                        s.ReadByte();
                    s.Write(new byte[] { 6, 1, 0x10, 1, 0x55, 0x10 + 1 + 0x55 + 1 }, 0, 6);
                    while (s.ReadByte() != -1) { }
                }
            }) { IsBackground = true }.Start();

            TORLANORPort link = Open(((IPEndPoint)listener.LocalEndpoint).Port);

            Assert.Null(link.SendCMDGetData(0x10));
        }

        [Fact]
        public void OpenPortReportsWhyALinkCannotOpen()
        {
            var link = new TORLANORPort();
            Assert.False(link.OpenPort("TCP", out string msg));
            Assert.Equal("Invalid IP/Port", msg);

            Assert.False(link.OpenPort("COM0", out msg));
            Assert.Equal("Unknown error occurred while opening port", msg);

            Assert.True(link.SetIP("127.0.0.1", 5000));
            Assert.False(link.SetIP("127.0.0.256", 5000));
            Assert.False(link.GetIP(out string ip, out int port));
            Assert.False(link.OpenPort("TCP", out msg));
        }

        [Fact]
        public void TcpPortOpenAsyncGivesALinkThatWritesAndReads()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var tcp = new TORLANORTcpPort();
            tcp.flush();                        // no stream yet

            tcp.OpenAsync("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, 5000).Wait();
            using (TcpClient peer = listener.AcceptTcpClient())
            {
                tcp.Write(new byte[] { 27 }, 0, 1);
                Assert.Equal(27, peer.GetStream().ReadByte());
                peer.GetStream().WriteByte(6);
                Assert.Equal(6, tcp.ReadByte());
            }
            listener.Stop();
        }

        /// <summary>
        /// A listener with a backlog of 0 holds one waiting connection; the kernel drops the next
        /// connect's SYN, so that connect takes longer than any short timeout.
        /// </summary>
        [Fact]
        public void TcpPortOpenAsyncThrowsWhenTheConnectTimesOut()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start(0);
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var waiting = new TcpClient();
            waiting.Connect("127.0.0.1", port);

            var tcp = new TORLANORTcpPort();
            Assert.Throws<TimeoutException>(() => tcp.OpenAsync("127.0.0.1", port, 300).GetAwaiter().GetResult());
            waiting.Close();
            listener.Stop();
        }

        [Fact]
        public void LoginWithoutAckFails()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            TORLANORPort link = Open(((IPEndPoint)listener.LocalEndpoint).Port);

            Assert.False(link.SendCMD(0x10));
            Assert.Null(link.SendCMDGetData(0x10));
            listener.Stop();
        }

        [Fact]
        public void EventLoggerWritesTheSentFrameAsHex()
        {
            EventLogger.LogFile = Path.GetTempFileName();
            TORLANORPort link = Open(StartInstrument());

            Assert.True(link.SendCMD(0x10, 2, new byte[] { 0xF0, 0x05 }));

            string log = File.ReadAllText(EventLogger.LogFile);
            Assert.Contains("TX", log);
            Assert.Contains(": F0 05", log);
            Assert.Contains(": 07", log);
        }
    }
}
