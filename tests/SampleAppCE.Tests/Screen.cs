using System.Windows.Forms;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.Samples.SampleAppCE;
using Xunit;

namespace SampleAppCE.Tests
{
  /// <summary>
  /// One screen of the interface list, opened as FormMain opens it: its InterfaceConfiguration
  /// says the sensor supports it, and FormInterface hosts it. The sensor is the stand-in, created
  /// by FormMain's own CreateSensor and connected over USB.
  /// </summary>
  internal sealed class Screen : Ui
  {
    private readonly FormInterface _form;

    public Screen(InterfaceConfiguration configuration, string positionsFile = "positions.txt")
    {
      StandIn.UsePositions(positionsFile);
      Sensor = ConnectedSensor();
      Assert.True(configuration.IsSupported(Sensor));
      _form = new FormInterface(Sensor, configuration);
      _form.Show();
    }

    public ISensor Sensor { get; private set; }

    /// <summary>The status bar of the screen's status control.</summary>
    public string Status
    {
      get { return Find<StatusBar>("_statusBar").Text; }
    }

    protected override Form Window
    {
      get { return _form; }
    }

    public static ISensor ConnectedSensor()
    {
      ISensor sensor;
      using (var form = new FormMain())
        sensor = (ISensor)StandIn.Call(form, "CreateSensor", StandIn.DriverPath);
      sensor.EndConnect(sensor.BeginConnect(new ConnectionSettings(ConnectionType.USB, new IConnectionParameter[0]), null));
      return sensor;
    }

    /// <summary>Waits for the status to start with the text.</summary>
    public void WaitForStatus(string start)
    {
      Wait(() => Status.StartsWith(start), "status " + start);
    }

    public override void Dispose()
    {
      base.Dispose();
      _form.Dispose();
      Sensor.Dispose();
    }

    protected override string Describe()
    {
      return "status: " + Status + "; " + base.Describe();
    }
  }
}
