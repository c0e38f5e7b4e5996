using System;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.Samples.SampleAppCE;
using Xunit;

namespace SampleAppCE.Tests
{
  public class DriverTests
  {
    [Fact]
    public void FormMainCreatesTheStandInSensorFromTheDriverAssembly()
    {
      using (var form = new FormMain())
      using (var sensor = StandIn.CreateSensor(form))
      {
        Assert.Equal(ConnectionState.Disconnected, sensor.ConnectionState);
        Assert.Equal(new[] { ConnectionType.Serial, ConnectionType.USB, ConnectionType.WiFi }, sensor.ListSupportedConnectionTypes());
      }
    }
  }
}
