// Stand-in instrument (see README): the total station's reticle, compensator, tilt sensor,
// thermometer and target.
using System;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Tilt;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.Driver.StandIn
{
  internal sealed class Instrument : SensorPart, ISsiReticle, ISsiTiltCompensator, ISsiTilt, ISsiTemperature
  {
    public const int BrightnessMaximum = 10;

    /// <summary>
    /// The vertical axis leans 0.0008 rad towards horizontal angle 45°, so the tilt along and
    /// across the line of sight changes as the telescope turns. The compensator corrects up to
    /// 0.0007 rad on each axis.
    /// </summary>
    public const double AxisTilt = 0.0008;
    public const double AxisTiltDirection = Math.PI / 4;
    public const double CompensatorRange = 0.0007;

    public const double Temperature = 20;

    private readonly object _sync = new object();
    private readonly Stream _tiltStream;
    private int _brightness = BrightnessMaximum / 2;
    private bool _compensatorEnabled = true;
    private TiltState? _reportedTiltState;

    public Instrument(StandInSensor sensor)
      : base(sensor)
    {
      _tiltStream = new Stream(TimeSpan.FromSeconds(0.5), SendTilt,
                               running => Raise(StreamingStateChanged, Streaming(running)));
    }

    public event EventHandler<TiltChangedEventArgs> TiltChanged;
    public event EventHandler<TiltStateChangedEventArgs> TiltStateChanged;
    public event EventHandler<StreamingStateChangedEventArgs> StreamingStateChanged;

    public bool IsCompensatorEnabled
    {
      get
      {
        Sensor.RequireConnected();
        lock (_sync)
          return _compensatorEnabled;
      }
    }

    public StreamingState StreamingState
    {
      get { return _tiltStream.Running ? StreamingState.Started : StreamingState.Stopped; }
    }

    public int GetReticleBrightness()
    {
      Sensor.RequireConnected();
      lock (_sync)
        return _brightness;
    }

    public void SetReticleBrightness(int brightness)
    {
      Sensor.RequireConnected();
      if (brightness < 0 || brightness > BrightnessMaximum)
        throw new ArgumentOutOfRangeException("brightness", brightness,
                                              string.Format("The reticle brightness is 0 to {0}.", BrightnessMaximum));
      lock (_sync)
        _brightness = brightness;
    }

    public void EnableCompensator()
    {
      SetCompensator(true);
    }

    public void DisableCompensator()
    {
      SetCompensator(false);
    }

    public double GetTemperature()
    {
      Sensor.RequireConnected();
      return Temperature;
    }

    public IAsyncResult BeginGetTilt(AsyncCallback callback)
    {
      return Async.Begin(() =>
      {
        Sensor.RequireConnected();
        return Tilt();
      }, callback);
    }

    public LevelTilt EndGetTilt(IAsyncResult asyncResult)
    {
      return Async.End<LevelTilt>(asyncResult);
    }

    public IAsyncResult BeginStartStreamingTilt(AsyncCallback callback)
    {
      return Async.Begin(() =>
      {
        Sensor.RequireConnected();
        _tiltStream.Start();
      }, callback);
    }

    public void EndStartStreamingTilt(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public IAsyncResult BeginStopStreamingTilt(AsyncCallback callback)
    {
      return Async.Begin(Stop, callback);
    }

    public void EndStopStreamingTilt(IAsyncResult asyncResult)
    {
      Async.End(asyncResult);
    }

    public override void Stop()
    {
      _tiltStream.Stop();
    }

    private void SetCompensator(bool enabled)
    {
      Sensor.RequireConnected();
      lock (_sync)
        _compensatorEnabled = enabled;
    }

    /// <summary>The tilt at the telescope's horizontal angle.</summary>
    private LevelTilt Tilt()
    {
      var towardsLean = Sensor.Telescope.Angles.HorizontalAngle - AxisTiltDirection;
      var sighting = AxisTilt * Math.Cos(towardsLean);
      var trunnion = AxisTilt * Math.Sin(towardsLean);
      var state = Math.Abs(sighting) <= CompensatorRange && Math.Abs(trunnion) <= CompensatorRange
                    ? TiltState.InRange
                    : TiltState.OutOfRange;
      return new LevelTilt(sighting, trunnion, state);
    }

    /// <summary>Sends the tilt, and its state when that changed since the last one sent.</summary>
    private void SendTilt()
    {
      var tilt = Tilt();
      Raise(TiltChanged, new TiltChangedEventArgs(tilt));
      lock (_sync)
      {
        if (_reportedTiltState == tilt.State)
          return;
        _reportedTiltState = tilt.State;
      }
      Raise(TiltStateChanged, new TiltStateChangedEventArgs(tilt.State));
    }
  }

  /// <summary>The prism the total station aims at; its settings are the instrument's.</summary>
  internal sealed class Target : ITarget
  {
    private readonly object _sync = new object();
    private TargetType _targetType = TargetType.Prism;
    private double _prismConstant;

    internal event EventHandler Changed;

    public int Id
    {
      get { return 1; }
    }

    public TargetType TargetType
    {
      get
      {
        lock (_sync)
          return _targetType;
      }
      set
      {
        lock (_sync)
          _targetType = value;
        OnChanged();
      }
    }

    /// <summary>Metres added to each distance measured to the target, -0.1 to 0.1.</summary>
    public double PrismConstant
    {
      get
      {
        lock (_sync)
          return _prismConstant;
      }
      set
      {
        if (value < -0.1 || value > 0.1)
          throw new ArgumentOutOfRangeException("value", value, "The prism constant is -0.1 m to 0.1 m.");
        lock (_sync)
          _prismConstant = value;
        OnChanged();
      }
    }

    private void OnChanged()
    {
      var handler = Changed;
      if (handler != null)
        handler(this, EventArgs.Empty);
    }
  }

  internal sealed class Targets : SensorPart, ISsiTargets
  {
    public Targets(StandInSensor sensor)
      : base(sensor)
    {
      sensor.Target.Changed += (sender, e) => Raise(TargetChanged, new TargetChangedEventArgs(Sensor.Target));
    }

    public event EventHandler<TargetChangedEventArgs> TargetChanged;

    public ITarget GetTarget()
    {
      Sensor.RequireConnected();
      return Sensor.Target;
    }
  }
}
