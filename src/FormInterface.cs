using System.Windows.Forms;

namespace Brimeto.Ssi.Samples.SampleAppCE
{
  /// <summary>
  /// Modal dialog that hosts the screen of one interface. Closing it disposes the screen, which
  /// detaches the screen from the sensor.
  /// </summary>
  internal class FormInterface : Form
  {
    public FormInterface(ISensor sensor, InterfaceConfiguration interfaceConfiguration)
    {
      // Dialog is always maximized
      WindowState = FormWindowState.Maximized;
      AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      AutoScaleMode = AutoScaleMode.Dpi;
      ClientSize = new System.Drawing.Size(292, 312);
      Text = string.Format("{0} - {1}", App.Title, interfaceConfiguration.Name);

      var control = interfaceConfiguration.CreateControl(sensor);
      control.Dock = DockStyle.Fill;
      Controls.Add(control);
    }
  }
}
