/*
 * Runs an action on a control's UI thread and skips it once the control is disposed.
 */
using System;
using System.Windows.Forms;

namespace Brimeto.Ssi.Samples.SampleAppCE
{
  internal static class ControlExtensions
  {
    public static void SafeInvoke(this Control target, Action action)
    {
      if (target.IsDisposed)
      {
        return;
      }
      try
      {
        if (target.InvokeRequired)
        {
          // Re-enters this method on the UI thread, which repeats the disposal check there.
          target.Invoke(new Action<Control, Action>(SafeInvoke), target, action);
        }
        else
        {
          action();
        }
      }
      catch (ObjectDisposedException)
      {
      }
      
    }
  }
}
