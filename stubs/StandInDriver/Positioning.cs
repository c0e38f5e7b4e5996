// Stand-in instrument (see README): GNSS positioning. Each non-blank line of the file named by
// SSI_MOCK_POSITIONS is "latitude°,longitude°,height m,horizontal precision m,satellites,HDOP"
// (invariant culture; an empty field is a value the receiver lacks); while positioning streams,
// one line a second is sent, in a loop. Without the variable nothing is sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;

namespace Brimeto.Ssi.Driver.StandIn
{
  /// <summary>
  /// One line of the positions file; latitude and longitude in degrees. An empty field is a value
  /// the receiver does not have: without latitude and longitude there is no coordinate.
  /// </summary>
  internal sealed class Position
  {
    public double? Latitude;
    public double? Longitude;
    public double? Height;
    public double? HorizontalPrecision;
    public int? Satellites;
    public double? Hdop;

    public bool HasCoordinate
    {
      get { return Latitude.HasValue && Longitude.HasValue; }
    }

    /// <exception cref="FormatException">The line does not hold the six fields.</exception>
    public static Position Parse(string line)
    {
      var fields = line.Split(',');
      if (fields.Length != 6)
        throw new FormatException(string.Format(
          "\"{0}\" is not latitude,longitude,height,horizontal precision,satellites,HDOP.", line));
      return new Position
      {
        Latitude = Number(fields[0]),
        Longitude = Number(fields[1]),
        Height = Number(fields[2]),
        HorizontalPrecision = Number(fields[3]),
        Satellites = fields[4].Trim().Length == 0
                       ? (int?)null
                       : int.Parse(fields[4], NumberStyles.Integer, CultureInfo.InvariantCulture),
        Hdop = Number(fields[5])
      };
    }

    private static double? Number(string field)
    {
      return field.Trim().Length == 0
               ? (double?)null
               : double.Parse(field, NumberStyles.Float, CultureInfo.InvariantCulture);
    }
  }

  internal sealed class Positioning : SensorPart, ISsiPositioning
  {
    public const string PositionsVariable = "SSI_MOCK_POSITIONS";

    /// <summary>GPS time runs ahead of UTC by the leap seconds since 1980.</summary>
    public const int GpsUtcOffset = 18;

    public static readonly TimeSpan Interval = TimeSpan.FromSeconds(1);

    private readonly object _sync = new object();
    private readonly Stream _stream;
    private Position[] _positions;
    private int _next;
    private Position _last;

    public Positioning(StandInSensor sensor)
      : base(sensor)
    {
      _stream = new Stream(Interval, Send,
                           running => Raise(StreamingStateChanged, Streaming(running)));
    }

    public event EventHandler<PositioningObservationEventArgs> NewPositioningObservations;
    public event EventHandler<StreamingStateChangedEventArgs> StreamingStateChanged;

    public StreamingState CurrentStreamingState
    {
      get { return _stream.Running ? StreamingState.Started : StreamingState.Stopped; }
    }

    /// <summary>
    /// Where the receiver is: the last position sent with a coordinate, else the first such line of
    /// the file; null when there is none.
    /// </summary>
    public Position CurrentPosition
    {
      get
      {
        lock (_sync)
        {
          if (_last != null)
            return _last;
        }
        try
        {
          return ReadPositions().FirstOrDefault(p => p.HasCoordinate);
        }
        catch (Exception ex) when (ex is IOException || ex is FormatException)
        {
          return null;
        }
      }
    }

    public IPositioningParameter CreatePositioningParameter(PositioningParameterType type)
    {
      if (type != PositioningParameterType.MotionState)
        throw new NotSupportedException(string.Format("Positioning takes no {0} parameter.", type));
      return new MotionStateParameter();
    }

    /// <summary>Starts streaming; while it streams already, it goes on as it is.</summary>
    /// <exception cref="IOException">The positions file cannot be read.</exception>
    /// <exception cref="FormatException">A line of the positions file is not a position.</exception>
    public void StartPositioning(PositioningSettings settings)
    {
      if (settings == null)
        throw new ArgumentNullException("settings");
      Sensor.RequireConnected();
      var positions = ReadPositions();
      if (_stream.Running)
        return;
      lock (_sync)
      {
        _positions = positions;
        _next = 0;
      }
      _stream.Start();
    }

    /// <exception cref="InvalidOperationException">Positioning is not streaming.</exception>
    public void StopPositioning()
    {
      Sensor.RequireConnected();
      if (!_stream.Running)
        throw new InvalidOperationException("Positioning is not started.");
      Stop();
    }

    public IAsyncResult BeginStartPositioning(PositioningSettings settings, AsyncCallback callback)
    {
      return Async.Begin(() => StartPositioning(settings), callback);
    }

    public void EndStartPositioning(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public IAsyncResult BeginStopPositioning(AsyncCallback callback)
    {
      return Async.Begin(StopPositioning, callback);
    }

    public void EndStopPositioning(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public override void Stop()
    {
      _stream.Stop();
    }

    private static Position[] ReadPositions()
    {
      var file = Environment.GetEnvironmentVariable(PositionsVariable);
      if (string.IsNullOrEmpty(file))
        return new Position[0];
      return File.ReadAllLines(file)
                 .Where(line => line.Trim().Length > 0)
                 .Select(Position.Parse)
                 .ToArray();
    }

    private void Send()
    {
      Position position;
      lock (_sync)
      {
        if (_positions.Length == 0)
          return;
        position = _positions[_next];
        _next = (_next + 1) % _positions.Length;
        if (position.HasCoordinate)
          _last = position;
      }
      Raise(NewPositioningObservations, new PositioningObservationEventArgs(new Observations(position, DateTime.UtcNow)));
    }

    private sealed class MotionStateParameter : IPositioningParameterMotionState
    {
      public MotionState State { get; set; }
    }

    /// <summary>
    /// The observations one position gives, those of its empty fields left out. What the file does
    /// not hold at all (vertical precision, VDOP, PDOP) is not a number.
    /// </summary>
    private sealed class Observations : IObservationContainer, ICoordinateObservation, IPrecisionObservation,
                                        ISatellitesObservation, IDilutionOfPrecisionObservation, IGpsTimeObservation
    {
      private readonly Position _position;
      private readonly Dictionary<ObservationType, Type> _types = new Dictionary<ObservationType, Type>();

      public Observations(Position position, DateTime utc)
      {
        _position = position;
        GpsTime = utc.AddSeconds(GpsUtcOffset);
        _types.Add(ObservationType.GpsTime, typeof(IGpsTimeObservation));
        if (position.HasCoordinate)
        {
          Coordinates = new Coordinates(position.Longitude.Value * Math.PI / 180, position.Latitude.Value * Math.PI / 180,
                                        position.Height ?? double.NaN);
          _types.Add(ObservationType.Coordinate, typeof(ICoordinateObservation));
        }
        if (position.HorizontalPrecision.HasValue)
          _types.Add(ObservationType.Precision, typeof(IPrecisionObservation));
        if (position.Satellites.HasValue)
          _types.Add(ObservationType.Satellites, typeof(ISatellitesObservation));
        if (position.Hdop.HasValue)
          _types.Add(ObservationType.DilutionOfPrecision, typeof(IDilutionOfPrecisionObservation));
      }

      public Coordinates Coordinates { get; private set; }
      public DateTime GpsTime { get; private set; }

      public double HorizontalPrecision
      {
        get { return _position.HorizontalPrecision.Value; }
      }

      public double VerticalPrecision
      {
        get { return double.NaN; }
      }

      public int NumberOfSatellites
      {
        get { return _position.Satellites.Value; }
      }

      public double HDOP
      {
        get { return _position.Hdop.Value; }
      }

      public double VDOP
      {
        get { return double.NaN; }
      }

      public double PDOP
      {
        get { return double.NaN; }
      }

      int IGpsTimeObservation.GpsUtcOffset
      {
        get { return GpsUtcOffset; }
      }

      public bool HasObservation<T>(ObservationType type) where T : class
      {
        return GetObservation<T>(type) != null;
      }

      public T GetObservation<T>(ObservationType type) where T : class
      {
        Type observation;
        return _types.TryGetValue(type, out observation) && observation == typeof(T) ? this as T : null;
      }
    }
  }
}
