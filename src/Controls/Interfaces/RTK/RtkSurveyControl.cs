/*
 * Builds the RTK survey screen from what the survey interface reports as supported. The
 * constructor fills the link and correction-source lists and selects the first entry of each.
 * Their change handlers then place the matching settings controls on the Link, Corrections and
 * Features tabs through Replace. Start reads those controls into SurveySettings, or creates a
 * plain link parameter when the link has no control, and starts the survey; End ends it. Both
 * report through the inherited status methods and then refresh the survey state box.
 */
using System;
using System.Windows.Forms;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.RTK
{
    /// <summary>
    /// The RTK survey: the link and the correction source that the survey interface supports, each
    /// with its settings control, the features the source allows, and starting and ending the
    /// survey with those settings.
    /// </summary>
    internal class RtkSurveyControl : StatusControl
    {
        private System.Windows.Forms.Panel panelSurvey;
        private System.Windows.Forms.Label labelLinkTypes;
        private System.Windows.Forms.ComboBox comboBoxLinkTypes;
        private System.Windows.Forms.Label labelCorrectionSources;
        private System.Windows.Forms.ComboBox comboBoxCorrectionSources;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonEnd;
        private System.Windows.Forms.Label labelSurveyState;
        private System.Windows.Forms.TextBox textBoxSurveyState;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageLink;
        private System.Windows.Forms.TabPage tabPageCorrections;
        private System.Windows.Forms.TabPage tabPageFeatures;

        private System.ComponentModel.IContainer components = null;

        private readonly ISsiRtkSurvey _interface;
        /// <summary>
        /// Passed only to the RTX correction source control.
        /// </summary>
        private readonly ISsiPositioning _positioning;

        /// <summary>
        /// Null for a link that has no settings of its own.
        /// </summary>
        private LinkParameterControl _linkParameterControl;
        private CorrectionDataSourceControl _correctionDataSourceControl;
        /// <summary>
        /// Rebuilt with the source type on every correction source change, so the offered features
        /// match the selected source.
        /// </summary>
        private RtkFeaturesControl _rtkFeaturesControl;

        public RtkSurveyControl(ISsiRtkSurvey rtkSurvey, ISsiPositioning positioning)
        {
            _interface = rtkSurvey;
            _positioning = positioning;
            InitializeComponent();

            // The items are the enum values themselves, so the handlers cast SelectedItem straight
            // back to LinkParameterType or CorrectionDataSourceType.
            foreach (var linkType in _interface.ListSupportedLinkParameterTypes())
            {
                comboBoxLinkTypes.Items.Add(linkType);
            }
            foreach (var sourceType in _interface.ListSupportedCorrectionDataSourceTypes())
            {
                comboBoxCorrectionSources.Items.Add(sourceType);
            }
            // Selecting raises SelectedIndexChanged, which puts the settings controls in place.
            comboBoxLinkTypes.SelectedIndex = 0;
            // Selecting index 0 needs at least one supported source; with an empty list the
            // assignment throws and the screen is not built.
            comboBoxCorrectionSources.SelectedIndex = 0;

            // Shows the state as the interface reports it before any button is pressed.
            ShowSurveyState();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ComboBoxLinkTypesOnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the external radio has settings of its own; another link is created as it is.
            var linkType = (LinkParameterType)comboBoxLinkTypes.SelectedItem;
            // For any other link type, Replace clears the page and returns null, which makes Start
            // create the parameter from the combo box.
            _linkParameterControl = Replace(tabPageLink, linkType == LinkParameterType.ExternalRadio
                                                             ? new ExternalRadioControl(_interface)
                                                             : null);
        }

        private void ComboBoxCorrectionSourcesOnSelectedIndexChanged(object sender, EventArgs e)
        {
            var sourceType = (CorrectionDataSourceType)comboBoxCorrectionSources.SelectedItem;
            // RTX via satellite gets a control that also uses positioning; every other source
            // shares EmptyDataSourceControl, given the source type. The cast gives both branches
            // of the conditional one type.
            _correctionDataSourceControl = Replace(tabPageCorrections, sourceType == CorrectionDataSourceType.RtxViaSatellite
                                                                           ? new RTXDataSourceControl(_interface, _positioning)
                                                                           : (CorrectionDataSourceControl)new EmptyDataSourceControl(_interface, sourceType));
            // The features offered depend on the correction source.
            _rtkFeaturesControl = Replace(tabPageFeatures, new RtkFeaturesControl(_interface, sourceType));
        }

        /// <summary>
        /// Disposes the control on the page and puts the new one there, filling it.
        /// </summary>
        private static T Replace<T>(TabPage page, T control) where T : Control
        {
            // Each old control is disposed as well as removed, since a control removed from
            // Controls is not disposed by its former parent.
            foreach (Control old in page.Controls)
            {
                old.Dispose();
            }
            page.Controls.Clear();

            // A null control leaves the page empty, as for a link without settings.
            if (control != null)
            {
                control.Dock = DockStyle.Fill;
                page.Controls.Add(control);
            }
            return control;
        }

        private void ButtonStartOnClick(object sender, EventArgs e)
        {
            SetStatusBegin("Start survey");
            try
            {
                // The link parameter comes from the settings control when one exists; otherwise it
                // is created from the selected link type.
                var linkParameter = _linkParameterControl != null
                                        ? _linkParameterControl.LinkParameter
                                        : _interface.CreateLinkParameter((LinkParameterType)comboBoxLinkTypes.SelectedItem);
                // Both controls read here are set by the constructor's first selection, so neither
                // is null once the screen exists.
                _interface.StartSurvey(new SurveySettings(linkParameter, _correctionDataSourceControl.CorrectionDataSource,
                                                          _rtkFeaturesControl.RtkFeatures));
                SetStatusSuccess("Start survey");
            }
            catch (Exception ex)
            {
                // Any failure, whether from building the settings or from StartSurvey, is caught
                // and shown as a failed status instead of leaving the handler.
                SetStatusFail("Start survey", ex);
            }
            // Refreshed after success and failure alike, so the box shows whatever state the
            // interface is in afterwards.
            ShowSurveyState();
        }

        private void ButtonEndOnClick(object sender, EventArgs e)
        {
            SetStatusBegin("End survey");
            try
            {
                _interface.EndSurvey();
                SetStatusSuccess("End survey");
            }
            catch (Exception ex)
            {
                SetStatusFail("End survey", ex);
            }
            ShowSurveyState();
        }

        private void ShowSurveyState()
        {
            // Shows the enum's ToString name, read afresh each time it is called.
            textBoxSurveyState.Text = _interface.SurveyState.ToString();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelSurvey = new System.Windows.Forms.Panel();
            this.labelLinkTypes = new System.Windows.Forms.Label();
            this.comboBoxLinkTypes = new System.Windows.Forms.ComboBox();
            this.labelCorrectionSources = new System.Windows.Forms.Label();
            this.comboBoxCorrectionSources = new System.Windows.Forms.ComboBox();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonEnd = new System.Windows.Forms.Button();
            this.labelSurveyState = new System.Windows.Forms.Label();
            this.textBoxSurveyState = new System.Windows.Forms.TextBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageLink = new System.Windows.Forms.TabPage();
            this.tabPageCorrections = new System.Windows.Forms.TabPage();
            this.tabPageFeatures = new System.Windows.Forms.TabPage();
            this.panelSurvey.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSurvey
            // 
            this.panelSurvey.Controls.Add(this.labelLinkTypes);
            this.panelSurvey.Controls.Add(this.comboBoxLinkTypes);
            this.panelSurvey.Controls.Add(this.labelCorrectionSources);
            this.panelSurvey.Controls.Add(this.comboBoxCorrectionSources);
            this.panelSurvey.Controls.Add(this.buttonStart);
            this.panelSurvey.Controls.Add(this.buttonEnd);
            this.panelSurvey.Controls.Add(this.labelSurveyState);
            this.panelSurvey.Controls.Add(this.textBoxSurveyState);
            this.panelSurvey.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSurvey.Location = new System.Drawing.Point(0, 0);
            this.panelSurvey.Name = "panelSurvey";
            this.panelSurvey.Size = new System.Drawing.Size(292, 86);
            // 
            // labelLinkTypes
            // 
            this.labelLinkTypes.Location = new System.Drawing.Point(3, 6);
            this.labelLinkTypes.Name = "labelLinkTypes";
            this.labelLinkTypes.Size = new System.Drawing.Size(82, 20);
            this.labelLinkTypes.Text = "Link:";
            // 
            // comboBoxLinkTypes
            // 
            this.comboBoxLinkTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLinkTypes.Location = new System.Drawing.Point(91, 3);
            this.comboBoxLinkTypes.Name = "comboBoxLinkTypes";
            this.comboBoxLinkTypes.Size = new System.Drawing.Size(120, 23);
            this.comboBoxLinkTypes.TabIndex = 0;
            this.comboBoxLinkTypes.SelectedIndexChanged += new System.EventHandler(this.ComboBoxLinkTypesOnSelectedIndexChanged);
            // 
            // labelCorrectionSources
            // 
            this.labelCorrectionSources.Location = new System.Drawing.Point(3, 35);
            this.labelCorrectionSources.Name = "labelCorrectionSources";
            this.labelCorrectionSources.Size = new System.Drawing.Size(82, 20);
            this.labelCorrectionSources.Text = "Corrections:";
            // 
            // comboBoxCorrectionSources
            // 
            this.comboBoxCorrectionSources.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCorrectionSources.Location = new System.Drawing.Point(91, 32);
            this.comboBoxCorrectionSources.Name = "comboBoxCorrectionSources";
            this.comboBoxCorrectionSources.Size = new System.Drawing.Size(120, 23);
            this.comboBoxCorrectionSources.TabIndex = 1;
            this.comboBoxCorrectionSources.SelectedIndexChanged += new System.EventHandler(this.ComboBoxCorrectionSourcesOnSelectedIndexChanged);
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new System.Drawing.Point(217, 3);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(72, 23);
            this.buttonStart.TabIndex = 2;
            this.buttonStart.Text = "Start";
            this.buttonStart.Click += new System.EventHandler(this.ButtonStartOnClick);
            // 
            // buttonEnd
            // 
            this.buttonEnd.Location = new System.Drawing.Point(217, 32);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new System.Drawing.Size(72, 23);
            this.buttonEnd.TabIndex = 3;
            this.buttonEnd.Text = "End";
            this.buttonEnd.Click += new System.EventHandler(this.ButtonEndOnClick);
            // 
            // labelSurveyState
            // 
            this.labelSurveyState.Location = new System.Drawing.Point(3, 63);
            this.labelSurveyState.Name = "labelSurveyState";
            this.labelSurveyState.Size = new System.Drawing.Size(82, 20);
            this.labelSurveyState.Text = "Survey State:";
            // 
            // textBoxSurveyState
            // 
            this.textBoxSurveyState.Location = new System.Drawing.Point(91, 60);
            this.textBoxSurveyState.Name = "textBoxSurveyState";
            this.textBoxSurveyState.ReadOnly = true;
            this.textBoxSurveyState.Size = new System.Drawing.Size(120, 23);
            this.textBoxSurveyState.TabIndex = 4;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageLink);
            this.tabControl.Controls.Add(this.tabPageCorrections);
            this.tabControl.Controls.Add(this.tabPageFeatures);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 86);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(292, 111);
            this.tabControl.TabIndex = 5;
            // 
            // tabPageLink
            // 
            this.tabPageLink.Name = "tabPageLink";
            this.tabPageLink.Text = "Link";
            // 
            // tabPageCorrections
            // 
            this.tabPageCorrections.Name = "tabPageCorrections";
            this.tabPageCorrections.Text = "Corrections";
            // 
            // tabPageFeatures
            // 
            this.tabPageFeatures.Name = "tabPageFeatures";
            this.tabPageFeatures.Text = "Features";
            // 
            // _panelStatusBar
            // 
            this._panelStatusBar.Location = new System.Drawing.Point(0, 197);
            this._panelStatusBar.Size = new System.Drawing.Size(292, 23);
            // 
            // RtkSurveyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.panelSurvey);
            this.Name = "RtkSurveyControl";
            this.Size = new System.Drawing.Size(292, 220);
            this.Controls.SetChildIndex(this.panelSurvey, 0);
            this.Controls.SetChildIndex(this._panelStatusBar, 0);
            this.Controls.SetChildIndex(this.tabControl, 0);
            this.panelSurvey.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
