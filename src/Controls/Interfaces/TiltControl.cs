/*
 * Displays tilt readings from an ISsiTilt in three ways. One tab shows streamed sighting, trunnion
 * and state values pushed by TiltChanged. A second tab shows the values from a one-off
 * BeginGetTilt/EndGetTilt read. A third tab keeps a timestamped log of TiltStateChanged events.
 * The constructor subscribes to three events on the tilt source, and Dispose removes the same
 * three, so the source stops calling into the control once it is disposed. Every handler and
 * callback routes its control updates through SafeInvoke.
 */
#region Using

using System;
using System.Diagnostics;
using Brimeto.Ssi.Components.Core.Formats;
using Brimeto.Ssi.Interfaces.Tilt;

#endregion

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
    internal partial class TiltControl : StatusControl
    {
        #region Private Fields

        /// <summary>
        /// Set once in the constructor. The handlers, button clicks and Dispose all use this same
        /// instance, so unsubscribing targets the source that was subscribed.
        /// </summary>
        private readonly ISsiTilt _tilt;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageStream;
        private System.Windows.Forms.TextBox textBoxStreamState;
        private System.Windows.Forms.TextBox textBoxStreamTrunnion;
        private System.Windows.Forms.TextBox textBoxStreamSighting;
        private System.Windows.Forms.Button buttonStreamStop;
        private System.Windows.Forms.Button buttonStreamStart;
        private System.Windows.Forms.TabPage tabPageGet;
        private System.Windows.Forms.Button buttonGetValues;
        private System.Windows.Forms.TabPage tabPageEvent;
        private System.Windows.Forms.ListBox listBoxStateEvents;
        private System.Windows.Forms.Label labelStreamState;
        private System.Windows.Forms.Label labelStreamTrunnion;
        private System.Windows.Forms.Label labelStreamSighting;
        private System.Windows.Forms.Label labelGetState;
        private System.Windows.Forms.Label labelGetTrunnion;
        private System.Windows.Forms.Label labelGetSighting;
        private System.Windows.Forms.TextBox textBoxGetState;
        private System.Windows.Forms.TextBox textBoxGetTrunnion;
        private System.Windows.Forms.TextBox textBoxGetSighting;
        private System.Windows.Forms.TextBox textBoxStreamingState;
        private System.Windows.Forms.Label labelStreamingState;
        private System.ComponentModel.IContainer components = null;

        #endregion

        public TiltControl(ISsiTilt tilt)
        {
            _tilt = tilt;
            // Controls are created before the events are subscribed, so an event raised straight
            // away finds the text boxes already in place.
            InitializeComponent();

            tilt.TiltChanged += TiltOnTiltChanged;
            tilt.TiltStateChanged += TiltOnTiltStateChanged;
            _tilt.StreamingStateChanged += OnStreamingStateChanged;
            // Seeds the box with the current state so it shows a value before the first
            // StreamingStateChanged event arrives.
            textBoxStreamingState.Text = _tilt.StreamingState.ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Without these removals the tilt source would keep a reference to this control,
                // and its handlers would go on writing to disposed text boxes.
                _tilt.TiltChanged -= TiltOnTiltChanged;
                _tilt.TiltStateChanged -= TiltOnTiltStateChanged;
                _tilt.StreamingStateChanged -= OnStreamingStateChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Event Handlers

        private void OnStreamingStateChanged(object state, Brimeto.Ssi.Interfaces.StreamingStateChangedEventArgs e)
        {
            this.SafeInvoke(() => { textBoxStreamingState.Text = e.StreamingState.ToString(); });
        }

        private void TiltOnTiltChanged(object sender, TiltChangedEventArgs e)
        {
            this.SafeInvoke(() =>
                                {
                                    textBoxStreamSighting.Text = Units.Angles.Format(e.Tilt.Sighting);
                                    textBoxStreamTrunnion.Text = Units.Angles.Format(e.Tilt.Trunnion);
                                    textBoxStreamState.Text = e.Tilt.State.ToString();
                                });
        }

        private void TiltOnTiltStateChanged(object sender, TiltStateChangedEventArgs e)
        {
            this.SafeInvoke(() =>
                                {
                                    // Produces entries such as "[<short time>] <state>", using the
                                    // local clock and the current culture's short time format.
                                    string newItem = string.Format("[{0}] {1}", DateTime.Now.ToShortTimeString(),
                                                                   e.TiltState);
                                    listBoxStateEvents.Items.Add(newItem);
                                    // Selecting the newest item keeps the latest entry in view as
                                    // the list grows.
                                    listBoxStateEvents.SelectedIndex = listBoxStateEvents.Items.Count - 1;
                                });
        }

        private void ButtonGetValuesOnClick(object sender, EventArgs e)
        {
            // TiltOnGetTiltCompleted is passed as the callback. It is the one that calls
            // EndGetTilt and fills the Get tab.
            _tilt.BeginGetTilt(TiltOnGetTiltCompleted);
        }

        private void ButtonStreamStartOnClick(object sender, EventArgs e)
        {
            SetStatusBegin("Start streaming tilt");
            // The same label is passed to SetStatusBegin and to the callback, so the begin and end
            // status messages match. EndStartStreamingTilt is handed over so the callback can
            // complete the operation.
            _tilt.BeginStartStreamingTilt(CreateStatusAsyncCallback("Start streaming tilt", _tilt.EndStartStreamingTilt));
        }

        private void ButtonStreamStopOnClick(object sender, EventArgs e)
        {
            SetStatusBegin("Stop streaming tilt");
            _tilt.BeginStopStreamingTilt(CreateStatusAsyncCallback("Stop streaming tilt", _tilt.EndStopStreamingTilt));
        }

        private void TiltOnGetTiltCompleted(IAsyncResult ar)
        {
            this.SafeInvoke(() =>
                                {
                                    // EndGetTilt is called inside the delegate so that any
                                    // exception it rethrows is caught below and reported through
                                    // SetStatusFail.
                                    try
                                    {
                                        LevelTilt tilt = _tilt.EndGetTilt(ar);
                                        SetStatusSuccess("Get tilt");
                                        textBoxGetSighting.Text = Units.Angles.Format(tilt.Sighting);
                                        textBoxGetTrunnion.Text = Units.Angles.Format(tilt.Trunnion);
                                        textBoxGetState.Text = tilt.State.ToString();
                                    }
                                    catch (Exception ex)
                                    {
                                        SetStatusFail("Get tilt", ex);
                                        // The text boxes are cleared so that values from an
                                        // earlier read are not left on screen after a failed one.
                                        try
                                        {
                                            textBoxGetSighting.Text = String.Empty;
                                            textBoxGetTrunnion.Text = String.Empty;
                                            textBoxGetState.Text = String.Empty;
                                        }
                                        catch (ObjectDisposedException)
                                        {
                                            // Flags in debug builds that the control was already
                                            // disposed when the callback ran. In release builds
                                            // the exception is simply swallowed.
                                            Debug.Assert(false);
                                        }
                                    }
                                });
        }

        #endregion

        #region Component Designer Generated Code

        /// <summary>
        /// The tab control is docked to the top at 225 pixels high, and the inherited
        /// _panelStatusBar sits at y=225 with a height of 23. Together they fill the control's
        /// 248-pixel height (225 + 23).
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageStream = new System.Windows.Forms.TabPage();
            this.textBoxStreamingState = new System.Windows.Forms.TextBox();
            this.labelStreamingState = new System.Windows.Forms.Label();
            this.labelStreamState = new System.Windows.Forms.Label();
            this.labelStreamTrunnion = new System.Windows.Forms.Label();
            this.labelStreamSighting = new System.Windows.Forms.Label();
            this.textBoxStreamState = new System.Windows.Forms.TextBox();
            this.textBoxStreamTrunnion = new System.Windows.Forms.TextBox();
            this.textBoxStreamSighting = new System.Windows.Forms.TextBox();
            this.buttonStreamStop = new System.Windows.Forms.Button();
            this.buttonStreamStart = new System.Windows.Forms.Button();
            this.tabPageGet = new System.Windows.Forms.TabPage();
            this.labelGetState = new System.Windows.Forms.Label();
            this.labelGetTrunnion = new System.Windows.Forms.Label();
            this.labelGetSighting = new System.Windows.Forms.Label();
            this.textBoxGetState = new System.Windows.Forms.TextBox();
            this.textBoxGetTrunnion = new System.Windows.Forms.TextBox();
            this.textBoxGetSighting = new System.Windows.Forms.TextBox();
            this.buttonGetValues = new System.Windows.Forms.Button();
            this.tabPageEvent = new System.Windows.Forms.TabPage();
            this.listBoxStateEvents = new System.Windows.Forms.ListBox();
            this.tabControl.SuspendLayout();
            this.tabPageStream.SuspendLayout();
            this.tabPageGet.SuspendLayout();
            this.SuspendLayout();
            //
            // _panelStatusBar
            //
            this._panelStatusBar.Location = new System.Drawing.Point(0, 225);
            this._panelStatusBar.Size = new System.Drawing.Size(324, 23);
            //
            // tabControl
            //
            this.tabControl.Controls.Add(this.tabPageStream);
            this.tabControl.Controls.Add(this.tabPageGet);
            this.tabControl.Controls.Add(this.tabPageEvent);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(324, 225);
            this.tabControl.TabIndex = 1;
            //
            // tabPageStream
            //
            this.tabPageStream.Controls.Add(this.textBoxStreamingState);
            this.tabPageStream.Controls.Add(this.labelStreamingState);
            this.tabPageStream.Controls.Add(this.labelStreamState);
            this.tabPageStream.Controls.Add(this.labelStreamTrunnion);
            this.tabPageStream.Controls.Add(this.labelStreamSighting);
            this.tabPageStream.Controls.Add(this.textBoxStreamState);
            this.tabPageStream.Controls.Add(this.textBoxStreamTrunnion);
            this.tabPageStream.Controls.Add(this.textBoxStreamSighting);
            this.tabPageStream.Controls.Add(this.buttonStreamStop);
            this.tabPageStream.Controls.Add(this.buttonStreamStart);
            this.tabPageStream.Location = new System.Drawing.Point(4, 25);
            this.tabPageStream.Name = "tabPageStream";
            this.tabPageStream.Size = new System.Drawing.Size(316, 196);
            this.tabPageStream.Text = "Stream Values";
            //
            // textBoxStreamingState
            //
            this.textBoxStreamingState.Location = new System.Drawing.Point(112, 105);
            this.textBoxStreamingState.Name = "textBoxStreamingState";
            this.textBoxStreamingState.Size = new System.Drawing.Size(100, 23);
            this.textBoxStreamingState.TabIndex = 5;
            //
            // labelStreamingState
            //
            this.labelStreamingState.Location = new System.Drawing.Point(11, 108);
            this.labelStreamingState.Name = "labelStreamingState";
            this.labelStreamingState.Size = new System.Drawing.Size(111, 17);
            this.labelStreamingState.Text = "Streaming State:";
            //
            // labelStreamState
            //
            this.labelStreamState.Location = new System.Drawing.Point(10, 83);
            this.labelStreamState.Name = "labelStreamState";
            this.labelStreamState.Size = new System.Drawing.Size(93, 20);
            this.labelStreamState.Text = "Level State:";
            //
            // labelStreamTrunnion
            //
            this.labelStreamTrunnion.Location = new System.Drawing.Point(10, 58);
            this.labelStreamTrunnion.Name = "labelStreamTrunnion";
            this.labelStreamTrunnion.Size = new System.Drawing.Size(65, 20);
            this.labelStreamTrunnion.Text = "Trunnion:";
            //
            // labelStreamSighting
            //
            this.labelStreamSighting.Location = new System.Drawing.Point(10, 33);
            this.labelStreamSighting.Name = "labelStreamSighting";
            this.labelStreamSighting.Size = new System.Drawing.Size(59, 20);
            this.labelStreamSighting.Text = "Sighting:";
            //
            // textBoxStreamState
            //
            this.textBoxStreamState.Location = new System.Drawing.Point(112, 80);
            this.textBoxStreamState.Name = "textBoxStreamState";
            this.textBoxStreamState.ReadOnly = true;
            this.textBoxStreamState.Size = new System.Drawing.Size(100, 23);
            this.textBoxStreamState.TabIndex = 4;
            //
            // textBoxStreamTrunnion
            //
            this.textBoxStreamTrunnion.Location = new System.Drawing.Point(112, 55);
            this.textBoxStreamTrunnion.Name = "textBoxStreamTrunnion";
            this.textBoxStreamTrunnion.ReadOnly = true;
            this.textBoxStreamTrunnion.Size = new System.Drawing.Size(100, 23);
            this.textBoxStreamTrunnion.TabIndex = 3;
            //
            // textBoxStreamSighting
            //
            this.textBoxStreamSighting.Location = new System.Drawing.Point(112, 30);
            this.textBoxStreamSighting.Name = "textBoxStreamSighting";
            this.textBoxStreamSighting.ReadOnly = true;
            this.textBoxStreamSighting.Size = new System.Drawing.Size(100, 23);
            this.textBoxStreamSighting.TabIndex = 2;
            //
            // buttonStreamStop
            //
            this.buttonStreamStop.Location = new System.Drawing.Point(109, 5);
            this.buttonStreamStop.Name = "buttonStreamStop";
            this.buttonStreamStop.Size = new System.Drawing.Size(72, 20);
            this.buttonStreamStop.TabIndex = 1;
            this.buttonStreamStop.Text = "Stop";
            this.buttonStreamStop.Click += new System.EventHandler(this.ButtonStreamStopOnClick);
            //
            // buttonStreamStart
            //
            this.buttonStreamStart.Location = new System.Drawing.Point(31, 5);
            this.buttonStreamStart.Name = "buttonStreamStart";
            this.buttonStreamStart.Size = new System.Drawing.Size(72, 20);
            this.buttonStreamStart.TabIndex = 0;
            this.buttonStreamStart.Text = "Start";
            this.buttonStreamStart.Click += new System.EventHandler(this.ButtonStreamStartOnClick);
            //
            // tabPageGet
            //
            this.tabPageGet.Controls.Add(this.labelGetState);
            this.tabPageGet.Controls.Add(this.labelGetTrunnion);
            this.tabPageGet.Controls.Add(this.labelGetSighting);
            this.tabPageGet.Controls.Add(this.textBoxGetState);
            this.tabPageGet.Controls.Add(this.textBoxGetTrunnion);
            this.tabPageGet.Controls.Add(this.textBoxGetSighting);
            this.tabPageGet.Controls.Add(this.buttonGetValues);
            this.tabPageGet.Location = new System.Drawing.Point(4, 25);
            this.tabPageGet.Name = "tabPageGet";
            this.tabPageGet.Size = new System.Drawing.Size(316, 196);
            this.tabPageGet.Text = "Get Values";
            //
            // labelGetState
            //
            this.labelGetState.Location = new System.Drawing.Point(10, 104);
            this.labelGetState.Name = "labelGetState";
            this.labelGetState.Size = new System.Drawing.Size(78, 20);
            this.labelGetState.Text = "Level State:";
            //
            // labelGetTrunnion
            //
            this.labelGetTrunnion.Location = new System.Drawing.Point(10, 75);
            this.labelGetTrunnion.Name = "labelGetTrunnion";
            this.labelGetTrunnion.Size = new System.Drawing.Size(65, 20);
            this.labelGetTrunnion.Text = "Trunnion:";
            //
            // labelGetSighting
            //
            this.labelGetSighting.Location = new System.Drawing.Point(10, 47);
            this.labelGetSighting.Name = "labelGetSighting";
            this.labelGetSighting.Size = new System.Drawing.Size(59, 20);
            this.labelGetSighting.Text = "Sighting:";
            //
            // textBoxGetState
            //
            this.textBoxGetState.Location = new System.Drawing.Point(94, 101);
            this.textBoxGetState.Name = "textBoxGetState";
            this.textBoxGetState.Size = new System.Drawing.Size(100, 23);
            this.textBoxGetState.TabIndex = 10;
            //
            // textBoxGetTrunnion
            //
            this.textBoxGetTrunnion.Location = new System.Drawing.Point(94, 72);
            this.textBoxGetTrunnion.Name = "textBoxGetTrunnion";
            this.textBoxGetTrunnion.Size = new System.Drawing.Size(100, 23);
            this.textBoxGetTrunnion.TabIndex = 8;
            //
            // textBoxGetSighting
            //
            this.textBoxGetSighting.Location = new System.Drawing.Point(94, 44);
            this.textBoxGetSighting.Name = "textBoxGetSighting";
            this.textBoxGetSighting.Size = new System.Drawing.Size(100, 23);
            this.textBoxGetSighting.TabIndex = 6;
            //
            // buttonGetValues
            //
            this.buttonGetValues.Location = new System.Drawing.Point(109, 18);
            this.buttonGetValues.Name = "buttonGetValues";
            this.buttonGetValues.Size = new System.Drawing.Size(72, 20);
            this.buttonGetValues.TabIndex = 0;
            this.buttonGetValues.Text = "Get";
            this.buttonGetValues.Click += new System.EventHandler(this.ButtonGetValuesOnClick);
            //
            // tabPageEvent
            //
            this.tabPageEvent.Location = new System.Drawing.Point(4, 25);
            this.tabPageEvent.Name = "tabPageEvent";
            this.tabPageEvent.Size = new System.Drawing.Size(316, 196);
            this.tabPageEvent.Text = "State Event";
            this.tabPageEvent.Controls.Add(this.listBoxStateEvents);
            //
            // listBoxStateEvents
            //
            this.listBoxStateEvents.Location = new System.Drawing.Point(0, 0);
            this.listBoxStateEvents.Name = "listBoxStateEvents";
            this.listBoxStateEvents.Size = new System.Drawing.Size(150, 98);
            this.listBoxStateEvents.TabIndex = 0;
            //
            // TiltControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tabControl);
            this.Name = "TiltControl";
            this.Size = new System.Drawing.Size(324, 248);
            this.Controls.SetChildIndex(this._panelStatusBar, 0);
            this.Controls.SetChildIndex(this.tabControl, 0);
            this.tabControl.ResumeLayout(false);
            this.tabPageStream.ResumeLayout(false);
            this.tabPageGet.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
