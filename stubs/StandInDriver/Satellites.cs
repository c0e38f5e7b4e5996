// Stand-in instrument (see README): the satellites the GNSS receiver sees. Each constellation is
// its nominal design (circular orbits in evenly spaced planes); a satellite's place in the sky
// is computed for the current time and the receiver's position, and those above the mask's
// minimum elevation, of the constellations it tracks, are in view.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;

namespace Brimeto.Ssi.Driver.StandIn
{
  internal sealed class Constellation
  {
    /// <summary>The Earth turns once in 86164 s.</summary>
    private const double EarthRotation = 2 * Math.PI / 86164.1;
    private const double EarthRadius = 6371000;

    public static readonly Constellation[] All =
    {
      new Constellation(SatelliteType.GPS, 'G', 6, 4, 55, 26560000, 43082),
      new Constellation(SatelliteType.Glonass, 'R', 3, 8, 64.8, 25510000, 40544),
      new Constellation(SatelliteType.Galileo, 'E', 3, 8, 56, 29600000, 50680),
      new Constellation(SatelliteType.BeiDou, 'C', 3, 8, 55, 27906000, 46380),
      new Constellation(SatelliteType.QZSS, 'J', 3, 1, 41, 42164000, 86164)
    };

    private readonly int _planes;
    private readonly int _perPlane;
    private readonly double _inclination;
    private readonly double _radius;
    private readonly double _period;

    private Constellation(SatelliteType type, char letter, int planes, int perPlane, double inclination, double radius, double period)
    {
      Type = type;
      Letter = letter;
      _planes = planes;
      _perPlane = perPlane;
      _inclination = inclination * Math.PI / 180;
      _radius = radius;
      _period = period;
    }

    public SatelliteType Type { get; private set; }
    public char Letter { get; private set; }

    /// <summary>
    /// Azimuth and elevation (radians) of each satellite, numbered from 1, seen at the latitude,
    /// longitude (degrees) and height at the time.
    /// </summary>
    public IEnumerable<Tuple<int, double, double>> Sky(double latitude, double longitude, double height, DateTime utc)
    {
      var seconds = (utc - new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc)).TotalSeconds;
      var phi = latitude * Math.PI / 180;
      var lambda = longitude * Math.PI / 180;
      var receiver = new[]
      {
        (EarthRadius + height) * Math.Cos(phi) * Math.Cos(lambda), (EarthRadius + height) * Math.Cos(phi) * Math.Sin(lambda),
        (EarthRadius + height) * Math.Sin(phi)
      };
      for (var plane = 0; plane < _planes; plane++)
      {
        var node = 2 * Math.PI * plane / _planes - EarthRotation * seconds;
        for (var slot = 0; slot < _perPlane; slot++)
        {
          var u = 2 * Math.PI * (slot + (double)plane / _planes) / _perPlane + 2 * Math.PI * seconds / _period;
          var satellite = new[]
          {
            _radius * (Math.Cos(u) * Math.Cos(node) - Math.Sin(u) * Math.Cos(_inclination) * Math.Sin(node)),
            _radius * (Math.Cos(u) * Math.Sin(node) + Math.Sin(u) * Math.Cos(_inclination) * Math.Cos(node)),
            _radius * Math.Sin(u) * Math.Sin(_inclination)
          };
          var dx = satellite[0] - receiver[0];
          var dy = satellite[1] - receiver[1];
          var dz = satellite[2] - receiver[2];
          var east = -Math.Sin(lambda) * dx + Math.Cos(lambda) * dy;
          var north = -Math.Sin(phi) * Math.Cos(lambda) * dx - Math.Sin(phi) * Math.Sin(lambda) * dy + Math.Cos(phi) * dz;
          var up = Math.Cos(phi) * Math.Cos(lambda) * dx + Math.Cos(phi) * Math.Sin(lambda) * dy + Math.Sin(phi) * dz;
          yield return Tuple.Create(plane * _perPlane + slot + 1, Telescope.Normalize(Math.Atan2(east, north)),
                                    Math.Atan2(up, Math.Sqrt(east * east + north * north)));
        }
      }
    }
  }

  internal sealed class Satellites : SensorPart, ISsiSatellites
  {
    private readonly object _sync = new object();
    private readonly Stream _stream;
    private readonly HashSet<Tuple<SatelliteType, int>> _disabled = new HashSet<Tuple<SatelliteType, int>>();
    private readonly HashSet<SatelliteType> _untracked = new HashSet<SatelliteType>();
    private double _minElevation = 10;

    public Satellites(StandInSensor sensor)
      : base(sensor)
    {
      _stream = new Stream(TimeSpan.FromSeconds(1),
                           () => Raise(SatellitesUpdate, new SatelliteUpdateEventArgs(new Container(InView().ToArray()))),
                           running => Raise(StreamingStateChanged, Streaming(running)));
    }

    public event EventHandler<SatelliteUpdateEventArgs> SatellitesUpdate;
    public event EventHandler<StreamingStateChangedEventArgs> StreamingStateChanged;

    public StreamingState CurrentStreamingState
    {
      get { return _stream.Running ? StreamingState.Started : StreamingState.Stopped; }
    }

    public IEnumerable<SatelliteType> ListSupportedSatelliteTypes()
    {
      return Constellation.All.Select(c => c.Type).ToArray();
    }

    public IEnumerable<SatelliteMaskParameterType> ListSupportedSatelliteMaskParameterTypes()
    {
      return (SatelliteMaskParameterType[])Enum.GetValues(typeof(SatelliteMaskParameterType));
    }

    /// <summary>A new parameter holds what the receiver uses now.</summary>
    public ISatelliteMaskParameter CreateSatelliteMaskParameter(SatelliteMaskParameterType type)
    {
      lock (_sync)
      {
        if (type == SatelliteMaskParameterType.MinElevation)
          return new MinElevationParameter { MinElevation = _minElevation };
        var constellation = (SatelliteType)Enum.Parse(typeof(SatelliteType), type.ToString().Substring("Track".Length), true);
        return new TrackParameter(constellation) { Track = !_untracked.Contains(constellation) };
      }
    }

    public IAsyncResult BeginStartSatelliteStreaming(AsyncCallback callback)
    {
      return Async.Begin(() =>
      {
        Sensor.RequireConnected();
        _stream.Start();
      }, callback);
    }

    public void EndStartSatelliteStreaming(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public IAsyncResult BeginStopSatelliteStreaming(AsyncCallback callback)
    {
      return Async.Begin(Stop, callback);
    }

    public void EndStopSatelliteStreaming(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public IAsyncResult BeginSetSatelliteMask(SatelliteMask mask, AsyncCallback callback)
    {
      if (mask == null)
        throw new ArgumentNullException("mask");
      return Async.Begin(() =>
      {
        Sensor.RequireConnected();
        lock (_sync)
        {
          foreach (var minElevation in mask.Parameters.OfType<MinElevationParameter>())
            _minElevation = minElevation.MinElevation;
          foreach (var track in mask.Parameters.OfType<TrackParameter>())
          {
            if (track.Track)
              _untracked.Remove(track.Constellation);
            else
              _untracked.Add(track.Constellation);
          }
        }
      }, callback);
    }

    public void EndSetSatelliteMask(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public void SetSatelliteEnabled(ISatellite satellite, bool enabled)
    {
      if (satellite == null)
        throw new ArgumentNullException("satellite", "No such satellite is in view.");
      Sensor.RequireConnected();
      var key = Tuple.Create(satellite.SatelliteType, satellite.Number);
      lock (_sync)
      {
        if (enabled)
          _disabled.Remove(key);
        else
          _disabled.Add(key);
      }
    }

    public override void Stop()
    {
      _stream.Stop();
    }

    /// <summary>The tracked satellites above the minimum elevation, none without a position.</summary>
    public IEnumerable<ISatellite> InView()
    {
      var position = Sensor.Positioning.CurrentPosition;
      if (position == null)
        yield break;
      var now = DateTime.UtcNow;
      double minElevation;
      lock (_sync)
        minElevation = _minElevation * Math.PI / 180;
      foreach (var constellation in Constellation.All)
      {
        bool untracked;
        lock (_sync)
          untracked = _untracked.Contains(constellation.Type);
        if (untracked)
          continue;
        foreach (var sky in constellation.Sky(position.Latitude.Value, position.Longitude.Value, position.Height ?? 0, now))
        {
          if (sky.Item3 < minElevation)
            continue;
          bool enabled;
          lock (_sync)
            enabled = !_disabled.Contains(Tuple.Create(constellation.Type, sky.Item1));
          yield return new Satellite(constellation, sky.Item1, sky.Item2, sky.Item3, enabled);
        }
      }
    }

    private sealed class Satellite : ISatellite
    {
      public Satellite(Constellation constellation, int number, double azimuth, double elevation, bool enabled)
      {
        SatelliteType = constellation.Type;
        SatelliteTypeChar = constellation.Letter;
        Number = number;
        Azimuth = azimuth;
        Elevation = elevation;
        Enabled = enabled;
      }

      public int Number { get; private set; }
      public SatelliteType SatelliteType { get; private set; }
      public char SatelliteTypeChar { get; private set; }
      public double Azimuth { get; private set; }
      public double Elevation { get; private set; }
      public bool Enabled { get; private set; }
    }

    private sealed class Container : ISatelliteContainer
    {
      public Container(IEnumerable<ISatellite> satellites)
      {
        Satellites = satellites;
      }

      public IEnumerable<ISatellite> Satellites { get; private set; }
    }

    /// <summary>The receiver takes a minimum elevation of 0° to 90°.</summary>
    private sealed class MinElevationParameter : ISatelliteMaskParameterMinElevation
    {
      private double _minElevation;

      public double MinElevationMinimum
      {
        get { return 0; }
      }

      public double MinElevationMaximum
      {
        get { return 90; }
      }

      public double MinElevation
      {
        get { return _minElevation; }
        set
        {
          if (value < MinElevationMinimum || value > MinElevationMaximum)
            throw new ArgumentOutOfRangeException("value", value, "The minimum elevation is 0° to 90°.");
          _minElevation = value;
        }
      }
    }

    private sealed class TrackParameter : ISatelliteMaskParameterTrackGPS, ISatelliteMaskParameterTrackGlonass,
                                          ISatelliteMaskParameterTrackGalileo, ISatelliteMaskParameterTrackBeiDou,
                                          ISatelliteMaskParameterTrackQZSS
    {
      public TrackParameter(SatelliteType constellation)
      {
        Constellation = constellation;
      }

      public SatelliteType Constellation { get; private set; }
      public bool Track { get; set; }

      public bool TrackGPS
      {
        get { return Track; }
        set { Track = value; }
      }

      public bool TrackGlonass
      {
        get { return Track; }
        set { Track = value; }
      }

      public bool TrackGalileo
      {
        get { return Track; }
        set { Track = value; }
      }

      public bool TrackBeiDou
      {
        get { return Track; }
        set { Track = value; }
      }

      public bool TrackQZSS
      {
        get { return Track; }
        set { Track = value; }
      }
    }
  }
}
