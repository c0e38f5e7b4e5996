using System.Windows.Forms;
using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.Calibration
{
    /// <summary>
    /// Base of the controls that show one calibration step. Init assigns the step, then the derived
    /// control shows it in OnAfterParameterAssigned.
    /// </summary>
    public class CalibrationStepControl : UserControl
    {
        public ICalibrationStep CalibrationStep { get; private set; }

        public void Init(ICalibrationStep step)
        {
            CalibrationStep = step;
            OnAfterParameterAssigned();
        }

        /// <summary>
        /// Runs once CalibrationStep is assigned.
        /// </summary>
        protected virtual void OnAfterParameterAssigned()
        {
        }
    }
}
