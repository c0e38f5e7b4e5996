// Stand-in for the instrument SDK (see README): declarations the program uses, no vendor code.
using System;
using Brimeto.Ssi.Components.Core;

namespace Brimeto.Ssi.Interfaces.TotalStation
{
  public interface ISsiReticle
  {
    int GetReticleBrightness();
    void SetReticleBrightness(int brightness);
  }

  public interface ISsiServoFocus
  {
    /// <summary>Focuses the telescope on the slope distance, in metres.</summary>
    IAsyncResult BeginSetFocusDistance(double slopeDistance, AsyncCallback callback);
    void EndSetFocusDistance(IAsyncResult asyncResult);
  }

  public class IdleAnglesEventArgs : EventArgs
  {
    public IdleAnglesEventArgs(SphericalAngles angles)
    {
      Angles = angles;
    }

    public SphericalAngles Angles { get; private set; }
  }

  public interface ISsiIdleAngles
  {
    event EventHandler<StreamingStateChangedEventArgs> StreamingStateChanged;
    event EventHandler<IdleAnglesEventArgs> IdleAnglesChanged;

    StreamingState CurrentStreamingState { get; }

    SphericalAngles GetIdleAngles();
    IAsyncResult BeginStartStreamingIdleAngles(AsyncCallback callback);
    void EndStartStreamingIdleAngles(IAsyncResult asyncResult);
    IAsyncResult BeginStopStreamingIdleAngles(AsyncCallback callback);
    void EndStopStreamingIdleAngles(IAsyncResult asyncResult);
  }
}

namespace Brimeto.Ssi.Interfaces.TotalStation.Observations
{
  public enum ObservationType
  {
    Angles,
    SlopeDistance
  }

  /// <summary>Radians.</summary>
  public interface IAnglesObservation
  {
    double HorizontalAngle { get; }
    double VerticalAngle { get; }
  }

  /// <summary>Metres.</summary>
  public interface ISlopeDistanceObservation
  {
    double SlopeDistance { get; }
  }

  /// <summary>The observations of one total station measurement.</summary>
  public interface IObservationContainer
  {
    bool HasObservation<T>(ObservationType type) where T : class;
    T GetObservation<T>(ObservationType type) where T : class;
  }

  public class InvalidTrackingObservationsException : Exception
  {
    public InvalidTrackingObservationsException(string message, IObservationContainer measurement)
      : base(message)
    {
      Measurement = measurement;
    }

    public IObservationContainer Measurement { get; private set; }
  }

  public class TrackingObservationsEventArgs : EventArgs
  {
    private readonly IObservationContainer _measurement;
    private readonly InvalidTrackingObservationsException _invalid;

    public TrackingObservationsEventArgs(IObservationContainer measurement)
    {
      _measurement = measurement;
    }

    public TrackingObservationsEventArgs(InvalidTrackingObservationsException invalid)
    {
      _invalid = invalid;
    }

    /// <summary>Throws InvalidTrackingObservationsException for an invalid measurement.</summary>
    public IObservationContainer GetMeasurement()
    {
      if (_invalid != null)
        throw _invalid;
      return _measurement;
    }
  }

  public enum TrackingState
  {
    Stopped,
    Tracking
  }

  public class TrackingStateChangedEventArgs : EventArgs
  {
    public TrackingStateChangedEventArgs(TrackingState trackingState)
    {
      TrackingState = trackingState;
    }

    public TrackingState TrackingState { get; private set; }
  }

  public interface ISsiTracking
  {
    event EventHandler<TrackingObservationsEventArgs> NewTrackingObservations;
    event EventHandler<TrackingStateChangedEventArgs> TrackingStateChanged;

    TrackingState TrackingState { get; }

    IAsyncResult BeginStartTracking(AsyncCallback callback);
    void EndStartTracking(IAsyncResult asyncResult);
    IAsyncResult BeginStopTracking(AsyncCallback callback);
    void EndStopTracking(IAsyncResult asyncResult);
  }
}

namespace Brimeto.Ssi.Interfaces.TotalStation.Search
{
  public enum SearchState
  {
    Idle,
    Searching
  }

  public class SearchStateChangedEventArgs : EventArgs
  {
    public SearchStateChangedEventArgs(SearchState searchState)
    {
      SearchState = searchState;
    }

    public SearchState SearchState { get; private set; }
  }

  public enum SearchParameterType
  {
    RelativeAngles,
    HorizontalSearch
  }

  public interface ISearchParameter
  {
  }

  /// <summary>The search window around the current direction, in radians.</summary>
  public interface ISearchParameterRelativeAngles : ISearchParameter
  {
    double HorizontalAngle { get; set; }
    double VerticalAngle { get; set; }
  }

  public interface ISearchParameterHorizontalAngle : ISearchParameter
  {
    double HorizontalAngle { get; set; }
  }

  public interface ISsiSearch
  {
    event EventHandler<SearchStateChangedEventArgs> SearchStateChanged;

    SearchState SearchState { get; }

    bool IsSupported(SearchParameterType type);
    ISearchParameter CreateParameter(SearchParameterType type);
    IAsyncResult BeginSearch(ISearchParameter parameter, AsyncCallback callback);
    void EndSearch(IAsyncResult asyncResult);
    IAsyncResult BeginCancelSearch(AsyncCallback callback);
    void EndCancelSearch(IAsyncResult asyncResult);
  }
}

namespace Brimeto.Ssi.Interfaces.TotalStation.Targets
{
  public enum TargetType
  {
    Prism,
    ActiveTarget,
    DirectReflex
  }

  public interface ITarget
  {
    TargetType TargetType { get; }
  }

  public class TargetChangedEventArgs : EventArgs
  {
    public TargetChangedEventArgs(ITarget target)
    {
      Target = target;
    }

    public ITarget Target { get; private set; }
  }

  public interface ISsiTargets
  {
    event EventHandler<TargetChangedEventArgs> TargetChanged;

    ITarget GetTarget();
  }
}
