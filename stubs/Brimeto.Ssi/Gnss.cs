// Stand-in for the instrument SDK (see README): declarations the program uses, no vendor code.
using System;
using System.Collections.Generic;

namespace Brimeto.Ssi.Interfaces.Gnss
{
  /// <summary>Latitude and longitude in radians, height in metres.</summary>
  public class Coordinates
  {
    public Coordinates(double longitude, double latitude, double height)
    {
      Longitude = longitude;
      Latitude = latitude;
      Height = height;
    }

    public double Latitude { get; private set; }
    public double Longitude { get; private set; }
    public double Height { get; private set; }
  }

  public enum TectonicPlate
  {
    None,
    African,
    Antarctic,
    Arabian,
    Australian,
    Caribbean,
    Cocos,
    Eurasian,
    Indian,
    JuanDeFuca,
    Nazca,
    NorthAmerican,
    Pacific,
    Philippine,
    Scotia,
    SouthAmerican
  }

  public class TectonicPlateInfo
  {
    public TectonicPlateInfo(TectonicPlate tectonicPlate, bool inside, double distance)
    {
      TectonicPlate = tectonicPlate;
      Inside = inside;
      Distance = distance;
    }

    public TectonicPlate TectonicPlate { get; private set; }
    public bool Inside { get; private set; }

    /// <summary>Metres from the position to the plate.</summary>
    public double Distance { get; private set; }
  }
}

namespace Brimeto.Ssi.Interfaces.Gnss.Antenna
{
  public enum AntennaType
  {
    Builtin,
    External
  }

  public interface IAntenna
  {
    AntennaType Type { get; }
  }

  public interface IAntennaInternal : IAntenna
  {
    int ID { get; }
    string SerialNumber { get; }
  }

  public interface IAntennaExternal : IAntenna
  {
    int ID { get; set; }
    string SerialNumber { get; set; }
  }

  public interface ISsiAntenna
  {
    IEnumerable<AntennaType> ListSupportedAntennaTypes();
    IAsyncResult BeginGetAntenna(AntennaType type, AsyncCallback callback);
    IAntenna EndGetAntenna(IAsyncResult asyncResult);
    IAsyncResult BeginSetAntenna(IAntennaExternal antenna, AsyncCallback callback);
    void EndSetAntenna(IAsyncResult asyncResult);
  }
}

namespace Brimeto.Ssi.Interfaces.Gnss.NMEAOutput
{
  public enum NmeaDevicePort
  {
    SerialOne,
    SerialTwo
  }

  public enum OutputRate
  {
    Disabled,
    WhenDataChanges,
    HalfHz,
    OneHz,
    TwoHz,
    FiveHz,
    TenHz,
    TwentyHz,
    FiftyHz,
    OneHundredHz,
    TwoHundredHz,
    FourHundredHz,
    EightHundredHz,
    SixteenHundredHz
  }

  public interface INmeaOutputSettings
  {
    NmeaDevicePort DevicePort { get; set; }
    OutputRate GGAOutputRate { get; set; }
    OutputRate GSTOutputRate { get; set; }
    OutputRate GSVOutputRate { get; set; }
    OutputRate GGKOutputRate { get; set; }
    OutputRate RMCOutputRate { get; set; }
    OutputRate VTGOutputRate { get; set; }
    OutputRate ZDAOutputRate { get; set; }
    OutputRate GLLOutputRate { get; set; }
    OutputRate GNSOutputRate { get; set; }
    OutputRate GSAOutputRate { get; set; }
  }

  public interface INmeaSerialOutputSettings : INmeaOutputSettings
  {
    int Baudrate { get; set; }
    Parity Parity { get; set; }
  }

  public class NmeaOutputEventArgs : EventArgs
  {
    public NmeaOutputEventArgs(string output)
    {
      Output = output;
    }

    public string Output { get; private set; }
  }

  public interface ISsiNmeaOutputBeta
  {
    event EventHandler<NmeaOutputEventArgs> NmeaOutputEvent;

    IEnumerable<NmeaDevicePort> ListSupportedNmeaDevicePort();
    INmeaOutputSettings CreateNmeaOutputSettings(NmeaDevicePort port);
    IAsyncResult BeginConfigureNmeaOutput(INmeaOutputSettings settings, AsyncCallback callback);
    void EndConfigureNmeaOutput(IAsyncResult asyncResult);
  }
}

namespace Brimeto.Ssi.Interfaces.Gnss.SensorProperties
{
  using Brimeto.Ssi.Interfaces.SensorProperties;

  public interface ISensorReceiverIdProperty : ISensorProperty<int>
  {
  }

  public interface ISensorNumberOfChannelsProperty : ISensorProperty<int>
  {
  }

  public static class SensorPropertyTypeGnss
  {
    public static readonly SensorPropertyType<ISensorReceiverIdProperty> ReceiverId =
      new SensorPropertyType<ISensorReceiverIdProperty>("ReceiverId");
    public static readonly SensorPropertyType<ISensorNumberOfChannelsProperty> NumberOfChannels =
      new SensorPropertyType<ISensorNumberOfChannelsProperty>("NumberOfChannels");
  }
}

namespace Brimeto.Ssi.Interfaces.RadioConfiguration
{
  public enum RadioMode
  {
    Uhf,
    SpreadSpectrum
  }

  public interface IRadioConfiguration
  {
    RadioMode Mode { get; }
    int ChannelMinimum { get; }
    int ChannelMaximum { get; }
    int NetworkIdMinimum { get; }
    int NetworkIdMaximum { get; }
    int Channel { get; set; }
    int NetworkId { get; set; }
  }

  public interface ISsiRadioConfiguration
  {
    IEnumerable<RadioMode> ListSupportedRadioModes();
    IRadioConfiguration CreateRadioConfiguration(RadioMode mode);
    IAsyncResult BeginGetRadioConfiguration(AsyncCallback callback);
    IRadioConfiguration EndGetRadioConfiguration(IAsyncResult asyncResult);
    IAsyncResult BeginSetRadioConfiguration(IRadioConfiguration configuration, AsyncCallback callback);
    void EndSetRadioConfiguration(IAsyncResult asyncResult);
  }
}
