/*
 * Modal connection dialog: the user picks a connection type and edits its type-specific settings,
 * and the caller then reads ConnectionType and ConnectionParameters from the form, which passes
 * them through to the settings control. The type list holds only the sensor's types that also
 * appear in App.SupportedConnectionTypes. Each selection replaces the settings control in
 * panelTypeControl through SetUserControl and MapConnectionTypeToControl. The dialog ends with
 * Cancel, with OK from Connect, or with OK from a one-shot timer.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.Samples.SampleAppCE.Controls.Connection;

namespace Brimeto.Ssi.Samples.SampleAppCE
{
    internal class FormConnect : Form, IConnectionControl
    {
        #region Fields
        /// <summary>
        /// Passed to every settings control the dialog creates.
        /// </summary>
        private ISensor _sensor;
        /// <summary>
        /// The current settings control. It is null before any selection and after an unmapped type
        /// is chosen, and both properties read through it.
        /// </summary>
        private IConnectionControl _connectionControl;

        // Designer  objects
        private ComboBox comboBoxConnectionType;
        private System.Windows.Forms.Label label1;

        System.Windows.Forms.Panel panelDriverAndType;
        System.Windows.Forms.Panel panelTypeControl;
        System.Windows.Forms.Panel panelActions;

        // Control buttons
        private Button buttonConnect;
        private Button buttonCancel;
        /// <summary>
        /// One-shot timer started at the end of the constructor; timerTryConnect_Tick handles its
        /// single tick.
        /// </summary>
        private Timer timerTryConnect;

        private IContainer components = null;        

        #endregion

        #region Construction

        public FormConnect(ISensor sensor)
        {
            _sensor = sensor;

            // Dialog is always maximized
            WindowState = FormWindowState.Maximized;

            // Designer
            InitializeComponent();

            comboBoxConnectionType.Items.Clear();
            // Types are matched with ==. With no match the list stays empty, so no settings
            // control is built and Connect stays disabled as the designer sets it.
            foreach (var connectionType in _sensor.ListSupportedConnectionTypes())
            {
                // Only offer connection types that the application supports as well
                if (App.SupportedConnectionTypes.Any(ct => ct == connectionType))
                {
                    comboBoxConnectionType.Items.Add(connectionType);
                }
            }
            // The first entry is preselected. Selecting it raises SelectedIndexChanged, which
            // builds the settings control and enables Connect.
            if (comboBoxConnectionType.Items.Count > 0)
            {
                comboBoxConnectionType.SelectedIndex = 0;
            }

            // Started last, after the preselection. Unless the dialog is closed first, it closes
            // with OK once the 1000 ms interval elapses, if a settings control is there by then.
            timerTryConnect.Enabled = true;
        }

        #endregion

        #region Properties

        public ConnectionType ConnectionType
        {
            get
            {
                // Throws NullReferenceException when no settings control exists, for example after
                // Cancel with an empty list. After OK a control always exists, because both OK
                // paths require one.
                return _connectionControl.ConnectionType;
            }
        }

        public System.Collections.Generic.IEnumerable<IConnectionParameter> ConnectionParameters
        {
            get
            {
                return _connectionControl.ConnectionParameters;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a new settings control bound to the sensor for each known type. A type without a
        /// branch returns null, which SetUserControl treats as unsupported. Switching back to an
        /// earlier type creates a fresh instance.
        /// </summary>
        private static IConnectionControl MapConnectionTypeToControl(ConnectionType connectionType, ISensor sensor)
        {
            
            if (connectionType == ConnectionType.WiFi)
            {
                return new WiFiControl(sensor);
            }
            if (connectionType == ConnectionType.RadioSingle)
            {
                return new RadioSingleControl(sensor);
            }
            if (connectionType == ConnectionType.USB)
            {
                return new UsbControl(sensor);
            }
            if (connectionType == ConnectionType.Serial)
            {
                return new SerialControl(sensor);
            }
            if (connectionType == ConnectionType.BluetoothPort)
            {
                return new BluetoothControl(sensor);
            }
            if (connectionType == ConnectionType.BluetoothSocket)
            {
                return new BluetoothSocketControl(sensor);
            }
            if (connectionType == ConnectionType.BluetoothRadio)
            {
                return new BluetoothRadioControl(sensor);
            }
            if (connectionType == ConnectionType.Internal)
            {
                return new InternalControl(sensor);
            }
            return null;
        }

        private void ComboBoxConnectionTypeOnSelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is cast directly, so the list may hold only ConnectionType values, as
            // the constructor ensures.
            var connectionType = (ConnectionType)comboBoxConnectionType.SelectedItem;
            SetUserControl(connectionType);
        }

        private void SetUserControl(ConnectionType type)
        {
            // The old control is removed from the panel before it is disposed, and disposed before
            // the new one is created, so at most one settings control exists at a time.
            panelTypeControl.Controls.Clear();
            if (_connectionControl != null)
            {
                _connectionControl.Dispose();
            }

            _connectionControl = MapConnectionTypeToControl(type, _sensor);

            // For an unmapped type the panel stays empty and Connect is disabled.
            if (_connectionControl == null)
            {
                buttonConnect.Enabled = false;
                return;
            }

            // Each mapped settings control must derive from Control, or this cast throws.
            var control = (Control)_connectionControl;
            panelTypeControl.Controls.Add(control);

            // Control takes space it needs, dialog size corrected regarding to control size
            panelTypeControl.Height = control.Height;
            // The control's width follows the panel, which is docked to the top of the form.
            control.Width = panelTypeControl.Width;

            // Connect is enabled only on this path, so a click on it always finds a settings
            // control.
            buttonConnect.Enabled = true;
        }

        private void ButtonCancelOnClick(object sender, EventArgs e)
        {
            CloseDialog(DialogResult.Cancel);
        }

        private void ButtonConnectOnClick(object sender, EventArgs e)
        {
            CloseDialog(DialogResult.OK);
        }

        private void CloseDialog(DialogResult result)
        {
            // The result is set before Close, so it is the value the dialog ends with.
            DialogResult = result;
            Close();
        }

        #endregion

        private void FormConnect_Load(object sender, EventArgs e)
        {
        }

        private void timerTryConnect_Tick(object sender, EventArgs e)
        {
            // The timer is disabled before anything else, so it acts only once. If no settings
            // control exists, the dialog stays open for the user.
            timerTryConnect.Enabled = false;
            if (_connectionControl != null)
            {
                CloseDialog(DialogResult.OK);
            }
        }

        #region Designer
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.comboBoxConnectionType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelDriverAndType = new System.Windows.Forms.Panel();
            this.panelTypeControl = new System.Windows.Forms.Panel();
            this.panelActions = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.timerTryConnect = new System.Windows.Forms.Timer();
            this.panelDriverAndType.SuspendLayout();
            this.panelActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxConnectionType
            // 
            this.comboBoxConnectionType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxConnectionType.DisplayMember = "Name";
            this.comboBoxConnectionType.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.comboBoxConnectionType.Location = new System.Drawing.Point(72, 12);
            this.comboBoxConnectionType.Name = "comboBoxConnectionType";
            this.comboBoxConnectionType.Size = new System.Drawing.Size(154, 26);
            this.comboBoxConnectionType.TabIndex = 0;
            this.comboBoxConnectionType.SelectedIndexChanged += new System.EventHandler(this.ComboBoxConnectionTypeOnSelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(3, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 20);
            this.label1.Text = "Type: ";
            // 
            // panelDriverAndType
            // 
            this.panelDriverAndType.BackColor = System.Drawing.Color.Gray;

            this.panelDriverAndType.Controls.Add(this.comboBoxConnectionType);
            this.panelDriverAndType.Controls.Add(this.label1);
            this.panelDriverAndType.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDriverAndType.Location = new System.Drawing.Point(0, 0);
            this.panelDriverAndType.Name = "panelDriverAndType";
            this.panelDriverAndType.Size = new System.Drawing.Size(232, 44);
            // 
            // panelTypeControl
            // 
            this.panelTypeControl.BackColor = System.Drawing.Color.Gray;
            this.panelTypeControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTypeControl.Location = new System.Drawing.Point(0, 44);
            this.panelTypeControl.Name = "panelTypeControl";
            this.panelTypeControl.Size = new System.Drawing.Size(232, 31);
            // 
            // panelActions
            // 
            this.panelActions.BackColor = System.Drawing.Color.Gray;
            this.panelActions.Controls.Add(this.buttonCancel);
            this.panelActions.Controls.Add(this.buttonConnect);
            this.panelActions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelActions.Location = new System.Drawing.Point(0, 116);
            this.panelActions.Name = "panelActions";
            this.panelActions.Size = new System.Drawing.Size(232, 53);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.BackColor = System.Drawing.Color.DarkOrange;
            this.buttonCancel.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Location = new System.Drawing.Point(8, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(104, 42);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelOnClick);
            // 
            // buttonConnect
            // 
            this.buttonConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonConnect.BackColor = System.Drawing.Color.DarkOrange;
            this.buttonConnect.Enabled = false;
            this.buttonConnect.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.buttonConnect.ForeColor = System.Drawing.Color.White;
            this.buttonConnect.Location = new System.Drawing.Point(117, 3);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(104, 42);
            this.buttonConnect.TabIndex = 0;
            this.buttonConnect.Text = "Connect";
            this.buttonConnect.Click += new System.EventHandler(this.ButtonConnectOnClick);
            // 
            // timerTryConnect
            // 
            this.timerTryConnect.Interval = 1000;
            this.timerTryConnect.Tick += new System.EventHandler(this.timerTryConnect_Tick);
            // 
            // FormConnect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Gray;
            this.ClientSize = new System.Drawing.Size(232, 169);
            this.Controls.Add(this.panelActions);
            this.Controls.Add(this.panelTypeControl);
            this.Controls.Add(this.panelDriverAndType);
            this.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular);
            this.Name = "FormConnect";
            this.Text = "SSI - Connect";
            this.Load += new System.EventHandler(this.FormConnect_Load);
            this.panelDriverAndType.ResumeLayout(false);
            this.panelActions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
