// Stand-in for the device I/O part of the SDK (see README). Bluetooth discovery has no radio
// here: the paired devices are read from SSI_MOCK_BLUETOOTH, "address;name" entries separated by
// "|"; without it none is found.
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Brimeto.Csi.IO
{
  public enum LinkType
  {
    BluetoothPaired
  }

  public interface IDeviceInfo
  {
    string Name { get; }
  }

  public interface IDevice
  {
    LinkType LinkType { get; }
    IDeviceInfo Info { get; }
  }

  public interface IBluetoothDevice : IDevice
  {
    string Address { get; }
  }

  public interface IDeviceProvider
  {
    /// <summary>Raises DeviceDiscovered on the device manager for each device found, off the
    /// calling thread, then calls back.</summary>
    IAsyncResult StartDiscovery(AsyncCallback callback);
    IDevice GetDevice(IDeviceInfo deviceInfo);
  }

  public class DeviceDiscoveredEventArgs : EventArgs
  {
    public DeviceDiscoveredEventArgs(IDeviceInfo deviceInfo)
    {
      DeviceInfo = deviceInfo;
    }

    public IDeviceInfo DeviceInfo { get; private set; }
  }
}

namespace Brimeto.Csi.IO.WinCE
{
  public class DeviceManager
  {
    public const string PairedDevicesVariable = "SSI_MOCK_BLUETOOTH";

    public event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;

    public IDeviceProvider GetDeviceProvider<T>(LinkType linkType) where T : IDevice
    {
      if (typeof(T) != typeof(IBluetoothDevice) || linkType != LinkType.BluetoothPaired)
        throw new NotSupportedException(string.Format("No {0} provider for {1}.", typeof(T).Name, linkType));
      return new PairedBluetoothProvider(this);
    }

    private sealed class PairedBluetoothProvider : IDeviceProvider
    {
      private readonly DeviceManager _manager;

      public PairedBluetoothProvider(DeviceManager manager)
      {
        _manager = manager;
      }

      public IAsyncResult StartDiscovery(AsyncCallback callback)
      {
        var discovery = Task.Run(() =>
        {
          var entries = (Environment.GetEnvironmentVariable(PairedDevicesVariable) ?? string.Empty)
            .Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
          foreach (var entry in entries)
          {
            var fields = entry.Split(';');
            var handler = _manager.DeviceDiscovered;
            if (handler != null)
              handler(this, new DeviceDiscoveredEventArgs(
                        new Device(fields[0].Trim(), fields.Length > 1 ? fields[1].Trim() : string.Empty)));
          }
        });
        if (callback != null)
          discovery.ContinueWith(t => callback(t));
        return discovery;
      }

      public IDevice GetDevice(IDeviceInfo deviceInfo)
      {
        var device = deviceInfo as Device;
        if (device == null)
          throw new ArgumentException("The device was not found by this provider.", "deviceInfo");
        return device;
      }
    }

    private sealed class Device : IBluetoothDevice, IDeviceInfo
    {
      public Device(string address, string name)
      {
        Address = address;
        Name = name;
      }

      public string Address { get; private set; }
      public string Name { get; private set; }

      public LinkType LinkType
      {
        get { return LinkType.BluetoothPaired; }
      }

      public IDeviceInfo Info
      {
        get { return this; }
      }
    }
  }
}
