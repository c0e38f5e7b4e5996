/*
 * Shows a manual calibration step's required action and its current state, and lets the user
 * confirm or cancel the step. Once the base class assigns the step, OnAfterParameterAssigned fills
 * both text boxes and subscribes to state changes. The handler then updates the state box through
 * SafeInvoke, and Dispose removes the subscription. The two buttons pass straight through to the
 * step's Confirm and Cancel.
 */
using System;
using System.Windows.Forms;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.Calibration
{
    /// <summary>
    /// Customer interface control for handling "manual actions" required by some calibration routines, such as leveling
    /// the Circular vial before continuing the calibration processes.
    /// </summary>
    public class CalibrationStepControlManual : CalibrationStepControl
    {
        #region windows form designer generated code

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing drops the step's reference to this control, so later state changes no
            // longer try to write into disposed text boxes.
            if (disposing && (CalibrationStep != null))
            {
                CalibrationStep.StateChanged -= CalibrationStepOnStateChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            textBoxManualAction = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            buttonOK = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            textBoxState = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBoxManualAction
            // 
            textBoxManualAction.Location = new System.Drawing.Point(123, 3);
            textBoxManualAction.Name = "textBoxManualAction";
            textBoxManualAction.Size = new System.Drawing.Size(136, 23);
            textBoxManualAction.TabIndex = 1;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(3, 6);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(114, 20);
            label1.Text = "Manual Action:";
            // 
            // buttonOK
            // 
            buttonOK.Location = new System.Drawing.Point(3, 35);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(72, 20);
            buttonOK.TabIndex = 4;
            buttonOK.Text = "Confirm";
            buttonOK.Click += new System.EventHandler(ButtonOkOnClick);
            // 
            // buttonCancel
            // 
            buttonCancel.Location = new System.Drawing.Point(81, 35);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(72, 20);
            buttonCancel.TabIndex = 5;
            buttonCancel.Text = "Cancel";
            buttonCancel.Click += new System.EventHandler(ButtonCancelOnClick);
            // 
            // textBoxState
            // 
            textBoxState.Location = new System.Drawing.Point(159, 32);
            textBoxState.Name = "textBoxState";
            textBoxState.Size = new System.Drawing.Size(100, 23);
            textBoxState.TabIndex = 3;
            // 
            // CalibrationStepControlManual
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(buttonOK);
            this.Controls.Add(buttonCancel);
            this.Controls.Add(textBoxState);
            this.Controls.Add(label1);
            this.Controls.Add(textBoxManualAction);
            this.Name = "CalibrationStepControlManual";
            this.Size = new System.Drawing.Size(265, 59);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TextBox textBoxManualAction;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        #endregion

        private System.Windows.Forms.TextBox textBoxState;
        private System.ComponentModel.IContainer components = null;

        public CalibrationStepControlManual()
        {
            InitializeComponent();
        }

        protected override void OnAfterParameterAssigned()
        {
            CalibrationStep.StateChanged += CalibrationStepOnStateChanged;
            // The cast requires the assigned step to implement ICalibrationStepManual; any other
            // step type throws InvalidCastException.
            var step = ((Brimeto.Ssi.Interfaces.Calibration.ICalibrationStepManual) CalibrationStep);
            textBoxManualAction.Text = step.ManualAction.ToString();
            textBoxState.Text = step.State.ToString();
        }

        private void CalibrationStepOnStateChanged(object sender,
            Brimeto.Ssi.Interfaces.Calibration.CalibrationStateChangedEventArgs e)
        {
            this.SafeInvoke(
                () =>
                {
                    // Uses the state carried by the event arguments instead of reading it again
                    // from the step.
                    textBoxState.Text = e.State.ToString();
                });
        }

        private void ButtonOkOnClick(object sender, EventArgs e)
        {
            CalibrationStep.Confirm();
        }

        private void ButtonCancelOnClick(object sender, EventArgs e)
        {
            CalibrationStep.Cancel();
        }
    }
}
