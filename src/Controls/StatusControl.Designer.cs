namespace Brimeto.Ssi.Samples.SampleAppCE.Controls
{
    partial class StatusControl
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
            _buttonStatusDetails = new System.Windows.Forms.Button();
            _panelStatusBarHost = new System.Windows.Forms.Panel();
            _statusBar = new System.Windows.Forms.StatusBar();
            _panelStatusBar = new System.Windows.Forms.Panel();
            _panelStatusBarHost.SuspendLayout();
            _panelStatusBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // _buttonStatusDetails
            // 
            this._buttonStatusDetails.Dock = System.Windows.Forms.DockStyle.Right;
            this._buttonStatusDetails.Location = new System.Drawing.Point(129, 0);
            this._buttonStatusDetails.Name = "_buttonStatusDetails";
            this._buttonStatusDetails.Size = new System.Drawing.Size(21, 23);
            this._buttonStatusDetails.TabIndex = 1;
            this._buttonStatusDetails.Text = "...";
            this._buttonStatusDetails.Click += new System.EventHandler(this.ButtonStatusDetailsOnClick);
            // 
            // _panelStatusBarHost
            // 
            this._panelStatusBarHost.Controls.Add(this._statusBar);
            this._panelStatusBarHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelStatusBarHost.Location = new System.Drawing.Point(0, 0);
            this._panelStatusBarHost.Name = "_panelStatusBarHost";
            this._panelStatusBarHost.Size = new System.Drawing.Size(129, 23);
            // 
            // _statusBar
            // 
            this._statusBar.Location = new System.Drawing.Point(0, -1);
            this._statusBar.Name = "_statusBar";
            this._statusBar.Size = new System.Drawing.Size(129, 24);
            // 
            // _panelStatusBar
            // 
            this._panelStatusBar.Controls.Add(this._panelStatusBarHost);
            this._panelStatusBar.Controls.Add(this._buttonStatusDetails);
            this._panelStatusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelStatusBar.Location = new System.Drawing.Point(0, 127);
            this._panelStatusBar.Name = "_panelStatusBar";
            this._panelStatusBar.Size = new System.Drawing.Size(150, 23);
            // 
            // StatusControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._panelStatusBar);
            this.Name = "StatusControl";
            this._panelStatusBarHost.ResumeLayout(false);
            this._panelStatusBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button _buttonStatusDetails;
        private System.Windows.Forms.Panel _panelStatusBarHost;
        private System.Windows.Forms.StatusBar _statusBar;
        protected System.Windows.Forms.Panel _panelStatusBar;
    }
}
