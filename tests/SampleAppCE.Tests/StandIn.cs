using System;
using System.IO;
using System.Reflection;
using Xunit;

// The program's forms share one UI thread under Mono.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SampleAppCE.Tests
{
  /// <summary>
  /// Reaches the stand-in instrument the way the program does, and the program's private members.
  /// </summary>
  internal static class StandIn
  {
    public static string DriverPath
    {
      get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Brimeto.Ssi.Driver.StandIn.dll"); }
    }

    public static object Call(object target, string method, params object[] arguments)
    {
      try
      {
        return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, arguments);
      }
      catch (TargetInvocationException ex)
      {
        throw ex.InnerException;
      }
    }
  }
}
