namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.BaseControls
{
	using System.Collections.Generic;
	using System.Windows.Forms;
	using Brimeto.Ssi.Components.ControlBuilder;
	using Brimeto.Ssi.Components.ControlBuilder.CE;
	using Brimeto.Ssi.Components.TargetConfiguration;
	using Brimeto.Ssi.Interfaces.TotalStation.Targets;

	/// <summary>
	/// Allows setting and applying configuration to individual targets.
	/// </summary>
	internal partial class TargetControl : UserControl
	{
		/// <summary>
		/// Creates a new TargetControl.
		/// </summary>
		public TargetControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Populates this control with the specified target.
		/// </summary>
		/// <param name="target">The target to populate.  May be null to not display any target.</param>
		/// <param name="readOnly">True if the user shouldn't be able to edit the target, false otherwise.</param>
		public void SetTarget(ITarget target, bool readOnly)
		{
            this.SafeInvoke(() =>
            {
                // Clearing runs before the null check, so passing no target always leaves the
                // panel empty.
                this.Controls.Clear();

                // If nothing was passed in, exit
                if (target == null)
                {
                    return;
                }

                // Build target editing controls for the target
                ITargetConfigurationFactory targetConfigFactory = new TargetConfigurationFactory();
                IControlBuilderFactory controlFactory = new Brimeto.Ssi.Components.ControlBuilder.CE.CEControlBuilderFactory();
                IEnumerable<ITargetConfigurationGroup> groups = targetConfigFactory.CreateConfigurationGroups(target, controlFactory);

                // Add controls for each group and target item.
                foreach (ITargetConfigurationGroup group in groups)
                {
                    foreach (ITargetConfigurationItem item in group.Items)
                    {
                        // Fixed settings are hidden while editing is allowed, but shown when the
                        // whole panel is read-only.
                        if (item.ControlBuilder.ReadOnly && !readOnly)
                        {
                            continue;
                        }

                        // Set before BuildControl so the control is built in the panel's mode.
                        item.ControlBuilder.ReadOnly = readOnly;
                        Control control = (Control)item.ControlBuilder.BuildControl();
                        // A label of "Height" becomes "Height:".
                        string text = item.Text + ":";
                        TargetParameterControl paramControl = new TargetParameterControl(text, control) { Dock = DockStyle.Top };
                        // Rows dock to the top, and WinForms docks the last added control first,
                        // so later rows sit above earlier ones.
                        this.Controls.Add(paramControl);
                    }
                }
            });
		}
	}
}
