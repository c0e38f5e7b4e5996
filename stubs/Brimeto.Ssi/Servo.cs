// Stand-in for the instrument SDK (see README): declarations the program uses, no vendor code.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Components.Core;

namespace Brimeto.Ssi.Interfaces.Servo
{
  public enum TurnToState
  {
    Idle,
    Turning
  }

  public class TurnToStateChangedEventArgs : EventArgs
  {
    public TurnToStateChangedEventArgs(TurnToState turnToState)
    {
      TurnToState = turnToState;
    }

    public TurnToState TurnToState { get; private set; }
  }

  public enum TurnToParameterType
  {
    HorizontalAngle,
    VerticalAngle,
    HorizontalAndVerticalAngle
  }

  public enum TurnToFeatureType
  {
    ServoFocus,
    Speed
  }

  public interface ITurnToParameter
  {
    TurnToParameterType Type { get; }
  }

  /// <summary>Radians.</summary>
  public interface ITurnToParameterAngle : ITurnToParameter
  {
    SphericalAngles Angles { get; set; }
  }

  public interface ITurnToParameterHorizontalAngle : ITurnToParameter
  {
    double HorizontalAngle { get; set; }
  }

  public interface ITurnToParameterVerticalAngle : ITurnToParameter
  {
    double VerticalAngle { get; set; }
  }

  public interface ITurnToFeature
  {
  }

  /// <summary>Radians per second.</summary>
  public interface ITurnToFeatureSpeed : ITurnToFeature
  {
    double Speed { get; set; }
  }

  /// <summary>Metres.</summary>
  public interface ITurnToFeatureServoFocus : ITurnToFeature
  {
    double SlopeDistance { get; set; }
  }

  public class TurnToSettings
  {
    public TurnToSettings(ITurnToParameter parameter, IEnumerable<ITurnToFeature> features)
    {
      Parameter = parameter;
      Features = features ?? Enumerable.Empty<ITurnToFeature>();
    }

    public ITurnToParameter Parameter { get; private set; }
    public IEnumerable<ITurnToFeature> Features { get; private set; }
  }

  public interface ISsiServo
  {
    event EventHandler<TurnToStateChangedEventArgs> TurnToStateChanged;

    TurnToState TurnToState { get; }

    IEnumerable<TurnToParameterType> ListSupportedTurnToParameterTypes();
    IEnumerable<TurnToFeatureType> ListSupportedTurnToFeatureTypes(TurnToParameterType type);
    ITurnToParameter CreateTurnToParameter(TurnToParameterType type);
    ITurnToFeature CreateTurnToFeature(TurnToFeatureType type);
    IAsyncResult BeginTurnTo(TurnToSettings settings, AsyncCallback callback);
    void EndTurnTo(IAsyncResult asyncResult);
  }
}

namespace Brimeto.Ssi.Interfaces.Joystick
{
  public enum TurningState
  {
    Idle,
    Turning
  }

  public class TurningStateChangedEventArgs : EventArgs
  {
    public TurningStateChangedEventArgs(TurningState turningState)
    {
      TurningState = turningState;
    }

    public TurningState TurningState { get; private set; }
  }

  public enum JoystickTurnType
  {
    VariableDirection,
    PresetDirection
  }

  public enum DirectionPreset
  {
    Up,
    Down,
    Left,
    Right,
    UpLeft,
    UpRight,
    DownLeft,
    DownRight
  }

  public interface IJoystickTurn
  {
  }

  /// <summary>Speeds in radians per second.</summary>
  public interface IJoystickTurnVariableDirection : IJoystickTurn
  {
    double MaximumSpeed { get; }
    double HorizontalSpeed { get; set; }
    double VerticalSpeed { get; set; }
  }

  public interface IJoystickTurnPresetDirection : IJoystickTurn
  {
    DirectionPreset Preset { get; set; }
    double Speed { get; set; }
  }

  public interface ISsiJoystick
  {
    event EventHandler<TurningStateChangedEventArgs> TurningStateChanged;

    TurningState TurningState { get; }

    IJoystickTurn CreateTurn(JoystickTurnType type);
    void StartJoystick(IJoystickTurn turn);
    void StopJoystick();
  }
}
