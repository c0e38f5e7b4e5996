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

    /// <summary>Points the stand-in receiver at a positions file beside the tests, or at none.</summary>
    public static void UsePositions(string file)
    {
      Environment.SetEnvironmentVariable("SSI_MOCK_POSITIONS", file == null ? null : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file));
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
