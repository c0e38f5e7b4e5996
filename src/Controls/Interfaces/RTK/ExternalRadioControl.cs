/*
 * A Windows Forms control for editing the serial settings of an external radio link in an RTK
 * survey: port, baud rate, data bits, stop bits and parity. The constructor fills the combo boxes
 * with fixed choices and defaults. If the survey's current link parameter is an external-radio
 * setting, it then overwrites those defaults with that setting's values. The LinkParameter getter
 * creates a settings object through the interface on its first read. On every read it copies the
 * current control values into that object and returns it, so later reads return the same object,
 * refreshed.
 */
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.RTK
{
    public class ExternalRadioControl : LinkParameterControl
    {
        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.NumericUpDown numericPort;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbBaudRate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbDataBits;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbStopBits;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbParity;

        private ISsiRtkSurvey _interface;
        /// <summary>
        /// Holds the settings object that LinkParameter returns; it stays null until the first read
        /// of that property and is reused afterwards.
        /// </summary>
        private ILinkParameterExternalRadioSettings df;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            numericPort = new System.Windows.Forms.NumericUpDown();
            label2 = new System.Windows.Forms.Label();
            cmbBaudRate = new System.Windows.Forms.ComboBox();
            label3 = new System.Windows.Forms.Label();
            cmbDataBits = new System.Windows.Forms.ComboBox();
            label4 = new System.Windows.Forms.Label();
            cmbStopBits = new System.Windows.Forms.ComboBox();
            label5 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            cmbParity = new System.Windows.Forms.ComboBox();
            SuspendLayout();
            // 
            // numericPort
            // 
            numericPort.Location = new System.Drawing.Point(78, 5);
            numericPort.Name = "numericPort";
            numericPort.Size = new System.Drawing.Size(51, 24);
            numericPort.TabIndex = 4;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(3, 7);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(42, 20);
            label2.Text = "Port:";
            // 
            // cmbBaudRate
            // 
            cmbBaudRate.Location = new System.Drawing.Point(78, 33);
            cmbBaudRate.Name = "cmbBaudRate";
            cmbBaudRate.Size = new System.Drawing.Size(51, 23);
            cmbBaudRate.TabIndex = 7;
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(3, 34);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(69, 20);
            label3.Text = "Baud Rte:";
            // 
            // cmbDataBits
            // 
            cmbDataBits.Location = new System.Drawing.Point(78, 60);
            cmbDataBits.Name = "cmbDataBits";
            cmbDataBits.Size = new System.Drawing.Size(51, 23);
            cmbDataBits.TabIndex = 10;
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(3, 61);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(62, 20);
            label4.Text = "Data Bts:";
            // 
            // cmbStopBits
            // 
            cmbStopBits.Location = new System.Drawing.Point(78, 87);
            cmbStopBits.Name = "cmbStopBits";
            cmbStopBits.Size = new System.Drawing.Size(51, 23);
            cmbStopBits.TabIndex = 13;
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(3, 88);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(62, 20);
            label5.Text = "Stop Bts:";
            // 
            // label6
            // 
            label6.Location = new System.Drawing.Point(135, 5);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(48, 20);
            label6.Text = "Parity:";
            // 
            // cmbParity
            // 
            cmbParity.Location = new System.Drawing.Point(188, 7);
            cmbParity.Name = "cmbParity";
            cmbParity.Size = new System.Drawing.Size(51, 23);
            cmbParity.TabIndex = 16;
            // 
            // ExternalRadioControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            BackColor = System.Drawing.SystemColors.Control;
            Controls.Add(cmbParity);
            Controls.Add(label6);
            Controls.Add(cmbStopBits);
            Controls.Add(label5);
            Controls.Add(cmbDataBits);
            Controls.Add(label4);
            Controls.Add(cmbBaudRate);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(numericPort);
            Name = "ExternalRadioControl";
            Size = new System.Drawing.Size(245, 113);
            ResumeLayout(false);
        }

        #endregion

        private ILinkParameterExternalRadioSettings Settings
        {
            get { return df; }
            set { df = value; }
        }

        /// <summary>
        /// These are the only choices offered. The constructor's defaults (38400 baud, 8 data bits,
        /// 1 stop bit) are picked by value, so each must appear in its list.
        /// </summary>
        private static readonly int[] BaudRates = new[] { 9600, 19200, 38400, 57600, 115200 };
        private static readonly int[] DataBits = new[] { 4, 5, 6, 7, 8 };
        private static readonly int[] StopBits = new[] { 1, 2 };

        /// <summary>
        /// initializes a new instance of the ExternalRadioControl control
        /// </summary>
        public ExternalRadioControl(ISsiRtkSurvey Interface) : base(Interface)
        {
            // Required designer code
            InitializeComponent();

            _interface = Interface;

            #region Set Parity
            // Parity values are added as enum items, so the getter can cast SelectedItem straight
            // back to Parity.
            cmbParity.Items.Add(Parity.None);
            cmbParity.Items.Add(Parity.Even);
            cmbParity.Items.Add(Parity.Odd);

            cmbParity.SelectedItem = Parity.None;
            #endregion
            #region Set Baud Rate
            // Rates are added as boxed ints, which lets the getter unbox SelectedItem with an int
            // cast; the same holds for data bits and stop bits.
            foreach (int rate in BaudRates)
                cmbBaudRate.Items.Add(rate);
            cmbBaudRate.SelectedItem = 38400;
            #endregion
            #region Set DataBits
            foreach (int data in DataBits)
                cmbDataBits.Items.Add(data);
            cmbDataBits.SelectedItem = 8;
            #endregion
            #region Set StopBits
            foreach (int stop in StopBits)
                cmbStopBits.Items.Add(stop);
            cmbStopBits.SelectedItem = 1;
            #endregion

            #region set settings from current survey type settings
            // Without survey settings or a link parameter, the defaults chosen above are kept.
            if (Interface.SurveySettings == null || Interface.SurveySettings.LinkParameter == null)
                return;
            // The as cast yields null when the current link parameter is of another kind, and then
            // the defaults are likewise kept.
            var external = Interface.SurveySettings.LinkParameter as ILinkParameterExternalRadioSettings;
            if (external == null)
                return;
            numericPort.Value = external.Port;
            cmbBaudRate.SelectedItem = external.BaudRate;
            cmbDataBits.SelectedItem = external.DataBits;
            cmbStopBits.SelectedItem = external.StopBits;
            cmbParity.SelectedItem = external.Parity;

            #endregion
        }


        /// <summary>
        /// build the settings and return the setting interface
        /// </summary>
        public override ILinkParameter LinkParameter
        {
            get
            {
                if (Settings == null)
                {
                    // since this should be sent to the rover or base, ensure we are using new settings
                    Settings = (ILinkParameterExternalRadioSettings)Interface.CreateLinkParameter(LinkParameterType.ExternalRadio);
                }
                // The object is refreshed from the controls on every read, so it reflects whatever
                // the user has selected at that moment.
                Settings.Port = (int)numericPort.Value;
                Settings.StopBits = (int)cmbStopBits.SelectedItem;
                Settings.BaudRate = (int)cmbBaudRate.SelectedItem;
                Settings.DataBits = (int)cmbDataBits.SelectedItem;
                Settings.Parity = (Parity)cmbParity.SelectedItem;

                return Settings;
            }
        }
    }
}
