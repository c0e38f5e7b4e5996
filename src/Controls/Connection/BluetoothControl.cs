/*
 * Lets a user pick the Bluetooth serial port of a sensor link and hands it on through
 * IConnectionControl: ConnectionType names the link kind, and ConnectionParameters turns the
 * up-down box's value into a single serial-settings parameter that the sensor creates.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Brimeto.Ssi.Connection;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Connection
{
  /// <summary>
  /// Settings of a link through a Bluetooth serial port: the port number.
  /// </summary>
  internal class BluetoothControl : UserControl, IConnectionControl
  {
    /// <summary>
    /// Used only when ConnectionParameters is enumerated, to have the sensor make the settings
    /// object.
    /// </summary>
    private readonly ISensor _sensor;
    private NumericUpDown numericUpDownPort;
    private Label label1;
    private IContainer components = null;

    public BluetoothControl(ISensor sensor)
    {
      InitializeComponent();
      _sensor = sensor;
    }

    public ConnectionType ConnectionType { get { return ConnectionType.BluetoothPort; } }

    /// <summary>
    /// Read on each enumeration, so it always holds the current port.
    /// </summary>
    public IEnumerable<IConnectionParameter> ConnectionParameters
    {
      get
      {
        var settings = (IConnectionParameterSerialSettings)_sensor.CreateConnectionParameter(ConnectionParameterType.SerialSettings);
        // The box allows 1 to 255; its decimal value is cast to int, so a shown 3 becomes Port 3.
        settings.Port = (int)numericUpDownPort.Value;
        yield return settings;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.numericUpDownPort = new System.Windows.Forms.NumericUpDown();
      this.label1 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // numericUpDownPort
      // 
      this.numericUpDownPort.Location = new System.Drawing.Point(49, 2);
      this.numericUpDownPort.Maximum = 255;
      this.numericUpDownPort.Minimum = 1;
      this.numericUpDownPort.Name = "numericUpDownPort";
      this.numericUpDownPort.Size = new System.Drawing.Size(100, 24);
      this.numericUpDownPort.TabIndex = 0;
      this.numericUpDownPort.Value = 1;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(5, 5);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(34, 20);
      this.label1.Text = "Port:";
      // 
      // BluetoothControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.numericUpDownPort);
      this.Controls.Add(this.label1);
      this.Name = "BluetoothControl";
      this.Size = new System.Drawing.Size(150, 28);
      this.ResumeLayout(false);
    }
  }
}
