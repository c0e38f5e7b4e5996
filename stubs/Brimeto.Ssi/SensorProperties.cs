// Stand-in for the instrument SDK (see README): declarations the program uses, no vendor code.
using System;

namespace Brimeto.Ssi.Interfaces.SensorProperties
{
  /// <summary>Keys for ISensor.GetInterface(key).</summary>
  public static class SensorPropertyInterfaces
  {
    public const string SensorProperties = "SensorProperties";
  }

  public interface ISensorProperty<T>
  {
    T Value { get; }
  }

  public interface ISensorNameProperty : ISensorProperty<string>
  {
  }

  public interface ISensorModelProperty : ISensorProperty<string>
  {
  }

  public interface ISensorSerialNumberProperty : ISensorProperty<string>
  {
  }

  public interface ISensorFirmwareProperty : ISensorProperty<string>
  {
  }

  public interface ISensorFirmwareWarrantyDateProperty : ISensorProperty<DateTime>
  {
  }

  /// <summary>Names a sensor property whose value comes as TProp.</summary>
  public class SensorPropertyType<TProp>
  {
    private readonly string _name;

    public SensorPropertyType(string name)
    {
      _name = name;
    }

    public override string ToString()
    {
      return _name;
    }
  }

  public static class SensorPropertyType
  {
    public static readonly SensorPropertyType<ISensorNameProperty> Name = new SensorPropertyType<ISensorNameProperty>("Name");
    public static readonly SensorPropertyType<ISensorModelProperty> Model = new SensorPropertyType<ISensorModelProperty>("Model");
    public static readonly SensorPropertyType<ISensorSerialNumberProperty> SerialNumber =
      new SensorPropertyType<ISensorSerialNumberProperty>("SerialNumber");
    public static readonly SensorPropertyType<ISensorFirmwareProperty> Firmware = new SensorPropertyType<ISensorFirmwareProperty>("Firmware");
    public static readonly SensorPropertyType<ISensorFirmwareWarrantyDateProperty> FirmwareWarrantyDate =
      new SensorPropertyType<ISensorFirmwareWarrantyDateProperty>("FirmwareWarrantyDate");
  }

  public interface ISsiSensorProperties
  {
    /// <summary>Returns null when the sensor does not have the property.</summary>
    TProp GetProperty<TProp>(SensorPropertyType<TProp> type) where TProp : class;
  }
}
