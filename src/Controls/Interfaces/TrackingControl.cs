/*
 * Starts and stops tracking on an ISsiTracking and shows its current state and latest
 * observations. The constructor subscribes to NewTrackingObservations and TrackingStateChanged and
 * shows the current state, and Dispose removes both handlers so the tracking object no longer
 * calls into a disposed control. Both event handlers and the stop callback run their work inside
 * SafeInvoke. Start and Stop each report a begin status first. Start completion is handled through
 * CreateStatusAsyncCallback with EndStartTracking, while stop completion has its own callback that
 * also clears the observation display.
 */
using System;
using System.Windows.Forms;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
    internal partial class TrackingControl : StatusControl
    {
        private const string StartTrackingOperation = "Start tracking";
        private const string StopTrackingOperation = "Stop tracking";
        private const string NewTrackingObservationsEvent = "New Tracking Observations";
        /// <summary>
        /// Set once in the constructor and used again by Dispose to unsubscribe, so the handlers
        /// are removed from the same instance they were added to.
        /// </summary>
        private readonly ISsiTracking _tracking;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonStop;
        private ObservationContainerControl _observationContainerControl;
        private System.Windows.Forms.Label labelTrackingState;
        private System.Windows.Forms.TextBox textBoxTrackingState;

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
            if (disposing)
            {
                _tracking.NewTrackingObservations -= TrackingOnNewTrackingObservations;
                _tracking.TrackingStateChanged -= OnTrackingStateChanged;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public TrackingControl(ISsiTracking tracking)
        {
            _tracking = tracking;
            InitializeComponent();
            // Subscribed only after InitializeComponent, so a handler cannot run before the
            // controls it writes to exist.
            tracking.NewTrackingObservations += TrackingOnNewTrackingObservations;
            tracking.TrackingStateChanged += OnTrackingStateChanged;
            // Shows the state at construction time; later changes arrive through
            // OnTrackingStateChanged.
            textBoxTrackingState.Text = tracking.TrackingState.ToString();
        }

        private void TrackingOnNewTrackingObservations(object sender, TrackingObservationsEventArgs e)
        {
            this.SafeInvoke(() => {
                                 // The previous observation is cleared first, so a read that
                                 // yields nothing leaves the display empty rather than stale.
                                 _observationContainerControl.Clear();

                                 Exception exception = null;
                                 IObservationContainer observation = null;
                                 try
                                 {
                                     observation = e.GetMeasurement();
                                 }
                                 catch (InvalidTrackingObservationsException ex)
                                 {
                                     exception = ex;
                                      // An InvalidTrackingObservationsException still carries a
                                      // measurement, so it is shown even though the event is
                                      // reported as failed.
                                      observation = ex.Measurement;
                                 }
                                 catch (Exception ex)
                                 {
                                     // Any other exception leaves observation null, so nothing is
                                     // displayed.
                                     exception = ex;
                                 }

                                 if (exception != null)
                                 {
                                     SetStatusFail(NewTrackingObservationsEvent, exception);
                                 }
                                 else
                                 {
                                     SetStatusSuccess(NewTrackingObservationsEvent);
                                 }
                                 // For example, invalid observations give both a failure status
                                 // and the measurement, another exception gives only the failure,
                                 // and success gives both success and the measurement.
                                 if (observation != null)
                                 {
                                     _observationContainerControl.SetMeasurement(observation);
                                 } 
                    }
                );
        }

        private void OnTrackingStateChanged(object sender, TrackingStateChangedEventArgs e)
        {
            this.SafeInvoke(() => { textBoxTrackingState.Text = e.TrackingState.ToString(); }
                        );
        }

        private void ButtonStartOnClick(object sender, EventArgs e)
        {
            SetStatusBegin(StartTrackingOperation);
            // The operation name and EndStartTracking are handed to CreateStatusAsyncCallback, so
            // start completion is not written out here as it is for Stop.
            _tracking.BeginStartTracking(CreateStatusAsyncCallback(StartTrackingOperation, _tracking.EndStartTracking));
        }

        private void ButtonStopOnClick(object sender, EventArgs e)
        {
            SetStatusBegin(StopTrackingOperation);
            // Stop uses its own callback because its completion must also clear the observation
            // display.
            _tracking.BeginStopTracking(StopTrackingCompleted);
        }

        private void StopTrackingCompleted(IAsyncResult ar)
        {
            this.SafeInvoke(() => {
                                // Cleared before EndStopTracking, so the display ends up empty
                                // whether stopping succeeds or fails.
                                _observationContainerControl.Clear();
                                try
                                {
                                    _tracking.EndStopTracking(ar);
                                    SetStatusSuccess(StopTrackingOperation);
                                }
                                catch (Exception ex)
                                {
                                    SetStatusFail(StopTrackingOperation, ex);
                                }
                    }
                );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this._observationContainerControl = new Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.ObservationContainerControl();
            this.labelTrackingState = new System.Windows.Forms.Label();
            this.textBoxTrackingState = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new System.Drawing.Point(3, 3);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(72, 20);
            this.buttonStart.TabIndex = 0;
            this.buttonStart.Text = "Start";
            this.buttonStart.Click += new System.EventHandler(this.ButtonStartOnClick);
            // 
            // buttonStop
            // 
            this.buttonStop.Location = new System.Drawing.Point(81, 3);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(72, 20);
            this.buttonStop.TabIndex = 1;
            this.buttonStop.Text = "Stop";
            this.buttonStop.Click += new System.EventHandler(this.ButtonStopOnClick);
            // 
            // _observationContainerControl
            // 
            this._observationContainerControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this._observationContainerControl.Location = new System.Drawing.Point(3, 56);
            this._observationContainerControl.Name = "_observationContainerControl";
            this._observationContainerControl.Size = new System.Drawing.Size(212, 136);
            this._observationContainerControl.TabIndex = 2;
            // 
            // labelTrackingState
            // 
            this.labelTrackingState.Location = new System.Drawing.Point(3, 30);
            this.labelTrackingState.Name = "labelTrackingState";
            this.labelTrackingState.Size = new System.Drawing.Size(101, 17);
            this.labelTrackingState.Text = "Tracking State:";
            // 
            // textBoxTrackingState
            // 
            this.textBoxTrackingState.Location = new System.Drawing.Point(94, 27);
            this.textBoxTrackingState.Name = "textBoxTrackingState";
            this.textBoxTrackingState.Size = new System.Drawing.Size(98, 23);
            this.textBoxTrackingState.TabIndex = 4;
            // 
            // TrackingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._observationContainerControl);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.textBoxTrackingState);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.labelTrackingState);
            this.Name = "TrackingControl";
            this.Size = new System.Drawing.Size(218, 221);
            this.Controls.SetChildIndex(this.labelTrackingState, 0);
            this.Controls.SetChildIndex(this.buttonStart, 0);
            this.Controls.SetChildIndex(this.textBoxTrackingState, 0);
            this.Controls.SetChildIndex(this.buttonStop, 0);
            this.Controls.SetChildIndex(this._observationContainerControl, 0);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
