/*
 * Shows a single temperature reading in a read-only text box. The value is read from the given
 * ISsiTemperature once, in the constructor, and formatted with Units.Temperature. Nothing here
 * refreshes it afterwards.
 */
#region Using

using System.ComponentModel;
using System.Windows.Forms;
using Brimeto.Ssi.Components.Core.Formats;
using Brimeto.Ssi.Interfaces;

#endregion

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
    public class TemperatureControl : UserControl
    {
        #region Component Designer Generated Code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxTemperature = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.Text = "Temperature:";
            // 
            // textBoxTemperature
            // 
            this.textBoxTemperature.Location = new System.Drawing.Point(88, 3);
            this.textBoxTemperature.Name = "textBoxTemperature";
            this.textBoxTemperature.ReadOnly = true;
            this.textBoxTemperature.Size = new System.Drawing.Size(100, 23);
            this.textBoxTemperature.TabIndex = 1;
            // 
            // TemperatureControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.textBoxTemperature);
            this.Controls.Add(this.label1);
            this.Name = "TemperatureControl";
            this.Size = new System.Drawing.Size(193, 30);
            this.ResumeLayout(false);

        }

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent has to run first, because textBoxTemperature is null until it does.
        /// GetTemperature is called only here, so the text stays fixed for the life of the control.
        /// </summary>
        public TemperatureControl(ISsiTemperature temperature)
        {
            InitializeComponent();

            // Initialize fields from object.
            textBoxTemperature.Text = Units.Temperature.Format(temperature.GetTemperature());
        }

        #endregion

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and only the base
            // disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Fields

        private Label label1;
        private TextBox textBoxTemperature;
        private IContainer components = null;

        #endregion
    }
}
