namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
    partial class TiltCompensatorControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new System.Windows.Forms.Label();
            textBoxState = new System.Windows.Forms.TextBox();
            buttonOn = new System.Windows.Forms.Button();
            buttonOff = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(3, 6);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(91, 20);
            label1.Text = "Compensator:";
            // 
            // textBoxState
            // 
            textBoxState.Location = new System.Drawing.Point(100, 3);
            textBoxState.Name = "textBoxState";
            textBoxState.ReadOnly = true;
            textBoxState.Size = new System.Drawing.Size(42, 23);
            textBoxState.TabIndex = 1;
            // 
            // buttonOn
            // 
            buttonOn.Location = new System.Drawing.Point(152, 5);
            buttonOn.Name = "buttonOn";
            buttonOn.Size = new System.Drawing.Size(39, 20);
            buttonOn.TabIndex = 4;
            buttonOn.Text = "On";
            buttonOn.Click += new System.EventHandler(ButtonOnOnClick);
            // 
            // buttonOff
            // 
            buttonOff.Location = new System.Drawing.Point(197, 5);
            buttonOff.Name = "buttonOff";
            buttonOff.Size = new System.Drawing.Size(39, 20);
            buttonOff.TabIndex = 5;
            buttonOff.Text = "Off";
            buttonOff.Click += new System.EventHandler(ButtonOffOnClick);
            // 
            // TiltCompensatorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(buttonOff);
            this.Controls.Add(buttonOn);
            this.Controls.Add(textBoxState);
            this.Controls.Add(label1);
            this.Name = "TiltCompensatorControl";
            this.Size = new System.Drawing.Size(241, 78);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxState;
        private System.Windows.Forms.Button buttonOn;
        private System.Windows.Forms.Button buttonOff;
    }
}
