// Stand-in for the instrument SDK (see README): declarations the program uses, no vendor code.
using System;

namespace Brimeto.Ssi.Interfaces.Tilt
{
  public enum TiltState
  {
    InRange,
    OutOfRange
  }

  /// <summary>Tilt along the line of sight and across it (trunnion axis), in radians.</summary>
  public class LevelTilt
  {
    public LevelTilt(double sighting, double trunnion, TiltState state)
    {
      Sighting = sighting;
      Trunnion = trunnion;
      State = state;
    }

    public double Sighting { get; private set; }
    public double Trunnion { get; private set; }
    public TiltState State { get; private set; }
  }

  public class TiltChangedEventArgs : EventArgs
  {
    public TiltChangedEventArgs(LevelTilt tilt)
    {
      Tilt = tilt;
    }

    public LevelTilt Tilt { get; private set; }
  }

  public class TiltStateChangedEventArgs : EventArgs
  {
    public TiltStateChangedEventArgs(TiltState tiltState)
    {
      TiltState = tiltState;
    }

    public TiltState TiltState { get; private set; }
  }

  public interface ISsiTilt
  {
    event EventHandler<TiltChangedEventArgs> TiltChanged;
    event EventHandler<TiltStateChangedEventArgs> TiltStateChanged;
    event EventHandler<StreamingStateChangedEventArgs> StreamingStateChanged;

    StreamingState StreamingState { get; }

    IAsyncResult BeginGetTilt(AsyncCallback callback);
    LevelTilt EndGetTilt(IAsyncResult asyncResult);
    IAsyncResult BeginStartStreamingTilt(AsyncCallback callback);
    void EndStartStreamingTilt(IAsyncResult asyncResult);
    IAsyncResult BeginStopStreamingTilt(AsyncCallback callback);
    void EndStopStreamingTilt(IAsyncResult asyncResult);
  }

  public interface ISsiTiltCompensator
  {
    bool IsCompensatorEnabled { get; }
    void EnableCompensator();
    void DisableCompensator();
  }
}
