/*
 * A maximized dialog that lets the user pick one of the sensor's supported disconnect modes and
 * close it with OK or Cancel. The caller reads DisconnectMode afterwards. Every way of closing,
 * both buttons and the timer tick, goes through CloseDialog, which sets DialogResult before
 * closing.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using Brimeto.Ssi.Configuration;

#endregion

namespace Brimeto.Ssi.Samples.SampleAppCE
{
    partial class FormDisconnect : Form
    {
        #region Data Members
        private readonly ISensor _sensor;
        #endregion

        public FormDisconnect(ISensor sensor)
        {
            _sensor = sensor;
            WindowState = FormWindowState.Maximized;
            InitializeComponent();

            comboBoxDisconnectMode.Items.Clear();
            // Binding the sensor's list as DataSource fills the items, so the Items.Clear above
            // only drops anything the designer added.
            comboBoxDisconnectMode.DataSource = _sensor.ListSupportedDisconnectModes();
            // Setting SelectedIndex to 0 on an empty list would throw, so an empty mode list
            // leaves nothing selected.
            if (comboBoxDisconnectMode.Items.Count > 0)
                comboBoxDisconnectMode.SelectedIndex = 0;
        }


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

        #region Properties

        /// <summary>
        /// Returns the item selected when it is read, so read it after the dialog returns OK.
        /// </summary>
        public DisconnectMode DisconnectMode
        {
            get
            {
                return (DisconnectMode)comboBoxDisconnectMode.SelectedItem;
            }
        }

        #endregion


        #region Private methods

        private void ButtonCancelOnClick(object sender, EventArgs e)
        {
            CloseDialog(DialogResult.Cancel);
        }

        private void ButtonDisconnectOnClick(object sender, EventArgs e)
        {
            CloseDialog(DialogResult.OK);
        }

        private void CloseDialog(DialogResult result)
        {
            DialogResult = result;
            Close();
        }
        #endregion

        private void FormDisconnect_Load(object sender, EventArgs e)
        {

        }
        private void timerFunction_Tick(object sender, EventArgs e)
        {
            // Disabling first stops a second tick, 500 ms later, from closing the form again.
            timerFunction.Enabled = false;
            CloseDialog(DialogResult.OK);
        }

        private void panelActions_GotFocus(object sender, EventArgs e)
        {

        }
    }
}
