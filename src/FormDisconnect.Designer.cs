namespace Brimeto.Ssi.Samples.SampleAppCE
{
    partial class FormDisconnect
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel panelActions;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonDisconnect;
        private System.Windows.Forms.Panel panelDisconnectMode;
        private System.Windows.Forms.ComboBox comboBoxDisconnectMode;
        private System.Windows.Forms.Label labelDisconnectMode;
        private System.Windows.Forms.Timer timerFunction;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.panelActions = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonDisconnect = new System.Windows.Forms.Button();
            this.panelDisconnectMode = new System.Windows.Forms.Panel();
            this.comboBoxDisconnectMode = new System.Windows.Forms.ComboBox();
            this.labelDisconnectMode = new System.Windows.Forms.Label();
            this.timerFunction = new System.Windows.Forms.Timer();
            this.panelActions.SuspendLayout();
            this.panelDisconnectMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelActions
            // 
            this.panelActions.Controls.Add(this.buttonCancel);
            this.panelActions.Controls.Add(this.buttonDisconnect);
            this.panelActions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelActions.Location = new System.Drawing.Point(0, 131);
            this.panelActions.Name = "panelActions";
            this.panelActions.Size = new System.Drawing.Size(233, 38);
            this.panelActions.GotFocus += new System.EventHandler(this.panelActions_GotFocus);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.Location = new System.Drawing.Point(8, 10);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(85, 20);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelOnClick);
            // 
            // buttonDisconnect
            // 
            this.buttonDisconnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDisconnect.Location = new System.Drawing.Point(137, 10);
            this.buttonDisconnect.Name = "buttonDisconnect";
            this.buttonDisconnect.Size = new System.Drawing.Size(85, 20);
            this.buttonDisconnect.TabIndex = 0;
            this.buttonDisconnect.Text = "Disconnect";
            this.buttonDisconnect.Click += new System.EventHandler(this.ButtonDisconnectOnClick);
            // 
            // panelDisconnectMode
            // 
            this.panelDisconnectMode.Controls.Add(this.comboBoxDisconnectMode);
            this.panelDisconnectMode.Controls.Add(this.labelDisconnectMode);
            this.panelDisconnectMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDisconnectMode.Location = new System.Drawing.Point(0, 0);
            this.panelDisconnectMode.Name = "panelDisconnectMode";
            this.panelDisconnectMode.Size = new System.Drawing.Size(233, 44);
            // 
            // comboBoxDisconnectMode
            // 
            this.comboBoxDisconnectMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxDisconnectMode.DisplayMember = "Name";
            this.comboBoxDisconnectMode.Location = new System.Drawing.Point(60, 12);
            this.comboBoxDisconnectMode.Name = "comboBoxDisconnectMode";
            this.comboBoxDisconnectMode.Size = new System.Drawing.Size(162, 23);
            this.comboBoxDisconnectMode.TabIndex = 0;
            // 
            // labelDisconnectMode
            // 
            this.labelDisconnectMode.Location = new System.Drawing.Point(8, 15);
            this.labelDisconnectMode.Name = "labelDisconnectMode";
            this.labelDisconnectMode.Size = new System.Drawing.Size(46, 20);
            this.labelDisconnectMode.Text = "Mode: ";
            // 
            // timerFunction
            // 
            this.timerFunction.Interval = 500;
            this.timerFunction.Tick += new System.EventHandler(this.timerFunction_Tick);
            // 
            // FormDisconnect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(233, 169);
            this.Controls.Add(this.panelDisconnectMode);
            this.Controls.Add(this.panelActions);
            this.Name = "FormDisconnect";
            this.Text = "SSI - Disconnect";
            this.Load += new System.EventHandler(this.FormDisconnect_Load);
            this.panelActions.ResumeLayout(false);
            this.panelDisconnectMode.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
