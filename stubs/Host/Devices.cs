// Stand-in for the device library. There is no device bus here: no device is listed, opened or
// read, and a device made from a link name only keeps it.
using System;
using System.Collections.Generic;

namespace Saitek.Devices
{
    public class Device
    {
        public readonly string LinkName;

        public Device(string linkName)
        {
            LinkName = linkName;
        }

        /// <summary>
        /// No device answers here, so every vendor and product id reads 0.
        /// </summary>
        public ushort Vid { get; }
        public ushort Pid { get; }
    }

    public class VersionInfo
    {
        readonly Version m_version;

        public VersionInfo(Version version)
        {
            m_version = version;
        }

        /// <summary>
        /// Always four parts, so that System.Version parses it back.
        /// </summary>
        public override string ToString()
        {
            return m_version.ToString(4);
        }
    }

    public class TorontoDevice : Device
    {
        public TorontoDevice(string linkName) : base(linkName)
        {
        }


        public void Close()
        {
        }

        /// <summary>
        /// No driver answers here, so every link reports version 0.0.0.0.
        /// </summary>
        public static VersionInfo GetDriverVersion(string linkName)
        {
            return new VersionInfo(new Version(0, 0, 0, 0));
        }
    }

    public class DpiDevice : TorontoDevice
    {
        public DpiDevice(string linkName) : base(linkName)
        {
        }

        public int PrecisionX { get; set; }
        public int PrecisionY { get; set; }
    }

    public class HidDevice : Device, IDisposable
    {
        /// <summary>
        /// The Windows device interface class of HID devices.
        /// </summary>
        public static readonly Guid InterfaceGuid = new Guid("4d1e55b2-f16f-11cf-88cb-001111000030");

        public HidDevice(string linkName) : base(linkName)
        {
        }

        public ushort Interface { get; }
        public ushort InterfaceColumn { get; }

        /// <summary>
        /// Returns the number of bytes sent: none, with no device to send them to.
        /// </summary>
        public int SetReport(byte[] data)
        {
            return 0;
        }

        public void Dispose()
        {
        }
    }

    public class BtleDevice : Device
    {
        public BtleDevice(string linkName) : base(linkName)
        {
        }

        public ushort InterfaceColumn { get; }

        /// <summary>
        /// A Bluetooth LE HID link names the HID over GATT service.
        /// </summary>
        public static bool IsBtleDevice(string linkName)
        {
            return linkName.IndexOf("00001812-0000-1000-8000-00805f9b34fb", StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }

    public class DeviceList
    {
        public readonly List<Device> Devices = new List<Device>();

        public DeviceList(Guid interfaceGuid)
        {
        }

        /// <summary>
        /// No device bus here, so the list stays empty.
        /// </summary>
        public void EnumerateExistingDevices()
        {
            Devices.Clear();
        }
    }

    public class HidDataEventArgs : EventArgs
    {
        public readonly byte[] Data;

        public HidDataEventArgs(byte[] data)
        {
            Data = data;
        }
    }

    /// <summary>
    /// Reads the device's input reports on a thread of its own; here no report ever arrives.
    /// </summary>
    public class HidDeviceReader
    {
        public HidDeviceReader(string linkName)
        {
        }

#pragma warning disable 67
        public event EventHandler<HidDataEventArgs> HidDataReceived;
#pragma warning restore 67

        public void StartReadThread()
        {
        }

        public void StopReadThread()
        {
        }
    }
}

namespace Saitek.Devices.Sensors
{
    public struct DpiValue
    {
        public readonly uint XAxis;
        public readonly uint YAxis;

        /// <summary>
        /// The stand-in has no use for the flag that the sensor takes with the two axes.
        /// </summary>
        public DpiValue(uint xAxis, uint yAxis, bool flag)
        {
            XAxis = xAxis;
            YAxis = yAxis;
        }
    }
}
