using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.RTK
{
    public partial class RtkFeaturesControl : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ISsiRtkSurvey Interface { get; set; }

        #region Component Designer generated code

        public RtkFeaturesControl(ISsiRtkSurvey rtkInterface, CorrectionDataSourceType correctionDataSourceType)
        {
            InitializeComponent();
            Interface = rtkInterface;
            Interface.XFillStateChanged += Interface_XFillStateChanged;
            var supportedFeatureTypes = Interface.ListSupportedRtkFeatureTypes(correctionDataSourceType);
            listViewRtkFeature.Clear();
            foreach (var featureType in supportedFeatureTypes)
            {
                var containsFeature = false;
                if (Interface.SurveySettings != null)
                {
                    if (Interface.SurveySettings.Features != null)
                    {
                        var currentFeatureTypes = Interface.SurveySettings.Features.Where(rtkFeature => rtkFeature.Type == featureType);
                        containsFeature = currentFeatureTypes.Any();
                    }
                }
                listViewRtkFeature.Items.Add(new ListViewItem(featureType.ToString()) { Tag = featureType, Checked = containsFeature});
            }
        }

        private void Interface_XFillStateChanged(object sender, XFillStateChangedEventArgs e)
        {
            txtXFillStatus.SafeInvoke(() => txtXFillStatus.Text = e.State.ToString());
        }


        public IEnumerable<IRtkFeature> RtkFeatures
        {
            get
            {
                _rtkFeatures = new List<IRtkFeature>();
                foreach(var item in listViewRtkFeature.Items)
                {
                    var listViewItem = (ListViewItem) item;
                    if(listViewItem.Checked)
                    {
                        var rtkFeatureType = (RtkFeatureType) listViewItem.Tag;
                        _rtkFeatures.Add(Interface.CreateRtkFeature(rtkFeatureType));
                    }
                }
                return _rtkFeatures;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Interface.XFillStateChanged -= Interface_XFillStateChanged;
            }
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
            listViewRtkFeature = new System.Windows.Forms.ListView();
            panel1 = new System.Windows.Forms.Panel();
            label1 = new System.Windows.Forms.Label();
            txtXFillStatus = new System.Windows.Forms.TextBox();
            panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewRtkFeature
            // 
            this.listViewRtkFeature.CheckBoxes = true;
            this.listViewRtkFeature.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewRtkFeature.Location = new System.Drawing.Point(0, 0);
            this.listViewRtkFeature.Name = "listViewRtkFeature";
            this.listViewRtkFeature.Size = new System.Drawing.Size(245, 150);
            this.listViewRtkFeature.TabIndex = 0;
            this.listViewRtkFeature.View = System.Windows.Forms.View.List;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtXFillStatus);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 150);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(245, 33);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 20);
            this.label1.Text = "XFill State:";
            // 
            // txtXFillStatus
            // 
            this.txtXFillStatus.Location = new System.Drawing.Point(88, 3);
            this.txtXFillStatus.Name = "txtXFillStatus";
            this.txtXFillStatus.ReadOnly = true;
            this.txtXFillStatus.Size = new System.Drawing.Size(100, 23);
            this.txtXFillStatus.TabIndex = 1;
            // 
            // RtkFeaturesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.listViewRtkFeature);
            this.Controls.Add(this.panel1);
            this.Name = "RtkFeaturesControl";
            this.Size = new System.Drawing.Size(245, 183);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView listViewRtkFeature;
        private List<IRtkFeature> _rtkFeatures;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtXFillStatus;
        private System.Windows.Forms.Label label1;
        #endregion
    }
}
