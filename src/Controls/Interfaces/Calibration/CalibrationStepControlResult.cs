/*
 * Shows the outcome of a calibration step in a Windows Forms control, and lets the user confirm or
 * cancel that step. Once a step is assigned, the control subscribes to the step's state changes
 * and writes each state into a text box. On the Completed state, it lists the collimation,
 * trunnion axis and green laser collimation errors it finds, formatted as angles. Dispose removes
 * the subscription again.
 */
using System;
using System.Windows.Forms;
using Brimeto.Ssi.Components.Core.Formats;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.Calibration
{
    public class CalibrationStepControlResult : CalibrationStepControl
    {
        private ListView listView;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderValue;
        private Button buttonOK;
        private Button buttonCancel;
        private TextBox textBoxState;

        protected override void Dispose(bool disposing)
        {
            // Removing the handler here stops the step from keeping a reference to this disposed
            // control and calling into it. The null check covers a control that is disposed before
            // any step was assigned.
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
            this.listView = new ListView();
            this.columnHeaderName = new ColumnHeader();
            this.columnHeaderValue = new ColumnHeader();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.textBoxState = new TextBox();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Columns.Add(this.columnHeaderName);
            this.listView.Columns.Add(this.columnHeaderValue);
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listView.Location = new System.Drawing.Point(3, 3);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(256, 127);
            this.listView.TabIndex = 3;
            this.listView.View = View.Details;
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 60;
            // 
            // columnHeaderValue
            // 
            this.columnHeaderValue.Text = "Value";
            this.columnHeaderValue.Width = 60;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(3, 141);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(72, 20);
            this.buttonOK.TabIndex = 7;
            this.buttonOK.Text = "Confirm";
            this.buttonOK.Click += new EventHandler(this.ButtonOkOnClick);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(81, 141);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(72, 20);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.ButtonCancelOnClick);
            // 
            // textBoxState
            // 
            this.textBoxState.Location = new System.Drawing.Point(159, 138);
            this.textBoxState.Name = "textBoxState";
            this.textBoxState.Size = new System.Drawing.Size(100, 23);
            this.textBoxState.TabIndex = 6;
            // 
            // CalibrationStepControlResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.textBoxState);
            this.Controls.Add(this.listView);
            this.Name = "CalibrationStepControlResult";
            this.Size = new System.Drawing.Size(267, 167);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components = null;

        public CalibrationStepControlResult()
        {
            InitializeComponent();
        }

        protected override void OnAfterParameterAssigned()
        {
            base.OnAfterParameterAssigned();

            // This cast assumes the assigned step implements ICalibrationStepResult. Any other
            // kind of step throws InvalidCastException here.
            var step = (ICalibrationStepResult)CalibrationStep;

            // Subscribing before reading State means a change that happens after the read still
            // reaches the handler.
            step.StateChanged += CalibrationStepOnStateChanged;

            textBoxState.Text = step.State.ToString();

            InitStep(step.State);
        }

        private void CalibrationStepOnStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            // The updates run inside SafeInvoke because the step's event can arrive on a thread
            // other than the one that owns the controls.
            this.SafeInvoke(
                () =>
                {
                    textBoxState.Text = e.State.ToString();

                    InitStep(e.State);
                });
        }

        private void InitStep(CalibrationState state)
        {
            // Only the Completed state fills the list, anew each time; every other state only
            // updates the state text box.
            if (state == CalibrationState.Completed)
            {
                var step = (ICalibrationStepResult) CalibrationStep;
                // Clearing first keeps a repeated Completed notification from listing the same
                // results twice.
                listView.Items.Clear();

                // Each result type adds rows only if the step reports it, so the list holds
                // between zero and five rows. For example, a step with only a trunnion axis error
                // shows one row.
                if (step.HasCalibrationResult(CalibrationResultTypeTotalStation.CollimationError))
                {
                    var collError = step.GetCalibrationResult<ICalibrationResultCollimationError>(CalibrationResultTypeTotalStation.CollimationError);

                    this.SafeInvoke(() => listView.Items.Add(new ListViewItem(new[] { "Horizontal Collimation Error", Units.Angles.Format(collError.HorizontalAngle) })));
                    this.SafeInvoke(() => listView.Items.Add(new ListViewItem(new[] { "Vertical Collimation Error", Units.Angles.Format(collError.VerticalAngle) })));
                }

                if (step.HasCalibrationResult(CalibrationResultTypeTotalStation.TrunnionAxisError))
                {
                    var trunnionAxisError = step.GetCalibrationResult<ICalibrationResultTrunnionAxisError>(CalibrationResultTypeTotalStation.TrunnionAxisError);

                    this.SafeInvoke(() => listView.Items.Add(new ListViewItem(new[] { "Trunnion Axis Error", Units.Angles.Format(trunnionAxisError.Angle) })));
                }

                if (step.HasCalibrationResult(CalibrationResultTypeTotalStation.GreenHighPowerLaserCollimationError))
                {
                    var collError = step.GetCalibrationResult<ICalibrationResultGreenHighPowerLaserCollimationError>(CalibrationResultTypeTotalStation.GreenHighPowerLaserCollimationError);

                    listView.Items.Add(new ListViewItem(new[] { "Green Power Laser Horizontal Collimation Error", Units.Angles.Format(collError.HorizontalAngle) }));
                    listView.Items.Add(new ListViewItem(new[] { "Green Power Laser Vertical Collimation Error", Units.Angles.Format(collError.VerticalAngle) }));
                }

            }
        }

        private void ButtonOkOnClick(object sender, EventArgs e)
        {
            // Nothing disables this button, so Confirm is passed to the step whatever state it is
            // in. The same holds for Cancel.
            CalibrationStep.Confirm();
        }

        private void ButtonCancelOnClick(object sender, EventArgs e)
        {
            CalibrationStep.Cancel();
        }
    }
}
