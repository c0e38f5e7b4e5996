/*
 * A user control that collects the USB connection parameters, PIN and serial number, for a sensor
 * and hands them out as IConnectionParameter objects. The constructor shows each input panel only
 * when the sensor reports that parameter as supported for USB. The ConnectionParameters property
 * then turns the non-empty text boxes into parameter objects created by that same sensor.
 */
#region Using Directives

using System.Collections.Generic;
using System.Windows.Forms;
using Brimeto.Ssi.Connection;

#endregion

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Connection
{
    internal partial class UsbControl : UserControl, IConnectionControl
    {
        #region Data Members

        private readonly ISensor _sensor;

        #endregion

        #region Construction

        public UsbControl(ISensor sensor)
        {
            InitializeComponent();
            _sensor = sensor;

            // This sets visibility only; ConnectionParameters checks the text of each box, not
            // whether its panel is shown.
            panelPin.Visible = _sensor.IsSupported(ConnectionType.USB, ConnectionParameterType.Pin);
            panelSN.Visible = _sensor.IsSupported(ConnectionType.USB, ConnectionParameterType.SerialNumber);
        }

        #endregion

        #region Public methods

        #region IDispose Members

        /// <summary>
        /// Dispose
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion
        #endregion

        #region IConnectionControl Members

        public ConnectionType ConnectionType
        {
            get { return ConnectionType.USB; }
        }


        public IEnumerable<IConnectionParameter> ConnectionParameters
        {
            // Being an iterator, this runs lazily, so each enumeration re-reads the text boxes and
            // asks the sensor for new parameter objects. Order is PIN, then serial number, and
            // with both boxes empty the sequence is empty.
            get
            {
                if (!string.IsNullOrEmpty(textBoxPIN.Text))
                {
                    // The cast expects the sensor to return an IConnectionParameterPin for this
                    // type; any other object throws InvalidCastException during enumeration, not
                    // here.
                    var param1 = (IConnectionParameterPin)_sensor.CreateConnectionParameter(ConnectionParameterType.Pin);
                    param1.Pin = textBoxPIN.Text;
                    yield return param1;
                }
                if (!string.IsNullOrEmpty(textBoxSN.Text))
                {
                    var param2 = (IConnectionParameterSerialNumber)_sensor.CreateConnectionParameter(ConnectionParameterType.SerialNumber);
                    param2.SerialNumber = textBoxSN.Text;
                    yield return param2;
                }
            }
        }
        #endregion
    }
}
