// Stand-in for the Windows CE forms library (see README).
namespace Microsoft.WindowsCE.Forms
{
  using System.ComponentModel;

  /// <summary>
  /// Stand-in for the Windows CE soft keyboard. A desktop has a real keyboard, so it only keeps
  /// whether it is shown.
  /// </summary>
  public class InputPanel : Component
  {
    public InputPanel(IContainer container)
    {
      container.Add(this);
    }

    public bool Enabled { get; set; }
  }
}
