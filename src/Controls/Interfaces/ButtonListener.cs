/*
 * Adapts sensor button events into status text lines passed to a callback supplied by the caller.
 * Down, long press and up events each format the button type into a message and forward it.
 */
using System;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
  internal class ButtonListener : Brimeto.Ssi.Interfaces.Display.IButtonListener
  {
    /// <summary>
    /// Invoked directly on whatever thread delivers each button event.
    /// </summary>
    private readonly Action<string> _statusCallback;

    public ButtonListener(Action<string> statusCallback)
    {
      _statusCallback = statusCallback;
    }
    public void OnButtonDown(Brimeto.Ssi.Interfaces.Display.ButtonType type)
    {
      _statusCallback(string.Format("Button {0} down", type));
    }

    public void OnButtonLongPressed(Brimeto.Ssi.Interfaces.Display.ButtonType type)
    {
      _statusCallback(string.Format("Button {0} long pressed", type));
    }

    public void OnButtonUp(Brimeto.Ssi.Interfaces.Display.ButtonType type)
    {
      _statusCallback(string.Format("Button {0} up", type));
    }
  }
}
