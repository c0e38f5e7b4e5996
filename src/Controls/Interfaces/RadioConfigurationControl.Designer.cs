namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
    internal partial class RadioConfigurationControl
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label labelRadioMode;
        private System.Windows.Forms.ComboBox comboBoxRadioModes;
        private System.Windows.Forms.Label labelChannel;
        private System.Windows.Forms.Label labelNetwork;
        private System.Windows.Forms.NumericUpDown numericUpDownChannel;
        private System.Windows.Forms.NumericUpDown numericUpDownNetwork;
        private System.Windows.Forms.Button buttonSet;
        private System.Windows.Forms.Button buttonGet;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.labelRadioMode = new System.Windows.Forms.Label();
            this.comboBoxRadioModes = new System.Windows.Forms.ComboBox();
            this.labelChannel = new System.Windows.Forms.Label();
            this.labelNetwork = new System.Windows.Forms.Label();
            this.numericUpDownChannel = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownNetwork = new System.Windows.Forms.NumericUpDown();
            this.buttonSet = new System.Windows.Forms.Button();
            this.buttonGet = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelRadioMode
            // 
            this.labelRadioMode.Location = new System.Drawing.Point(13, 9);
            this.labelRadioMode.Name = "labelRadioMode";
            this.labelRadioMode.Size = new System.Drawing.Size(46, 17);
            this.labelRadioMode.Text = "Mode:";
            // 
            // comboBoxRadioModes
            // 
            this.comboBoxRadioModes.Location = new System.Drawing.Point(65, 3);
            this.comboBoxRadioModes.Name = "comboBoxRadioModes";
            this.comboBoxRadioModes.Size = new System.Drawing.Size(156, 23);
            this.comboBoxRadioModes.TabIndex = 0;
            this.comboBoxRadioModes.SelectedIndexChanged += new System.EventHandler(this.ComboBoxRadioModesOnSelectedIndexChanged);
            // 
            // labelChannel
            // 
            this.labelChannel.Location = new System.Drawing.Point(13, 36);
            this.labelChannel.Name = "labelChannel";
            this.labelChannel.Size = new System.Drawing.Size(60, 20);
            this.labelChannel.Text = "Channel:";
            // 
            // labelNetwork
            // 
            this.labelNetwork.Location = new System.Drawing.Point(13, 66);
            this.labelNetwork.Name = "labelNetwork";
            this.labelNetwork.Size = new System.Drawing.Size(75, 20);
            this.labelNetwork.Text = "NetworkId:";
            // 
            // numericUpDownChannel
            // 
            this.numericUpDownChannel.Location = new System.Drawing.Point(94, 32);
            this.numericUpDownChannel.Name = "numericUpDownChannel";
            this.numericUpDownChannel.Size = new System.Drawing.Size(100, 24);
            this.numericUpDownChannel.TabIndex = 5;
            // 
            // numericUpDownNetwork
            // 
            this.numericUpDownNetwork.Location = new System.Drawing.Point(94, 62);
            this.numericUpDownNetwork.Name = "numericUpDownNetwork";
            this.numericUpDownNetwork.Size = new System.Drawing.Size(100, 24);
            this.numericUpDownNetwork.TabIndex = 6;
            // 
            // buttonSet
            // 
            this.buttonSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSet.Location = new System.Drawing.Point(265, 180);
            this.buttonSet.Name = "buttonSet";
            this.buttonSet.Size = new System.Drawing.Size(72, 20);
            this.buttonSet.TabIndex = 7;
            this.buttonSet.Text = "Set";
            this.buttonSet.Click += new System.EventHandler(this.ButtonSetOnClick);
            // 
            // buttonGet
            // 
            this.buttonGet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonGet.Location = new System.Drawing.Point(187, 180);
            this.buttonGet.Name = "buttonGet";
            this.buttonGet.Size = new System.Drawing.Size(72, 20);
            this.buttonGet.TabIndex = 8;
            this.buttonGet.Text = "Get";
            this.buttonGet.Click += new System.EventHandler(this.ButtonGetOnClick);
            // 
            // RadioConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.buttonGet);
            this.Controls.Add(this.buttonSet);
            this.Controls.Add(this.numericUpDownNetwork);
            this.Controls.Add(this.numericUpDownChannel);
            this.Controls.Add(this.labelNetwork);
            this.Controls.Add(this.labelChannel);
            this.Controls.Add(this.comboBoxRadioModes);
            this.Controls.Add(this.labelRadioMode);
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "RadioConfigurationControl";
            this.Size = new System.Drawing.Size(340, 239);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
