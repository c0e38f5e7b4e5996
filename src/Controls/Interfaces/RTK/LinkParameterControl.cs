using System.Windows.Forms;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.RTK
{
    /// <summary>
    /// This is a base class for controlls which reads and writes link parameters.<br/>
    /// Use props <see cref="UserControl.Tag"/> to set desired link type.
    /// </summary>
    public class LinkParameterControl : UserControl
    {
        /// <summary>
        /// Control status update.
        /// </summary>
        protected readonly ControlStatusUpdate ControlStatusUpdate;

        /// <summary>
        /// Current running RTK interface.
        /// </summary>
        private ISsiRtkSurvey _rtkSurvey;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.SuspendLayout();
			// 
			// LinkParameterControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Name = "LinkParameterControl";
			this.Size = new System.Drawing.Size(184, 69);
			this.ResumeLayout(false);

        }

        #endregion


        /// <summary>
        /// RTK interface.
        /// </summary>
        protected ISsiRtkSurvey Interface
        {
            get => _rtkSurvey;
            set => _rtkSurvey = value;
        }

        /// <summary>
        /// Link parameter of the link type held in <see cref="Control.Tag"/>.
        /// </summary>
        public virtual ILinkParameter LinkParameter
        {
            get { return Interface.CreateLinkParameter((LinkParameterType)Tag); }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected LinkParameterControl(ISsiRtkSurvey _interface, ControlStatusUpdate controlStatusUpdate)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The status callback is added only by this constructor; with the other constructors
            // ControlStatusUpdate stays null and callers must check it before raising it.
            Interface = _interface;

            // With += a null delegate is ignored, so the field stays null if null is passed.
            ControlStatusUpdate += controlStatusUpdate;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected LinkParameterControl(ISsiRtkSurvey _interface)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            Interface = _interface;
        }

        /// <summary>
        /// Private constructor.
        /// </summary>
        private LinkParameterControl()
        {
            // This constructor skips InitializeComponent, so a control made through it has no
            // designer layout.
            ControlStatusUpdate = null;
            Interface = null;
        }
    }
}
