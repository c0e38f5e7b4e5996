using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.RTK
{
    /// <summary>
    /// Control allowing setting up an empty data source. It does not have any GUI since
    /// no options can be set for this correction data source
    /// </summary>
    public class EmptyDataSourceControl : CorrectionDataSourceControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Interface">Interface used to setup data source</param>
        /// <param name="correctionDataSourceType">Correction data source type (connection type)</param>
        public EmptyDataSourceControl(ISsiRtkSurvey Interface,
                                CorrectionDataSourceType correctionDataSourceType)
            : base(Interface)
        {
            // Stored before InitializeComponent, so the type is set before any layout code runs.
            _correctionDataSourceType = correctionDataSourceType;
            InitializeComponent();
        }

        /// <summary>
        /// Get the correction data source from the selected correction data source type
        /// </summary>
        public override ICorrectionDataSource CorrectionDataSource
        {
            // Each read creates a new data source from the interface; callers that need the same
            // instance must keep the one they get.
            get { return Interface.CreateCorrectionDataSource(_correctionDataSourceType); }
        }

        #region Component Designer generated code

        /// <summary>
        /// Fixed at construction; this control has no option the user can change.
        /// </summary>
        private readonly CorrectionDataSourceType _correctionDataSourceType;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RTXDataSourceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "RTXDataSourceControl";
            this.Size = new System.Drawing.Size(245, 183);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
