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
    private Timer _timer;

    public Stream(TimeSpan interval, Action send)
    {
      _interval = interval;
      _send = send;
    }

    public bool Running
    {
      get
      {
        lock (_sync)
          return _timer != null;
      }
    }

    /// <summary>Sends the first reading at once. Returns false when it runs already.</summary>
    public bool Start()
    {
      lock (_sync)
      {
        if (_timer != null)
          return false;
        _timer = new Timer(Send);
        _timer.Change(TimeSpan.Zero, Timeout.InfiniteTimeSpan);
        return true;
      }
    }

    /// <summary>Returns false when it was not running.</summary>
    public bool Stop()
    {
      lock (_sync)
      {
        if (_timer == null)
          return false;
        _timer.Dispose();
        _timer = null;
        return true;
      }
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
