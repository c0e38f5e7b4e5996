#region Using Directives

using System;
using System.Windows.Forms;
using Brimeto.Ssi.Interfaces.RadioConfiguration;

#endregion

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
    /// <summary>
    /// A demonstration of the Radio Configuration interface class.  This is used to
    /// configure the onboard radio (if one exists).
    /// </summary>
    internal partial class RadioConfigurationControl : StatusControl
    {
        #region Non-public member variables
        private readonly ISsiRadioConfiguration _interface;
        private IRadioConfiguration _currentConfig;
        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="radioConfiguration">The Radio Configuration Interface class</param>
        public RadioConfigurationControl(ISsiRadioConfiguration radioConfiguration)
        {
            InitializeComponent();
            _interface = radioConfiguration;

            // Populate the combo box with the supported radio modes
            foreach (RadioMode mode in _interface.ListSupportedRadioModes())
            {
                comboBoxRadioModes.Items.Add(mode);
            }
            // SelectedIndexChanged is already wired by InitializeComponent, so this sets
            // _currentConfig to a default for the first mode before Get returns.
            comboBoxRadioModes.SelectedIndex = 0;

            Get();
        }
        #endregion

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

        #region Private Methods
        private void Get()
        {
            SetStatusBegin("Getting radio configuration");
            _interface.BeginGetRadioConfiguration(OnGetRadioConfigurationCompleted);
        }
        /// <summary>
        /// May run off the UI thread, so control updates go through SafeInvoke.
        /// </summary>
        private void OnGetRadioConfigurationCompleted(IAsyncResult ar)
        {
            try
            {
                _currentConfig = _interface.EndGetRadioConfiguration(ar);

                // set the status on form controls
                SetStatusSuccess("Getting radio configuration");
            }
            catch (Exception ex)
            {
                SetStatusFail("Getting radio configuration", ex);
            }

            // Runs on success and on failure, so the controls show whatever _currentConfig holds
            // at that point.
            PushConfigToControls();
        }
        private void Set()
        {
            // Copies the user's channel and network ID into the config before it is sent. The mode
            // is not copied here because a mode change already replaced _currentConfig.
            PullConfigFromControls();

            SetStatusBegin("Setting radio configuration");
            _interface.BeginSetRadioConfiguration(_currentConfig, OnSetRadioConfigurationCompleted);
        }
        private void OnSetRadioConfigurationCompleted(IAsyncResult ar)
        {
            try
            {
                _interface.EndSetRadioConfiguration(ar);
                SetStatusSuccess("Setting radio configuration");
            }
            catch (Exception ex)
            {
                SetStatusFail("Setting radio configuration", ex);
            }

        }
        #endregion

        #region UI Events
        private void ButtonGetOnClick(object sender, EventArgs e)
        {
            Get();
        }
        private void ButtonSetOnClick(object sender, EventArgs e)
        {
            Set();
        }

        private void ComboBoxRadioModesOnSelectedIndexChanged(object sender, EventArgs e)
        {
            RadioMode mode = (RadioMode)(comboBoxRadioModes.SelectedItem);
            // Each mode change replaces the config with a new default for that mode, so entered
            // channel and network values are discarded and the new mode's ranges apply.
            _currentConfig = _interface.CreateRadioConfiguration(mode);
            PushConfigToControls();
        }
        #endregion




        /// <summary>
        /// Updates the controls based on the current configuration settings.  To prevent
        /// cross thread exceptions, the actual control update is queued to occur on the main thread
        /// via Invoke.
        /// </summary>
        private void PushConfigToControls()
        {
            this.SafeInvoke(() =>
                {
                    // set min/max boundaries
                    numericUpDownChannel.Minimum = _currentConfig.ChannelMinimum;
                    numericUpDownChannel.Maximum = _currentConfig.ChannelMaximum;
                    numericUpDownNetwork.Minimum = _currentConfig.NetworkIdMinimum;
                    numericUpDownNetwork.Maximum = _currentConfig.NetworkIdMaximum;
                    // The bounds are set before the values so each value falls inside the range
                    // the control accepts.
                    numericUpDownChannel.Value = _currentConfig.Channel;
                    numericUpDownNetwork.Value = _currentConfig.NetworkId;

                    // setup the radio mode.  remove then re-add the event handler
                    // to avoid processing set events because we simply set the equipment as opposed to
                    // doing it via change to the field.
                    comboBoxRadioModes.SelectedIndexChanged -= ComboBoxRadioModesOnSelectedIndexChanged;
                    comboBoxRadioModes.SelectedItem = _currentConfig.Mode;
                    comboBoxRadioModes.SelectedIndexChanged += ComboBoxRadioModesOnSelectedIndexChanged;
                });
        }

        /// <summary>
        /// Simply reads the values of the controls and applies the configuration to the active
        /// configuration class
        /// </summary>
        private void PullConfigFromControls()
        {
            // Decimal to int truncates, but the values stay within the minimum and maximum taken
            // from the config.
            _currentConfig.Channel = (int)numericUpDownChannel.Value;
            _currentConfig.NetworkId = (int)numericUpDownNetwork.Value;
        }
    }
}
