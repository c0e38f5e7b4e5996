// Stand-in for the instrument SDK (see README): declarations the program uses, no vendor code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimeto.Ssi.Connection
{
  public enum ConnectionType
  {
    None,
    Serial,
    USB,
    HandShake,
    Ftdi,
    Bluetooth,
    WiFi,
    WiFiBeta,
    RadioSingle,
    RadioTsc3,
    BluetoothRadio,
    BluetoothPort,
    BluetoothSocket,
    Internal
  }

  public enum ConnectionParameterType
  {
    Pin,
    PIN = Pin,
    SerialNumber,
    SerialSettings,
    IPInfo,
    RadioSettings,
    RadioBluetoothSettings,
    BluetoothSocketSettings
  }

  public enum ConnectionState
  {
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    LinkDown
  }

  public class ConnectionStateChangedEventArgs : EventArgs
  {
    public ConnectionStateChangedEventArgs(ConnectionState connectionState)
    {
      ConnectionState = connectionState;
    }

    public ConnectionState ConnectionState { get; private set; }
  }

  public class ConnectionSettings
  {
    public ConnectionSettings(ConnectionType type, IEnumerable<IConnectionParameter> parameters)
    {
      Type = type;
      Parameters = (parameters ?? Enumerable.Empty<IConnectionParameter>()).ToArray();
    }

    public ConnectionType Type { get; private set; }
    public IEnumerable<IConnectionParameter> Parameters { get; private set; }
  }

  public interface IConnectionParameter
  {
  }

  public interface IConnectionParameterPin : IConnectionParameter
  {
    string Pin { get; set; }
  }

  public interface IConnectionParameterSerialNumber : IConnectionParameter
  {
    string SerialNumber { get; set; }
  }

  public interface IConnectionParameterSerialSettings : IConnectionParameter
  {
    int Port { get; set; }
  }

  public interface IConnectionParameterIPSettings : IConnectionParameter
  {
    string Host { get; set; }
    int Port { get; set; }
  }

  public interface IConnectionParameterRadioSettings : IConnectionParameter
  {
    int Channel { get; set; }
    int NetworkId { get; set; }
  }

  public interface IConnectionParameterBluetoothRadioSettings : IConnectionParameterRadioSettings
  {
    string BluetoothParameter { get; set; }
    string CreateBluetoothParameter(string address);
  }

  public interface IConnectionParameterBluetoothSocketSettings : IConnectionParameter
  {
    string BluetoothParameter { get; set; }
    string CreateBluetoothParameter(string address);
  }
}
