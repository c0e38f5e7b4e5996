// Stand-in instrument (see README): a stream of readings, sent at a fixed interval off the
// caller's thread until it is stopped.
using System;
using System.Threading;

namespace Brimeto.Ssi.Driver.StandIn
{
  internal sealed class Stream
  {
    private readonly object _sync = new object();
    private readonly TimeSpan _interval;
    private readonly Action _send;
    private readonly Action<bool> _runningChanged;
    private Timer _timer;

    /// <param name="runningChanged">Told, off the lock, when the stream starts (true) or stops.</param>
    public Stream(TimeSpan interval, Action send, Action<bool> runningChanged = null)
    {
      _interval = interval;
      _send = send;
      _runningChanged = runningChanged ?? (running => { });
    }

    public bool Running
    {
      get
      {
        lock (_sync)
          return _timer != null;
      }
    }

    /// <summary>Sends the first reading at once; a stream that runs goes on as it is.</summary>
    public void Start()
    {
      lock (_sync)
      {
        if (_timer != null)
          return;
        _timer = new Timer(Send);
        _timer.Change(TimeSpan.Zero, Timeout.InfiniteTimeSpan);
      }
      _runningChanged(true);
    }

    public void Stop()
    {
      lock (_sync)
      {
        if (_timer == null)
          return;
        _timer.Dispose();
        _timer = null;
      }
      _runningChanged(false);
    }

    /// <summary>Sends one reading, then arms the timer for the next; a stopped stream sends none.</summary>
    private void Send(object timer)
    {
      lock (_sync)
      {
        if (_timer != timer)
          return;
      }
      _send();
      lock (_sync)
      {
        if (_timer == timer)
          _timer.Change(_interval, Timeout.InfiniteTimeSpan);
      }
    }
  }
}
