// Stand-in for the instrument SDK (see README): declarations the program uses, no vendor code.
using System;

namespace Brimeto.Ssi.Interfaces
{
  public enum StreamingState
  {
    Stopped,
    Started
  }

  public class StreamingStateChangedEventArgs : EventArgs
  {
    public StreamingStateChangedEventArgs(StreamingState streamingState)
    {
      StreamingState = streamingState;
    }

    public StreamingState StreamingState { get; private set; }
  }

  public enum Parity
  {
    None,
    Odd,
    Even
  }

  public interface ISsiTemperature
  {
    /// <summary>Degrees Celsius.</summary>
    double GetTemperature();
  }
}

namespace Brimeto.Ssi.Interfaces.Display
{
  public enum ButtonType
  {
  }

  public interface IButtonListener
  {
    void OnButtonDown(ButtonType type);
    void OnButtonLongPressed(ButtonType type);
    void OnButtonUp(ButtonType type);
  }
}
