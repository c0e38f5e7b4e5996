/*
 * Shows idle horizontal and vertical angles from an ISsiIdleAngles source and lets the user start
 * or stop streaming them or read them once. The constructor subscribes to the source's angle and
 * streaming-state events, and Dispose unsubscribes from both. Start and Stop use the begin/end
 * asynchronous pattern and report progress through the StatusControl status methods. Event
 * handlers and the Stop callback wrap their text box updates in SafeInvoke.
 */
using System;
using Brimeto.Ssi.Samples.SampleAppCE.Controls;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Components.Core;
using Brimeto.Ssi.Components.Core.Formats;

#region Using directives

using System.Windows.Forms;

#endregion

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
	internal partial class IdleAnglesControl : StatusControl
	{
		private readonly ISsiIdleAngles _idleAngles;

		#region Constructor

		public IdleAnglesControl(ISsiIdleAngles idleAngles)
		{
			_idleAngles = idleAngles;

			// Must run before the streaming-state text box is written below, because it creates
			// that box.
			InitializeComponent();
			
			_idleAngles.StreamingStateChanged += OnStreamingStateChanged;
			
			// Shows the state at construction time; only later changes come through
			// OnStreamingStateChanged.
			this.textBoxStreamingState.Text = _idleAngles.CurrentStreamingState.ToString();
			_idleAngles.IdleAnglesChanged += IdleAnglesOnIdleAnglesChanged;
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The source holds references to these handlers, so without this it would keep
				// calling into the disposed control.
				_idleAngles.StreamingStateChanged -= OnStreamingStateChanged;
				_idleAngles.IdleAnglesChanged -= IdleAnglesOnIdleAnglesChanged;

				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		private void IdleAnglesOnIdleAnglesChanged(object sender, IdleAnglesEventArgs e)
		{
			this.SafeInvoke(() =>
			{
				this.textBoxHA.Text = Units.Angles.Format(e.Angles.HorizontalAngle);
				this.textBoxVA.Text = Units.Angles.Format(e.Angles.VerticalAngle);
			});
		}

		private void ButtonStartOnClick(object sender, EventArgs e)
		{
			SetStatusBegin("Start streaming idle angles");
			// The shared status callback calls EndStartStreamingIdleAngles and reports the outcome
			// under the same label.
			_idleAngles.BeginStartStreamingIdleAngles(
				CreateStatusAsyncCallback("Start streaming idle angles", _idleAngles.EndStartStreamingIdleAngles));
		}

		private void ButtonStopOnClick(object sender, EventArgs e)
		{
			SetStatusBegin("Stop streaming idle angles");
			_idleAngles.BeginStopStreamingIdleAngles(OnStopStreamingIdleAnglesCompleted);
		}

		private void OnStreamingStateChanged(object state, StreamingStateChangedEventArgs e)
		{
			this.SafeInvoke(() => { this.textBoxStreamingState.Text = e.StreamingState.ToString(); });
		}

		private void OnStopStreamingIdleAnglesCompleted(IAsyncResult result)
		{
			try
			{
				// If this throws, the angle boxes keep their last values and only the failure is
				// reported.
				_idleAngles.EndStopStreamingIdleAngles(result);
				
				SetStatusSuccess("Stop streaming idle angles");
				this.SafeInvoke(() =>
				                	{
				                		this.textBoxHA.Text = string.Empty;
				                		this.textBoxVA.Text = string.Empty;
				                	});
			}
			catch (Exception ex)
			{
				SetStatusFail("Stop streaming idle angles", ex);
			}
		}

		private void ButtonGetOnClick(object sender, EventArgs e)
		{
			SetStatusBegin("Getting idle angles");
			try
			{
				// This is a synchronous read on the click handler's thread, so the boxes are set
				// directly without SafeInvoke.
				var angles = _idleAngles.GetIdleAngles();
				SetStatusSuccess("Getting idle angles");

				this.textBoxHA.Text = Units.Angles.Format(angles.HorizontalAngle);
				this.textBoxVA.Text = Units.Angles.Format(angles.VerticalAngle);
			}
			catch (Exception ex)
			{
				SetStatusFail("Getting idle angles", ex);
			}
		}
	}
}
