/*
 * A Windows Forms status control that lets the user choose an NMEA device port, serial baud rate
 * and parity, and an output rate per NMEA message type. It then sends these settings through an
 * ISsiNmeaOutputBeta and shows the NMEA text that comes back. One settings object is created in
 * the constructor and shared by every handler. The two combo box handlers keep that object and the
 * output-rate box in step for the selected message type. The OK button starts an asynchronous
 * configuration whose completion reports status, while output events are marshalled to the UI
 * thread and prepended to a read-only text box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss.NMEAOutput;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
  internal sealed class NmeaOutputBetaControl : StatusControl
  {
    /// <summary>
    /// Items of comboBoxType; each value selects one rate property of the settings object in both
    /// SelectedIndexChanged handlers.
    /// </summary>
    private enum NMEAMessageTypes { GGA, GST, GSV, RMC, GGK, VTG, ZDA, GLL, GNS, GSA };

    private static readonly int[] BaudRates = new int[5] { 9600, 19200, 38400, 57600, 115200 };

    private TabControl tabControl1;
    private TabPage tabPage;
    private TabPage tabPage2;
    private ComboBox comboBoxBaudRate;
    private ComboBox comboBoxParity;
    private Label labelParity;
    private Label labelBaudRate;
    private Button buttonStartNmeaOutput;
    private ComboBox comboBoxNmeaDevicePort;
    private ComboBox comboBoxOutputRate;
    private ComboBox comboBoxType;
    private TextBox textBoxNmeaOuput;

    /// <summary>
    /// Supplies the port list, the settings object, the configuration calls and the output event;
    /// the event is subscribed in the constructor and unsubscribed in Dispose.
    /// </summary>
    private readonly ISsiNmeaOutputBeta _interface;
    /// <summary>
    /// Created once and kept for the control's life; both combo handlers return early while it is
    /// still null during construction.
    /// </summary>
    private readonly INmeaOutputSettings _outputSettings;

    private void InitializeComponent()
    {
        this.tabControl1 = new System.Windows.Forms.TabControl();
        this.tabPage = new System.Windows.Forms.TabPage();
        this.comboBoxOutputRate = new System.Windows.Forms.ComboBox();
        this.comboBoxType = new System.Windows.Forms.ComboBox();
        this.buttonStartNmeaOutput = new System.Windows.Forms.Button();
        this.tabPage2 = new System.Windows.Forms.TabPage();
        this.comboBoxNmeaDevicePort = new System.Windows.Forms.ComboBox();
        this.comboBoxBaudRate = new System.Windows.Forms.ComboBox();
        this.comboBoxParity = new System.Windows.Forms.ComboBox();
        this.labelParity = new System.Windows.Forms.Label();
        this.labelBaudRate = new System.Windows.Forms.Label();
        this.textBoxNmeaOuput = new System.Windows.Forms.TextBox();
        this.tabControl1.SuspendLayout();
        this.tabPage.SuspendLayout();
        this.tabPage2.SuspendLayout();
        this.SuspendLayout();
        // 
        // _panelStatusBar
        // 
        this._panelStatusBar.Location = new System.Drawing.Point(0, 149);
        this._panelStatusBar.Size = new System.Drawing.Size(306, 23);
        // 
        // tabControl1
        // 
        this.tabControl1.Controls.Add(this.tabPage);
        this.tabControl1.Controls.Add(this.tabPage2);
        this.tabControl1.Location = new System.Drawing.Point(3, 3);
        this.tabControl1.Name = "tabControl1";
        this.tabControl1.SelectedIndex = 0;
        this.tabControl1.Size = new System.Drawing.Size(214, 105);
        this.tabControl1.TabIndex = 0;
        // 
        // tabPage
        // 
        this.tabPage.Controls.Add(this.comboBoxOutputRate);
        this.tabPage.Controls.Add(this.comboBoxType);
        this.tabPage.Controls.Add(this.buttonStartNmeaOutput);
        this.tabPage.Location = new System.Drawing.Point(4, 25);
        this.tabPage.Name = "tabPage";
        this.tabPage.Size = new System.Drawing.Size(206, 76);
        this.tabPage.Text = "MessageType";
        // 
        // comboBoxOutputRate
        // 
        this.comboBoxOutputRate.Location = new System.Drawing.Point(103, 8);
        this.comboBoxOutputRate.Name = "comboBoxOutputRate";
        this.comboBoxOutputRate.Size = new System.Drawing.Size(100, 23);
        this.comboBoxOutputRate.TabIndex = 33;
        this.comboBoxOutputRate.SelectedIndexChanged += new System.EventHandler(this.comboBoxOutputRate_SelectedIndexChanged);
        // 
        // comboBoxType
        // 
        this.comboBoxType.Location = new System.Drawing.Point(3, 8);
        this.comboBoxType.Name = "comboBoxType";
        this.comboBoxType.Size = new System.Drawing.Size(85, 23);
        this.comboBoxType.TabIndex = 32;
        this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.comboBoxType_SelectedIndexChanged);
        // 
        // buttonStartNmeaOutput
        // 
        this.buttonStartNmeaOutput.Location = new System.Drawing.Point(2, 43);
        this.buttonStartNmeaOutput.Name = "buttonStartNmeaOutput";
        this.buttonStartNmeaOutput.Size = new System.Drawing.Size(146, 23);
        this.buttonStartNmeaOutput.TabIndex = 24;
        this.buttonStartNmeaOutput.Text = "OK";
        this.buttonStartNmeaOutput.Click += new System.EventHandler(this.ButtonStartNmeaOutputOnClick);
        // 
        // tabPage2
        // 
        this.tabPage2.Controls.Add(this.comboBoxNmeaDevicePort);
        this.tabPage2.Controls.Add(this.comboBoxBaudRate);
        this.tabPage2.Controls.Add(this.comboBoxParity);
        this.tabPage2.Controls.Add(this.labelParity);
        this.tabPage2.Controls.Add(this.labelBaudRate);
        this.tabPage2.Location = new System.Drawing.Point(4, 25);
        this.tabPage2.Name = "tabPage2";
        this.tabPage2.Size = new System.Drawing.Size(206, 76);
        this.tabPage2.Text = "Additional Settings";
        // 
        // comboBoxNmeaDevicePort
        // 
        this.comboBoxNmeaDevicePort.Location = new System.Drawing.Point(3, 2);
        this.comboBoxNmeaDevicePort.Name = "comboBoxNmeaDevicePort";
        this.comboBoxNmeaDevicePort.Size = new System.Drawing.Size(189, 23);
        this.comboBoxNmeaDevicePort.TabIndex = 26;
        // 
        // comboBoxBaudRate
        // 
        this.comboBoxBaudRate.Location = new System.Drawing.Point(92, 27);
        this.comboBoxBaudRate.Name = "comboBoxBaudRate";
        this.comboBoxBaudRate.Size = new System.Drawing.Size(100, 23);
        this.comboBoxBaudRate.TabIndex = 16;
        // 
        // comboBoxParity
        // 
        this.comboBoxParity.Location = new System.Drawing.Point(92, 52);
        this.comboBoxParity.Name = "comboBoxParity";
        this.comboBoxParity.Size = new System.Drawing.Size(100, 23);
        this.comboBoxParity.TabIndex = 14;
        // 
        // labelParity
        // 
        this.labelParity.Location = new System.Drawing.Point(3, 55);
        this.labelParity.Name = "labelParity";
        this.labelParity.Size = new System.Drawing.Size(83, 20);
        this.labelParity.Text = "Parity:";
        // 
        // labelBaudRate
        // 
        this.labelBaudRate.Location = new System.Drawing.Point(3, 30);
        this.labelBaudRate.Name = "labelBaudRate";
        this.labelBaudRate.Size = new System.Drawing.Size(83, 20);
        this.labelBaudRate.Text = "BaudRate:";
        // 
        // textBoxNmeaOuput
        // 
        this.textBoxNmeaOuput.BackColor = System.Drawing.SystemColors.Control;
        this.textBoxNmeaOuput.Location = new System.Drawing.Point(3, 109);
        this.textBoxNmeaOuput.Multiline = true;
        this.textBoxNmeaOuput.Name = "textBoxNmeaOuput";
        this.textBoxNmeaOuput.ReadOnly = true;
        this.textBoxNmeaOuput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        this.textBoxNmeaOuput.Size = new System.Drawing.Size(303, 39);
        this.textBoxNmeaOuput.TabIndex = 1;
        // 
        // NmeaOutputBetaControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.Controls.Add(this.tabControl1);
        this.Controls.Add(this.textBoxNmeaOuput);
        this.Name = "NmeaOutputBetaControl";
        this.Size = new System.Drawing.Size(306, 172);
        this.Controls.SetChildIndex(this.textBoxNmeaOuput, 0);
        this.Controls.SetChildIndex(this.tabControl1, 0);
        this.Controls.SetChildIndex(this._panelStatusBar, 0);
        this.tabControl1.ResumeLayout(false);
        this.tabPage.ResumeLayout(false);
        this.tabPage2.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
          // Detaches the handler so the interface stops calling into a disposed control.
          _interface.NmeaOutputEvent -= OnNmeaOutputEvent;

          if (components != null)
          {
            components.Dispose();
          }
        }

        base.Dispose(disposing);
    }

    public NmeaOutputBetaControl(ISsiNmeaOutputBeta nmeaBeta)
    {
      _interface = nmeaBeta;

      InitializeComponent();

      // Must run before the settings are created, because CreateNmeaOutputSettings reads the port
      // selected here; selecting index 1 needs at least two supported ports.
      InitComboBoxNmeaDevicePort(comboBoxNmeaDevicePort);

      comboBoxParity.Items.Add(Parity.None);
      comboBoxParity.Items.Add(Parity.Odd);
      comboBoxParity.Items.Add(Parity.Even);
      comboBoxParity.SelectedItem = Parity.None;

      foreach(var baudRate in BaudRates)
      {
        comboBoxBaudRate.Items.Add(baudRate);
      }

      comboBoxBaudRate.SelectedItem = 9600;

      comboBoxType.Items.Add(NMEAMessageTypes.GGA);
      comboBoxType.Items.Add(NMEAMessageTypes.GST);
      comboBoxType.Items.Add(NMEAMessageTypes.GSV);
      comboBoxType.Items.Add(NMEAMessageTypes.GGK);
      comboBoxType.Items.Add(NMEAMessageTypes.RMC);
      comboBoxType.Items.Add(NMEAMessageTypes.VTG);
      comboBoxType.Items.Add(NMEAMessageTypes.ZDA);
      comboBoxType.Items.Add(NMEAMessageTypes.GLL);
      comboBoxType.Items.Add(NMEAMessageTypes.GNS);
      comboBoxType.Items.Add(NMEAMessageTypes.GSA);
      // Fires comboBoxType_SelectedIndexChanged, which returns early because the settings object
      // does not exist yet.
      comboBoxType.SelectedItem = NMEAMessageTypes.GGA;

      comboBoxOutputRate.Items.Add(OutputRate.Disabled);
      comboBoxOutputRate.Items.Add(OutputRate.WhenDataChanges);
      comboBoxOutputRate.Items.Add(OutputRate.HalfHz);
      comboBoxOutputRate.Items.Add(OutputRate.OneHz);
      comboBoxOutputRate.Items.Add(OutputRate.TwoHz);
      comboBoxOutputRate.Items.Add(OutputRate.FiveHz);
      comboBoxOutputRate.Items.Add(OutputRate.TenHz);
      comboBoxOutputRate.Items.Add(OutputRate.TwentyHz);
      comboBoxOutputRate.Items.Add(OutputRate.FiftyHz);
      comboBoxOutputRate.Items.Add(OutputRate.OneHundredHz);
      comboBoxOutputRate.Items.Add(OutputRate.TwoHundredHz);
      comboBoxOutputRate.Items.Add(OutputRate.FourHundredHz);
      comboBoxOutputRate.Items.Add(OutputRate.EightHundredHz);
      comboBoxOutputRate.Items.Add(OutputRate.SixteenHundredHz);
      // Created after the type selection but before the rate selection, so the step below is the
      // first to reach the settings.
      _outputSettings = _interface.CreateNmeaOutputSettings((NmeaDevicePort)comboBoxNmeaDevicePort.SelectedItem);

      // Fires comboBoxOutputRate_SelectedIndexChanged with type GGA already selected, so
      // GGAOutputRate is set to Disabled.
      comboBoxOutputRate.SelectedItem = OutputRate.Disabled;

      // Setup event receiving
      _interface.NmeaOutputEvent += OnNmeaOutputEvent;
    }

    private void OnNmeaOutputEvent(object sender, NmeaOutputEventArgs nmeaOutputEventArgs)
    {
      // Invoke blocks until the UI thread has re-entered this method with the same arguments,
      // which then take the else branch.
      if (InvokeRequired)
      {
        // Invoke is required to run code on the UI thread.
        // ReSharper disable once PossibleNullReferenceException
        Invoke(new Action<object, NmeaOutputEventArgs>(OnNmeaOutputEvent), sender, nmeaOutputEventArgs);
      }
      else
      {
        // Limit the data that is displayed to the most recent, so the output is readable
        // The CE compact framework does not support text alignment so by looking at the 
        // latest message we do not need to scroll around.
        if ((textBoxNmeaOuput.Text.Length + nmeaOutputEventArgs.Output.Length) > textBoxNmeaOuput.MaxLength)
          textBoxNmeaOuput.Text = "";

        // Newest output goes in front, so the latest message sits at the top; for example, with
        // MaxLength 100, existing text of 90 characters and a 20-character message, 110 exceeds
        // 100, so the box is cleared and then holds only the new 20 characters.
        textBoxNmeaOuput.Text = nmeaOutputEventArgs.Output + textBoxNmeaOuput.Text;
      }
    }

    private void InitComboBoxNmeaDevicePort(ComboBox comboBox)
    {
      // Ports are added in the order the interface returns them, which decides which port index 1
      // picks.
      foreach (var port in _interface.ListSupportedNmeaDevicePort())
      {
        comboBox.Items.Add(port);
      }

      // Pre-select the second port in the list
      comboBox.SelectedIndex = 1;
    }

    private void ButtonStartNmeaOutputOnClick(object sender, EventArgs e)
    {
      try
      {
        SetStatusBegin("Nmea Output");

        // Baud rate and parity apply only to the two serial ports, and only when the shared
        // settings object also implements INmeaSerialOutputSettings.
        if (Equals(comboBoxNmeaDevicePort.SelectedItem, NmeaDevicePort.SerialOne) || Equals(comboBoxNmeaDevicePort.SelectedItem, NmeaDevicePort.SerialTwo))
        {
          // Change settings to suit this com port
          var settings = _outputSettings as INmeaSerialOutputSettings;
          if (settings != null)
          {
            settings.Baudrate = (int) comboBoxBaudRate.SelectedItem;
            settings.Parity = (Parity) comboBoxParity.SelectedItem;
          }
        }

        // Only the port changes here; the rates entered through the combo boxes stay in the same
        // object that was created for the initial port.
        _outputSettings.DevicePort = (NmeaDevicePort)comboBoxNmeaDevicePort.SelectedItem;
        // Returns without waiting; the outcome is reported in OnNmeaOutputCompleted, and errors
        // thrown before the call returns are caught below.
        _interface.BeginConfigureNmeaOutput(_outputSettings, OnNmeaOutputCompleted);
      }
      catch (Exception err)
      {
        SetStatusFail("Operation", err);
      }
    }

    private void OnNmeaOutputCompleted(IAsyncResult ar)
    {
      // The completion callback runs the end call and the status updates inside SafeInvoke, so any
      // failure from EndConfigureNmeaOutput reaches SetStatusFail.
      this.SafeInvoke(() =>
        {
          try
          {
            // If we get to here without an exception turning up, things worked fine... 
            _interface.EndConfigureNmeaOutput(ar);
            SetStatusSuccess("Start Nmea Output");
          }
          catch (Exception err)
          {
            // If there's a problem, handle it here by reporting it
            SetStatusFail("Start Nmea Output", err);
          }
        });
    }

    /// <summary>
    /// Shows the stored rate of the newly chosen type. Setting SelectedItem fires the rate handler
    /// when the index changes, and that handler writes the same value back to the same property.
    /// </summary>
    private void comboBoxType_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (_outputSettings == null)
        return;

      switch ((NMEAMessageTypes)comboBoxType.SelectedItem)
      {
        case NMEAMessageTypes.GGA:
          comboBoxOutputRate.SelectedItem = _outputSettings.GGAOutputRate;
          break;
        case NMEAMessageTypes.GST:
          comboBoxOutputRate.SelectedItem = _outputSettings.GSTOutputRate;
          break;
        case NMEAMessageTypes.GSV:
          comboBoxOutputRate.SelectedItem = _outputSettings.GSVOutputRate;
          break;
        case NMEAMessageTypes.GGK:
          comboBoxOutputRate.SelectedItem = _outputSettings.GGKOutputRate;
          break;
        case NMEAMessageTypes.RMC:
          comboBoxOutputRate.SelectedItem = _outputSettings.RMCOutputRate;
          break;
        case NMEAMessageTypes.VTG:
          comboBoxOutputRate.SelectedItem = _outputSettings.VTGOutputRate;
          break;
        case NMEAMessageTypes.ZDA:
          comboBoxOutputRate.SelectedItem = _outputSettings.ZDAOutputRate;
          break;
        case NMEAMessageTypes.GLL:
          comboBoxOutputRate.SelectedItem = _outputSettings.GLLOutputRate;
          break;
        case NMEAMessageTypes.GNS:
          comboBoxOutputRate.SelectedItem = _outputSettings.GNSOutputRate;
          break;
        case NMEAMessageTypes.GSA:
          comboBoxOutputRate.SelectedItem = _outputSettings.GSAOutputRate;
          break;
      }
    }

    /// <summary>
    /// Stores the chosen rate under the currently selected type; for example, with GST selected,
    /// choosing OneHz sets GSTOutputRate to OneHz. Nothing reaches the device until OK is pressed.
    /// </summary>
    private void comboBoxOutputRate_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (_outputSettings == null)
        return;

      switch ((NMEAMessageTypes)comboBoxType.SelectedItem)
      {
        case NMEAMessageTypes.GGA:
          _outputSettings.GGAOutputRate = (OutputRate) comboBoxOutputRate.SelectedItem;
          break;
        case NMEAMessageTypes.GST:
          _outputSettings.GSTOutputRate = (OutputRate)comboBoxOutputRate.SelectedItem;
          break;
        case NMEAMessageTypes.GSV:
          _outputSettings.GSVOutputRate = (OutputRate)comboBoxOutputRate.SelectedItem;
          break;
        case NMEAMessageTypes.GGK:
          _outputSettings.GGKOutputRate = (OutputRate)comboBoxOutputRate.SelectedItem;
          break;
        case NMEAMessageTypes.RMC:
          _outputSettings.RMCOutputRate = (OutputRate)comboBoxOutputRate.SelectedItem;
          break;
        case NMEAMessageTypes.VTG:
          _outputSettings.VTGOutputRate = (OutputRate)comboBoxOutputRate.SelectedItem;
          break;
        case NMEAMessageTypes.ZDA:
          _outputSettings.ZDAOutputRate = (OutputRate)comboBoxOutputRate.SelectedItem;
          break;
        case NMEAMessageTypes.GLL:
          _outputSettings.GLLOutputRate = (OutputRate)comboBoxOutputRate.SelectedItem;
          break;
        case NMEAMessageTypes.GNS:
          _outputSettings.GNSOutputRate = (OutputRate)comboBoxOutputRate.SelectedItem;
          break;
        case NMEAMessageTypes.GSA:
          _outputSettings.GSAOutputRate = (OutputRate)comboBoxOutputRate.SelectedItem;
          break;
      }
    }
  }
}
