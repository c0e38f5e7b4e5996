/*
 * Shows and sets the reticle brightness through the reticle interface passed to the constructor.
 * The constructor reads the current brightness once into the numeric field, and the Set button
 * writes the field's value back. Both calls report through the inherited status methods:
 * SetStatusBegin before the call, then SetStatusSuccess or SetStatusFail after it. An exception
 * from the interface or the control therefore appears as a failed status instead of leaving the
 * constructor or click handler.
 */
using System;
using System.ComponentModel;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Samples.SampleAppCE.Controls.BaseControls;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
    /// <summary>
    /// UI Control for SsiReticle.<br/>
    /// Applicable for
    /// <see cref="Brimeto.Ssi.Interfaces.TotalStation.ISsiMainTps"/> class. 
    /// </summary>
    // ReSharper disable once InconsistentNaming
    internal class ReticleControl : StatusControl
    {
        private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numericUpDownBrightness;
        private System.Windows.Forms.Button buttonSet;

		/// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // ReSharper disable once InconsistentNaming
        private readonly Brimeto.Ssi.Interfaces.TotalStation.ISsiReticle _reticle;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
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
			this.label1 = new System.Windows.Forms.Label();
			this.numericUpDownBrightness = new System.Windows.Forms.NumericUpDown();
			this.buttonSet = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(121, 20);
			this.label1.Text = "Reticle Brightness:";
			// 
			// numericUpDownBrightness
			// 
			this.numericUpDownBrightness.Location = new System.Drawing.Point(24, 23);
			this.numericUpDownBrightness.Name = "numericUpDownBrightness";
			this.numericUpDownBrightness.Size = new System.Drawing.Size(100, 24);
			this.numericUpDownBrightness.TabIndex = 6;
			// 
			// buttonSet
			// 
			this.buttonSet.Location = new System.Drawing.Point(130, 25);
			this.buttonSet.Name = "buttonSet";
			this.buttonSet.Size = new System.Drawing.Size(47, 20);
			this.buttonSet.TabIndex = 7;
			this.buttonSet.Text = "Set";
			this.buttonSet.Click += new System.EventHandler(this.ButtonSetOnClick);
			// 
			// ReticleControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.buttonSet);
			this.Controls.Add(this.numericUpDownBrightness);
			this.Controls.Add(this.label1);
			this.Name = "ReticleControl";
			this.Size = new System.Drawing.Size(219, 126);
			this.ResumeLayout(false);

        }

        #endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="reticle">Reticle interface</param>
		public ReticleControl(Brimeto.Ssi.Interfaces.TotalStation.ISsiReticle reticle)
		{
			_reticle = reticle;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			SetStatusBegin("Getting reticle brightness");
			try
			{
				// Assigning NumericUpDown.Value throws ArgumentOutOfRangeException when the value
				// lies outside the control's Minimum to Maximum range, and the catch below reports
				// that as a failed read too.
				numericUpDownBrightness.Value = _reticle.GetReticleBrightness();
				SetStatusSuccess("Getting reticle brightness");
			}
			catch (Exception ex)
			{
				SetStatusFail("Getting reticle brightness", ex);
			}
		}

		private void ButtonSetOnClick(object sender, EventArgs e)
		{
			// The cast drops any fractional part of the decimal value, for example 7.9 becomes 7.
			int reticleBrightness = (int)numericUpDownBrightness.Value;
			SetStatusBegin("Setting reticle brightness");
			try
			{
				_reticle.SetReticleBrightness(reticleBrightness);
				SetStatusSuccess("Setting reticle brightness");
			}
			catch (Exception ex)
			{
				SetStatusFail("Setting reticle brightness", ex);
			}
		}
    }
}
