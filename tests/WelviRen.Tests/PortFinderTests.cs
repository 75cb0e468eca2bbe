using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;
using WelviRen;
using Xunit;

namespace WelviRen.Tests
{
    /// <summary>
    /// Runs against Mono's file-based registry in a temporary folder.
    /// </summary>
    public class PortFinderTests
    {
        static readonly string registryPath = Path.Combine(Path.GetTempPath(), "WelviRen.Tests.registry." + Guid.NewGuid());

        static PortFinderTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registryPath);
        }

        [DllImport("libc")]
        static extern int symlink(string target, string linkPath);

        static void SetPorts(params string[] ports)
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"HARDWARE\DEVICEMAP\SERIALCOMM", false);
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
                for (int i = 0; i < ports.Length; i++)
                    k.SetValue(@"\Device\Serial" + i, ports[i]);
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Enum\FTDIBUS\VID_0403+PID_BE20+12345678A\0000\Device Parameters"))
                k.SetValue("PortName", "COM7");
            // Mono stores key names in lower case; Windows keeps the driver's upper case, which
            // ComPortFinder matches, so an upper-case name is linked to the stored key.
            string ftdibus = Path.Combine(registryPath, "LocalMachine/system/currentcontrolset/enum/ftdibus");
            if (!Directory.Exists(Path.Combine(ftdibus, "VID_0403+PID_BE20+12345678A")))
                symlink("vid_0403+pid_be20+12345678a", Path.Combine(ftdibus, "VID_0403+PID_BE20+12345678A"));
        }

        [Fact]
        public void ListsUsbAndTcpFirstThenComPortsInNumberOrder()
        {
            SetPorts("COM10", "COM7", "COM3");
            var finder = new ComPortFinder(enablePortUpdate: false);

            Assert.Equal(new[] { "USB (COM7)", "TCP", "COM3 (Serial2)", "COM10 (Serial0)" },
                finder.GetPortList().Select(p => p.ToString()));
        }

        /// <summary>
        /// Old drivers name the key with no serial number, e.g. "VID_0403+PID_6001+A".
        /// </summary>
        [Fact]
        public void GetUSBPortFindsAnOldDriverKeyWithoutTheSerialNumber()
        {
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Enum\FTDIBUS\VID_0403+PID_6001+A\0000\Device Parameters"))
                k.SetValue("PortName", "COM9");
            string ftdibus = Path.Combine(registryPath, "LocalMachine/system/currentcontrolset/enum/ftdibus");
            symlink("vid_0403+pid_6001+a", Path.Combine(ftdibus, "VID_0403+PID_6001+A"));
            var link = new TORLANORPort();
            link.SetUSBID("VID_0403+PID_6001");

            Assert.True(link.GetUSBPort(out string port, out int error));
            Assert.Equal("COM9", port);
        }

        [Fact]
        public void RegistryChangeRaisesPortsChangedKeepingTheSelection()
        {
            SetPorts("COM3");
            var finder = new ComPortFinder();
            finder.GetPortList().Single(p => p.Port == "COM3").PortSelected = true;
            var changed = new ManualResetEventSlim();
            ComPortFinder.PortsChangedEventArgs args = null;
            finder.PortsChanged += (s, e) => { args = e; changed.Set(); };

            SetPorts("COM3", "COM4");

            Assert.True(changed.Wait(5000));
            Assert.Contains(args.portList, p => p.Port == "COM4");
            Assert.True(args.portList.Single(p => p.Port == "COM3").PortSelected);
        }
    }
}
