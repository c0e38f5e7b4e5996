/*
 * Collects Wi-Fi connection settings for a sensor in a Windows Forms control. The constructor asks
 * the sensor which Wi-Fi parameters it supports and shows only the matching PIN, serial-number and
 * host/port panels. When IP settings are supported, it fills in a default host and port.
 * ConnectionParameters then turns each non-empty field into a parameter object created by the same
 * sensor.
 */
using Brimeto.Ssi.Connection;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Connection
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Brimeto.Ssi.Interfaces;

	internal class WiFiControl : UserControl, IConnectionControl
	{
		private readonly ISensor _sensor;
		private TextBox textBoxPIN;
		private TextBox textBoxSN;
		private Label label2;
		private Label label3;
		private Panel panelSN;
		private Panel panelPin;
		private Panel panelIP;
		private Label label4;
		private TextBox textBoxHost;
		private Label label1;
		private NumericUpDown numericPort;
		private IContainer components = null;

		public WiFiControl(ISensor sensor)
		{
			this.InitializeComponent();
			_sensor = sensor;
			panelPin.Visible = _sensor.IsSupported(ConnectionType.WiFi, ConnectionParameterType.Pin);
			panelSN.Visible = _sensor.IsSupported(ConnectionType.WiFi, ConnectionParameterType.SerialNumber);

			var ipSettings = _sensor.IsSupported(ConnectionType.WiFi, ConnectionParameterType.IPInfo);
			panelIP.Visible = ipSettings;
			// Defaults are filled only when the IP panel is shown; otherwise the host box stays
			// empty and no IP parameter is yielded.
			if (ipSettings)
			{
				textBoxHost.Text = "192.168.142.1";
				numericPort.Value = 5018;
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

		public ConnectionType ConnectionType
		{
			get { return ConnectionType.WiFi; }
		}

		public IEnumerable<IConnectionParameter> ConnectionParameters
		{
			get
			{
				// As an iterator, nothing runs until enumerated, and each enumeration reads the
				// current text and creates new parameter objects; a cast throws
				// InvalidCastException if the sensor returns another type.
				if (!string.IsNullOrEmpty(textBoxPIN.Text))
				{
					var pin = (IConnectionParameterPin)_sensor.CreateConnectionParameter(ConnectionParameterType.Pin);
					pin.Pin = textBoxPIN.Text;
					yield return pin;
				}
				if (!string.IsNullOrEmpty(textBoxSN.Text))
				{
					var sn = (IConnectionParameterSerialNumber)_sensor.CreateConnectionParameter(ConnectionParameterType.SerialNumber);
					sn.SerialNumber = textBoxSN.Text;
					yield return sn;
				}
				if (!string.IsNullOrEmpty(textBoxHost.Text))
				{
					var ipSettings = (IConnectionParameterIPSettings)_sensor.CreateConnectionParameter(ConnectionParameterType.IPInfo);
					ipSettings.Host = textBoxHost.Text;
					// The spin box allows 0 to 65535, so this decimal-to-int cast cannot overflow.
					ipSettings.Port = (int)numericPort.Value;
					yield return ipSettings;
				}
			}
		}

		#region Component Designer generated code

		/// <summary>
		/// Adding panelIP, panelPin and panelSN in that order with DockStyle.Top stacks panelSN on
		/// top, giving Y positions 0, 29 and 58.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxPIN = new TextBox();
			this.textBoxSN = new TextBox();
			this.label2 = new Label();
			this.label3 = new Label();
			this.panelSN = new Panel();
			this.panelPin = new Panel();
			this.panelIP = new Panel();
			this.numericPort = new NumericUpDown();
			this.label4 = new Label();
			this.textBoxHost = new TextBox();
			this.label1 = new Label();
			this.panelSN.SuspendLayout();
			this.panelPin.SuspendLayout();
			this.panelIP.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBoxPIN
			// 
			this.textBoxPIN.Location = new System.Drawing.Point(43, 3);
			this.textBoxPIN.Name = "textBoxPIN";
			this.textBoxPIN.Size = new System.Drawing.Size(100, 23);
			this.textBoxPIN.TabIndex = 11;
			// 
			// textBoxSN
			// 
			this.textBoxSN.Location = new System.Drawing.Point(43, 3);
			this.textBoxSN.Name = "textBoxSN";
			this.textBoxSN.Size = new System.Drawing.Size(100, 23);
			this.textBoxSN.TabIndex = 10;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(1, 6);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(36, 20);
			this.label2.Text = "PIN:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(5, 6);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(32, 20);
			this.label3.Text = "SN:";
			// 
			// panelSN
			// 
			this.panelSN.Controls.Add(this.textBoxSN);
			this.panelSN.Controls.Add(this.label3);
			this.panelSN.Dock = DockStyle.Top;
			this.panelSN.Location = new System.Drawing.Point(0, 0);
			this.panelSN.Name = "panelSN";
			this.panelSN.Size = new System.Drawing.Size(150, 29);
			// 
			// panelPin
			// 
			this.panelPin.Controls.Add(this.textBoxPIN);
			this.panelPin.Controls.Add(this.label2);
			this.panelPin.Dock = DockStyle.Top;
			this.panelPin.Location = new System.Drawing.Point(0, 29);
			this.panelPin.Name = "panelPin";
			this.panelPin.Size = new System.Drawing.Size(150, 29);
			// 
			// panelIP
			// 
			this.panelIP.Controls.Add(this.numericPort);
			this.panelIP.Controls.Add(this.label4);
			this.panelIP.Controls.Add(this.textBoxHost);
			this.panelIP.Controls.Add(this.label1);
			this.panelIP.Dock = DockStyle.Top;
			this.panelIP.Location = new System.Drawing.Point(0, 58);
			this.panelIP.Name = "panelIP";
			this.panelIP.Size = new System.Drawing.Size(150, 51);
			this.panelIP.Visible = false;
			// 
			// numericPort
			// 
			this.numericPort.Location = new System.Drawing.Point(43, 24);
			this.numericPort.Maximum = new decimal(new int[] {
			65535,
			0,
			0,
			0});
			this.numericPort.Name = "numericPort";
			this.numericPort.Size = new System.Drawing.Size(100, 24);
			this.numericPort.TabIndex = 19;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(5, 28);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(32, 20);
			this.label4.Text = "Port:";
			// 
			// textBoxHost
			// 
			this.textBoxHost.Location = new System.Drawing.Point(43, 0);
			this.textBoxHost.Name = "textBoxHost";
			this.textBoxHost.Size = new System.Drawing.Size(100, 23);
			this.textBoxHost.TabIndex = 13;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(5, 3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(32, 20);
			this.label1.Text = "Host:";
			// 
			// WiFiControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.panelIP);
			this.Controls.Add(this.panelPin);
			this.Controls.Add(this.panelSN);
			this.Name = "WiFiControl";
			this.Size = new System.Drawing.Size(150, 112);
			this.panelSN.ResumeLayout(false);
			this.panelPin.ResumeLayout(false);
			this.panelIP.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
