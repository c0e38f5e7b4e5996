// Stand-in instrument (see README): what the total station reports of its telescope: the idle
// angles, tracking measurements of the prism, and the search for it.
using System;
using System.Threading;
using Brimeto.Ssi.Components.Core;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation.Search;

namespace Brimeto.Ssi.Driver.StandIn
{
  internal sealed class IdleAngles : SensorPart, ISsiIdleAngles
  {
    private readonly Stream _stream;

    public IdleAngles(StandInSensor sensor)
      : base(sensor)
    {
      _stream = new Stream(TimeSpan.FromSeconds(0.5),
                           () => Raise(IdleAnglesChanged, new IdleAnglesEventArgs(Sensor.Telescope.Angles)),
                           running => Raise(StreamingStateChanged, Streaming(running)));
    }

    public event EventHandler<StreamingStateChangedEventArgs> StreamingStateChanged;
    public event EventHandler<IdleAnglesEventArgs> IdleAnglesChanged;

    public StreamingState CurrentStreamingState
    {
      get { return _stream.Running ? StreamingState.Started : StreamingState.Stopped; }
    }

    public SphericalAngles GetIdleAngles()
    {
      Sensor.RequireConnected();
      return Sensor.Telescope.Angles;
    }

    public IAsyncResult BeginStartStreamingIdleAngles(AsyncCallback callback)
    {
      return Async.Begin(() =>
      {
        Sensor.RequireConnected();
        _stream.Start();
      }, callback);
    }

    public void EndStartStreamingIdleAngles(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public IAsyncResult BeginStopStreamingIdleAngles(AsyncCallback callback)
    {
      return Async.Begin(Stop, callback);
    }

    public void EndStopStreamingIdleAngles(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public override void Stop()
    {
      _stream.Stop();
    }
  }

  /// <summary>
  /// Measures the telescope's angles every second, and the slope distance to the prism (with the
  /// target's prism constant) while the telescope points at it; otherwise the measurement is
  /// invalid and has the angles only.
  /// </summary>
  internal sealed class Tracking : SensorPart, ISsiTracking
  {
    private readonly Stream _stream;

    public Tracking(StandInSensor sensor)
      : base(sensor)
    {
      _stream = new Stream(TimeSpan.FromSeconds(1), Measure,
                           running => Raise(TrackingStateChanged,
                                            new TrackingStateChangedEventArgs(running ? TrackingState.Tracking : TrackingState.Stopped)));
    }

    public event EventHandler<TrackingObservationsEventArgs> NewTrackingObservations;
    public event EventHandler<TrackingStateChangedEventArgs> TrackingStateChanged;

    public TrackingState TrackingState
    {
      get { return _stream.Running ? TrackingState.Tracking : TrackingState.Stopped; }
    }

    public IAsyncResult BeginStartTracking(AsyncCallback callback)
    {
      return Async.Begin(() =>
      {
        Sensor.RequireConnected();
        _stream.Start();
      }, callback);
    }

    public void EndStartTracking(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public IAsyncResult BeginStopTracking(AsyncCallback callback)
    {
      return Async.Begin(Stop, callback);
    }

    public void EndStopTracking(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public override void Stop()
    {
      _stream.Stop();
    }

    private void Measure()
    {
      var telescope = Sensor.Telescope;
      var angles = telescope.Angles;
      var args = telescope.PointsAtPrism
                   ? new TrackingObservationsEventArgs(new Measurement(angles, Telescope.PrismDistance + Sensor.Target.PrismConstant))
                   : new TrackingObservationsEventArgs(new InvalidTrackingObservationsException(
                                                         "The prism is not in sight.", new Measurement(angles, null)));
      Raise(NewTrackingObservations, args);
    }

    private sealed class Measurement : IObservationContainer, IAnglesObservation, ISlopeDistanceObservation
    {
      private readonly SphericalAngles _angles;
      private readonly double? _slopeDistance;

      public Measurement(SphericalAngles angles, double? slopeDistance)
      {
        _angles = angles;
        _slopeDistance = slopeDistance;
      }

      public double HorizontalAngle
      {
        get { return _angles.HorizontalAngle; }
      }

      public double VerticalAngle
      {
        get { return _angles.VerticalAngle; }
      }

      public double SlopeDistance
      {
        get { return _slopeDistance.Value; }
      }

      public bool HasObservation<T>(ObservationType type) where T : class
      {
        return GetObservation<T>(type) != null;
      }

      public T GetObservation<T>(ObservationType type) where T : class
      {
        if (type == ObservationType.Angles && typeof(T) == typeof(IAnglesObservation))
          return this as T;
        if (type == ObservationType.SlopeDistance && typeof(T) == typeof(ISlopeDistanceObservation) && _slopeDistance.HasValue)
          return this as T;
        return null;
      }
    }
  }

  /// <summary>
  /// Sweeps a window around the telescope's direction for the prism. When the prism is in the
  /// window the telescope ends on it; otherwise it sweeps the window and comes back, and the
  /// search fails.
  /// </summary>
  internal sealed class Search : SensorPart, ISsiSearch
  {
    /// <summary>The search sweeps at 20° a second.</summary>
    public const double Speed = Math.PI / 9;

    private readonly object _sync = new object();
    private CancellationTokenSource _search;

    public Search(StandInSensor sensor)
      : base(sensor)
    {
    }

    public event EventHandler<SearchStateChangedEventArgs> SearchStateChanged;

    public SearchState SearchState
    {
      get
      {
        lock (_sync)
          return _search != null ? SearchState.Searching : SearchState.Idle;
      }
    }

    public bool IsSupported(SearchParameterType type)
    {
      return true;
    }

    public ISearchParameter CreateParameter(SearchParameterType type)
    {
      return type == SearchParameterType.RelativeAngles ? (ISearchParameter)new Window() : new HorizontalWindow();
    }

    public IAsyncResult BeginSearch(ISearchParameter parameter, AsyncCallback callback)
    {
      Sensor.RequireConnected();
      var window = (SearchWindow)parameter;
      var search = new CancellationTokenSource();
      lock (_sync)
      {
        if (_search != null)
          throw new InvalidOperationException("A search runs already.");
        _search = search;
      }
      Raise(SearchStateChanged, new SearchStateChangedEventArgs(SearchState.Searching));
      return Async.Begin(() =>
      {
        try
        {
          Sweep(window, search.Token);
        }
        catch (OperationCanceledException) when (search.IsCancellationRequested)
        {
          throw new OperationCanceledException("The search was stopped.");
        }
        finally
        {
          lock (_sync)
            _search = null;
          Raise(SearchStateChanged, new SearchStateChangedEventArgs(SearchState.Idle));
        }
      }, callback);
    }

    public void EndSearch(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public IAsyncResult BeginCancelSearch(AsyncCallback callback)
    {
      return Async.Begin(Stop, callback);
    }

    public void EndCancelSearch(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public override void Stop()
    {
      lock (_sync)
      {
        if (_search != null)
          _search.Cancel();
      }
    }

    private void Sweep(SearchWindow window, CancellationToken cancelled)
    {
      var telescope = Sensor.Telescope;
      var start = telescope.Angles;
      var toPrism = Telescope.Difference(start.HorizontalAngle, Telescope.Prism.HorizontalAngle);
      var toPrismVertical = Telescope.Prism.VerticalAngle - start.VerticalAngle;
      if (Math.Abs(toPrism) <= window.HorizontalAngle / 2 && Math.Abs(toPrismVertical) <= window.Height / 2)
      {
        telescope.TurnTo(Telescope.Prism, Speed, cancelled);
        return;
      }
      telescope.TurnTo(new SphericalAngles(start.HorizontalAngle + window.HorizontalAngle / 2, start.VerticalAngle), Speed, cancelled);
      telescope.TurnTo(start, Speed, cancelled);
      throw new InvalidOperationException("No prism in the search window.");
    }

    /// <summary>The window's width and height, centred on the telescope's direction.</summary>
    private abstract class SearchWindow
    {
      private double _horizontalAngle = Math.PI / 18;

      public double HorizontalAngle
      {
        get { return _horizontalAngle; }
        set { _horizontalAngle = Check(value, 2 * Math.PI, "HorizontalAngle"); }
      }

      public double Height { get; protected set; }

      protected static double Check(double angle, double maximum, string name)
      {
        if (angle <= 0 || angle > maximum)
          throw new ArgumentOutOfRangeException(name, angle, string.Format("A search window is above 0° and at most {0:0}°.", maximum * 180 / Math.PI));
        return angle;
      }
    }

    private sealed class Window : SearchWindow, ISearchParameterRelativeAngles
    {
      public Window()
      {
        Height = Math.PI / 18;
      }

      public double VerticalAngle
      {
        get { return Height; }
        set { Height = Check(value, Math.PI, "VerticalAngle"); }
      }
    }

    /// <summary>Sweeps horizontally only, at the telescope's vertical angle.</summary>
    private sealed class HorizontalWindow : SearchWindow, ISearchParameterHorizontalAngle
    {
      public HorizontalWindow()
      {
        Height = 2 * Telescope.PrismTolerance;
      }
    }
  }
}
