using System;
using System.Linq;
using System.Windows.Forms;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.Samples.SampleAppCE;
using Brimeto.Ssi.Samples.SampleAppCE.Controls.Connection;
using Xunit;

namespace SampleAppCE.Tests
{
  /// <summary>The connect dialog's controls, each on the stand-in sensor as FormMain creates it.</summary>
  public class ConnectionControlTests
  {
    /// <summary>
    /// Entries are separated by '|', each an address and a name split by ';'; the addresses mix
    /// colon and dash forms and letter case, which the Bluetooth tests check.
    /// </summary>
    private const string PairedDevices = "00:11:22:33:44:55;Base|66:77:88:99:aa:bb;R10|AA-BB-CC-DD-EE-FF;R12";

    [Fact]
    public void SerialControlShowsTheSerialNumberAndConnectsOnItsPort()
    {
      using (var host = new Host(sensor => new SerialControl(sensor)))
      {
        // Only the serial-number panel shows; the one default parameter carries port 8, and a
        // typed serial number becomes a second parameter, so the count goes from 1 to 2.
        Assert.False(host.Find<Panel>("panelPin").Visible);
        Assert.True(host.Find<Panel>("panelSN").Visible);
        var settings = (IConnectionParameterSerialSettings)host.Parameters.Single();
        Assert.Equal(8, settings.Port);

        host.Find<TextBox>("textBoxSN").Text = "SI000001";
        Assert.Equal(2, host.Parameters.Length);
        host.Connect();
      }
    }

    [Fact]
    public void UsbControlAddsOnlyTheFieldsTyped()
    {
      using (var host = new Host(sensor => new UsbControl(sensor)))
      {
        // Both panels show, but an empty field adds no parameter, so the list stays empty until
        // text is typed.
        Assert.True(host.Find<Panel>("panelPin").Visible && host.Find<Panel>("panelSN").Visible);
        Assert.Empty(host.Parameters);

        host.Find<TextBox>("textBoxPIN").Text = "1234";
        Assert.Equal("1234", ((IConnectionParameterPin)host.Parameters.Single()).Pin);
        host.Find<TextBox>("textBoxSN").Text = "SI000002";
        Assert.Equal("SI000002", host.Parameters.OfType<IConnectionParameterSerialNumber>().Single().SerialNumber);
        Assert.Equal("No sensor with serial number SI000002 on USB.", Assert.Throws<InvalidOperationException>(() => host.Connect()).Message);
      }
    }

    [Fact]
    public void WiFiControlNeedsTheHost()
    {
      using (var host = new Host(sensor => new WiFiControl(sensor)))
      {
        Assert.True(host.Find<Panel>("panelIP").Visible);
        var ip = (IConnectionParameterIPSettings)host.Parameters.Single();
        Assert.Equal("192.168.142.1:5018", ip.Host + ":" + ip.Port);

        // Clearing the host drops the IP parameter altogether, and a connect without it is
        // refused; a new host name then connects on the default port.
        host.Find<TextBox>("textBoxHost").Text = string.Empty;
        Assert.Empty(host.Parameters);
        Assert.Equal("A WiFi connection needs the host of the sensor.", Assert.Throws<ArgumentException>(() => host.Connect()).Message);

        host.Find<TextBox>("textBoxHost").Text = "instrument.local";
        host.Connect();
      }
    }

    [Fact]
    public void BluetoothSocketControlTakesTheLastPairedDeviceNamedR()
    {
      using (var host = new Host(sensor => new BluetoothSocketControl(sensor), PairedDevices))
      {
        var address = host.Find<TextBox>("txtAddress");
        // Discovery fills the address box asynchronously; of Base, R10 and R12, the last device
        // named with an R is R12, hence its dash-form address.
        host.Wait(() => address.Text != string.Empty, "the end of the discovery");
        Assert.Equal("AA-BB-CC-DD-EE-FF", address.Text);
        var devices = host.Find<ListView>("listViewDevList");
        Assert.Equal(new[] { "Base", "R10", "R12" }, devices.Items.Cast<ListViewItem>().Select(i => i.Text));

        // Selecting a row replaces the discovered address with that row's, and the socket
        // parameter carries it unchanged; an empty address then gives no parameter.
        devices.Items[0].Selected = true;
        Assert.Equal("00:11:22:33:44:55", address.Text);
        var socket = (IConnectionParameterBluetoothSocketSettings)host.Parameters.Single();
        Assert.Equal("00:11:22:33:44:55", socket.BluetoothParameter);
        host.Connect();

        address.Text = string.Empty;
        Assert.Empty(host.Parameters);
      }
    }

    [Fact]
    public void BluetoothSocketControlLeavesTheAddressEmptyWithoutAPairedDeviceNamedR()
    {
      using (var host = new Host(sensor => new BluetoothSocketControl(sensor), "00:11:22:33:44:55;Base"))
      {
        var devices = host.Find<ListView>("listViewDevList");
        host.Wait(() => devices.Items.Count == 1, "the discovery");
        // The list is already complete here, so the pump only gives a late address update the
        // chance to land before the box is checked to be still empty.
        host.Pump(0.3);
        Assert.Equal(string.Empty, host.Find<TextBox>("txtAddress").Text);
      }
    }

    [Fact]
    public void BluetoothRadioControlPassesTheAddressBeforeTheSemicolonWithChannelAndNetwork()
    {
      using (var host = new Host(sensor => new BluetoothRadioControl(sensor), PairedDevices))
      {
        // The combo box lists the raw 'address;name' entries; the parameter keeps the part before
        // ';' upper-cased, so '66:77:88:99:aa:bb;R10' with channel 5 and network 7 reads
        // '66:77:88:99:AA:BB 5 7'.
        var addresses = host.Find<ComboBox>("comboBoxAddress");
        host.Wait(() => addresses.Items.Count == 3, "the discovery");
        Assert.Equal("66:77:88:99:aa:bb;R10", addresses.Items[1]);
        Assert.True(host.Find<Panel>("panelPin").Visible && host.Find<Panel>("panelSN").Visible);

        addresses.SelectedIndex = 1;
        host.Find<NumericUpDown>("numericUpDownChannel").Value = 5;
        host.Find<NumericUpDown>("numericUpDownNetworkID").Value = 7;
        var radio = (IConnectionParameterBluetoothRadioSettings)host.Parameters.Single();
        Assert.Equal("66:77:88:99:AA:BB 5 7", radio.BluetoothParameter + " " + radio.Channel + " " + radio.NetworkId);
        Assert.Equal(ConnectionType.RadioTsc3, host.Control.ConnectionType);
        host.Connect();
      }
    }

    [Fact]
    public void InternalSingleRadioAndBluetoothPortControlsGiveTheirTypeAndParameters()
    {
      // Each host is disposed before the next is created, so each control gets its own sensor; the
      // single radio's network id stays at 1 when only the channel is set.
      using (var host = new Host(sensor => new InternalControl(sensor)))
      {
        Assert.Equal(ConnectionType.Internal, host.Control.ConnectionType);
        Assert.Empty(host.Parameters);
        host.Connect();
      }
      using (var host = new Host(sensor => new RadioSingleControl(sensor)))
      {
        host.Find<NumericUpDown>("numericUpDownChannel").Value = 12;
        var radio = (IConnectionParameterRadioSettings)host.Parameters.Single();
        Assert.Equal(ConnectionType.RadioSingle, host.Control.ConnectionType);
        Assert.Equal("12 1", radio.Channel + " " + radio.NetworkId);
        host.Connect();
      }
      using (var host = new Host(sensor => new BluetoothControl(sensor)))
      {
        host.Find<NumericUpDown>("numericUpDownPort").Value = 4;
        Assert.Equal(ConnectionType.BluetoothPort, host.Control.ConnectionType);
        Assert.Equal(4, ((IConnectionParameterSerialSettings)host.Parameters.Single()).Port);
        host.Connect();
      }
    }

    /// <summary>A connection control in a shown form, on a new stand-in sensor.</summary>
    private sealed class Host : Ui
    {
      private readonly Form _form = new Form();
      private readonly ISensor _sensor;

      /// <summary>
      /// The paired-device variable is set before the sensor and control exist; the FormMain serves
      /// only to create the sensor and is disposed at once, while the sensor is kept.
      /// </summary>
      public Host(Func<ISensor, IConnectionControl> create, string pairedDevices = null)
      {
        Environment.SetEnvironmentVariable("SSI_MOCK_BLUETOOTH", pairedDevices);
        using (var main = new FormMain())
          _sensor = (ISensor)StandIn.Call(main, "CreateSensor", StandIn.DriverPath);
        Control = create(_sensor);
        _form.Controls.Add((Control)Control);
        _form.Show();
      }

      public IConnectionControl Control { get; private set; }

      public IConnectionParameter[] Parameters
      {
        // Reads the control afresh and copies to an array, so a test sees the parameters as of its
        // last field change and can call Single or Length on one snapshot.
        get { return Control.ConnectionParameters.ToArray(); }
      }

      protected override Form Window
      {
        get { return _form; }
      }

      /// <summary>Connects the sensor as FormMain does, with what the control gives.</summary>
      public void Connect()
      {
        // BeginConnect followed at once by EndConnect blocks until the attempt ends; a refused
        // connection comes out as the exception EndConnect throws.
        _sensor.EndConnect(_sensor.BeginConnect(new ConnectionSettings(Control.ConnectionType, Control.ConnectionParameters), null));
        Assert.Equal(ConnectionState.Connected, _sensor.ConnectionState);
      }

      public override void Dispose()
      {
        // Disposes in reverse order of creation and clears the paired-device variable last, so a
        // later host without Bluetooth devices does not see this list.
        base.Dispose();
        _form.Dispose();
        _sensor.Dispose();
        Environment.SetEnvironmentVariable("SSI_MOCK_BLUETOOTH", null);
      }
    }
  }
}
