/*
 * Serial connection settings panel with a port number plus optional PIN and serial number fields.
 * The constructor hides the PIN and serial number rows the sensor does not support. Each time
 * ConnectionParameters is enumerated, it turns the current input into parameter objects created by
 * the sensor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brimeto.Ssi.Connection;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Connection
{
  internal class SerialControl : UserControl, IConnectionControl
  {
    private readonly ISensor _sensor;
    private Label label1;
    private TextBox textBoxPIN;
    private TextBox textBoxSN;
    private Label label2;
    private Label label3;
    private Panel panelPort;
    private Panel panelSN;
    private Panel panelPin;
    private NumericUpDown numericUpDownSerialPort;
    private IContainer components = null;

    public SerialControl(ISensor sensor)
    {
      InitializeComponent();
      _sensor = sensor;
      // Hiding a row only affects layout, and an unsupported field left empty adds no parameter.
      panelPin.Visible = _sensor.IsSupported(ConnectionType.Serial, ConnectionParameterType.Pin);
      panelSN.Visible = _sensor.IsSupported(ConnectionType.Serial, ConnectionParameterType.SerialNumber);
      // Overrides the designer default of 1; the control accepts values from 1 to 255.
      numericUpDownSerialPort.Value = 8;
    }

    public ConnectionType ConnectionType { get { return ConnectionType.Serial; } }
    public IEnumerable<IConnectionParameter> ConnectionParameters 
    {
      get
      {
        // Iterator body: parameters are built from the controls' current values when enumerated,
        // not when the property is read. Serial settings always come first.
        var settings = (IConnectionParameterSerialSettings)_sensor.CreateConnectionParameter(ConnectionParameterType.SerialSettings);
        settings.Port = (int)numericUpDownSerialPort.Value;
        yield return settings;


        // Empty fields are skipped, so port 8 with only a PIN typed yields two parameters,
        // settings then PIN.
        if (!string.IsNullOrEmpty(textBoxPIN.Text))
        {
          var pin = (IConnectionParameterPin)_sensor.CreateConnectionParameter(ConnectionParameterType.Pin);
          pin.Pin = textBoxPIN.Text;
          yield return pin;
        }
        if (!string.IsNullOrEmpty(textBoxSN.Text))
        {
          var sn = (IConnectionParameterSerialNumber) _sensor.CreateConnectionParameter(ConnectionParameterType.SerialNumber);
          sn.SerialNumber = textBoxSN.Text;
          yield return sn;
        }
      }
    }

    private void numericUpDownSerialPort_ValueChanged(object sender, EventArgs e)
    {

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
      this.label1 = new System.Windows.Forms.Label();
      this.textBoxPIN = new System.Windows.Forms.TextBox();
      this.textBoxSN = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.panelPort = new System.Windows.Forms.Panel();
      this.numericUpDownSerialPort = new System.Windows.Forms.NumericUpDown();
      this.panelSN = new System.Windows.Forms.Panel();
      this.panelPin = new System.Windows.Forms.Panel();
      this.panelPort.SuspendLayout();
      this.panelSN.SuspendLayout();
      this.panelPin.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(5, 5);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(34, 20);
      this.label1.Text = "Port:";
      // 
      // textBoxPIN
      // 
      this.textBoxPIN.Location = new System.Drawing.Point(50, 3);
      this.textBoxPIN.Name = "textBoxPIN";
      this.textBoxPIN.Size = new System.Drawing.Size(100, 23);
      this.textBoxPIN.TabIndex = 11;
      // 
      // textBoxSN
      // 
      this.textBoxSN.Location = new System.Drawing.Point(50, 3);
      this.textBoxSN.Name = "textBoxSN";
      this.textBoxSN.Size = new System.Drawing.Size(100, 23);
      this.textBoxSN.TabIndex = 10;
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(8, 6);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(36, 20);
      this.label2.Text = "PIN:";
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(12, 6);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(32, 20);
      this.label3.Text = "SN:";
      // 
      // panelPort
      // 
      this.panelPort.Controls.Add(this.numericUpDownSerialPort);
      this.panelPort.Controls.Add(this.label1);
      this.panelPort.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelPort.Location = new System.Drawing.Point(0, 0);
      this.panelPort.Name = "panelPort";
      this.panelPort.Size = new System.Drawing.Size(150, 28);
      // 
      // numericUpDownSerialPort
      // 
      this.numericUpDownSerialPort.Location = new System.Drawing.Point(49, 2);
      this.numericUpDownSerialPort.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      this.numericUpDownSerialPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDownSerialPort.Name = "numericUpDownSerialPort";
      this.numericUpDownSerialPort.Size = new System.Drawing.Size(100, 24);
      this.numericUpDownSerialPort.TabIndex = 2;
      this.numericUpDownSerialPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDownSerialPort.ValueChanged += new System.EventHandler(this.numericUpDownSerialPort_ValueChanged);
      // 
      // panelSN
      // 
      this.panelSN.Controls.Add(this.textBoxSN);
      this.panelSN.Controls.Add(this.label3);
      this.panelSN.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelSN.Location = new System.Drawing.Point(0, 28);
      this.panelSN.Name = "panelSN";
      this.panelSN.Size = new System.Drawing.Size(150, 30);
      // 
      // panelPin
      // 
      this.panelPin.Controls.Add(this.textBoxPIN);
      this.panelPin.Controls.Add(this.label2);
      this.panelPin.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelPin.Location = new System.Drawing.Point(0, 58);
      this.panelPin.Name = "panelPin";
      this.panelPin.Size = new System.Drawing.Size(150, 29);
      // 
      // SerialControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.panelPin);
      this.Controls.Add(this.panelSN);
      this.Controls.Add(this.panelPort);
      this.Name = "SerialControl";
      this.Size = new System.Drawing.Size(150, 90);
      this.panelPort.ResumeLayout(false);
      this.panelSN.ResumeLayout(false);
      this.panelPin.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
