/*
 * TcpClient subclass that gives TORLANORPort the same Read, ReadByte, Write, flush and ReadTimeout
 * calls it uses on the serial port, all going through one NetworkStream taken after connecting.
 * Open connects synchronously and catches every exception, printing it to the console, so a failed
 * connect leaves stream null and Connected false instead of throwing. OpenAsync races ConnectAsync
 * against a delay and throws TimeoutException when the delay wins, while socket errors there are
 * printed rather than thrown.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;


namespace WelviRen
{
    public class TORLANORTcpPort : TcpClient
    {
        /// <summary>
        /// Null until a connect succeeds; until then Write does nothing, and Read and ReadByte
        /// return -1.
        /// </summary>
        private NetworkStream stream;

        public int ReadTimeout
        {
            get
            {
                return stream.ReadTimeout;
            }

            set
            {
                // Before a connect the value is dropped, not stored, so it has to be set after
                // opening; GetChar sets it on every call.
                if (stream != null)
                {
                    stream.ReadTimeout = value;
                }

            }
        }

        // Async method with timeout
        public async Task OpenAsync(string server, int port, int timeout)
        {
            try
            {
                var cts = new CancellationTokenSource(timeout);
                var connectTask = ConnectAsync(server, port);

                // WhenAny returns whichever task finishes first; if that is not the connect task,
                // the timeout has elapsed.
                if (connectTask != await Task.WhenAny(connectTask, Task.Delay(timeout, cts.Token)))
                {
                    throw new TimeoutException($"Connection to {server}:{port} timed out after {timeout}ms.");
                }

                // Awaited again so that a connect failure is rethrown into the catch blocks below.
                await connectTask.ConfigureAwait(false);
                stream = this.GetStream();
            }
            catch (OperationCanceledException)
            {
                throw new TimeoutException($"Connection to {server}:{port} timed out after {timeout}ms.");
            }
            catch (SocketException ex)
            {
                Console.WriteLine($"Socket error during connection: {ex.Message}");
            }
            catch (Exception ex) when (!(ex is TimeoutException))
            {
                Console.WriteLine($"An unexpected error occurred: {ex.Message}");
            }
        }

        public void Open(string server, int port, int timeout)
        {
            try
            {
                Connect(server, port);
                stream = this.GetStream();

            }
            catch (System.OperationCanceledException e)
            {
                Console.WriteLine($"Operation Canceled Exception during connection: {e.Message}");
            }
            catch (System.NullReferenceException e)
            {
                Console.WriteLine($"Null Reference Exception during connection: {e.Message}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"An unexpected error occurred: {ex.Message}");
            }


        }

        public void flush()
        {
            stream?.Flush();
        }

        public void delay(ushort d)
        {
            System.Threading.Thread.Sleep(d);
        }
        public void Write(byte[] buffer, int offset, int count)
        {
            if (stream != null)
            {
                stream.Write(buffer, offset, count);
            }

        }

        /// <summary>
        /// Returns the bytes read, 0 when the remote end has closed the connection, or -1 when
        /// there is no stream.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (stream != null)
            {
                return stream.Read(buffer, offset, count);
            }

            return -1;
        }

        public int ReadByte()
        {
            if (stream != null)
            {
                return stream.ReadByte();
            }

            return -1;
        }
    }
}
