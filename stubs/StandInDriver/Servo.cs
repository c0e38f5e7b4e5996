// Stand-in instrument (see README): the total station's servo, focus and joystick, which turn
// the telescope and focus it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Brimeto.Ssi.Components.Core;
using Brimeto.Ssi.Interfaces.Joystick;
using Brimeto.Ssi.Interfaces.Servo;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace Brimeto.Ssi.Driver.StandIn
{
  internal sealed class Servo : SensorPart, ISsiServo, ISsiServoFocus, ISsiJoystick
  {
    /// <summary>The telescope focuses from 1.5 m to 10 km.</summary>
    public const double FocusMinimum = 1.5;
    public const double FocusMaximum = 10000;

    private static readonly TimeSpan FocusTime = TimeSpan.FromSeconds(0.5);

    private readonly object _sync = new object();
    private int _turns;
    private TurningState _turningState = TurningState.Idle;
    private double _focusDistance = Telescope.PrismDistance;

    public Servo(StandInSensor sensor)
      : base(sensor)
    {
    }

    public event EventHandler<TurnToStateChangedEventArgs> TurnToStateChanged;
    public event EventHandler<TurningStateChangedEventArgs> TurningStateChanged;

    public TurnToState TurnToState
    {
      get
      {
        lock (_sync)
          return _turns > 0 ? TurnToState.Turning : TurnToState.Idle;
      }
    }

    public TurningState TurningState
    {
      get
      {
        lock (_sync)
          return _turningState;
      }
    }

    public IEnumerable<TurnToParameterType> ListSupportedTurnToParameterTypes()
    {
      return (TurnToParameterType[])Enum.GetValues(typeof(TurnToParameterType));
    }

    /// <summary>Every turn takes a speed; focusing needs the whole direction.</summary>
    public IEnumerable<TurnToFeatureType> ListSupportedTurnToFeatureTypes(TurnToParameterType type)
    {
      return type == TurnToParameterType.HorizontalAndVerticalAngle
               ? new[] { TurnToFeatureType.Speed, TurnToFeatureType.ServoFocus }
               : new[] { TurnToFeatureType.Speed };
    }

    public ITurnToParameter CreateTurnToParameter(TurnToParameterType type)
    {
      return new TurnToParameter(type);
    }

    public ITurnToFeature CreateTurnToFeature(TurnToFeatureType type)
    {
      if (type == TurnToFeatureType.Speed)
        return new SpeedFeature();
      return new FocusFeature();
    }

    /// <summary>The features are read when the turn begins, off the caller's thread.</summary>
    public IAsyncResult BeginTurnTo(TurnToSettings settings, AsyncCallback callback)
    {
      if (settings == null || settings.Parameter == null)
        throw new ArgumentNullException("settings");
      return Async.Begin(() => TurnTo(settings), callback);
    }

    public void EndTurnTo(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public IAsyncResult BeginSetFocusDistance(double slopeDistance, AsyncCallback callback)
    {
      return Async.Begin(() =>
      {
        Sensor.RequireConnected();
        Focus(slopeDistance);
        // Focusing only stores the distance and takes a fixed half second whatever the distance;
        // no lens moves.
        Thread.Sleep(FocusTime);
      }, callback);
    }

    public void EndSetFocusDistance(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public IJoystickTurn CreateTurn(JoystickTurnType type)
    {
      if (type == JoystickTurnType.VariableDirection)
        return new VariableTurn();
      return new PresetTurn();
    }

    /// <summary>Turns until StopJoystick, or until another motion of the telescope.</summary>
    public void StartJoystick(IJoystickTurn turn)
    {
      Sensor.RequireConnected();
      var variable = turn as IJoystickTurnVariableDirection;
      var preset = turn as PresetTurn;
      var motion = variable != null
                     ? Sensor.Telescope.Rotate(variable.HorizontalSpeed, variable.VerticalSpeed)
                     : Sensor.Telescope.Rotate(preset.Horizontal * preset.Speed, preset.Vertical * preset.Speed);
      SetTurningState(TurningState.Turning);
      motion.Register(() => SetTurningState(TurningState.Idle));
    }

    public void StopJoystick()
    {
      Sensor.RequireConnected();
      Sensor.Telescope.Stop();
    }

    public override void Stop()
    {
      Sensor.Telescope.Stop();
    }

    private void TurnTo(TurnToSettings settings)
    {
      Sensor.RequireConnected();
      var parameter = (TurnToParameter)settings.Parameter;
      var features = settings.Features.ToArray();
      var supported = ListSupportedTurnToFeatureTypes(parameter.Type);
      if (features.OfType<FocusFeature>().Any() && !supported.Contains(TurnToFeatureType.ServoFocus))
        throw new NotSupportedException(string.Format("A turn to the {0} cannot focus.", parameter.Type));
      var speed = features.OfType<SpeedFeature>().Select(f => f.Speed).DefaultIfEmpty(Telescope.MaximumSpeed).First();
      var current = Sensor.Telescope.Angles;
      var target = new SphericalAngles(parameter.HorizontalAngle ?? current.HorizontalAngle,
                                       parameter.VerticalAngle ?? current.VerticalAngle);
      ChangeTurns(1);
      try
      {
        Sensor.Telescope.TurnTo(target, speed, CancellationToken.None);
      }
      finally
      {
        ChangeTurns(-1);
      }
      foreach (var focus in features.OfType<FocusFeature>())
        Focus(focus.SlopeDistance);
    }

    private void Focus(double slopeDistance)
    {
      CheckFocus(slopeDistance);
      lock (_sync)
        _focusDistance = slopeDistance;
    }

    private static void CheckFocus(double slopeDistance)
    {
      if (slopeDistance < FocusMinimum || slopeDistance > FocusMaximum)
        throw new ArgumentOutOfRangeException("slopeDistance", slopeDistance,
                                              string.Format("The telescope focuses from {0} m to {1} m.", FocusMinimum, FocusMaximum));
    }

    private void ChangeTurns(int change)
    {
      bool changed;
      lock (_sync)
      {
        _turns += change;
        changed = _turns == (change > 0 ? 1 : 0);
      }
      if (changed)
        Raise(TurnToStateChanged, new TurnToStateChangedEventArgs(change > 0 ? TurnToState.Turning : TurnToState.Idle));
    }

    private void SetTurningState(TurningState state)
    {
      lock (_sync)
      {
        if (_turningState == state)
          return;
        _turningState = state;
      }
      Raise(TurningStateChanged, new TurningStateChangedEventArgs(state));
    }

    private static double CheckAngle(double angle, string name)
    {
      if (angle < 0 || angle >= 2 * Math.PI)
        throw new ArgumentOutOfRangeException(name, angle, "An angle is from 0 up to 360°.");
      return angle;
    }

    private static double CheckSpeed(double speed, string name)
    {
      if (Math.Abs(speed) > Telescope.MaximumSpeed)
        throw new ArgumentOutOfRangeException(name, speed, "The telescope turns at most 45° a second.");
      return speed;
    }

    private sealed class TurnToParameter : ITurnToParameterAngle, ITurnToParameterHorizontalAngle, ITurnToParameterVerticalAngle
    {
      private double? _horizontal;
      private double? _vertical;

      public TurnToParameter(TurnToParameterType type)
      {
        Type = type;
      }

      public TurnToParameterType Type { get; private set; }

      /// <summary>Null for an axis the parameter leaves as it is.</summary>
      public double? HorizontalAngle
      {
        get { return Type == TurnToParameterType.VerticalAngle ? null : _horizontal; }
      }

      public double? VerticalAngle
      {
        get { return Type == TurnToParameterType.HorizontalAngle ? null : _vertical; }
      }

      public SphericalAngles Angles
      {
        get { return new SphericalAngles(_horizontal ?? 0, _vertical ?? 0); }
        set
        {
          _horizontal = CheckAngle(value.HorizontalAngle, "HorizontalAngle");
          _vertical = CheckAngle(value.VerticalAngle, "VerticalAngle");
        }
      }

      double ITurnToParameterHorizontalAngle.HorizontalAngle
      {
        get { return _horizontal ?? 0; }
        set { _horizontal = CheckAngle(value, "HorizontalAngle"); }
      }

      double ITurnToParameterVerticalAngle.VerticalAngle
      {
        get { return _vertical ?? 0; }
        set { _vertical = CheckAngle(value, "VerticalAngle"); }
      }
    }

    private sealed class SpeedFeature : ITurnToFeatureSpeed
    {
      private double _speed = Telescope.MaximumSpeed;

      public double Speed
      {
        get { return _speed; }
        set
        {
          if (value <= 0)
            throw new ArgumentOutOfRangeException("Speed", value, "A turn needs a speed above 0.");
          _speed = CheckSpeed(value, "Speed");
        }
      }
    }

    private sealed class FocusFeature : ITurnToFeatureServoFocus
    {
      private double _slopeDistance = FocusMinimum;

      public double SlopeDistance
      {
        get { return _slopeDistance; }
        set
        {
          CheckFocus(value);
          _slopeDistance = value;
        }
      }
    }

    private sealed class VariableTurn : IJoystickTurnVariableDirection
    {
      private double _horizontalSpeed;
      private double _verticalSpeed;

      public double MaximumSpeed
      {
        get { return Telescope.MaximumSpeed; }
      }

      public double HorizontalSpeed
      {
        get { return _horizontalSpeed; }
        set { _horizontalSpeed = CheckSpeed(value, "HorizontalSpeed"); }
      }

      public double VerticalSpeed
      {
        get { return _verticalSpeed; }
        set { _verticalSpeed = CheckSpeed(value, "VerticalSpeed"); }
      }
    }

    /// <summary>Up turns the telescope up, to a smaller zenith angle; Right to a larger horizontal angle.</summary>
    private sealed class PresetTurn : IJoystickTurnPresetDirection
    {
      private double _speed;

      public DirectionPreset Preset { get; set; }

      public double Speed
      {
        get { return _speed; }
        set { _speed = CheckSpeed(value, "Speed"); }
      }

      public int Horizontal
      {
        get
        {
          var name = Preset.ToString();
          return name.EndsWith("Right") ? 1 : name.EndsWith("Left") ? -1 : 0;
        }
      }

      public int Vertical
      {
        get
        {
          var name = Preset.ToString();
          return name.StartsWith("Up") ? -1 : name.StartsWith("Down") ? 1 : 0;
        }
      }
    }
  }
}
