// Stand-in for the TORLANOR instrument (a device): listens on a loopback TCP port and speaks the
// link as TORLANORPort does. ESC is answered with ACK; a frame SOH cmd len data checksum with a
// right checksum (low byte of cmd + len + data) is answered with ACK, a wrong one with nothing.
// A frame with data stores it under its command byte; a frame without data is answered by a reply
// frame holding the data last stored under that command (empty if none).
// Usage: Instrument <port>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Instrument
{
    public static class Instrument
    {
        const int ESC = 27, ACK = 6, SOH = 1;

        public static void Main(string[] args)
        {
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Instrument stand-in listening on " + listener.LocalEndpoint);
            Serve(listener);
        }

        /// <summary>
        /// Serves one client after another until the listener is stopped; the stored data lives
        /// as long as this call.
        /// </summary>
        public static void Serve(TcpListener listener)
        {
            var store = new Dictionary<byte, byte[]>();
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                using (client)
                {
                    try
                    {
                        Talk(client.GetStream(), store);
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        static void Talk(Stream s, Dictionary<byte, byte[]> store)
        {
            int c;
            while ((c = s.ReadByte()) != -1)
            {
                if (c == ESC)
                {
                    s.WriteByte(ACK);
                }
                else if (c == SOH)
                {
                    byte cmd = Next(s), len = Next(s);
                    byte[] data = new byte[len];
                    byte sum = (byte)(cmd + len);
                    for (int i = 0; i < len; i++)
                        sum += data[i] = Next(s);
                    if (Next(s) != sum)
                        continue;
                    s.WriteByte(ACK);
                    if (len > 0)
                    {
                        store[cmd] = data;
                    }
                    else
                    {
                        store.TryGetValue(cmd, out data);
                        data = data ?? new byte[0];
                        var reply = new List<byte> { SOH, cmd, (byte)data.Length };
                        reply.AddRange(data);
                        sum = (byte)(cmd + data.Length);
                        foreach (byte b in data)
                            sum += b;
                        reply.Add(sum);
                        s.Write(reply.ToArray(), 0, reply.Count);
                    }
                }
            }
        }

        static byte Next(Stream s)
        {
            int c = s.ReadByte();
            if (c == -1)
                throw new IOException("link closed");
            return (byte)c;
        }
    }
}
