// Stand-in instrument (see README): the GNSS receiver's NMEA output. Once configured it sends,
// each second, every sentence type as often as its rate asks, built from the current position
// and the satellites in view. A serial port carries at most a tenth of its baud rate in bytes a
// second, so rates that need more are refused.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss.NMEAOutput;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;

namespace Brimeto.Ssi.Driver.StandIn
{
  internal sealed class NmeaOutput : SensorPart, ISsiNmeaOutputBeta
  {
    /// <summary>An NMEA sentence is at most 82 characters long.</summary>
    public const int SentenceLength = 82;

    private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    private readonly object _sync = new object();
    private readonly Stream _stream;
    private Settings _settings = new Settings();
    private int _second;
    private Position _previous;

    public NmeaOutput(StandInSensor sensor)
      : base(sensor)
    {
      _stream = new Stream(TimeSpan.FromSeconds(1), Send);
    }

    public event EventHandler<NmeaOutputEventArgs> NmeaOutputEvent;

    public IEnumerable<NmeaDevicePort> ListSupportedNmeaDevicePort()
    {
      return new[] { NmeaDevicePort.SerialOne, NmeaDevicePort.SerialTwo };
    }

    /// <summary>Settings for the port: the ones in use there, else everything disabled at 9600 baud.</summary>
    public INmeaOutputSettings CreateNmeaOutputSettings(NmeaDevicePort port)
    {
      lock (_sync)
        return _settings.DevicePort == port ? _settings.Copy() : new Settings { DevicePort = port };
    }

    public IAsyncResult BeginConfigureNmeaOutput(INmeaOutputSettings settings, AsyncCallback callback)
    {
      var copy = ((Settings)settings).Copy();
      return Async.Begin(() =>
      {
        Sensor.RequireConnected();
        var perSecond = copy.Rates.Values.Sum(rate => Hertz(rate));
        var capacity = copy.Baudrate / 10 / SentenceLength;
        if (perSecond > capacity)
          throw new ArgumentOutOfRangeException("settings", perSecond, string.Format(
            "{0} baud carries at most {1} sentences a second; these rates need {2}.", copy.Baudrate, capacity, perSecond));
        lock (_sync)
          _settings = copy;
        if (copy.Rates.Values.Any(rate => rate != OutputRate.Disabled))
          _stream.Start();
        else
          _stream.Stop();
      }, callback);
    }

    public void EndConfigureNmeaOutput(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public override void Stop()
    {
      _stream.Stop();
    }

    /// <summary>Sentences a second; sent with each new position when data changes, about once a second.</summary>
    public static double Hertz(OutputRate rate)
    {
      return new[] { 0, 1, 0.5, 1, 2, 5, 10, 20, 50, 100, 200, 400, 800, 1600 }[(int)rate];
    }

    /// <summary>How many sentences of the rate the second sends (seconds are counted from 0).</summary>
    public static int PerSecond(OutputRate rate, int second)
    {
      return rate == OutputRate.HalfHz ? (second % 2 == 0 ? 1 : 0) : (int)Hertz(rate);
    }

    private void Send()
    {
      var position = Sensor.Positioning.CurrentPosition;
      if (position == null)
        return;
      Settings settings;
      int second;
      Position previous;
      lock (_sync)
      {
        settings = _settings;
        second = _second++;
        previous = _previous;
        _previous = position;
      }
      var satellites = Sensor.GetInterface<Satellites>().InView().ToArray();
      var now = DateTime.UtcNow;
      var output = new StringBuilder();
      foreach (var rate in settings.Rates)
      {
        var count = rate.Value == OutputRate.WhenDataChanges ? (position != previous ? 1 : 0) : PerSecond(rate.Value, second);
        for (var i = 0; i < count; i++)
          output.Append(Sentence(rate.Key, position, previous, satellites, now.AddSeconds((double)i / count)));
      }
      if (output.Length > 0)
        Raise(NmeaOutputEvent, new NmeaOutputEventArgs(output.ToString()));
    }

    /// <summary>One sentence, or one message per four satellites for GSV, with its checksum and line end.</summary>
    public static string Sentence(string type, Position position, Position previous, ISatellite[] satellites, DateTime utc)
    {
      var time = utc.ToString("HHmmss.ff", Invariant);
      var place = Degrees(position.Latitude.Value, 2, "N", "S") + "," + Degrees(position.Longitude.Value, 3, "E", "W");
      var sats = position.Satellites.HasValue ? position.Satellites.Value.ToString("00", Invariant) : string.Empty;
      var hdop = Number(position.Hdop, "0.0");
      var height = Number(position.Height, "0.000");
      double knots, course;
      Motion(previous, position, out knots, out course);
      var courseText = knots > 0 ? course.ToString("0.0", Invariant) : string.Empty;
      switch (type)
      {
        case "GGA":
          return Checked(string.Join(",", "$GPGGA", time, place, "1", sats, hdop, height, "M", "", "M", "", ""));
        case "GST":
          var sigma = Number(position.HorizontalPrecision, "0.000");
          return Checked(string.Join(",", "$GPGST", time, "", "", "", "", sigma, sigma, ""));
        case "GSV":
          return Gsv(satellites);
        case "GGK":
          return Checked(string.Join(",", "$PTNL", "GGK", time, utc.ToString("MMddyy", Invariant), place, "1", sats, hdop, "EHT" + height, "M"));
        case "RMC":
          return Checked(string.Join(",", "$GPRMC", time, "A", place, knots.ToString("0.0", Invariant), courseText,
                                     utc.ToString("ddMMyy", Invariant), "", "", "A"));
        case "VTG":
          return Checked(string.Join(",", "$GPVTG", courseText, "T", "", "M", knots.ToString("0.0", Invariant), "N",
                                     (knots * 1.852).ToString("0.0", Invariant), "K", "A"));
        case "ZDA":
          return Checked(string.Join(",", "$GPZDA", time, utc.ToString("dd,MM,yyyy", Invariant), "00", "00"));
        case "GLL":
          return Checked(string.Join(",", "$GPGLL", place, time, "A", "A"));
        case "GNS":
          var modes = string.Concat(Constellation.All.Select(c => satellites.Any(s => s.SatelliteType == c.Type) ? "A" : "N"));
          return Checked(string.Join(",", "$GNGNS", time, place, modes, sats, hdop, height, "", "", ""));
        default:
          var used = satellites.Where(s => s.SatelliteType == SatelliteType.GPS && s.Enabled).Take(12)
                               .Select(s => s.Number.ToString("00", Invariant)).ToList();
          used.AddRange(Enumerable.Repeat(string.Empty, 12 - used.Count));
          return Checked(string.Join(",", new[] { "$GPGSA", "A", "3" }.Concat(used).Concat(new[] { "", hdop, "" })));
      }
    }

    /// <summary>"ddmm.mmmmm,N" for a latitude, "dddmm.mmmmm,E" for a longitude.</summary>
    private static string Degrees(double value, int digits, string positive, string negative)
    {
      var absolute = Math.Abs(value);
      var whole = Math.Floor(absolute);
      return whole.ToString(new string('0', digits), Invariant) + ((absolute - whole) * 60).ToString("00.00000", Invariant)
             + "," + (value < 0 ? negative : positive);
    }

    private static string Number(double? value, string format)
    {
      return value.HasValue ? value.Value.ToString(format, Invariant) : string.Empty;
    }

    /// <summary>Speed in knots and course in degrees from the previous position to this one, a second apart.</summary>
    private static void Motion(Position previous, Position position, out double knots, out double course)
    {
      knots = course = 0;
      if (previous == null)
        return;
      var north = (position.Latitude.Value - previous.Latitude.Value) * 111320;
      var east = (position.Longitude.Value - previous.Longitude.Value) * 111320 * Math.Cos(position.Latitude.Value * Math.PI / 180);
      knots = Math.Sqrt(north * north + east * east) / 1852 * 3600;
      course = Telescope.Normalize(Math.Atan2(east, north)) * 180 / Math.PI;
    }

    private static string Gsv(ISatellite[] satellites)
    {
      var output = new StringBuilder();
      foreach (var constellation in satellites.GroupBy(s => s.SatelliteType))
      {
        var talker = "$G" + "PLABQ"[(int)constellation.Key] + "GSV";
        var all = constellation.ToArray();
        var messages = (all.Length + 3) / 4;
        for (var message = 0; message < messages; message++)
        {
          var fields = new List<string> { talker, messages.ToString(Invariant), (message + 1).ToString(Invariant), all.Length.ToString("00", Invariant) };
          foreach (var satellite in all.Skip(message * 4).Take(4))
          {
            fields.Add(satellite.Number.ToString("00", Invariant));
            fields.Add((satellite.Elevation * 180 / Math.PI).ToString("00", Invariant));
            fields.Add((satellite.Azimuth * 180 / Math.PI).ToString("000", Invariant));
            fields.Add(string.Empty);
          }
          output.Append(Checked(string.Join(",", fields)));
        }
      }
      return output.ToString();
    }

    /// <summary>Appends "*" and the XOR of the characters between "$" and "*", and the line end.</summary>
    public static string Checked(string sentence)
    {
      var checksum = sentence.Skip(1).Aggregate(0, (sum, c) => sum ^ c);
      return sentence + "*" + checksum.ToString("X2", Invariant) + "\r\n";
    }

    private sealed class Settings : INmeaSerialOutputSettings
    {
      public Settings()
      {
        Baudrate = 9600;
        Rates = new Dictionary<string, OutputRate>();
        foreach (var type in new[] { "GGA", "GST", "GSV", "GGK", "RMC", "VTG", "ZDA", "GLL", "GNS", "GSA" })
          Rates[type] = OutputRate.Disabled;
      }

      /// <summary>The rate of each sentence type, in the order the types are sent.</summary>
      public Dictionary<string, OutputRate> Rates { get; private set; }

      public NmeaDevicePort DevicePort { get; set; }
      public int Baudrate { get; set; }
      public Parity Parity { get; set; }

      public OutputRate GGAOutputRate
      {
        get { return Rates["GGA"]; }
        set { Rates["GGA"] = value; }
      }

      public OutputRate GSTOutputRate
      {
        get { return Rates["GST"]; }
        set { Rates["GST"] = value; }
      }

      public OutputRate GSVOutputRate
      {
        get { return Rates["GSV"]; }
        set { Rates["GSV"] = value; }
      }

      public OutputRate GGKOutputRate
      {
        get { return Rates["GGK"]; }
        set { Rates["GGK"] = value; }
      }

      public OutputRate RMCOutputRate
      {
        get { return Rates["RMC"]; }
        set { Rates["RMC"] = value; }
      }

      public OutputRate VTGOutputRate
      {
        get { return Rates["VTG"]; }
        set { Rates["VTG"] = value; }
      }

      public OutputRate ZDAOutputRate
      {
        get { return Rates["ZDA"]; }
        set { Rates["ZDA"] = value; }
      }

      public OutputRate GLLOutputRate
      {
        get { return Rates["GLL"]; }
        set { Rates["GLL"] = value; }
      }

      public OutputRate GNSOutputRate
      {
        get { return Rates["GNS"]; }
        set { Rates["GNS"] = value; }
      }

      public OutputRate GSAOutputRate
      {
        get { return Rates["GSA"]; }
        set { Rates["GSA"] = value; }
      }

      public Settings Copy()
      {
        var copy = new Settings { DevicePort = DevicePort, Baudrate = Baudrate, Parity = Parity };
        foreach (var rate in Rates)
          copy.Rates[rate.Key] = rate.Value;
        return copy;
      }
    }
  }
}
