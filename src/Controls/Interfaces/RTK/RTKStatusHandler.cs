/*
 * Callback shape for passing a status text string to a listener.
 */
namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.RTK
{
  public delegate void ControlStatusUpdate(string statusText);

}
