/*
 * Shows one automatic calibration step and lets the user confirm or cancel it. Once a step is
 * assigned, the control subscribes to the step's state changes and fills in its action and current
 * state. The two buttons pass straight through to the step's Confirm and Cancel. Dispose removes
 * the subscription.
 */
using System;
using System.Windows.Forms;
using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.Calibration
{
  public class CalibrationStepControlAutomatic : CalibrationStepControl
  {
    private TextBox textBoxAutomaticAction;
    private Label label1;
    private Button buttonOK;
    private Button buttonCancel;
    private TextBox textBoxState;
    private System.ComponentModel.IContainer components = null;

    public CalibrationStepControlAutomatic()
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      // Removes the handler so the step no longer calls into a disposed control; CalibrationStep
      // is null if no step was ever assigned.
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

    protected override void OnAfterParameterAssigned()
    {
      CalibrationStep.StateChanged += CalibrationStepOnStateChanged;

      // The cast throws if the assigned step does not implement ICalibrationStepAutomatic, and by
      // then the state handler is already subscribed.
      ICalibrationStepAutomatic calibrationStep = (ICalibrationStepAutomatic)CalibrationStep;
      textBoxAutomaticAction.Text = calibrationStep.AutomaticAction.ToString();
      textBoxState.Text = calibrationStep.State.ToString();
    }

    private void CalibrationStepOnStateChanged(object sender, CalibrationStateChangedEventArgs e)
    {
      this.SafeInvoke(() =>
      {
        // Uses the state carried in the event arguments rather than reading the step again.
        textBoxState.Text = e.State.ToString();
      });
    }

    private void InitializeComponent()
    {
      this.textBoxAutomaticAction = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.textBoxState = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // textBoxAutomaticAction
      // 
      this.textBoxAutomaticAction.Location = new System.Drawing.Point(123, 3);
      this.textBoxAutomaticAction.Name = "textBoxAutomaticAction";
      this.textBoxAutomaticAction.Size = new System.Drawing.Size(136, 23);
      this.textBoxAutomaticAction.TabIndex = 0;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(3, 6);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(114, 20);
      this.label1.Text = @"Automatic Action:";
      // 
      // buttonOK
      // 
      this.buttonOK.Location = new System.Drawing.Point(3, 35);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(72, 20);
      this.buttonOK.TabIndex = 4;
      this.buttonOK.Text = @"Confirm";
      this.buttonOK.Click += new System.EventHandler(ButtonOkOnClick);
      // 
      // buttonCancel
      // 
      this.buttonCancel.Location = new System.Drawing.Point(81, 35);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(72, 20);
      this.buttonCancel.TabIndex = 5;
      this.buttonCancel.Text = @"Cancel";
      this.buttonCancel.Click += new System.EventHandler(ButtonCancelOnClick);
      // 
      // textBoxState
      // 
      this.textBoxState.Location = new System.Drawing.Point(159, 32);
      this.textBoxState.Name = "textBoxState";
      this.textBoxState.Size = new System.Drawing.Size(100, 23);
      this.textBoxState.TabIndex = 3;
      // 
      // CalibrationStepControlAutomatic
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.textBoxState);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.textBoxAutomaticAction);
      this.Name = "CalibrationStepControlAutomatic";
      this.Size = new System.Drawing.Size(265, 59);
      this.ResumeLayout(false);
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
