// Stand-in instrument (see README): the GNSS receiver's antennas and its radio. It keeps the
// external antenna and the radio configuration that were set, and reads them back.
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.Gnss.Antenna;
using Brimeto.Ssi.Interfaces.RadioConfiguration;

namespace Brimeto.Ssi.Driver.StandIn
{
  internal sealed class Receiver : SensorPart, ISsiAntenna, ISsiRadioConfiguration
  {
    /// <summary>The built-in antenna's ID.</summary>
    public const int BuiltinAntennaId = 1;

    private readonly object _sync = new object();
    private readonly Antenna _external = new Antenna(AntennaType.External);
    private Radio _radio = new Radio(RadioMode.Uhf);

    public Receiver(StandInSensor sensor)
      : base(sensor)
    {
    }

    public IEnumerable<AntennaType> ListSupportedAntennaTypes()
    {
      return new[] { AntennaType.Builtin, AntennaType.External };
    }

    /// <summary>A copy: changes to it reach the receiver only through BeginSetAntenna.</summary>
    public IAsyncResult BeginGetAntenna(AntennaType type, AsyncCallback callback)
    {
      return Async.Begin(() =>
      {
        Sensor.RequireConnected();
        if (type == AntennaType.Builtin)
          return (IAntenna)new Antenna(AntennaType.Builtin) { ID = BuiltinAntennaId, SerialNumber = StandInSensor.SerialNumber };
        lock (_sync)
          return new Antenna(AntennaType.External) { ID = _external.ID, SerialNumber = _external.SerialNumber };
      }, callback);
    }

    public IAntenna EndGetAntenna(IAsyncResult asyncResult)
    {
      return Async.End<IAntenna>(asyncResult);
    }

    /// <exception cref="ArgumentException">The antenna has no serial number.</exception>
    public IAsyncResult BeginSetAntenna(IAntennaExternal antenna, AsyncCallback callback)
    {
      if (antenna == null)
        throw new ArgumentNullException("antenna");
      var id = antenna.ID;
      var serialNumber = antenna.SerialNumber;
      return Async.Begin(() =>
      {
        Sensor.RequireConnected();
        if (string.IsNullOrEmpty(serialNumber))
          throw new ArgumentException("An external antenna needs its serial number.", "antenna");
        lock (_sync)
        {
          _external.ID = id;
          _external.SerialNumber = serialNumber;
        }
      }, callback);
    }

    public void EndSetAntenna(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public IEnumerable<RadioMode> ListSupportedRadioModes()
    {
      return (RadioMode[])Enum.GetValues(typeof(RadioMode));
    }

    public IRadioConfiguration CreateRadioConfiguration(RadioMode mode)
    {
      return new Radio(mode);
    }

    public IAsyncResult BeginGetRadioConfiguration(AsyncCallback callback)
    {
      return Async.Begin(() =>
      {
        Sensor.RequireConnected();
        lock (_sync)
          return (IRadioConfiguration)_radio.Copy();
      }, callback);
    }

    public IRadioConfiguration EndGetRadioConfiguration(IAsyncResult asyncResult)
    {
      return Async.End<IRadioConfiguration>(asyncResult);
    }

    public IAsyncResult BeginSetRadioConfiguration(IRadioConfiguration configuration, AsyncCallback callback)
    {
      var radio = ((Radio)configuration).Copy();
      return Async.Begin(() =>
      {
        Sensor.RequireConnected();
        lock (_sync)
          _radio = radio;
      }, callback);
    }

    public void EndSetRadioConfiguration(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    private sealed class Antenna : IAntennaInternal, IAntennaExternal
    {
      public Antenna(AntennaType type)
      {
        Type = type;
      }

      public AntennaType Type { get; private set; }
      public int ID { get; set; }
      public string SerialNumber { get; set; }
    }

    /// <summary>A UHF radio has channels 1 to 32 and networks 1 to 255; a spread spectrum radio
    /// channels 1 to 10 and networks 1 to 4000.</summary>
    private sealed class Radio : IRadioConfiguration
    {
      private int _channel;
      private int _networkId;

      public Radio(RadioMode mode)
      {
        Mode = mode;
        _channel = ChannelMinimum;
        _networkId = NetworkIdMinimum;
      }

      public RadioMode Mode { get; private set; }

      public int ChannelMinimum
      {
        get { return 1; }
      }

      public int ChannelMaximum
      {
        get { return Mode == RadioMode.Uhf ? 32 : 10; }
      }

      public int NetworkIdMinimum
      {
        get { return 1; }
      }

      public int NetworkIdMaximum
      {
        get { return Mode == RadioMode.Uhf ? 255 : 4000; }
      }

      public int Channel
      {
        get { return _channel; }
        set { _channel = Check(value, ChannelMinimum, ChannelMaximum, "Channel"); }
      }

      public int NetworkId
      {
        get { return _networkId; }
        set { _networkId = Check(value, NetworkIdMinimum, NetworkIdMaximum, "NetworkId"); }
      }

      public Radio Copy()
      {
        return new Radio(Mode) { _channel = _channel, _networkId = _networkId };
      }

      private int Check(int value, int minimum, int maximum, string name)
      {
        if (value < minimum || value > maximum)
          throw new ArgumentOutOfRangeException(name, value, string.Format("The {0} radio's {1} is {2} to {3}.", Mode, name, minimum, maximum));
        return value;
      }
    }
  }
}
