using System.Windows.Forms;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.BaseControls
{
    /// <summary>
    /// One row of the target control: the setting's name, and beside it the control that shows it.
    /// </summary>
    internal class TargetParameterControl : UserControl
    {
        public TargetParameterControl(string text, Control control)
        {
            var label = new Label { Text = text, Dock = DockStyle.Left, Width = 110 };
            control.Dock = DockStyle.Fill;
            // The control docked last is laid out first, so the label takes the left edge and the
            // setting's control fills the rest.
            Controls.Add(control);
            Controls.Add(label);
            Height = control.Height;
        }
    }
}
