/*
 * Tests drive FormMain in two ways. One is through the MainWindow harness, which copies the driver
 * assembly into the folder the form loads from, sets the positions file, shows the form and
 * records every status text and each connect or disconnect dialog. The other calls private methods
 * on a bare FormMain through StandIn.Call. Window tests wait on status text, clipboard text or
 * button captions, because the form's timers and connect callbacks act after the call that starts
 * them. Tests that write to the device folders wrap those files in SavedFile, so the earlier
 * content, or the absence of the file, comes back when the test ends.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;
using Brimeto.Ssi.Samples.SampleAppCE;
using Xunit;

namespace SampleAppCE.Tests
{
  /// <summary>The main window's jobs, on the stand-in instrument.</summary>
  public class MainWindowTests
  {
    /// <summary>
    /// LoadVRSDetails reads this file and lnkSaveVRS_Click writes it, as the tests below show.
    /// </summary>
    private const string VrsFile = MainWindow.DocumentsFolder + "/vrs.txt";
    /// <summary>
    /// Expected clipboard line for the first record of positions.txt: fix 4, 12, any day/month/year
    /// time, then latitude and longitude with eight decimals and five three-decimal fields. The
    /// time is left open because the test cannot fix it.
    /// </summary>
    private const string PositionLine =
      @"^\$TPGPS,4,12,\d\d/\d\d/\d{4} \d\d:\d\d:\d\d,53\.00000000,-2\.50000000,100\.000,0\.000,0\.000,0\.900,0\.020$";
    /// <summary>
    /// Line with fix 0, count 1, zero coordinates and 999.000 last. It is expected both for an
    /// observation without a coordinate and after six silent timer ticks.
    /// </summary>
    private const string PlaceholderLine =
      @"^\$TPGPS,0,1,\d\d/\d\d/\d{4} \d\d:\d\d:\d\d,0\.00000000,0\.00000000,0\.000,0\.000,0\.000,0\.000,999\.000$";

    [Fact]
    public void StartLoadsTheDriverFromTheDevicePath()
    {
      using (var window = new MainWindow())
      {
        // Sensor reads the form's private _sensor field by reflection. It is non-null only once
        // CreateSensor has loaded the copied driver, and an empty Messages list shows nothing was
        // reported along the way.
        window.Wait(() => window.Sensor != null, "the sensor");
        Assert.Empty(window.Messages);
      }
    }

    [Fact]
    public void AnAssemblyWithoutADriverFailsToLoad()
    {
      using (var form = new FormMain())
      {
        // The SDK assembly sits beside the tests but holds no driver type, so CreateSensor throws
        // ArgumentOutOfRangeException. StandIn.Call unwraps TargetInvocationException, so
        // Assert.Throws sees that type and not the reflection wrapper.
        var sdk = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Brimeto.Ssi.dll");
        Assert.Throws<ArgumentOutOfRangeException>(() => StandIn.Call(form, "CreateSensor", sdk));
      }
    }

    [Fact]
    public void TheFirstTickConnectsOverTheFirstOfferedType()
    {
      // With null, no positions file is set, because the test needs only the connect.
      using (var window = new MainWindow(null))
      {
        object[] offered = null;
        object selected = null;
        // OnDialog runs while the connect dialog is open and before it closes itself, so it can
        // read the combo box as the user would see it.
        window.OnDialog = dialog =>
        {
          var types = (ComboBox)dialog.Controls.Find("comboBoxConnectionType", true).Single();
          offered = types.Items.Cast<object>().ToArray();
          selected = types.SelectedItem;
        };
        window.WaitForStatus("Connected: Stand-in");

        // Exactly these three types in this order, with the first one preselected.
        Assert.Equal(new object[] { ConnectionType.Serial, ConnectionType.USB, ConnectionType.WiFi }, offered);
        Assert.Equal(ConnectionType.Serial, selected);
        // The caption flips once connected, so the same button later disconnects.
        Assert.Equal("Disconnect", window.Control<Button>("buttonConnect").Text);
      }
    }

    [Fact]
    public void PressingConnectWhileConnectingCancelsTheConnect()
    {
      using (var window = new MainWindow(null))
      {
        // The click must land while the status still reads "Connecting ..."; a click after the
        // connect would disconnect instead.
        window.Wait(() => window.Status == "Connecting ...", "connecting");
        window.Click("buttonConnect");

        window.Wait(() => window.Status == "Not connected", "the cancel");
        Assert.Equal(ConnectionState.Disconnected, window.Sensor.ConnectionState);
        Assert.Equal("Connect", window.Control<Button>("buttonConnect").Text);
        Assert.Empty(window.Messages);
      }
    }

    [Fact]
    public void AFailedConnectShowsTheReason()
    {
      using (var window = new MainWindow(null))
      {
        // A serial number that no sensor has makes the connect fail. The message names the number
        // and Serial, the type selected by default.
        window.OnDialog = dialog => dialog.Controls.Find("textBoxSN", true).Single().Text = "X1";
        window.Wait(() => window.Messages.Any(), "the message");

        Assert.Equal("Connect failed: No sensor with serial number X1 on Serial.", window.Messages.Single());
        window.Wait(() => window.Status == "Not connected", "not connected");
      }
    }

    [Fact]
    public void EachObservationGivesTheStatusAndTheClipboardLine()
    {
      // Clearing the clipboard first keeps a line left by an earlier test from satisfying the
      // wait.
      Clipboard.SetDataObject(string.Empty);
      using (var window = new MainWindow())
      {
        // Reading the clipboard pumps messages, so each line is checked as it was read.
        string line = null;
        // The assignment inside the lambda keeps the exact text that met the condition, since a
        // later read could already show the next line.
        window.Wait(() => (line = Clipboard.GetText()).StartsWith("$TPGPS,4,"), "a position");
        Assert.Matches(PositionLine, line);
        Assert.Contains("rtkfix,2.0cm", window.Statuses);

        // The second line of the file has no coordinate.
        window.Wait(() => (line = Clipboard.GetText()).StartsWith("$TPGPS,0,"), "the observation without a coordinate");
        Assert.Matches(PlaceholderLine, line);
        Assert.Contains("Beat Bad", window.Statuses);
        // Tracking has started by the time observations reach the clipboard.
        Assert.Equal("Started", window.Control<Button>("btnStartTracking").Text);
      }
    }

    [Fact]
    public void TheSolutionFollowsThePrecisionWhenTheReceiverGivesNoSolutionType()
    {
      // In this positions file the receiver reports no solution type, so the form has to derive
      // one from the precision.
      using (var window = new MainWindow("precisions.txt"))
      {
        window.WaitForStatus("rtkfix,5.0cm");

        // Take(5) keeps the comparison to the first five readings, in file order: each lower
        // precision gives a better solution name.
        Assert.Equal(new[] { "UNK,15000.0cm", "Auto,9900.0cm", "Dif,300.0cm", "rtkfloat,50.0cm", "rtkfix,5.0cm" },
                     window.Statuses.Where(s => s.EndsWith("cm")).Take(5));
      }
    }

    [Fact]
    public void TheFixNumberComesFromTheStartOfTheSolutionType()
    {
      using (var form = new FormMain())
      {
        // FixDescToNumber is private, so it is reached through reflection.
        Func<string, object> fix = solution => StandIn.Call(form, "FixDescToNumber", solution);

        // The inputs differ in case, so the mapping ignores case. An unknown text such as "UNK"
        // gives 0.
        Assert.Equal(1, fix("Autonomous"));
        Assert.Equal(2, fix("DIFFERENTIAL"));
        Assert.Equal(3, fix("RtkFloat"));
        Assert.Equal(4, fix("RtkFixed"));
        Assert.Equal(0, fix("UNK"));
      }
    }

    [Fact]
    public void TheClipboardLineHasTheCompanionAppsFieldLayout()
    {
      using (var form = new FormMain())
      {
        // Arguments: fix 4, count 12, time, latitude, longitude, height, then 0.9 and 0.02.
        StandIn.Call(form, "CreateComsFile", 4, 12, new DateTime(2020, 2, 1, 10, 0, 0), 53.0, -2.5, 100.0, 0.9, 0.02);

        // 1 February 2020 prints as 01/02/2020, day before month. The two 0.000 fields after the
        // height have no matching argument.
        Assert.Equal("$TPGPS,4,12,01/02/2020 10:00:00,53.00000000,-2.50000000,100.000,0.000,0.000,0.900,0.020",
                     Clipboard.GetText());
      }
    }

    [Fact]
    public void SilenceWritesThePlaceholderLineOnEverySixthTick()
    {
      using (var form = new FormMain())
      {
        var status = form.Controls.Find("labelStatus", true).Single();
        // Two rounds show that the count starts again after each placeholder: five ticks change
        // nothing, and the sixth writes the line and shows "Timeout".
        for (var round = 0; round < 2; round++)
        {
          Clipboard.SetDataObject("before");
          for (var tick = 0; tick < 5; tick++)
            StandIn.Call(form, "timerTimeOut_Tick", form, EventArgs.Empty);
          Assert.Equal("before", Clipboard.GetText());

          StandIn.Call(form, "timerTimeOut_Tick", form, EventArgs.Empty);
          Assert.Equal("Timeout", status.Text);
          Assert.Matches(PlaceholderLine, Clipboard.GetText());
          // Clearing the status keeps the second round's "Timeout" check from passing on the first
          // round's text.
          status.Text = string.Empty;
        }
      }
    }

    [Fact]
    public void TheSurveyStartsOnTheFirstFixWithTheUserPanelsNtripSettings()
    {
      using (var window = new MainWindow())
      {
        // WaitUntilSurveying waits until button2 reads "VRS Started".
        window.WaitUntilSurveying();
        var survey = window.Sensor.GetInterface<ISsiRtkSurvey>();
        var ntrip = (ICorrectionDataSourceNTRIPSettings)survey.SurveySettings.CorrectionDataSource;
        Assert.Equal(SurveyState.Started, survey.SurveyState);
        Assert.Equal("www.vrsnow.co.uk:2101", ntrip.ServerAddress + ":" + ntrip.ServerPort);
        // User, password and mount point come from the user panel's text boxes, whatever they hold
        // at start.
        Assert.Equal(window.Control<TextBox>("txtVRSuser").Text, ntrip.User);
        Assert.Equal(window.Control<TextBox>("txtVRSpass").Text, ntrip.Password);
        Assert.Equal(window.Control<TextBox>("txtVRSmount").Text, ntrip.MountPoint);

        // Ending the survey is checked right after the click, so it takes effect before the click
        // returns.
        window.Click("btnEndVRS");
        Assert.Equal(SurveyState.Ended, survey.SurveyState);
        Assert.Equal("Ended", window.Control<Button>("btnEndVRS").Text);
        Assert.Equal("Re-Start VRS", window.Control<Button>("button2").Text);

        // button2 restarts the same survey interface that was just ended.
        window.Click("button2");
        Assert.Equal(SurveyState.Started, survey.SurveyState);
        Assert.Equal("VRS Started", window.Control<Button>("button2").Text);
      }
    }

    [Fact]
    public void StopTrackingThenDisconnectThenConnectAgain()
    {
      using (var window = new MainWindow())
      {
        window.WaitUntilSurveying();
        // Tracking is stopped first, so the disconnect below starts from a stopped stream.
        window.Click("btnEndTracking");
        Assert.Equal("Stopped", window.Control<Button>("btnEndTracking").Text);
        Assert.Equal(StreamingState.Stopped, window.Sensor.GetInterface<ISsiPositioning>().CurrentStreamingState);

        object[] modes = null;
        var waited = false;
        window.OnDialog = dialog =>
        {
          modes = ((ComboBox)dialog.Controls.Find("comboBoxDisconnectMode", true).Single()).Items.Cast<object>().ToArray();
          // Pumping for a second and then checking Visible shows that the dialog stays open until
          // answered. The harness clicks Disconnect only after OnDialog returns.
          window.Pump(1);
          waited = dialog.Visible;
        };
        window.Click("buttonConnect");
        window.Wait(() => window.Status == "Not connected", "the disconnect");
        // The dialog offers exactly the sensor's supported disconnect modes.
        Assert.Equal(window.Sensor.ListSupportedDisconnectModes().Cast<object>(), modes);
        Assert.True(waited, "the disconnect dialog waits for the user");
        // Cleared so the handler does not look for a disconnect combo box in the next connect
        // dialog, where Single would fail.
        window.OnDialog = null;

        window.Click("buttonConnect");
        window.Wait(() => window.Status == "Connected: Stand-in", "the second connect");
        // The first connect, the disconnect and the second connect.
        Assert.Equal(3, window.Dialogs.Count);
      }
    }

    [Fact]
    public void ExitEndsTheSurveyAndTrackingThenDisconnectsAndClosesWithoutAsking()
    {
      using (var window = new MainWindow())
      {
        window.WaitUntilSurveying();
        // Sensor and interfaces are captured before closing, so the checks below run on the same
        // objects after the form is disposed.
        var sensor = window.Sensor;
        var survey = sensor.GetInterface<ISsiRtkSurvey>();
        var positioning = sensor.GetInterface<ISsiPositioning>();

        window.Click("btnEnd");
        window.Wait(() => window.Form.IsDisposed, "the window to close");

        Assert.Equal(SurveyState.Ended, survey.SurveyState);
        Assert.Equal(StreamingState.Stopped, positioning.CurrentStreamingState);
        Assert.Equal(ConnectionState.Disconnected, sensor.ConnectionState);
        // No messages means Exit closed the window without the quit question.
        Assert.Empty(window.Messages);
      }
    }

    [Fact]
    public void ClosingTheWindowOtherwiseAsksFirst()
    {
      using (var window = new MainWindow(null))
      {
        // Answer is the harness's reply to the question: No keeps the window open, Yes lets it
        // close.
        window.Answer = DialogResult.No;
        window.Form.Close();
        Assert.Equal("Quit Application: Do you want to quit the application now?", window.Messages.Single());
        Assert.False(window.Form.IsDisposed);

        window.Answer = DialogResult.Yes;
        window.Form.Close();
        Assert.True(window.Form.IsDisposed);
      }
    }

    [Fact]
    public void TheUserPanelSavesTheVrsDetailsThatTheNextStartShows()
    {
      using (new SavedFile(VrsFile))
      {
        using (var window = new MainWindow(null))
        {
          // Handle calls the form's private click handlers directly.
          window.Handle("lnkUser_Click");
          Assert.True(window.Control<Panel>("panelVRSUser").Visible);
          Assert.True(((Microsoft.WindowsCE.Forms.InputPanel)window.Field("inputPanel1")).Enabled);

          window.Control<TextBox>("txtVRSuser").Text = "surveyor";
          window.Control<TextBox>("txtVRSpass").Text = "secret";
          window.Control<TextBox>("txtVRSmount").Text = "MOUNT_1";
          window.Handle("lnkSaveVRS_Click");
          // The three details are saved as one comma-separated line with no line break.
          Assert.Equal("surveyor,secret,MOUNT_1", File.ReadAllText(VrsFile));
          Assert.False(window.Control<Panel>("panelVRSUser").Visible);
        }

        using (var window = new MainWindow(null))
        {
          // A new window loads the file at start, and the wait allows for that loading.
          window.Wait(() => window.Control<TextBox>("txtVRSmount").Text == "MOUNT_1", "the saved details");
          Assert.Equal("surveyor", window.Control<TextBox>("txtVRSuser").Text);
          Assert.Equal("secret", window.Control<TextBox>("txtVRSpass").Text);
        }
      }
    }

    [Fact]
    public void AVrsFileWithFewerThanThreeFieldsKeepsTheDefaultsItLacks()
    {
      using (new SavedFile(VrsFile))
      using (var form = new FormMain())
      {
        Func<string, string> text = name => form.Controls.Find(name, true).Single().Text;

        // With two fields, user and password are taken and the mount point keeps its default.
        File.WriteAllText(VrsFile, "surveyor,secret");
        StandIn.Call(form, "LoadVRSDetails");
        Assert.Equal("surveyor/secret/15_TVN_CMR_PLUS", text("txtVRSuser") + "/" + text("txtVRSpass") + "/" + text("txtVRSmount"));

        // After one field, all three boxes show the defaults again, although the previous load had
        // set user and password. Each load therefore resets the defaults, and a single field is
        // not applied.
        File.WriteAllText(VrsFile, "surveyor");
        StandIn.Call(form, "LoadVRSDetails");
        Assert.Equal("vrsuser/vrspass/15_TVN_CMR_PLUS", text("txtVRSuser") + "/" + text("txtVRSpass") + "/" + text("txtVRSmount"));
      }
    }

    [Fact]
    public void CloseStartsTheCompanionAppOnlyWhenItIsThere()
    {
      const string companion = "/program files/solvalin/solvalin.exe";
      var started = Path.Combine(Path.GetTempPath(), "companion-started");
      // The marker is deleted so a leftover from an earlier run cannot pass the check.
      File.Delete(started);
      using (new SavedFile(companion))
      using (var form = new FormMain())
      {
        // With no companion file, the handler must return without error.
        File.Delete(companion);
        StandIn.Call(form, "btnClose2_Click", form, EventArgs.Empty);

        Directory.CreateDirectory(Path.GetDirectoryName(companion));
        // A shell script that creates the marker is made executable, so starting the companion
        // leaves visible evidence.
        File.WriteAllText(companion, "#!/bin/sh\ntouch '" + started + "'\n");
        System.Diagnostics.Process.Start("chmod", "+x '" + companion + "'").WaitForExit();
        StandIn.Call(form, "btnClose2_Click", form, EventArgs.Empty);

        // The process runs on its own, so the marker is polled for up to ten seconds.
        var end = DateTime.Now.AddSeconds(10);
        while (!File.Exists(started) && DateTime.Now < end)
          System.Threading.Thread.Sleep(50);
        Assert.True(File.Exists(started));
      }
    }
  }

  /// <summary>Keeps a file of the device as it was before the test, or its absence.</summary>
  internal sealed class SavedFile : IDisposable
  {
    private readonly string _path;
    private readonly byte[] _content;

    public SavedFile(string path)
    {
      _path = path;
      // Null records that the file was absent. An existing empty file gives an empty array, so it
      // is restored empty rather than deleted.
      _content = File.Exists(path) ? File.ReadAllBytes(path) : null;
    }

    public void Dispose()
    {
      if (_content == null)
        File.Delete(_path);
      else
        File.WriteAllBytes(_path, _content);
    }
  }
}
