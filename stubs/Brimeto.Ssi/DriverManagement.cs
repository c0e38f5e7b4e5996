// Stand-in for the instrument SDK (see README): declarations the program uses, no vendor code.
// DriverManager does its real work: it finds the driver types of an assembly by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Brimeto.Ssi.DriverManagement
{
  /// <summary>
  /// Identifies the application to the driver manager. It carries no key and nothing checks it.
  /// </summary>
  public sealed class IsvDetails
  {
    public static readonly IsvDetails Developer = new IsvDetails();

    private IsvDetails()
    {
    }
  }

  public interface IDriver
  {
    ISensor CreateSensor();
  }

  public interface IDriverInformation
  {
    Type DriverType { get; }
  }

  public interface IDriverManager
  {
    IList<IDriverInformation> RegisterDriverAssembly(Assembly assembly);
    IDriver CreateDriver(IDriverInformation driverInformation);
  }

  public class DriverManager : IDriverManager
  {
    private readonly List<IDriverInformation> _registered = new List<IDriverInformation>();

    public DriverManager(IsvDetails isvDetails)
    {
    }

    /// <summary>
    /// Registers every public, concrete IDriver type of the assembly that has a public
    /// parameterless constructor, and returns those registrations (empty when there is none).
    /// </summary>
    public IList<IDriverInformation> RegisterDriverAssembly(Assembly assembly)
    {
      if (assembly == null)
        throw new ArgumentNullException("assembly");
      var found = assembly.GetExportedTypes()
                          .Where(t => typeof(IDriver).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface
                                      && t.GetConstructor(Type.EmptyTypes) != null)
                          .Select(t => (IDriverInformation)new DriverInformation(t))
                          .ToList();
      _registered.AddRange(found);
      return found;
    }

    public IDriver CreateDriver(IDriverInformation driverInformation)
    {
      if (driverInformation == null || !_registered.Contains(driverInformation))
        throw new ArgumentException("The driver is not registered with this driver manager.", "driverInformation");
      return (IDriver)Activator.CreateInstance(driverInformation.DriverType);
    }

    private sealed class DriverInformation : IDriverInformation
    {
      public DriverInformation(Type driverType)
      {
        DriverType = driverType;
      }

      public Type DriverType { get; private set; }
    }
  }
}
