using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using FieldPro.Interfaces;
using FieldPro.Misc;
using FieldPro.Properties;
using FieldPro.ViewModel;
using GalaSoft.MvvmLight.Threading;
using HexUploadLibNS;
using RelayAPINS;
using WelviRen;
using Xunit;

// The relay and upload stand-ins hold one relay and one port for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FieldPro.Tests
{
    /// <summary>
    /// Joins the program's parts as App does: one port handed to the relay and upload libraries,
    /// here the "TCP" port to the instrument stand-in on loopback.
    /// </summary>
    static class Relay
    {
        internal static readonly ETIPort Port = new ETIPort();
        static readonly int instrumentPort;

        static Relay()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() => Instrument.Instrument.Serve(listener)) { IsBackground = true }.Start();
            instrumentPort = ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        /// <summary>
        /// A fresh simulated relay (the first model) behind the instrument, with the test's thread
        /// as the UI thread.
        /// </summary>
        internal static void Start()
        {
            DispatcherHelper.Reset();
            DispatcherHelper.Initialize();
            RelayAPI.Init(Port);
            RelayAPI.SetSimRelay(0);
            HexUploadLib.Init(Port);
            Settings.Default.Port = "TCP";
            Port.SetIP("127.0.0.1", instrumentPort);
            RelayAPI.SetUnits(RelayAPI.U_RELAY, RelayAPI.S_SCALED);
        }
    }

    /// <summary>
    /// FPViewModelBase's synchronous relay steps, run on the test's thread with the port open. The
    /// program runs them through their async forms, whose worker threads reach the UI through
    /// Dispatcher.BeginInvoke(Delegate, object[]), which Mono's WindowsBase does not implement.
    /// </summary>
    class RelaySteps : FPViewModelBase
    {
        public RelaySteps() : base(null)
        {
        }

        public int WithPort(Func<int> step)
        {
            Assert.True(RelayAPI.ePort.OpenPort(Settings.Default.Port, out string message), message);
            try
            {
                return step();
            }
            finally
            {
                RelayAPI.ClosePort();
            }
        }

        public int Read() => WithPort(() => DoReadRelay("read", "read"));
        public int ReadMonStat() => WithPort(() => DoReadRelayMonStat("read", "read"));
        public int Program() => WithPort(() => DoProgRelay("program", "program"));
        public bool CanOperate => CheckRelayCanOperate();
        public bool CanBeProgrammed => CheckRelayCanBeProgrammed();
    }

    /// <summary>
    /// Runs an async flow with the test's thread as its UI thread: awaits come back to it, as they
    /// come back to the dispatcher in the program.
    /// </summary>
    sealed class UIThread : SynchronizationContext
    {
        readonly BlockingCollection<KeyValuePair<SendOrPostCallback, object>> queue = new BlockingCollection<KeyValuePair<SendOrPostCallback, object>>();

        public override void Post(SendOrPostCallback d, object state)
        {
            queue.Add(new KeyValuePair<SendOrPostCallback, object>(d, state));
        }

        public static T Run<T>(Func<Task<T>> flow)
        {
            SynchronizationContext previous = Current;
            var context = new UIThread();
            SetSynchronizationContext(context);
            try
            {
                Task<T> task = flow();
                task.ContinueWith(t => context.queue.CompleteAdding(), TaskScheduler.Default);
                foreach (var work in context.queue.GetConsumingEnumerable())
                {
                    work.Key(work.Value);
                }
                return task.GetAwaiter().GetResult();
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }
    }
}
