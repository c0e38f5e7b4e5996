/*
 * Reads a distance from a text box and asks an ISsiServoFocus to focus at it, reporting progress
 * through the inherited status methods. The constructor stores the focus interface, builds the
 * controls and fills the box with 25 formatted by Units.Distances. Clicking Focus parses the text
 * and starts the asynchronous request with OnFocusDistanceComplete as its callback. That callback
 * finishes the request and reports the outcome, so an error raised while starting or while
 * finishing ends in SetStatusFail with the same operation name.
 */
using System;
using System.Windows.Forms;
using Brimeto.Ssi.Components.Core.Formats;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
    internal class ServoFocusControl : StatusControl
    {
        /// <summary>
        /// Operation name used by both failure reports, so errors from starting and from completing
        /// are labelled alike.
        /// </summary>
        private const string operation = "Change focus distance";

        private System.Windows.Forms.Button buttonFocus;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelSlopeDistance;
        private System.Windows.Forms.TextBox textBoxSlopeDistance;

        #region Component Designer generated code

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonFocus = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxSlopeDistance = new System.Windows.Forms.TextBox();
            this.labelSlopeDistance = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonFocus
            // 
            this.buttonFocus.Location = new System.Drawing.Point(215, 3);
            this.buttonFocus.Name = "buttonFocus";
            this.buttonFocus.Size = new System.Drawing.Size(72, 23);
            this.buttonFocus.TabIndex = 0;
            this.buttonFocus.Text = "Focus";
            this.buttonFocus.Click += new System.EventHandler(this.ButtonFocusOnClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBoxSlopeDistance);
            this.panel1.Controls.Add(this.buttonFocus);
            this.panel1.Controls.Add(this.labelSlopeDistance);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(298, 32);
            // 
            // textBoxSlopeDistance
            // 
            this.textBoxSlopeDistance.Location = new System.Drawing.Point(109, 3);
            this.textBoxSlopeDistance.Name = "textBoxSlopeDistance";
            this.textBoxSlopeDistance.Size = new System.Drawing.Size(100, 23);
            this.textBoxSlopeDistance.TabIndex = 1;
            // 
            // labelSlopeDistance
            // 
            this.labelSlopeDistance.Location = new System.Drawing.Point(3, 6);
            this.labelSlopeDistance.Name = "labelSlopeDistance";
            this.labelSlopeDistance.Size = new System.Drawing.Size(100, 20);
            this.labelSlopeDistance.Text = "Slope Distance:";
            // 
            // ServoFocusControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel1);
            this.Name = "ServoFocusControl";
            this.Size = new System.Drawing.Size(302, 71);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private readonly ISsiServoFocus _servoFocus;

        public ServoFocusControl(ISsiServoFocus servoFocus)
        {
            _servoFocus = servoFocus;
            InitializeComponent();
            // Must come after InitializeComponent, since the text box does not exist before it.
            textBoxSlopeDistance.Text = Units.Distances.Format(25);
        }

        private void ButtonFocusOnClick(object sender, EventArgs e)
        {
            SetStatusBegin("Begin set Focus");
            try
            {
                // Text that Parse rejects fails the operation before any focus request is sent.
                double distanceFeet = Units.Distances.Parse(textBoxSlopeDistance.Text);
                // The outcome is not waited for here; it arrives only through the callback.
                _servoFocus.BeginSetFocusDistance(distanceFeet, 
                    new AsyncCallback(OnFocusDistanceComplete));
            }
            catch (Exception ex)
            {
                SetStatusFail(operation, ex);
            }
        }

        private void OnFocusDistanceComplete(IAsyncResult asyncResult)
        {
            try
            {
                // An exception from EndSetFocusDistance skips the success status and is reported
                // by the catch below.
                _servoFocus.EndSetFocusDistance(asyncResult);
                SetStatusSuccess("Set Focus Success");
            }
            catch (Exception ex)
            {
                SetStatusFail(operation, ex);
            }
        }
    }
}
