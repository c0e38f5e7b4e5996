/*
 * Shows a calibration and lets the user run it. SetCalibration stores the calibration container
 * and calls Init, which rebuilds one step control per calibration step, shows the ignore-warning
 * checkbox only when that parameter is supported, and writes a label listing the slope-distance
 * and vertical-angle requirements. The Run Calibration button collects the parameters and starts
 * the calibration asynchronously. OnCalibrateCompleted finishes the run and reports success or
 * failure through the StatusControl base. SetCalibration must run before the button is used,
 * because every handler reads _calibration.
 */
using System;
using Brimeto.Ssi.Components.Core;
using Brimeto.Ssi.Components.Core.Formats;
using Brimeto.Ssi.Interfaces.Calibration;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.TotalStation.Calibration;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.Calibration
{
    /// <summary>
    /// Summary description for CalibrationUserControl.
    /// </summary>
    internal partial class CalibrationUserControl : StatusControl
    {
        public CalibrationUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Can be called again with a new container. The previous one is detached first, then the
        /// whole view is rebuilt for the new one.
        /// </summary>
        public void SetCalibration(CalibrationContainer calibration)
        {
            if (_calibration != null)
            {
                DeInit();
            }

            _calibration = calibration;

            Init();
        }

        private void DeInit()
        {
           
        }

        private void Init()
        {
            // Steps are rebuilt before the parameter and requirement parts, so each call replaces
            // everything the previous container had shown.
            PouplateSteps();

            //Parameter (Ignore warning)
            cbIgnoreWarning.Enabled =
                _calibration.IsSupported(CalibrationParameterType.IgnoreWarning);

            // An unsupported option is both disabled and hidden, never only greyed out.
            cbIgnoreWarning.Visible =
                cbIgnoreWarning.Enabled;

            //Requirement:
            var requirementLabel = new List<string>();
            // Set only when a recognised requirement type is found. Any other requirement type
            // adds nothing and leaves the label hidden.
            bool validRequirement = false;
            foreach (var requirementType in _calibration.ListSupportedCalibrationRequirementTypes())
            {
                if (requirementType == CalibrationRequirementTypeTotalstation.SlopeDistance)
                {
                    var distanceUnit = new UnitsDistance(DistanceTypes.Meter, 2);
                    var distanceRequirement = _calibration
                        .GetCalibrationRequirement<ICalibrationRequirementSlopeDistance>(CalibrationRequirementTypeTotalstation.SlopeDistance);

                    // The leading space pads the slope-distance part. With both requirements
                    // present the text reads "Requirement:  SD: min - max | VA: min - max".
                    requirementLabel.Add(string.Format(" SD: {0} - {1}",
                        distanceUnit.Format(distanceRequirement.SlopeDistanceMin),
                        distanceUnit.Format(distanceRequirement.SlopeDistanceMax)));

                    validRequirement = true;
                }
                if (requirementType == CalibrationRequirementTypeTotalstation.VerticalAngle)
                {
                    var angleUnit = new UnitsAngle(AngleTypes.Radian, 2);
                    var angleRequirement = _calibration
                        .GetCalibrationRequirement<ICalibrationRequirementVerticalAngle>(
                            CalibrationRequirementTypeTotalstation.VerticalAngle);

                    requirementLabel.Add(string.Format("VA: {0} - {1}",
                        angleUnit.Format(angleRequirement.VerticalAngleMin),
                        angleUnit.Format(angleRequirement.VerticalAngleMax)));

                    validRequirement = true;
                }
            }

            // With no recognised requirements the label still gets the bare "Requirement: " text,
            // but it stays hidden.
            label1.Visible = validRequirement;
            label1.Text = "Requirement: " + string.Join(" | ", requirementLabel.ToArray());
        }

        private void PouplateSteps()
        {
            // The old step controls are disposed once removed, which detaches them from their steps.
            var oldStepControls = panelCalibrationStepControls.Controls.Cast<System.Windows.Forms.Control>().ToArray();
            // Removing the old controls before disposing them keeps the panel from holding
            // disposed children.
            panelCalibrationStepControls.Controls.Clear();
            foreach (var oldStepControl in oldStepControls)
                oldStepControl.Dispose();

            // Each control is docked to the top, and a top-docked control added later appears
            // above earlier ones. Adding the steps in reverse therefore shows the first step at
            // the top of the panel.
            foreach (var step in _calibration.Steps.Reverse())
            {
                CalibrationStepControl control;
                switch (step.Type)
                {
                    case CalibrationStepType.Automatic:
                        control = new CalibrationStepControlAutomatic();
                        break;
                    case CalibrationStepType.Manual:
                        control = new CalibrationStepControlManual();
                        break;
                    case CalibrationStepType.Result:
                        control = new CalibrationStepControlResult();
                        break;
                    default:
                        // Any step type other than Automatic, Manual or Result aborts the rebuild
                        // with this exception.
                        throw new Exception("Unknown calibration step.");
                }

                control.Dock = System.Windows.Forms.DockStyle.Top;

                control.Init(step);

                panelCalibrationStepControls.Controls.Add(control);
            }
        }

        private void buttonRunCalibrationOnClick(object sender, EventArgs e)
        {
            SetStatusBegin("Calibrating " + _calibration.Type);

            // ToArray runs the iterator right away, so the checkbox state is read at the moment of
            // the click.
            var parameter = GetParameter().ToArray();

            // OnCalibrateCompleted is passed as the callback that runs when the calibration
            // finishes.
            _calibration.BeginRunCalibration(parameter, this.OnCalibrateCompleted);
        }

        private void OnCalibrateCompleted(IAsyncResult asyncResult)
        {
            try
            {
                // Failures of the run come out of EndRunCalibration as an exception and are
                // reported as a failed status below.
                _calibration.EndRunCalibration(asyncResult);

                SetStatusSuccess(_calibration.Type + " calibration");
            }
            catch (Exception ex)
            {
                SetStatusFail(_calibration.Type + " calibration", ex);
            }
        }

        /// <summary>
        /// Returns the parameters that will apply.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<ICalibrationParameter> GetParameter()
        {
            //Check to see if ignore warning should apply.
            if (_calibration.IsSupported(CalibrationParameterType.IgnoreWarning))
            {
                // Returns either no parameter or one ignore-warning parameter. Its Ignore flag
                // mirrors the checkbox.
                var ignoreWarning = _calibration.CreateParameter<ICalibrationParameterIgnoreWarning>(CalibrationParameterType.IgnoreWarning);

                ignoreWarning.Ignore = cbIgnoreWarning.Checked;

                yield return ignoreWarning;
            }
        }

        #region Misc. Variables

        /// <summary>
        /// Null until SetCalibration is called. Dispose checks it to decide whether DeInit is
        /// needed.
        /// </summary>
        private Brimeto.Ssi.Interfaces.Calibration.CalibrationContainer _calibration;

        #endregion
    }
}
