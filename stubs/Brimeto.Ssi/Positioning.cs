// Stand-in for the instrument SDK (see README): declarations the program uses, no vendor code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimeto.Ssi.Interfaces.Gnss.Positioning
{
  public enum ObservationType
  {
    Coordinate,
    Precision,
    SolutionType,
    HDSolutionType,
    Satellites,
    DilutionOfPrecision,
    ExtendedDilutionOfPrecision,
    GpsTime,
    CorrectionAge,
    Rms,
    GeoidUndulation,
    Epoch,
    RtkStatus,
    ReferenceSystem,
    ITRF,
    VCV
  }

  /// <summary>The observations of one epoch.</summary>
  public interface IObservationContainer
  {
    bool HasObservation<T>(ObservationType type) where T : class;

    /// <summary>Returns null when the epoch has no such observation.</summary>
    T GetObservation<T>(ObservationType type) where T : class;
  }

  public class PositioningObservationEventArgs : EventArgs
  {
    private readonly IObservationContainer _observations;

    public PositioningObservationEventArgs(IObservationContainer observations)
    {
      _observations = observations;
    }

    public IObservationContainer GetObservations()
    {
      return _observations;
    }
  }

  public enum PositioningParameterType
  {
    MotionState
  }

  public enum MotionState
  {
    Moving,
    Stationary
  }

  public interface IPositioningParameter
  {
  }

  public interface IPositioningParameterMotionState : IPositioningParameter
  {
    MotionState State { get; set; }
  }

  public class PositioningSettings
  {
    public PositioningSettings()
      : this(Enumerable.Empty<IPositioningParameter>())
    {
    }

    public PositioningSettings(IEnumerable<IPositioningParameter> parameters)
    {
      Parameters = parameters.ToArray();
    }

    public IEnumerable<IPositioningParameter> Parameters { get; private set; }
  }

  public interface ISsiPositioning
  {
    event EventHandler<PositioningObservationEventArgs> NewPositioningObservations;
    event EventHandler<StreamingStateChangedEventArgs> StreamingStateChanged;

    StreamingState CurrentStreamingState { get; }

    IPositioningParameter CreatePositioningParameter(PositioningParameterType type);
    void StartPositioning(PositioningSettings settings);
    void StopPositioning();
    IAsyncResult BeginStartPositioning(PositioningSettings settings, AsyncCallback callback);
    void EndStartPositioning(IAsyncResult asyncResult);
    IAsyncResult BeginStopPositioning(AsyncCallback callback);
    void EndStopPositioning(IAsyncResult asyncResult);
  }

  /// <summary>Latitude and longitude in radians.</summary>
  public interface ICoordinateObservation
  {
    Coordinates Coordinates { get; }
  }

  /// <summary>Metres.</summary>
  public interface IPrecisionObservation
  {
    double HorizontalPrecision { get; }
    double VerticalPrecision { get; }
  }

  public interface ISolutionTypeObservation
  {
    string SolutionType { get; }
  }

  public interface IHDSolutionTypeObservation
  {
    string HDSolutionType { get; }
  }

  public interface ISatellitesObservation
  {
    int NumberOfSatellites { get; }
  }

  public interface IDilutionOfPrecisionObservation
  {
    double HDOP { get; }
    double VDOP { get; }
    double PDOP { get; }
  }

  public interface IExtendedDilutionOfPrecisionObservation
  {
    double HDOP { get; }
    double VDOP { get; }
    double PDOP { get; }
    double TDOP { get; }
    double GDOP { get; }
  }

  public interface IGpsTimeObservation
  {
    DateTime GpsTime { get; }

    /// <summary>Seconds that GPS time runs ahead of UTC.</summary>
    int GpsUtcOffset { get; }
  }

  public interface ICorrectionAgeObservation
  {
    double Age { get; }
  }

  public interface IRmsObservation
  {
    double Rms { get; }
  }

  public interface IGeoidUndulationObservation
  {
    double Deviation { get; }
  }

  public interface IEpochObservation
  {
    int Epoch { get; }
  }

  public interface IRtkStatusObservation
  {
    string RTKErrorStatus { get; }
  }

  public interface IReferenceSystemObservation
  {
    string ReferenceSystem { get; }
  }

  public interface IITRFObservation
  {
    TectonicPlate TectonicPlate { get; }
    double Epoch { get; }
  }

  public interface IVCVObservation
  {
    double VCVxx { get; }
    double VCVxy { get; }
    double VCVxz { get; }
    double VCVyy { get; }
    double VCVyz { get; }
    double VCVzz { get; }
    double UnitVariance { get; }
  }
}
