// Stand-in instrument (see README): the total station's telescope, which the servo, the joystick
// and the search turn, and the one prism in its world: 25 m away at horizontal angle 0 and
// vertical angle 90° (level), where the telescope points when the sensor is created. Angles are
// in radians, horizontal angle and zenith angle, both from 0 to 2π.
using System;
using System.Threading;
using Brimeto.Ssi.Components.Core;

namespace Brimeto.Ssi.Driver.StandIn
{
  internal sealed class Telescope
  {
    public const double PrismDistance = 25;

    /// <summary>How near the prism's direction the telescope must point to see it (0.5°).</summary>
    public const double PrismTolerance = Math.PI / 360;

    /// <summary>45° a second.</summary>
    public const double MaximumSpeed = Math.PI / 4;

    public static readonly SphericalAngles Prism = new SphericalAngles(0, Math.PI / 2);

    private readonly object _sync = new object();
    private double _horizontal = Prism.HorizontalAngle;
    private double _vertical = Prism.VerticalAngle;
    private double _horizontalSpeed;
    private double _verticalSpeed;
    private DateTime _since = DateTime.UtcNow;
    private DateTime _until = DateTime.UtcNow;
    private CancellationTokenSource _motion = new CancellationTokenSource();

    public SphericalAngles Angles
    {
      get
      {
        lock (_sync)
          return At(DateTime.UtcNow);
      }
    }

    public bool PointsAtPrism
    {
      get
      {
        var angles = Angles;
        return Math.Abs(Difference(Prism.HorizontalAngle, angles.HorizontalAngle)) <= PrismTolerance
               && Math.Abs(Difference(Prism.VerticalAngle, angles.VerticalAngle)) <= PrismTolerance;
      }
    }

    /// <summary>From "from" to "to" the short way round, in (-π, π].</summary>
    public static double Difference(double from, double to)
    {
      var difference = Normalize(to - from);
      return difference > Math.PI ? difference - 2 * Math.PI : difference;
    }

    /// <summary>In [0, 2π).</summary>
    public static double Normalize(double angle)
    {
      angle %= 2 * Math.PI;
      return angle < 0 ? angle + 2 * Math.PI : angle;
    }

    /// <summary>
    /// Turns at the speeds (radians a second; a positive vertical speed turns down) until another
    /// motion starts or Stop; the token is cancelled then.
    /// </summary>
    public CancellationToken Rotate(double horizontalSpeed, double verticalSpeed)
    {
      CancellationTokenSource previous, motion;
      lock (_sync)
      {
        previous = _motion;
        motion = Restart();
        _horizontalSpeed = horizontalSpeed;
        _verticalSpeed = verticalSpeed;
        _until = DateTime.MaxValue;
      }
      previous.Cancel();
      return motion.Token;
    }

    /// <summary>
    /// Turns to the angles, both axes arriving together, at most at the speed; returns once there.
    /// </summary>
    /// <exception cref="OperationCanceledException">Another motion or Stop came first, or the
    /// cancellation was asked for; the telescope stays where it got to.</exception>
    public void TurnTo(SphericalAngles target, double speed, CancellationToken cancellation)
    {
      CancellationTokenSource previous, motion;
      TimeSpan duration;
      lock (_sync)
      {
        previous = _motion;
        motion = Restart();
        var horizontal = Difference(_horizontal, target.HorizontalAngle);
        var vertical = target.VerticalAngle - _vertical;
        var seconds = Math.Max(Math.Abs(horizontal), Math.Abs(vertical)) / speed;
        duration = TimeSpan.FromSeconds(seconds);
        if (seconds > 0)
        {
          _horizontalSpeed = horizontal / seconds;
          _verticalSpeed = vertical / seconds;
          _until = _since + duration;
        }
      }
      previous.Cancel();
      using (var stop = CancellationTokenSource.CreateLinkedTokenSource(motion.Token, cancellation))
      {
        if (stop.Token.WaitHandle.WaitOne(duration))
        {
          Stop(motion);
          throw new OperationCanceledException("The turn was stopped before it arrived.");
        }
      }
      lock (_sync)
      {
        if (_motion != motion)
          throw new OperationCanceledException("Another turn came first.");
        _horizontal = Normalize(target.HorizontalAngle);
        _vertical = Normalize(target.VerticalAngle);
        _horizontalSpeed = _verticalSpeed = 0;
        _since = _until = DateTime.UtcNow;
      }
    }

    /// <summary>Stops where the telescope is.</summary>
    public void Stop()
    {
      Stop(null);
    }

    /// <summary>Stops the motion given (any, for null) unless another one runs now.</summary>
    private void Stop(CancellationTokenSource motion)
    {
      CancellationTokenSource previous;
      lock (_sync)
      {
        previous = _motion;
        if (motion != null && motion != previous)
          return;
        Restart();
      }
      previous.Cancel();
    }

    /// <summary>
    /// Puts the telescope at rest where it got to, under a new motion that the caller cancels the
    /// previous one after, outside the lock.
    /// </summary>
    private CancellationTokenSource Restart()
    {
      var now = DateTime.UtcNow;
      var angles = At(now);
      _horizontal = angles.HorizontalAngle;
      _vertical = angles.VerticalAngle;
      _horizontalSpeed = _verticalSpeed = 0;
      _since = _until = now;
      return _motion = new CancellationTokenSource();
    }

    private SphericalAngles At(DateTime time)
    {
      var seconds = ((time < _until ? time : _until) - _since).TotalSeconds;
      return new SphericalAngles(Normalize(_horizontal + _horizontalSpeed * seconds),
                                 Normalize(_vertical + _verticalSpeed * seconds));
    }
  }
}
