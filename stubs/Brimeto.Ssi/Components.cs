// Stand-in for the instrument SDK (see README). The helper components here do their real work:
// unit formatting and parsing, and the conversion of objects into a DataTable.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Brimeto.Ssi.Components.Core
{
  /// <summary>A direction as horizontal and vertical angle, in radians.</summary>
  public class SphericalAngles
  {
    public SphericalAngles(double horizontalAngle, double verticalAngle)
    {
      HorizontalAngle = horizontalAngle;
      VerticalAngle = verticalAngle;
    }

    public double HorizontalAngle { get; private set; }
    public double VerticalAngle { get; private set; }
  }
}

namespace Brimeto.Ssi.Components.Core.Formats
{
  public enum AngleTypes
  {
    Radian,
    Degrees,
    DecimalDegrees,
    MiliDeg
  }

  public enum DistanceTypes
  {
    Meter
  }

  /// <summary>
  /// Formats values given in the SDK's base units (radians, metres, degrees Celsius) for display,
  /// and parses display text back to base units, in the current culture. The unit's symbol may
  /// follow the number when parsing.
  /// </summary>
  public class Units
  {
    private readonly double _factor;
    private readonly int _decimals;
    private readonly string _symbol;

    protected Units(double factor, int decimals, string symbol)
    {
      _factor = factor;
      _decimals = decimals;
      _symbol = symbol;
    }

    public static UnitsAngle Angles { get; } = new UnitsAngle(AngleTypes.Degrees, 4);
    public static UnitsDistance Distances { get; } = new UnitsDistance(DistanceTypes.Meter, 3);
    public static UnitsDistance StandardDeviations { get; } = new UnitsDistance(DistanceTypes.Meter, 3);
    public static Units Temperature { get; } = new Units(1, 1, "°C");

    public string Format(double value)
    {
      return (value * _factor).ToString("F" + _decimals, CultureInfo.CurrentCulture);
    }

    /// <exception cref="FormatException">The text is not a number.</exception>
    public double Parse(string text)
    {
      if (text == null)
        throw new ArgumentNullException("text");
      var number = text.Trim();
      if (number.EndsWith(_symbol, StringComparison.Ordinal))
        number = number.Substring(0, number.Length - _symbol.Length).TrimEnd();
      return double.Parse(number, NumberStyles.Float, CultureInfo.CurrentCulture) / _factor;
    }
  }

  public class UnitsAngle : Units
  {
    public UnitsAngle(AngleTypes type, int decimals)
      : base(Factor(type), decimals, type == AngleTypes.Radian ? "rad" : "°")
    {
    }

    private static double Factor(AngleTypes type)
    {
      switch (type)
      {
        case AngleTypes.Radian:
          return 1;
        case AngleTypes.MiliDeg:
          return 180000 / Math.PI;
        default:
          return 180 / Math.PI;
      }
    }
  }

  public class UnitsDistance : Units
  {
    public UnitsDistance(DistanceTypes type, int decimals)
      : base(1, decimals, "m")
    {
    }
  }
}

namespace Brimeto.Ssi.Components.Core.Extensions
{
  public static class DataTableExtensions
  {
    /// <summary>
    /// One column per public property of T (with those of its base interfaces), typed as the
    /// property, and one row per item. The table has no name.
    /// </summary>
    public static DataTable ConvertToDataTable<T>(this IEnumerable<T> items)
    {
      var type = typeof(T);
      var properties = new[] { type }.Concat(type.IsInterface ? type.GetInterfaces() : new Type[0])
                                     .SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                                     .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                                     .ToArray();
      var table = new DataTable();
      foreach (var property in properties)
        table.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
      foreach (var item in items)
        table.Rows.Add(properties.Select(p => p.GetValue(item, null) ?? DBNull.Value).ToArray());
      return table;
    }
  }
}
