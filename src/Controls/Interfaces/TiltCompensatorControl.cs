/*
 * Shows whether a tilt compensator is enabled and lets the user switch it on or off, reporting
 * each step in the inherited status bar. The constructor reads the state once, and each button
 * calls the compensator and then reads the state again, so the text box shows the device's
 * reported state rather than the button pressed.
 */
using System;
using System.Windows.Forms;
using Brimeto.Ssi.Interfaces.Tilt;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
    internal partial class TiltCompensatorControl : StatusControl
    {
        private readonly ISsiTiltCompensator _compensator;

        public TiltCompensatorControl(ISsiTiltCompensator compensator)
        {
            _compensator = compensator;
            // Runs before UpdateIsOn because it creates textBoxState, which UpdateIsOn writes to.
            InitializeComponent();

            UpdateIsOn();
        }

        private void UpdateIsOn()
        {
            SetStatusBegin("Getting compensator state");
            try
            {
                textBoxState.Text = _compensator.IsCompensatorEnabled ? "On" : "Off";
                SetStatusSuccess("Getting compensator state");
            }
            catch(Exception e)
            {
                SetStatusFail("Getting compensator state", e);
            }
        }

        private void ButtonOnOnClick(object sender, EventArgs e)
        {
            SetStatusBegin("Enabling Compensator");
            try
            {
                _compensator.EnableCompensator();
                // UpdateIsOn runs its own Begin/Success pair on the shared stopwatch, so the time
                // shown by the next line is that of the state read.
                UpdateIsOn();
                SetStatusSuccess("Enabling Compensator");
            }
            catch (Exception ex)
            {
                SetStatusFail("Enabling Compensator", ex);
            }
        }

        private void ButtonOffOnClick(object sender, EventArgs e)
        {
            SetStatusBegin("Disabling Compensator");
            try
            {
                _compensator.DisableCompensator();
                UpdateIsOn();
                SetStatusSuccess("Disabling Compensator");
            }
            catch (Exception ex)
            {
                SetStatusFail("Disabling Compensator", ex);
            }
        }
    }
}
