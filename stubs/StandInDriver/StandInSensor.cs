// Stand-in instrument (see README): a GNSS receiver and a robotic total station in one sensor. It
// keeps its state and answers from it; this part holds the connection and the sensor properties.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Brimeto.Ssi.Configuration;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.Interfaces.Gnss.SensorProperties;
using Brimeto.Ssi.Interfaces.SensorProperties;

namespace Brimeto.Ssi.Driver.StandIn
{
  public sealed class StandInSensor : ISensor, ISsiSensorProperties
  {
    /// <summary>How long a connect takes; it can be cancelled meanwhile.</summary>
    private static readonly TimeSpan ConnectTime = TimeSpan.FromSeconds(1);

    internal const string SerialNumber = "SI000001";

    /// <summary>
    /// The types the sensor can be reached by, each with the parameters it takes. Serial, USB and
    /// WiFi come first: the types that the application offers.
    /// </summary>
    private static readonly Dictionary<ConnectionType, ConnectionParameterType[]> ConnectionParameters =
      new Dictionary<ConnectionType, ConnectionParameterType[]>
      {
        { ConnectionType.Serial, new[] { ConnectionParameterType.SerialSettings, ConnectionParameterType.SerialNumber } },
        { ConnectionType.USB, new[] { ConnectionParameterType.SerialNumber, ConnectionParameterType.Pin } },
        { ConnectionType.WiFi, new[] { ConnectionParameterType.IPInfo, ConnectionParameterType.SerialNumber, ConnectionParameterType.Pin } },
        { ConnectionType.BluetoothSocket, new[] { ConnectionParameterType.BluetoothSocketSettings } },
        {
          ConnectionType.RadioTsc3,
          new[] { ConnectionParameterType.RadioBluetoothSettings, ConnectionParameterType.PIN, ConnectionParameterType.SerialNumber }
        },
        { ConnectionType.RadioSingle, new[] { ConnectionParameterType.RadioSettings } },
        { ConnectionType.BluetoothPort, new[] { ConnectionParameterType.SerialSettings } },
        { ConnectionType.Internal, new ConnectionParameterType[0] }
      };

    /// <summary>What a connection of the type cannot do without: its first parameter.</summary>
    private static readonly Dictionary<ConnectionType, string> Needs = new Dictionary<ConnectionType, string>
    {
      { ConnectionType.Serial, "the serial port" },
      { ConnectionType.WiFi, "the host of the sensor" },
      { ConnectionType.BluetoothSocket, "the address of the Bluetooth device" },
      { ConnectionType.RadioTsc3, "the address of the Bluetooth radio" },
      { ConnectionType.RadioSingle, "the radio's channel and network" },
      { ConnectionType.BluetoothPort, "the Bluetooth serial port" }
    };

    private readonly object _sync = new object();
    private readonly Dictionary<object, object> _properties;
    private readonly SensorPart[] _parts;
    private ConnectionState _connectionState = ConnectionState.Disconnected;
    private CancellationTokenSource _connecting;

    public StandInSensor()
    {
      _properties = new Dictionary<object, object>
      {
        { SensorPropertyType.Name, new TextProperty("Stand-in") },
        { SensorPropertyType.Model, new TextProperty("Stand-in GNSS and total station") },
        { SensorPropertyType.SerialNumber, new TextProperty(SerialNumber) },
        { SensorPropertyType.Firmware, new TextProperty(GetType().Assembly.GetName().Version.ToString()) },
        { SensorPropertyType.FirmwareWarrantyDate, new DateProperty(new DateTime(2030, 12, 31)) },
        { SensorPropertyTypeGnss.ReceiverId, new NumberProperty(1) },
        { SensorPropertyTypeGnss.NumberOfChannels, new NumberProperty(72) }
      };
      Telescope = new Telescope();
      Target = new Target();
      Positioning = new Positioning(this);
      _parts = new SensorPart[]
      {
        Positioning, new RtkSurvey(this), new Satellites(this), new NmeaOutput(this), new Receiver(this), new Servo(this),
        new IdleAngles(this), new Tracking(this), new Search(this), new Targets(this), new Instrument(this), new Calibration(this)
      };
    }

    internal Telescope Telescope { get; private set; }
    internal Target Target { get; private set; }

    /// <summary>The GNSS receiver's positioning, whose last position the other GNSS parts use.</summary>
    internal Positioning Positioning { get; private set; }

    public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

    public ConnectionState ConnectionState
    {
      get
      {
        lock (_sync)
          return _connectionState;
      }
    }

    public T GetInterface<T>() where T : class
    {
      return this as T ?? _parts.OfType<T>().FirstOrDefault();
    }

    public T GetInterface<T>(string key) where T : class
    {
      return key == SensorPropertyInterfaces.SensorProperties ? GetInterface<T>() : null;
    }

    public TProp GetProperty<TProp>(SensorPropertyType<TProp> type) where TProp : class
    {
      object property;
      return _properties.TryGetValue(type, out property) ? property as TProp : null;
    }

    public IEnumerable<ConnectionType> ListSupportedConnectionTypes()
    {
      return ConnectionParameters.Keys.ToArray();
    }

    public DisconnectMode[] ListSupportedDisconnectModes()
    {
      return new[] { DisconnectMode.Normal, DisconnectMode.PowerOff };
    }

    public bool IsSupported(ConnectionType type, ConnectionParameterType parameter)
    {
      ConnectionParameterType[] parameters;
      return ConnectionParameters.TryGetValue(type, out parameters) && parameters.Contains(parameter);
    }

    public IConnectionParameter CreateConnectionParameter(ConnectionParameterType type)
    {
      switch (type)
      {
        case ConnectionParameterType.Pin:
          return new PinParameter();
        case ConnectionParameterType.SerialNumber:
          return new SerialNumberParameter();
        case ConnectionParameterType.SerialSettings:
          return new SerialSettingsParameter();
        case ConnectionParameterType.IPInfo:
          return new IPSettingsParameter();
        case ConnectionParameterType.RadioSettings:
          return new RadioSettingsParameter();
        case ConnectionParameterType.RadioBluetoothSettings:
          return new BluetoothRadioParameter();
        default:
          return new BluetoothSocketParameter();
      }
    }

    public IAsyncResult BeginConnect(ConnectionSettings settings, AsyncCallback callback)
    {
      if (settings == null)
        throw new ArgumentNullException("settings");
      CancellationTokenSource connecting;
      lock (_sync)
      {
        if (_connectionState != ConnectionState.Disconnected)
          throw new InvalidOperationException(string.Format("The sensor is {0}.", _connectionState));
        _connectionState = ConnectionState.Connecting;
        _connecting = connecting = new CancellationTokenSource();
      }
      return Async.Begin(() => Connect(settings, connecting.Token), callback);
    }

    public void EndConnect(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    /// <summary>Cancels a connect in progress; without one it does nothing.</summary>
    public IAsyncResult BeginCancelConnect(AsyncCallback callback)
    {
      return Async.Begin(() =>
      {
        lock (_sync)
        {
          if (_connecting != null)
            _connecting.Cancel();
        }
      }, callback);
    }

    public void EndCancelConnect(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public IAsyncResult BeginDisconnect(DisconnectMode mode, AsyncCallback callback)
    {
      lock (_sync)
      {
        if (_connectionState != ConnectionState.Connected)
          throw new InvalidOperationException(string.Format("The sensor is {0}.", _connectionState));
        _connectionState = ConnectionState.Disconnecting;
      }
      return Async.Begin(() =>
      {
        OnConnectionStateChanged(ConnectionState.Disconnecting);
        StopAll();
        SetConnectionState(ConnectionState.Disconnected);
      }, callback);
    }

    public void EndDisconnect(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public void Dispose()
    {
      lock (_sync)
      {
        if (_connecting != null)
          _connecting.Cancel();
        _connectionState = ConnectionState.Disconnected;
      }
      StopAll();
    }

    /// <summary>
    /// Connecting only checks the settings and waits ConnectTime. No port, host or radio is opened,
    /// so any settings that pass CheckConnectionSettings connect, whereas a sensor on a real link
    /// has to be reached first.
    /// </summary>
    private void Connect(ConnectionSettings settings, CancellationToken cancelled)
    {
      OnConnectionStateChanged(ConnectionState.Connecting);
      try
      {
        CheckConnectionSettings(settings);
        // A cancelled connect ends without connecting; it is no failure.
        SetConnectionState(cancelled.WaitHandle.WaitOne(ConnectTime) ? ConnectionState.Disconnected : ConnectionState.Connected);
      }
      catch
      {
        SetConnectionState(ConnectionState.Disconnected);
        throw;
      }
      finally
      {
        lock (_sync)
          _connecting = null;
      }
    }

    /// <summary>
    /// The type must be one the sensor offers, what the type needs must be given, and a serial
    /// number given must be this sensor's.
    /// </summary>
    private static void CheckConnectionSettings(ConnectionSettings settings)
    {
      ConnectionParameterType[] parameters;
      if (!ConnectionParameters.TryGetValue(settings.Type, out parameters))
        throw new NotSupportedException(string.Format("The sensor cannot be reached by {0}.", settings.Type));
      var given = settings.Parameters.Cast<Parameter>().ToArray();
      string needs;
      if (Needs.TryGetValue(settings.Type, out needs) && !given.Any(p => p.Type == parameters[0] && p.IsComplete))
        throw new ArgumentException(string.Format("A {0} connection needs {1}.", settings.Type, needs));
      var serialNumber = given.OfType<IConnectionParameterSerialNumber>().FirstOrDefault();
      if (serialNumber != null && serialNumber.SerialNumber != SerialNumber)
        throw new InvalidOperationException(string.Format("No sensor with serial number {0} on {1}.", serialNumber.SerialNumber, settings.Type));
    }

    internal void RequireConnected()
    {
      if (ConnectionState != ConnectionState.Connected)
        throw new InvalidOperationException("The sensor is not connected.");
    }

    private void SetConnectionState(ConnectionState state)
    {
      lock (_sync)
        _connectionState = state;
      OnConnectionStateChanged(state);
    }

    private void OnConnectionStateChanged(ConnectionState state)
    {
      var handler = ConnectionStateChanged;
      if (handler != null)
        handler(this, new ConnectionStateChangedEventArgs(state));
    }

    /// <summary>Ends everything running when the connection ends.</summary>
    private void StopAll()
    {
      foreach (var part in _parts)
        part.Stop();
    }

    private sealed class TextProperty : ISensorNameProperty, ISensorModelProperty, ISensorSerialNumberProperty,
                                        ISensorFirmwareProperty
    {
      public TextProperty(string value)
      {
        Value = value;
      }

      public string Value { get; private set; }
    }

    private sealed class NumberProperty : ISensorReceiverIdProperty, ISensorNumberOfChannelsProperty
    {
      public NumberProperty(int value)
      {
        Value = value;
      }

      public int Value { get; private set; }
    }

    private sealed class DateProperty : ISensorFirmwareWarrantyDateProperty
    {
      public DateProperty(DateTime value)
      {
        Value = value;
      }

      public DateTime Value { get; private set; }
    }

    private abstract class Parameter : IConnectionParameter
    {
      protected Parameter(ConnectionParameterType type)
      {
        Type = type;
      }

      public ConnectionParameterType Type { get; private set; }

      public virtual bool IsComplete
      {
        get { return true; }
      }
    }

    private sealed class PinParameter : Parameter, IConnectionParameterPin
    {
      public PinParameter()
        : base(ConnectionParameterType.Pin)
      {
      }

      public string Pin { get; set; }
    }

    private sealed class SerialNumberParameter : Parameter, IConnectionParameterSerialNumber
    {
      public SerialNumberParameter()
        : base(ConnectionParameterType.SerialNumber)
      {
      }

      public string SerialNumber { get; set; }
    }

    private sealed class SerialSettingsParameter : Parameter, IConnectionParameterSerialSettings
    {
      public SerialSettingsParameter()
        : base(ConnectionParameterType.SerialSettings)
      {
      }

      public int Port { get; set; }
    }

    private sealed class IPSettingsParameter : Parameter, IConnectionParameterIPSettings
    {
      public IPSettingsParameter()
        : base(ConnectionParameterType.IPInfo)
      {
      }

      public string Host { get; set; }
      public int Port { get; set; }

      public override bool IsComplete
      {
        get { return !string.IsNullOrEmpty(Host); }
      }
    }

    private class RadioSettingsParameter : Parameter, IConnectionParameterRadioSettings
    {
      public RadioSettingsParameter()
        : this(ConnectionParameterType.RadioSettings)
      {
      }

      protected RadioSettingsParameter(ConnectionParameterType type)
        : base(type)
      {
      }

      public int Channel { get; set; }
      public int NetworkId { get; set; }
    }

    private sealed class BluetoothRadioParameter : RadioSettingsParameter, IConnectionParameterBluetoothRadioSettings
    {
      public BluetoothRadioParameter()
        : base(ConnectionParameterType.RadioBluetoothSettings)
      {
      }

      public string BluetoothParameter { get; set; }

      public override bool IsComplete
      {
        get { return !string.IsNullOrEmpty(BluetoothParameter); }
      }

      public string CreateBluetoothParameter(string address)
      {
        return BluetoothAddress(address);
      }
    }

    private sealed class BluetoothSocketParameter : Parameter, IConnectionParameterBluetoothSocketSettings
    {
      public BluetoothSocketParameter()
        : base(ConnectionParameterType.BluetoothSocketSettings)
      {
      }

      public string BluetoothParameter { get; set; }

      public override bool IsComplete
      {
        get { return !string.IsNullOrEmpty(BluetoothParameter); }
      }

      public string CreateBluetoothParameter(string address)
      {
        return BluetoothAddress(address);
      }
    }

    /// <summary>Twelve hex digits, with or without ":" or "-" between the bytes, as "00:11:22:AA:BB:CC".</summary>
    /// <exception cref="FormatException">The text is not a Bluetooth address.</exception>
    private static string BluetoothAddress(string address)
    {
      var digits = (address ?? string.Empty).Replace(":", string.Empty).Replace("-", string.Empty).Trim().ToUpperInvariant();
      if (digits.Length != 12 || !digits.All(Uri.IsHexDigit))
        throw new FormatException(string.Format("\"{0}\" is not a Bluetooth address.", address));
      return string.Join(":", Enumerable.Range(0, 6).Select(i => digits.Substring(2 * i, 2)));
    }
  }
}
