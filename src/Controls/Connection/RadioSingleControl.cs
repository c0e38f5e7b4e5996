/*
 * Lets a user set the radio channel and network ID of a single-radio sensor link, and hands them
 * on through IConnectionControl: ConnectionParameters copies both up-down values into one
 * radio-settings parameter, which the sensor makes on each enumeration.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Brimeto.Ssi.Connection;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Connection
{
  /// <summary>
  /// Settings of a link through a single radio: the radio channel and network ID.
  /// </summary>
  internal class RadioSingleControl : UserControl, IConnectionControl
  {
    private readonly ISensor _sensor;
    private NumericUpDown numericUpDownChannel;
    private NumericUpDown numericUpDownNetworkID;
    private Label label1;
    private Label label2;
    private IContainer components = null;

    public RadioSingleControl(ISensor sensor)
    {
      InitializeComponent();
      _sensor = sensor;
    }

    public ConnectionType ConnectionType { get { return ConnectionType.RadioSingle; } }

    /// <summary>
    /// Read on each enumeration, so it always holds the current channel and network ID.
    /// </summary>
    public IEnumerable<IConnectionParameter> ConnectionParameters
    {
      get
      {
        // The sensor makes the parameter object; the cast expects it to be the radio-settings kind
        // for ConnectionParameterType.RadioSettings.
        var radioSettings = (IConnectionParameterRadioSettings)_sensor.CreateConnectionParameter(ConnectionParameterType.RadioSettings);
        // The boxes bound the channel to 1 through 32 and the network ID to 1 through 255, so
        // channel 5 and network 12 arrive as 5 and 12.
        radioSettings.Channel = (int)numericUpDownChannel.Value;
        radioSettings.NetworkId = (int)numericUpDownNetworkID.Value;
        yield return radioSettings;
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
      this.numericUpDownChannel = new System.Windows.Forms.NumericUpDown();
      this.numericUpDownNetworkID = new System.Windows.Forms.NumericUpDown();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // numericUpDownChannel
      // 
      this.numericUpDownChannel.Location = new System.Drawing.Point(87, 3);
      this.numericUpDownChannel.Maximum = 32;
      this.numericUpDownChannel.Minimum = 1;
      this.numericUpDownChannel.Name = "numericUpDownChannel";
      this.numericUpDownChannel.Size = new System.Drawing.Size(100, 24);
      this.numericUpDownChannel.TabIndex = 0;
      this.numericUpDownChannel.Value = 1;
      // 
      // numericUpDownNetworkID
      // 
      this.numericUpDownNetworkID.Location = new System.Drawing.Point(87, 33);
      this.numericUpDownNetworkID.Maximum = 255;
      this.numericUpDownNetworkID.Minimum = 1;
      this.numericUpDownNetworkID.Name = "numericUpDownNetworkID";
      this.numericUpDownNetworkID.Size = new System.Drawing.Size(100, 24);
      this.numericUpDownNetworkID.TabIndex = 1;
      this.numericUpDownNetworkID.Value = 1;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(20, 7);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(61, 20);
      this.label1.Text = "Channel:";
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(3, 37);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(82, 20);
      this.label2.Text = "Network ID:";
      // 
      // RadioSingleControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.numericUpDownChannel);
      this.Controls.Add(this.numericUpDownNetworkID);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.label2);
      this.Name = "RadioSingleControl";
      this.Size = new System.Drawing.Size(200, 62);
      this.ResumeLayout(false);
    }
  }
}
