namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.Calibration
{
    internal partial class CalibrationUserControl
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_calibration != null)
                {
                    DeInit();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonRunCalibration = new System.Windows.Forms.Button();
            this.panelRunCalibration = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.cbIgnoreWarning = new System.Windows.Forms.CheckBox();
            this.panelCalibrationStepControls = new System.Windows.Forms.Panel();
            this.panelRunCalibration.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelStatusBar
            // 
            this._panelStatusBar.Location = new System.Drawing.Point(0, 257);
            this._panelStatusBar.Size = new System.Drawing.Size(380, 23);
            // 
            // buttonRunCalibration
            // 
            this.buttonRunCalibration.Location = new System.Drawing.Point(3, 3);
            this.buttonRunCalibration.Name = "buttonRunCalibration";
            this.buttonRunCalibration.Size = new System.Drawing.Size(105, 20);
            this.buttonRunCalibration.TabIndex = 0;
            this.buttonRunCalibration.Text = "Run Calibration";
            this.buttonRunCalibration.Click += new System.EventHandler(this.buttonRunCalibrationOnClick);
            // 
            // panelRunCalibration
            // 
            this.panelRunCalibration.Controls.Add(this.label1);
            this.panelRunCalibration.Controls.Add(this.cbIgnoreWarning);
            this.panelRunCalibration.Controls.Add(this.buttonRunCalibration);
            this.panelRunCalibration.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelRunCalibration.Location = new System.Drawing.Point(0, 0);
            this.panelRunCalibration.Name = "panelRunCalibration";
            this.panelRunCalibration.Size = new System.Drawing.Size(380, 43);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(377, 17);
            this.label1.Text = "label1";
            // 
            // cbIgnoreWarning
            // 
            this.cbIgnoreWarning.Location = new System.Drawing.Point(157, 7);
            this.cbIgnoreWarning.Name = "cbIgnoreWarning";
            this.cbIgnoreWarning.Size = new System.Drawing.Size(146, 14);
            this.cbIgnoreWarning.TabIndex = 6;
            this.cbIgnoreWarning.Text = "Ignore Warning";
            // 
            // panelCalibrationStepControls
            // 
            this.panelCalibrationStepControls.AutoScroll = true;
            this.panelCalibrationStepControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCalibrationStepControls.Location = new System.Drawing.Point(0, 43);
            this.panelCalibrationStepControls.Name = "panelCalibrationStepControls";
            this.panelCalibrationStepControls.Size = new System.Drawing.Size(380, 214);
            // 
            // CalibrationUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelCalibrationStepControls);
            this.Controls.Add(this.panelRunCalibration);
            this.Name = "CalibrationUserControl";
            this.Size = new System.Drawing.Size(380, 280);
            this.Controls.SetChildIndex(this._panelStatusBar, 0);
            this.Controls.SetChildIndex(this.panelRunCalibration, 0);
            this.Controls.SetChildIndex(this.panelCalibrationStepControls, 0);
            this.panelRunCalibration.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonRunCalibration;
        private System.Windows.Forms.Panel panelRunCalibration;
        private System.Windows.Forms.Panel panelCalibrationStepControls;
        private System.Windows.Forms.CheckBox cbIgnoreWarning;
        private System.Windows.Forms.Label label1;
    }
}
