// Stand-in instrument (see README): the driver that DriverManager finds in this assembly.
using System;
using System.Threading.Tasks;
using Brimeto.Ssi.DriverManagement;

namespace Brimeto.Ssi.Driver.StandIn
{
  public class StandInDriver : IDriver
  {
    public ISensor CreateSensor()
    {
      return new StandInSensor();
    }
  }

  /// <summary>
  /// Begin runs the work on a worker thread and calls back when it is done; End returns its result
  /// or rethrows what it threw.
  /// </summary>
  internal static class Async
  {
    public static IAsyncResult Begin(Action work, AsyncCallback callback)
    {
      return Begin<object>(() =>
      {
        work();
        return null;
      }, callback);
    }

    public static IAsyncResult Begin<T>(Func<T> work, AsyncCallback callback)
    {
      var task = Task.Run(work);
      if (callback != null)
        task.ContinueWith(t => callback(t));
      return task;
    }

    public static T End<T>(IAsyncResult asyncResult)
    {
      var task = asyncResult as Task<T>;
      if (task == null)
        throw new ArgumentException("The result does not come from this sensor's Begin call.", "asyncResult");
      return task.GetAwaiter().GetResult();
    }

    public static void End(IAsyncResult asyncResult)
    {
      End<object>(asyncResult);
    }
  }
}
