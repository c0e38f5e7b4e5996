// Stand-in instrument (see README): the total station's calibrations. Each runs its steps in
// order: a manual step waits for Confirm; an automatic step measures, checks the calibration's
// requirements, then waits for Confirm; the result step shows the instrument's errors and waits
// for Confirm to keep them. Cancel on any step ends the calibration.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;

namespace Brimeto.Ssi.Driver.StandIn
{
  internal sealed class Calibration : SensorPart, ISsiCalibration
  {
    /// <summary>The stand-in's own errors, in radians, which its calibrations find.</summary>
    public const double HorizontalCollimationError = 0.00005;
    public const double VerticalIndexError = -0.00003;
    public const double TrunnionAxisError = 0.00008;

    private static readonly TimeSpan MeasuringTime = TimeSpan.FromSeconds(1);

    private readonly object _sync = new object();
    private CalibrationType _active = CalibrationType.None;
    private CancellationTokenSource _running;

    public Calibration(StandInSensor sensor)
      : base(sensor)
    {
    }

    public event EventHandler<CalibrationTypeEventArgs> ActiveCalibrationTypeChanged;

    public CalibrationType ActiveCalibrationType
    {
      get
      {
        lock (_sync)
          return _active;
      }
    }

    public bool HasCalibration(CalibrationType type)
    {
      return type == CalibrationType.Compensator || type == CalibrationType.CollimationError
             || type == CalibrationType.TrunnionAxisError;
    }

    public CalibrationContainer GetCalibration(CalibrationType type)
    {
      if (!HasCalibration(type))
        throw new NotSupportedException(string.Format("The instrument has no {0} calibration.", type));
      return new Container(this, type);
    }

    public override void Stop()
    {
      lock (_sync)
      {
        if (_running != null)
          _running.Cancel();
      }
    }

    private void Run(Container calibration, bool ignoreWarning)
    {
      Sensor.RequireConnected();
      var running = new CancellationTokenSource();
      lock (_sync)
      {
        if (_active != CalibrationType.None)
          throw new InvalidOperationException(string.Format("The {0} calibration runs already.", _active));
        _active = calibration.Type;
        _running = running;
      }
      Raise(ActiveCalibrationTypeChanged, new CalibrationTypeEventArgs(calibration.Type));
      try
      {
        foreach (var step in calibration.AllSteps)
          step.Reset();
        foreach (var step in calibration.AllSteps)
          step.Run(calibration, ignoreWarning, running.Token);
      }
      finally
      {
        lock (_sync)
        {
          _active = CalibrationType.None;
          _running = null;
        }
        Raise(ActiveCalibrationTypeChanged, new CalibrationTypeEventArgs(CalibrationType.None));
      }
    }

    private sealed class Container : CalibrationContainer
    {
      private readonly Calibration _calibration;
      private readonly CalibrationType _type;
      private readonly Step[] _steps;

      public Container(Calibration calibration, CalibrationType type)
      {
        _calibration = calibration;
        _type = type;
        switch (type)
        {
          case CalibrationType.Compensator:
            _steps = new Step[]
            {
              new ManualStep("Level the instrument"), new AutomaticStep("Measure the tilt in both faces"), new ResultStep()
            };
            break;
          case CalibrationType.CollimationError:
            _steps = new Step[]
            {
              new ManualStep("Aim at the prism in face 1"), new AutomaticStep("Measure the prism in both faces"), new ResultStep()
            };
            break;
          default:
            _steps = new Step[]
            {
              new ManualStep("Aim at a steep target in face 1"), new AutomaticStep("Measure the target in both faces"),
              new ResultStep()
            };
            break;
        }
      }

      public override CalibrationType Type
      {
        get { return _type; }
      }

      public override IEnumerable<ICalibrationStep> Steps
      {
        get { return _steps; }
      }

      public IEnumerable<Step> AllSteps
      {
        get { return _steps; }
      }

      /// <summary>The calibrations with requirements may be run in spite of them.</summary>
      public override bool IsSupported(CalibrationParameterType type)
      {
        return type == CalibrationParameterType.IgnoreWarning && _type != CalibrationType.Compensator;
      }

      public override T CreateParameter<T>(CalibrationParameterType type)
      {
        if (!IsSupported(type))
          throw new NotSupportedException(string.Format("The {0} calibration takes no {1} parameter.", _type, type));
        return new IgnoreWarning() as T;
      }

      public override IEnumerable<CalibrationRequirementTypeTotalstation> ListSupportedCalibrationRequirementTypes()
      {
        switch (_type)
        {
          case CalibrationType.CollimationError:
            return new[] { CalibrationRequirementTypeTotalstation.SlopeDistance, CalibrationRequirementTypeTotalstation.VerticalAngle };
          case CalibrationType.TrunnionAxisError:
            return new[] { CalibrationRequirementTypeTotalstation.VerticalAngle };
          default:
            return new CalibrationRequirementTypeTotalstation[0];
        }
      }

      /// <summary>
      /// The collimation is measured to a prism 10 m to 300 m away, within 9° of level; the trunnion
      /// axis to a target 27° to 63° below level.
      /// </summary>
      public override T GetCalibrationRequirement<T>(CalibrationRequirementTypeTotalstation type)
      {
        if (!ListSupportedCalibrationRequirementTypes().Contains(type))
          throw new NotSupportedException(string.Format("The {0} calibration has no {1} requirement.", _type, type));
        if (type == CalibrationRequirementTypeTotalstation.SlopeDistance)
          return new Requirement(10, 300) as T;
        return (_type == CalibrationType.CollimationError
                  ? new Requirement(Math.PI / 2 - Math.PI / 20, Math.PI / 2 + Math.PI / 20)
                  : new Requirement(Math.PI / 2 + 0.15 * Math.PI, Math.PI / 2 + 0.35 * Math.PI)) as T;
      }

      public override IAsyncResult BeginRunCalibration(IEnumerable<ICalibrationParameter> parameters, AsyncCallback callback)
      {
        var ignoreWarning = (parameters ?? new ICalibrationParameter[0]).OfType<IgnoreWarning>().Any(p => p.Ignore);
        return Async.Begin(() => _calibration.Run(this, ignoreWarning), callback);
      }

      public override void EndRunCalibration(IAsyncResult asyncResult)
      {
        Async.End(asyncResult);
      }

      /// <summary>Says what of the requirements the telescope's direction and the prism fail, or null.</summary>
      public string Warning()
      {
        var telescope = _calibration.Sensor.Telescope;
        var angles = telescope.Angles;
        foreach (var type in ListSupportedCalibrationRequirementTypes())
        {
          var requirement = GetCalibrationRequirement<Requirement>(type);
          if (type == CalibrationRequirementTypeTotalstation.SlopeDistance && !telescope.PointsAtPrism)
            return "The prism is not in sight.";
          var value = type == CalibrationRequirementTypeTotalstation.SlopeDistance ? Telescope.PrismDistance : angles.VerticalAngle;
          if (value < requirement.Minimum || value > requirement.Maximum)
            return string.Format("The {0} is outside the calibration's requirement.", type);
        }
        return null;
      }
    }

    private abstract class Step : ICalibrationStep
    {
      private readonly object _sync = new object();
      private CalibrationState _state;
      private TaskCompletionSource<bool> _answer;

      public event EventHandler<CalibrationStateChangedEventArgs> StateChanged;

      public abstract CalibrationStepType Type { get; }

      public CalibrationState State
      {
        get
        {
          lock (_sync)
            return _state;
        }
      }

      /// <summary>Answers a step that waits for it; otherwise it does nothing.</summary>
      public void Confirm()
      {
        Answer(true);
      }

      public void Cancel()
      {
        Answer(false);
      }

      public void Reset()
      {
        SetState(CalibrationState.Waiting);
      }

      public abstract void Run(Container calibration, bool ignoreWarning, CancellationToken cancelled);

      /// <summary>Waits in the state for the user's answer, then reports Completed once.</summary>
      /// <exception cref="OperationCanceledException">Cancel came, or the calibration was stopped.</exception>
      protected void AwaitConfirmation(CalibrationState waiting, CancellationToken cancelled)
      {
        var answer = new TaskCompletionSource<bool>();
        lock (_sync)
          _answer = answer;
        SetState(waiting);
        bool confirmed;
        try
        {
          confirmed = answer.Task.Wait(Timeout.Infinite, cancelled) && answer.Task.Result;
        }
        catch (OperationCanceledException)
        {
          confirmed = false;
        }
        if (!confirmed)
        {
          SetState(CalibrationState.Cancelled);
          throw new OperationCanceledException("The calibration was cancelled.");
        }
        if (waiting != CalibrationState.Completed)
          SetState(CalibrationState.Completed);
      }

      protected void SetState(CalibrationState state)
      {
        lock (_sync)
        {
          _state = state;
          if (state != CalibrationState.WaitingForConfirmation && state != CalibrationState.Completed)
            _answer = null;
        }
        var handler = StateChanged;
        if (handler != null)
          handler(this, new CalibrationStateChangedEventArgs(state));
      }

      private void Answer(bool confirmed)
      {
        TaskCompletionSource<bool> answer;
        lock (_sync)
        {
          answer = _answer;
          _answer = null;
        }
        if (answer != null)
          answer.TrySetResult(confirmed);
      }
    }

    private sealed class ManualStep : Step, ICalibrationStepManual
    {
      public ManualStep(string action)
      {
        ManualAction = action;
      }

      public override CalibrationStepType Type
      {
        get { return CalibrationStepType.Manual; }
      }

      public string ManualAction { get; private set; }

      public override void Run(Container calibration, bool ignoreWarning, CancellationToken cancelled)
      {
        AwaitConfirmation(CalibrationState.WaitingForConfirmation, cancelled);
      }
    }

    private sealed class AutomaticStep : Step, ICalibrationStepAutomatic
    {
      public AutomaticStep(string action)
      {
        AutomaticAction = action;
      }

      public override CalibrationStepType Type
      {
        get { return CalibrationStepType.Automatic; }
      }

      public string AutomaticAction { get; private set; }

      /// <exception cref="InvalidOperationException">A requirement is not met and the warning is not ignored.</exception>
      public override void Run(Container calibration, bool ignoreWarning, CancellationToken cancelled)
      {
        SetState(CalibrationState.Running);
        var warning = calibration.Warning();
        if (warning != null && !ignoreWarning)
        {
          SetState(CalibrationState.Cancelled);
          throw new InvalidOperationException(warning + " Ignore the warning to calibrate anyway.");
        }
        if (cancelled.WaitHandle.WaitOne(MeasuringTime))
        {
          SetState(CalibrationState.Cancelled);
          throw new OperationCanceledException("The calibration was cancelled.");
        }
        AwaitConfirmation(CalibrationState.WaitingForConfirmation, cancelled);
      }
    }

    private sealed class ResultStep : Step, ICalibrationStepResult
    {
      private CalibrationType _type;

      public override CalibrationStepType Type
      {
        get { return CalibrationStepType.Result; }
      }

      public override void Run(Container calibration, bool ignoreWarning, CancellationToken cancelled)
      {
        _type = calibration.Type;
        AwaitConfirmation(CalibrationState.Completed, cancelled);
      }

      public bool HasCalibrationResult(CalibrationResultTypeTotalStation type)
      {
        return (type == CalibrationResultTypeTotalStation.CollimationError && _type == CalibrationType.CollimationError)
               || (type == CalibrationResultTypeTotalStation.TrunnionAxisError && _type == CalibrationType.TrunnionAxisError);
      }

      public T GetCalibrationResult<T>(CalibrationResultTypeTotalStation type) where T : class
      {
        if (!HasCalibrationResult(type))
          throw new NotSupportedException(string.Format("The step has no {0} result.", type));
        return new Result() as T;
      }
    }

    private sealed class IgnoreWarning : ICalibrationParameterIgnoreWarning
    {
      public bool Ignore { get; set; }
    }

    private sealed class Requirement : ICalibrationRequirementSlopeDistance, ICalibrationRequirementVerticalAngle
    {
      public Requirement(double minimum, double maximum)
      {
        Minimum = minimum;
        Maximum = maximum;
      }

      public double Minimum { get; private set; }
      public double Maximum { get; private set; }

      public double SlopeDistanceMin
      {
        get { return Minimum; }
      }

      public double SlopeDistanceMax
      {
        get { return Maximum; }
      }

      public double VerticalAngleMin
      {
        get { return Minimum; }
      }

      public double VerticalAngleMax
      {
        get { return Maximum; }
      }
    }

    private sealed class Result : ICalibrationResultCollimationError, ICalibrationResultTrunnionAxisError
    {
      public double HorizontalAngle
      {
        get { return HorizontalCollimationError; }
      }

      public double VerticalAngle
      {
        get { return VerticalIndexError; }
      }

      public double Angle
      {
        get { return TrunnionAxisError; }
      }
    }
  }
}
