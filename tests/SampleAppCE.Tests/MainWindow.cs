using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Brimeto.Ssi;
using Brimeto.Ssi.Samples.SampleAppCE;
using Xunit;

namespace SampleAppCE.Tests
{
  /// <summary>
  /// The program's main window, started as stubs/start.sh starts it: the stand-in driver where the
  /// program looks for its device driver, the device's documents folder, and the positions file.
  /// The test thread is its UI thread: Wait pumps its messages. Message boxes are answered and
  /// written down; the connect and disconnect dialogs close themselves.
  /// </summary>
  internal sealed class MainWindow : IDisposable
  {
    public const string DocumentsFolder = "/my documents/daldarix";
    private const string DriverFolder = "/Program Files/solvalin/TPsdk/drivers";

    private readonly System.Windows.Forms.Timer _watcher = new System.Windows.Forms.Timer { Interval = 50 };

    public MainWindow(string positionsFile = "positions.txt")
    {
      Directory.CreateDirectory(DriverFolder);
      File.Copy(StandIn.DriverPath, Path.Combine(DriverFolder, "Brimeto.Ssi.Driver.RSeries.dll"), true);
      Directory.CreateDirectory(DocumentsFolder);
      Environment.SetEnvironmentVariable("SSI_MOCK_POSITIONS",
                                         positionsFile == null ? null : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, positionsFile));
      Statuses = new List<string>();
      Messages = new List<string>();
      Dialogs = new List<Form>();
      Answer = DialogResult.OK;
      _watcher.Tick += (sender, e) => Watch();
      _watcher.Start();

      Form = new FormMain();
      Control<Label>("labelStatus").TextChanged += (sender, e) => Statuses.Add(Status);
      Form.Show();
    }

    public FormMain Form { get; private set; }

    /// <summary>Every status text shown, in order.</summary>
    public List<string> Statuses { get; private set; }

    /// <summary>"caption: text" of every message box shown.</summary>
    public List<string> Messages { get; private set; }

    /// <summary>The connect and disconnect dialogs as they were shown.</summary>
    public List<Form> Dialogs { get; private set; }

    /// <summary>The button the next message boxes are answered with.</summary>
    public DialogResult Answer { get; set; }

    /// <summary>Runs on each dialog as it opens, before its own timer closes it.</summary>
    public Action<Form> OnDialog { get; set; }

    public ISensor Sensor
    {
      get { return (ISensor)Field("_sensor"); }
    }

    public string Status
    {
      get { return Control<Label>("labelStatus").Text; }
    }

    public T Control<T>(string name) where T : Control
    {
      return (T)Form.Controls.Find(name, true).Single();
    }

    public void Click(string button)
    {
      Control<Button>(button).PerformClick();
    }

    /// <summary>Calls one of the window's own event handlers, for controls without PerformClick.</summary>
    public void Handle(string handler)
    {
      StandIn.Call(Form, handler, Form, EventArgs.Empty);
    }

    public object Field(string name)
    {
      return typeof(FormMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
    }

    /// <summary>Pumps messages until the condition holds; fails after the time given.</summary>
    public void Wait(Func<bool> condition, string what, double seconds = 10)
    {
      var end = DateTime.Now.AddSeconds(seconds);
      while (!condition())
      {
        Assert.True(DateTime.Now < end, "Timed out waiting for " + what + "; statuses: " + string.Join(" | ", Statuses));
        Application.DoEvents();
        Thread.Sleep(10);
      }
    }

    public void WaitForStatus(string status)
    {
      Wait(() => Statuses.Contains(status), "status " + status);
    }

    /// <summary>Waits until connected with tracking and the survey started, as after the start.</summary>
    public void WaitUntilSurveying()
    {
      Wait(() => Control<Button>("button2").Text == "VRS Started", "the survey");
    }

    public void Dispose()
    {
      _watcher.Dispose();
      if (!Form.IsDisposed)
      {
        typeof(FormMain).GetField("_bEnding", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, true);
        Form.Dispose();
      }
    }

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
        else if ((form is FormConnect || form is FormDisconnect) && !Dialogs.Contains(form))
        {
          Dialogs.Add(form);
          if (OnDialog != null)
            OnDialog(form);
        }
      }
    }
  }
}
