/*
 * Shows and edits the antenna settings of one ISsiAntenna interface. The user picks a type from
 * the list the interface reports and presses Get. BeginGetAntenna runs asynchronously, and
 * OnGetAntennaCompleted fills the ID and serial fields and decides whether Set is offered. Set
 * writes the edited values into the external antenna object kept from the last Get and sends it
 * with BeginSetAntenna; OnSetAntennaCompleted finishes that request. Each step reports its
 * progress through the base class's SetStatusBegin, SetStatusSuccess and SetStatusFail.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brimeto.Ssi.Interfaces.Gnss.Antenna;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
    internal class AntennaControl : StatusControl
    {
        #region Fields

        /// <summary>
        /// Supplies the type list and the asynchronous get and set calls; it is assigned once, in
        /// the constructor.
        /// </summary>
        private readonly ISsiAntenna _interface;
        /// <summary>
        /// Antenna object from the most recent Get that returned an external antenna; Set modifies
        /// and resends this same object. A later Get that returns a built-in antenna leaves it in
        /// place.
        /// </summary>
        private IAntennaExternal _antennaExternal;

        // Designer
        private Button buttonGet;
        private ComboBox comboBoxAntennaTypes;
        private Label labelID;
        private Label labelSN;
        private NumericUpDown numericUpDownID;
        private TextBox textBoxSN;
        private Button buttonSet;
        private Panel panel;
        private IContainer components = null;

        #endregion

        #region Construction

        public AntennaControl(ISsiAntenna antenna)
        {
            _interface = antenna;

            InitializeComponent();

            comboBoxAntennaTypes.Items.Clear();
            foreach (var antennaType in _interface.ListSupportedAntennaTypes())
            {
                comboBoxAntennaTypes.Items.Add(antennaType);
            }
            // Needs at least one supported type, because selecting index 0 in an empty list
            // throws. The selection raises SelectedIndexChanged, so the handler's type check runs
            // here too and throws for any type other than Builtin or External.
            comboBoxAntennaTypes.SelectedIndex = 0;
            // The ID range ends at 1000, and the minimum stays at the default 0. An antenna ID
            // outside that range makes the Value assignment in OnGetAntennaCompleted throw, and
            // that is reported as a failure.
            numericUpDownID.Maximum = 1000;
        }

        #endregion
        
        #region Protected Methods

        /// <summary>
        /// Disposes the designer component container before the base control does its own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private void ButtonGetOnClick(object sender, EventArgs e)
        {
            // Built from the combo box text, so the status names the selected type, e.g. "Getting
            // External".
            var operation = "Getting " + comboBoxAntennaTypes.Text;
            SetStatusBegin(operation);
            try
            {
                // This only starts the request, and an exception while starting is reported at
                // once. The result arrives in OnGetAntennaCompleted.
                _interface.BeginGetAntenna((AntennaType)comboBoxAntennaTypes.SelectedItem, OnGetAntennaCompleted);
            }
            catch (Exception ex)
            {
                SetStatusFail(operation, ex);
            }
        }

        private void OnGetAntennaCompleted(IAsyncResult ar)
        {
            // All control access in the completion callback goes through SafeInvoke.
            this.SafeInvoke(() =>
            {
                // Rebuilt from the current selection, so if the user picked another type while the
                // request ran, the status names that type rather than the one requested.
                var operation = "Getting " + comboBoxAntennaTypes.Text;
                try
                {
                    // An exception here leaves the panel as it was. One from the field assignments
                    // below comes after the panel is shown, and both end in SetStatusFail.
                    var antenna = _interface.EndGetAntenna(ar);
                    panel.Visible = true;

                    // A built-in antenna's values are shown but cannot be edited, and Set is hidden.
                    // Only an external antenna is kept for Set. Any other type leaves the fields as
                    // they were.
                    switch (antenna.Type)
                    {
                        case AntennaType.Builtin:
                            // A Builtin result is cast to IAntennaInternal; if the object is not
                            // one, the InvalidCastException goes to the catch.
                            var internalAntenna = (IAntennaInternal)antenna;
                            numericUpDownID.Value = internalAntenna.ID;
                            numericUpDownID.Enabled = false;
                            textBoxSN.Enabled = false;
                            textBoxSN.Text = internalAntenna.SerialNumber;
                            buttonSet.Visible = false;
                            break;
                        case AntennaType.External:
                            _antennaExternal = (IAntennaExternal)antenna;
                            numericUpDownID.Value = _antennaExternal.ID;
                            numericUpDownID.Enabled = true;
                            textBoxSN.Enabled = true;
                            textBoxSN.Text = _antennaExternal.SerialNumber;
                            // The Set button becomes visible only here, so _antennaExternal is
                            // always assigned before ButtonSetAntennaOnClick can run.
                            buttonSet.Visible = true;
                            break;
                    }
                    SetStatusSuccess(operation);
                }
                catch (Exception ex)
                {
                    SetStatusFail(operation, ex);
                }
            });
        }

        private void ComboBoxAntennaTypesOnSelectedIndexChanged(object sender, EventArgs e)
        {
            // This only switches the ID box between read-only and editable. The Get result
            // separately enables or disables the same box.
            switch ((AntennaType)comboBoxAntennaTypes.SelectedItem)
            {
                case AntennaType.Builtin:
                    numericUpDownID.ReadOnly = true;
                    break;
                case AntennaType.External:
                    numericUpDownID.ReadOnly = false;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void ButtonSetAntennaOnClick(object sender, EventArgs e)
        {
            var operation = "Setting " + comboBoxAntennaTypes.Text;
            SetStatusBegin(operation);
            try
            {
                // The edits are written into the kept object before sending, so the object holds
                // them even if the set request then fails.
                _antennaExternal.ID = (int)numericUpDownID.Value;
                _antennaExternal.SerialNumber = textBoxSN.Text;
                _interface.BeginSetAntenna(_antennaExternal, OnSetAntennaCompleted);
            }
            catch (Exception ex)
            {
                SetStatusFail(operation, ex);
            }
        }

        private void OnSetAntennaCompleted(IAsyncResult ar)
        {
            this.SafeInvoke(() =>
            {
                var operation = "Setting " + comboBoxAntennaTypes.Text;
                try
                {
                    // A failed set surfaces here, so success is reported only after this call
                    // returns.
                    _interface.EndSetAntenna(ar);
                    SetStatusSuccess(operation);
                }
                catch (Exception ex)
                {
                    SetStatusFail(operation, ex);
                }
            });
        }

        #endregion

        #region Designer
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonGet = new System.Windows.Forms.Button();
            this.comboBoxAntennaTypes = new System.Windows.Forms.ComboBox();
            this.labelID = new System.Windows.Forms.Label();
            this.labelSN = new System.Windows.Forms.Label();
            this.numericUpDownID = new System.Windows.Forms.NumericUpDown();
            this.textBoxSN = new System.Windows.Forms.TextBox();
            this.buttonSet = new System.Windows.Forms.Button();
            this.panel = new System.Windows.Forms.Panel();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonGet
            // 
            this.buttonGet.Location = new System.Drawing.Point(12, 30);
            this.buttonGet.Name = "buttonGet";
            this.buttonGet.Size = new System.Drawing.Size(64, 20);
            this.buttonGet.TabIndex = 2;
            this.buttonGet.Text = "Get";
            this.buttonGet.Click += new System.EventHandler(this.ButtonGetOnClick);
            // 
            // comboBoxAntennaTypes
            // 
            this.comboBoxAntennaTypes.Location = new System.Drawing.Point(12, 3);
            this.comboBoxAntennaTypes.Name = "comboBoxAntennaTypes";
            this.comboBoxAntennaTypes.Size = new System.Drawing.Size(133, 23);
            this.comboBoxAntennaTypes.TabIndex = 1;
            this.comboBoxAntennaTypes.SelectedIndexChanged += new System.EventHandler(this.ComboBoxAntennaTypesOnSelectedIndexChanged);
            // 
            // labelID
            // 
            this.labelID.Location = new System.Drawing.Point(12, 6);
            this.labelID.Name = "labelID";
            this.labelID.Size = new System.Drawing.Size(27, 20);
            this.labelID.Text = "ID:";
            // 
            // numericUpDownID
            // 
            this.numericUpDownID.Location = new System.Drawing.Point(45, 2);
            this.numericUpDownID.Name = "numericUpDownID";
            this.numericUpDownID.Size = new System.Drawing.Size(100, 24);
            this.numericUpDownID.TabIndex = 3;
            // 
            // labelSN
            // 
            this.labelSN.Location = new System.Drawing.Point(12, 30);
            this.labelSN.Name = "labelSN";
            this.labelSN.Size = new System.Drawing.Size(27, 20);
            this.labelSN.Text = "SN:";
            // 
            // textBoxSN
            // 
            this.textBoxSN.Location = new System.Drawing.Point(45, 32);
            this.textBoxSN.Name = "textBoxSN";
            this.textBoxSN.Size = new System.Drawing.Size(100, 24);
            this.textBoxSN.TabIndex = 4;
            // 
            // buttonSet
            // 
            this.buttonSet.Location = new System.Drawing.Point(80, 30);
            this.buttonSet.Name = "buttonSet";
            this.buttonSet.Size = new System.Drawing.Size(64, 20);
            this.buttonSet.TabIndex = 5;
            this.buttonSet.Text = "Set";
            this.buttonSet.Visible = false;
            this.buttonSet.Click += new System.EventHandler(this.ButtonSetAntennaOnClick);
            // 
            // panel
            // 
            this.panel.BackColor = System.Drawing.SystemColors.Control;
            this.panel.Controls.Add(this.numericUpDownID);
            this.panel.Controls.Add(this.textBoxSN);
            this.panel.Controls.Add(this.labelID);
            this.panel.Controls.Add(this.labelSN);
            this.panel.Location = new System.Drawing.Point(0, 56);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(163, 59);
            this.panel.Visible = false;
            // 
            // AntennaControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel);
            this.Controls.Add(this.comboBoxAntennaTypes);
            this.Controls.Add(this.buttonGet);
            this.Controls.Add(this.buttonSet);
            this.Name = "AntennaControl";
            this.Size = new System.Drawing.Size(259, 144);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
