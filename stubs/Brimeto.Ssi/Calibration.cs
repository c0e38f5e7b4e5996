// Stand-in for the instrument SDK (see README): declarations the program uses, no vendor code.
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;

namespace Brimeto.Ssi.Interfaces.Calibration
{
  public enum CalibrationType
  {
    None,
    TiltSensorCalibration,
    MagnetometerCalibration,
    MagnetometerAlignment,
    Compensator,
    CollimationError,
    TrunnionAxisError,
    Autolock,
    AutolockAutomatic,
    GreenHighPowerLaser
  }

  public interface ISsiCalibration
  {
    event EventHandler<CalibrationTypeEventArgs> ActiveCalibrationTypeChanged;

    /// <summary>The calibration that is running, or None.</summary>
    CalibrationType ActiveCalibrationType { get; }

    bool HasCalibration(CalibrationType type);
    CalibrationContainer GetCalibration(CalibrationType type);
  }

  public class CalibrationTypeEventArgs : EventArgs
  {
    public CalibrationTypeEventArgs(CalibrationType calibrationType)
    {
      CalibrationType = calibrationType;
    }

    public CalibrationType CalibrationType { get; private set; }
  }

  /// <summary>
  /// One calibration of the instrument: its steps, requirements and parameters.
  /// </summary>
  public abstract class CalibrationContainer
  {
    public abstract CalibrationType Type { get; }

    /// <summary>The steps in the order they run.</summary>
    public abstract IEnumerable<ICalibrationStep> Steps { get; }

    public abstract bool IsSupported(CalibrationParameterType type);
    public abstract T CreateParameter<T>(CalibrationParameterType type) where T : class, ICalibrationParameter;
    public abstract IEnumerable<CalibrationRequirementTypeTotalstation> ListSupportedCalibrationRequirementTypes();
    public abstract T GetCalibrationRequirement<T>(CalibrationRequirementTypeTotalstation type) where T : class;

    public abstract IAsyncResult BeginRunCalibration(IEnumerable<ICalibrationParameter> parameters, AsyncCallback callback);
    public abstract void EndRunCalibration(IAsyncResult asyncResult);
  }

  public enum CalibrationParameterType
  {
    IgnoreWarning
  }

  public interface ICalibrationParameter
  {
  }

  public interface ICalibrationParameterIgnoreWarning : ICalibrationParameter
  {
    bool Ignore { get; set; }
  }

  public enum CalibrationStepType
  {
    Automatic,
    Manual,
    Result
  }

  public enum CalibrationState
  {
    Waiting,
    Running,
    WaitingForConfirmation,
    Completed,
    Cancelled
  }

  public class CalibrationStateChangedEventArgs : EventArgs
  {
    public CalibrationStateChangedEventArgs(CalibrationState state)
    {
      State = state;
    }

    public CalibrationState State { get; private set; }
  }

  public interface ICalibrationStep
  {
    event EventHandler<CalibrationStateChangedEventArgs> StateChanged;

    CalibrationStepType Type { get; }
    CalibrationState State { get; }

    void Confirm();
    void Cancel();
  }

  public interface ICalibrationStepAutomatic : ICalibrationStep
  {
    string AutomaticAction { get; }
  }

  public interface ICalibrationStepManual : ICalibrationStep
  {
    string ManualAction { get; }
  }

  public interface ICalibrationStepResult : ICalibrationStep
  {
    bool HasCalibrationResult(CalibrationResultTypeTotalStation type);
    T GetCalibrationResult<T>(CalibrationResultTypeTotalStation type) where T : class;
  }
}

namespace Brimeto.Ssi.Interfaces.TotalStation.Calibration
{
  using Brimeto.Ssi.Interfaces.Calibration;

  public static class CalibrationTypeTotalStation
  {
    public const CalibrationType Compensator = CalibrationType.Compensator;
    public const CalibrationType CollimationError = CalibrationType.CollimationError;
    public const CalibrationType TrunnionAxisError = CalibrationType.TrunnionAxisError;
    public const CalibrationType Autolock = CalibrationType.Autolock;
    public const CalibrationType AutolockAutomatic = CalibrationType.AutolockAutomatic;
    public const CalibrationType GreenHighPowerLaser = CalibrationType.GreenHighPowerLaser;
  }

  public enum CalibrationResultTypeTotalStation
  {
    CollimationError,
    TrunnionAxisError,
    GreenHighPowerLaserCollimationError
  }

  public enum CalibrationRequirementTypeTotalstation
  {
    SlopeDistance,
    VerticalAngle
  }

  /// <summary>Angles in radians.</summary>
  public interface ICalibrationResultCollimationError
  {
    double HorizontalAngle { get; }
    double VerticalAngle { get; }
  }

  public interface ICalibrationResultTrunnionAxisError
  {
    double Angle { get; }
  }

  public interface ICalibrationResultGreenHighPowerLaserCollimationError
  {
    double HorizontalAngle { get; }
    double VerticalAngle { get; }
  }

  /// <summary>Metres.</summary>
  public interface ICalibrationRequirementSlopeDistance
  {
    double SlopeDistanceMin { get; }
    double SlopeDistanceMax { get; }
  }

  public interface ICalibrationRequirementVerticalAngle
  {
    double VerticalAngleMin { get; }
    double VerticalAngleMax { get; }
  }
}
