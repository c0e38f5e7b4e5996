/*
 * Lets the user choose one of the calibrations an interface offers and shows it in a child
 * calibration control. The constructor lists, in a fixed order, each type for which the interface
 * reports a calibration. If a calibration is already active, it is selected and the box is locked;
 * otherwise the first entry is selected. Each selection fetches that calibration and passes it to
 * calibrationUserControl. The box is enabled again only when the interface reports that no
 * calibration type is active, and Dispose detaches that handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;
using Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.Calibration;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
    internal class CalibrationControl : UserControl
    {
        #region members

        private readonly ISsiCalibration _interface;
        private Label labelCalibrationTypes;
        private Panel panel1;
        private ComboBox comboBoxCalibrationTypes;
        private CalibrationUserControl calibrationUserControl;

        #endregion


        #region constructor

        public CalibrationControl(ISsiCalibration calibration)
        {
            // InitializeComponent must run first because it creates the combo box and wires
            // SelectedIndexChanged. The selection set below then already loads the chosen
            // calibration into the child control.
            InitializeComponent();

            _interface = calibration;
            _interface.ActiveCalibrationTypeChanged += InterfaceOnActiveCalibrationTypeChanged;
            comboBoxCalibrationTypes.Items.Clear();
            foreach (var type in SupportedCalibrationTypes())
                if (_interface.HasCalibration(type))
                    comboBoxCalibrationTypes.Items.Add(type);

            // With no calibrations offered, nothing is selected and the child control receives no
            // calibration.
            if (comboBoxCalibrationTypes.Items.Count > 0)
            {
                if (_interface.ActiveCalibrationType == CalibrationType.None)
                    comboBoxCalibrationTypes.SelectedIndex = 0;
                else
                {
                    comboBoxCalibrationTypes.SelectedItem = _interface.ActiveCalibrationType;
                    // The box is locked while a calibration is active, so the user cannot switch
                    // to another type mid-calibration.
                    comboBoxCalibrationTypes.Enabled = false;
                }
            }
        }
        
        #endregion


        #region event and event handler

        private void InterfaceOnActiveCalibrationTypeChanged(object sender, CalibrationTypeEventArgs e)
        {
            // The box is enabled only for CalibrationType.None, i.e. when no calibration is
            // active.
            this.SafeInvoke(() => comboBoxCalibrationTypes.Enabled = e.CalibrationType == CalibrationType.None);
        }

        #endregion
    
        
        #region private methods

        /// <summary>
        /// The yield order sets the order of the combo box entries. The total-station entries are
        /// yielded as CalibrationType values too, so all of them share one list.
        /// </summary>
        private static IEnumerable<CalibrationType> SupportedCalibrationTypes()
        {
            // iterator method returning all supported calibrations
            yield return CalibrationType.TiltSensorCalibration;
            yield return CalibrationType.MagnetometerCalibration;
            yield return CalibrationType.MagnetometerAlignment;
            yield return CalibrationTypeTotalStation.Compensator;
            yield return CalibrationTypeTotalStation.CollimationError;
            yield return CalibrationTypeTotalStation.TrunnionAxisError;
            yield return CalibrationTypeTotalStation.Autolock;
            yield return CalibrationTypeTotalStation.AutolockAutomatic;
            yield return CalibrationTypeTotalStation.GreenHighPowerLaser;
        }


        #endregion
        

        #region evnets

        private void comboBoxCalibrationTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every item in the box was added as a CalibrationType in the constructor, which is
            // what makes this cast work.
            var selectedCalibration = (CalibrationType)comboBoxCalibrationTypes.SelectedItem;
            calibrationUserControl.SetCalibration(_interface.GetCalibration(selectedCalibration));
        }


        #endregion


        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The interface's event holds a delegate to this control. Detaching it stops the
                // interface from keeping the disposed control reachable or calling into it.
                _interface.ActiveCalibrationTypeChanged -= InterfaceOnActiveCalibrationTypeChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelCalibrationTypes = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxCalibrationTypes = new System.Windows.Forms.ComboBox();
            this.calibrationUserControl = new CalibrationUserControl();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelCalibrationTypes
            // 
            this.labelCalibrationTypes.Location = new System.Drawing.Point(3, 6);
            this.labelCalibrationTypes.Name = "labelCalibrationTypes";
            this.labelCalibrationTypes.Size = new System.Drawing.Size(118, 20);
            this.labelCalibrationTypes.Text = "Calibration Types: ";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.comboBoxCalibrationTypes);
            this.panel1.Controls.Add(this.labelCalibrationTypes);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(867, 33);
            // 
            // comboBoxCalibrationTypes
            // 
            this.comboBoxCalibrationTypes.Location = new System.Drawing.Point(127, 3);
            this.comboBoxCalibrationTypes.Name = "comboBoxCalibrationTypes";
            this.comboBoxCalibrationTypes.Size = new System.Drawing.Size(135, 23);
            this.comboBoxCalibrationTypes.TabIndex = 3;
            this.comboBoxCalibrationTypes.SelectedIndexChanged += new System.EventHandler(this.comboBoxCalibrationTypes_SelectedIndexChanged);
            // 
            // calibrationUserControl
            // 
            this.calibrationUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.calibrationUserControl.Location = new System.Drawing.Point(0, 33);
            this.calibrationUserControl.Name = "calibrationUserControl";
            this.calibrationUserControl.Size = new System.Drawing.Size(867, 306);
            this.calibrationUserControl.TabIndex = 2;
            // 
            // CalibrationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.calibrationUserControl);
            this.Controls.Add(this.panel1);
            this.Name = "CalibrationControl";
            this.Size = new System.Drawing.Size(867, 339);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
