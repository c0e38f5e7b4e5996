/*
 * Settings panel for the internal connection type, which needs no parameters, so its parameter
 * list is always empty.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brimeto.Ssi.Connection;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Connection
{
  public class InternalControl : UserControl, IConnectionControl
  {
    private readonly ISensor _sensor;
    private IContainer components = null;

    public InternalControl(ISensor sensor)
    {
      InitializeComponent();
      _sensor = sensor;
    }

    public ConnectionType ConnectionType { get { return ConnectionType.Internal; } }
    public IEnumerable<IConnectionParameter> ConnectionParameters 
    {
      get
      {
        // yield break returns an empty sequence rather than null, so callers can enumerate it
        // directly.
        yield break;
      }
    }

    /// <summary>
    /// Designer components are freed only on explicit disposal, before the base control cleans up.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // InternalControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Name = "InternalControl";
      this.ResumeLayout(false);
    }
  }
}
