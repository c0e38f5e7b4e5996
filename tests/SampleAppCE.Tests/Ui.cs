using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SampleAppCE.Tests
{
  /// <summary>
  /// The test thread as the program's UI thread: Wait pumps its messages, and every message box
  /// that opens meanwhile is written down and answered.
  /// </summary>
  internal abstract class Ui : IDisposable
  {
    private readonly System.Windows.Forms.Timer _watcher = new System.Windows.Forms.Timer { Interval = 50 };

    protected Ui()
    {
      Messages = new List<string>();
      Answer = DialogResult.OK;
      _watcher.Tick += (sender, e) => Watch();
      _watcher.Start();
    }

    /// <summary>"caption: text" of every message box shown.</summary>
    public List<string> Messages { get; private set; }

    /// <summary>The button the next message boxes are answered with.</summary>
    public DialogResult Answer { get; set; }

    /// <summary>The form under test.</summary>
    protected abstract Form Window { get; }

    public T Find<T>(string name) where T : Control
    {
      return Find<T>(Window, name);
    }

    public static T Find<T>(Control parent, string name) where T : Control
    {
      return (T)parent.Controls.Find(name, true).First();
    }

    public void Click(string button)
    {
      Find<Button>(button).PerformClick();
    }

    /// <summary>Pumps messages until the condition holds; fails after the time given.</summary>
    public void Wait(Func<bool> condition, string what, double seconds = 10)
    {
      var end = DateTime.Now.AddSeconds(seconds);
      while (!condition())
      {
        Assert.True(DateTime.Now < end, "Timed out waiting for " + what + "; " + Describe());
        Application.DoEvents();
        Thread.Sleep(10);
      }
    }

    /// <summary>Pumps messages for the time given.</summary>
    public void Pump(double seconds)
    {
      var end = DateTime.Now.AddSeconds(seconds);
      Wait(() => DateTime.Now >= end, "the time to pass");
    }

    public virtual void Dispose()
    {
      _watcher.Dispose();
    }

    protected virtual string Describe()
    {
      return "messages: " + string.Join(" | ", Messages);
    }

    /// <summary>Called for each other form that opens, once.</summary>
    protected virtual void OnForm(Form form)
    {
    }

    private readonly HashSet<Form> _seen = new HashSet<Form>();

    private void Watch()
    {
      foreach (var form in Application.OpenForms.Cast<Form>().ToArray())
      {
        var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        if (text != null)
        {
          Messages.Add(form.Text + ": " + text.GetValue(form));
          form.DialogResult = Answer;
        }
        else if (form != Window && _seen.Add(form))
        {
          OnForm(form);
        }
      }
    }
  }
}
