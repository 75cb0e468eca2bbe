// Stand-in for RegistryUtils.RegistryMonitor, an outside library (RegChangeNotifyFilter.cs comes
// from it) that waits on Windows registry change notifications. This replacement polls a snapshot
// of the watched key's values and subkey names on a background thread and raises RegChanged when
// the snapshot differs.
using System;
using System.Linq;
using System.Threading;
using Microsoft.Win32;

namespace RegistryUtils
{
    public class RegistryMonitor : IDisposable
    {
        private readonly RegistryHive hive;
        private readonly string subKey;
        private Thread thread;
        private volatile bool stopping;

        public event EventHandler RegChanged;

        public RegistryMonitor(RegistryHive registryHive, string subKey)
        {
            hive = registryHive;
            this.subKey = subKey;
        }

        public void Start()
        {
            if (thread != null)
                return;
            stopping = false;
            string first = Snapshot();
            thread = new Thread(() => Watch(first)) { IsBackground = true, Name = "RegistryMonitor" };
            thread.Start();
        }

        public void Dispose()
        {
            stopping = true;
            thread = null;
        }

        private string Snapshot()
        {
            using (RegistryKey key = RegistryKey.OpenBaseKey(hive, RegistryView.Default).OpenSubKey(subKey))
            {
                if (key == null)
                    return "";
                return string.Join("\n", key.GetSubKeyNames().OrderBy(n => n))
                    + "\n" + string.Join("\n", key.GetValueNames().OrderBy(n => n).Select(n => n + "=" + key.GetValue(n)));
            }
        }

        private void Watch(string last)
        {
            while (!stopping)
            {
                Thread.Sleep(200);
                string now = Snapshot();
                if (now != last && !stopping)
                {
                    last = now;
                    RegChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }
}
