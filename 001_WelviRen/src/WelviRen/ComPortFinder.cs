using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Win32;

using RegistryUtils;

namespace WelviRen
{
  public class ComPortFinder
  {
    private readonly RegistryMonitor regMonitor;
    public class PortsChangedEventArgs : EventArgs
    {
      public List<ComPort> portList { get; set; }
    };
    public delegate void PortsChangedEventHandler(PortsChangedEventArgs e);

    public event EventHandler<PortsChangedEventArgs> PortsChanged;

    private List<ComPort> PortList;
    private Boolean _enableUSB;
    private Boolean _enableTCP;
    private Boolean _enablePortUpdate;


    public ComPortFinder(bool enableUSB = true, bool enableTCP = true, bool enablePortUpdate = true)
    {
      _enableUSB = enableUSB;
      _enableTCP = enableTCP;
      _enablePortUpdate = enablePortUpdate;
      if (_enablePortUpdate)
      {
        regMonitor = new RegistryMonitor(RegistryHive.LocalMachine, @"HARDWARE\DEVICEMAP\SERIALCOMM");
        regMonitor.RegChanged += new EventHandler(OnRegChanged);
        regMonitor.Start();
      }
      PortList = FindPorts();
    }

    /// <summary>
    /// The monitor exists only when port updates were enabled.
    /// </summary>
    ~ComPortFinder()
    {
      if (regMonitor != null)
        regMonitor.Dispose();
    }

    /// <summary>
    /// The list is rebuilt with new objects, so the selection is carried over by Port name; a
    /// selected port that has disappeared leaves nothing selected.
    /// </summary>
    void OnRegChanged(object sender, EventArgs e)
    {
      List<ComPort> newPortList = FindPorts();
      foreach (ComPort port in PortList)
      {
        if (port.PortSelected)
        {
          ComPort newPort = newPortList.FirstOrDefault(p => p.Port == port.Port);
          if (newPort != null)
          {
            newPort.PortSelected = true;
          }
        }
      }
      PortList = newPortList;
      EventLogger.Write("Registry Change Detected:  " + String.Join<ComPort>(",", PortList));
      // Subscribers receive the same list instance that GetPortList returns.
      PortsChangedEventArgs evtargs = new PortsChangedEventArgs
      {
        portList = PortList,
      };
      onPortsChanged(evtargs);
    }

    /// <summary>
    /// Returns the stored list itself, not a copy.
    /// </summary>
    public List<ComPort> GetPortList()
    {
      return PortList;
    }

    //Find the ports by looking them up in the Windows registry in the proper place.
    //Try to find the USB port first, then add the other serial ports.
    //There's a couple other items:
    //- if it finds the USB port, it substitutes the port's name for "USB".
    //- Sorts the list so the lower numbers are first
    private List<ComPort> FindPorts()
    {
      List<ComPort> thePortList = new List<ComPort>();
      try
      {
        String portName;
        RegistryKey partEnum;
        if (_enableUSB)
        {
          //looking for USB port: Look for the USB device in the proper place.  We can get away with using fixed keys
          //because this is an FTDI chip and it hard-coded in the chip.
          portName = null;
          partEnum = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\FTDIBUS");
          if (partEnum != null)
          {
            foreach (string subKey in partEnum.GetSubKeyNames())
            {
              // The first pass needs the full device identifier. If no match has a PortName, the
              // second pass below accepts any instance with the shorter prefix. At most one USB
              // entry is added.
              if (subKey.Contains("VID_0403+PID_BE20+12345678A"))
              {
                portName = (String) Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Enum\\FTDIBUS\\" + subKey + "\\0000\\Device Parameters", "PortName", null);
                if (portName != null)
                {
                  thePortList.Add(new ComPort("USB", portName));
                  break;                    
                }
              }
            }
            if (portName == null)
            {
              partEnum.Close();
              partEnum = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\FTDIBUS");
              foreach (string subKey in partEnum.GetSubKeyNames())
              {
                if (subKey.Contains("VID_0403+PID_BE20+"))
                {
                  portName = (String) Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Enum\\FTDIBUS\\" + subKey + "\\0000\\Device Parameters", "PortName", null);
                  if (portName != null)
                  {
                    thePortList.Add(new ComPort("USB", portName));
                    break;                    
                  }
                }
              }
            }
            partEnum.Close();
          }
        }
        if (_enableTCP)
        {
          // Fixed entry whose Port is "TCP", so its PortNum is 0.
          thePortList.Add(new ComPort("TCP", "TCP"));
        }
        //look for the rest of the ports as they might not have drivers installed for them
        //Only added ones that aren't already in the list.
        portName = null;
        partEnum = Registry.LocalMachine.OpenSubKey("Hardware\\DeviceMap\\SerialComm");
        if (partEnum != null)
        {
          foreach (string value in partEnum.GetValueNames())
          {
            if (value.Contains("\\Device\\"))
            {
              portName = (String) Registry.GetValue("HKEY_LOCAL_MACHINE\\Hardware\\DeviceMap\\SerialComm", value, null);
              if (portName != null)
              {
                string friendlyName = value.Replace(@"\Device\", "");
                // Example: value "\Device\Serial0" with data "COM1" gives the label "COM1
                // (Serial0)".
                ComPort newPort = new ComPort(portName + " (" + friendlyName + ")", portName);
                // Contains compares by Port, so the USB adapter's port is not listed a second
                // time.
                if (!thePortList.Contains(newPort))
                {
                  thePortList.Add(newPort);
                }
              }
            }
          }
          partEnum.Close();
        }
        // USB and TCP compare as 0 and go ahead of ports numbered above 0. Numbered ports sort by
        // value, so COM3 comes before COM10, which a text sort would reverse.
        thePortList.Sort();
      }
      catch (System.IO.IOException)
      { }
      // After an IOException the list holds only the entries found before it and may be unsorted.
      return thePortList;
    }

    protected virtual void onPortsChanged(PortsChangedEventArgs e)
    {
      // Copying to a local means a handler removed between the null check and the call cannot
      // cause a null reference.
      EventHandler<PortsChangedEventArgs> handler = PortsChanged;
      if (handler != null)
          handler(this, e);
    }
  }
}
