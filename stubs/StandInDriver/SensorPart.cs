// Stand-in instrument (see README): the base of the sensor's parts, one per group of interfaces.
using System;
using Brimeto.Ssi.Interfaces;

namespace Brimeto.Ssi.Driver.StandIn
{
  internal abstract class SensorPart
  {
    protected SensorPart(StandInSensor sensor)
    {
      Sensor = sensor;
    }

    protected StandInSensor Sensor { get; private set; }

    /// <summary>Ends what the part has running, when the connection ends.</summary>
    public virtual void Stop()
    {
    }

    protected static StreamingStateChangedEventArgs Streaming(bool running)
    {
      return new StreamingStateChangedEventArgs(running ? StreamingState.Started : StreamingState.Stopped);
    }

    protected void Raise<TArgs>(EventHandler<TArgs> handler, TArgs args) where TArgs : EventArgs
    {
      if (handler != null)
        handler(this, args);
    }
  }
}
