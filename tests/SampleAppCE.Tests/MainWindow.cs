using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Brimeto.Ssi;
using Brimeto.Ssi.Samples.SampleAppCE;

namespace SampleAppCE.Tests
{
  /// <summary>
  /// The program's main window, started as stubs/start.sh starts it: the stand-in driver where the
  /// program looks for its device driver, the device's documents folder, and the positions file.
  /// The connect dialog closes itself; the disconnect dialog is answered with Disconnect.
  /// </summary>
  internal sealed class MainWindow : Ui
  {
    public const string DocumentsFolder = "/my documents/daldarix";
    private const string DriverFolder = "/Program Files/solvalin/TPsdk/drivers";

    private readonly FormMain _form;

    public MainWindow(string positionsFile = "positions.txt")
    {
      Directory.CreateDirectory(DriverFolder);
      File.Copy(StandIn.DriverPath, Path.Combine(DriverFolder, "Brimeto.Ssi.Driver.RSeries.dll"), true);
      Directory.CreateDirectory(DocumentsFolder);
      StandIn.UsePositions(positionsFile);
      Statuses = new List<string>();
      Dialogs = new List<Form>();

      _form = new FormMain();
      Control<Label>("labelStatus").TextChanged += (sender, e) => Statuses.Add(Status);
      _form.Show();
    }

    public FormMain Form
    {
      get { return _form; }
    }

    /// <summary>Every status text shown, in order.</summary>
    public List<string> Statuses { get; private set; }

    /// <summary>The connect and disconnect dialogs as they were shown.</summary>
    public List<Form> Dialogs { get; private set; }

    /// <summary>Runs on each dialog as it opens, before it is closed.</summary>
    public Action<Form> OnDialog { get; set; }

    public ISensor Sensor
    {
      get { return (ISensor)Field("_sensor"); }
    }

    public string Status
    {
      get { return Control<Label>("labelStatus").Text; }
    }

    protected override Form Window
    {
      get { return _form; }
    }

    public T Control<T>(string name) where T : Control
    {
      return Find<T>(name);
    }

    /// <summary>Calls one of the window's own event handlers, for controls without PerformClick.</summary>
    public void Handle(string handler)
    {
      StandIn.Call(_form, handler, _form, EventArgs.Empty);
    }

    public object Field(string name)
    {
      return typeof(FormMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);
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

    public override void Dispose()
    {
      base.Dispose();
      if (!_form.IsDisposed)
      {
        typeof(FormMain).GetField("_bEnding", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(_form, true);
        // The form does not own its timers, so they would go on (start tracking, write timeout
        // lines) after the form.
        ((Timer)Field("timerFunction")).Enabled = false;
        ((Timer)Field("timerTimeOut")).Enabled = false;
        _form.Dispose();
      }
    }

    protected override string Describe()
    {
      return "statuses: " + string.Join(" | ", Statuses) + "; " + base.Describe();
    }

    protected override void OnForm(Form form)
    {
      if (!(form is FormConnect || form is FormDisconnect))
        return;
      Dialogs.Add(form);
      if (OnDialog != null)
        OnDialog(form);
      if (form is FormDisconnect && form.Visible)
        Find<Button>(form, "buttonDisconnect").PerformClick();
    }
  }
}
