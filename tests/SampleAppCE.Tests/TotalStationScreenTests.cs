/*
 * Tests open each interface screen through the Screen harness. The harness creates the sensor with
 * FormMain's own CreateSensor, connects it over USB, checks that the configuration supports it and
 * hosts the screen in FormInterface. The tests then set text boxes, click buttons or call private
 * handlers, and check control text, the status bar, recorded messages and the sensor's interfaces.
 * Results that arrive later are waited for before any assert. The helpers at the end find
 * calibration step controls, drive the servo screen's turn, turn the telescope directly through
 * ISsiServo as setup, convert radians to rounded degrees and raise Validated through reflection.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Brimeto.Ssi;
using Brimeto.Ssi.Components.Core;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.Servo;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Samples.SampleAppCE;
using Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces;
using Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.Calibration;
using Xunit;

namespace SampleAppCE.Tests
{
  /// <summary>The interface list and the total station's screens, on the stand-in instrument.</summary>
  public class TotalStationScreenTests
  {
    [Fact]
    public void TheInterfaceListShowsWhileConnectedWhatTheSensorSupports()
    {
      // With null, no positions file is set, because only the connection matters here.
      using (var window = new MainWindow(null))
      {
        var list = window.Control<ListView>("listViewInterfaces");
        window.Wait(() => list.Items.Count > 0, "the list");
        // The expected list is App.Interfaces filtered by IsSupported for this sensor, in the same
        // order, so the list view must keep that order.
        var supported = App.Interfaces.Where(i => i.IsSupported(window.Sensor)).Select(i => i.Name).ToArray();
        Assert.Equal(supported, list.Items.Cast<ListViewItem>().Select(i => i.Text));
        Assert.Contains("Search", supported);
        Assert.DoesNotContain("Power", supported);

        // The list stays hidden until panel2 is double-clicked.
        Assert.False(list.Visible);
        window.Handle("panel2_DoubleClick");
        Assert.True(list.Visible);

        // The list view is emptied again on disconnect.
        window.Click("buttonConnect");
        window.Wait(() => window.Status == "Not connected", "the disconnect");
        Assert.Empty(list.Items);
      }
    }

    [Fact]
    public void SensorScreenListsTheSensorsProperties()
    {
      using (var screen = new Screen(InterfaceConfiguration.Sensor))
      {
        // Each row is turned into "name=value" from its first two subitems.
        var rows = screen.Find<ListView>("listView").Items.Cast<ListViewItem>()
                         .Select(i => i.SubItems[0].Text + "=" + i.SubItems[1].Text);
        // The warranty date is formatted with ToShortDateString, so the expectation follows the
        // same culture as the screen.
        Assert.Equal(new[]
                     {
                       "Name=Stand-in", "Model=Stand-in GNSS and total station", "SerialNumber=SI000001",
                       "Firmware=1.0.0.0", "ReceiverId=1", "FirmwareWarrantyDate=" + new DateTime(2030, 12, 31).ToShortDateString(),
                       "NumberOfChannels=72"
                     }, rows);
      }
    }

    [Fact]
    public void ReticleScreenShowsAndSetsTheBrightness()
    {
      using (var screen = new Screen(InterfaceConfiguration.Reticle))
      {
        var brightness = screen.Find<NumericUpDown>("numericUpDownBrightness");
        // The box opens showing the brightness read from the sensor.
        Assert.Equal(5, brightness.Value);

        brightness.Value = 8;
        screen.Click("buttonSet");
        Assert.StartsWith("Setting reticle brightness ok", screen.Status);
        // The brightness is read back through the interface, so the set reached the sensor.
        Assert.Equal(8, screen.Sensor.GetInterface<ISsiReticle>().GetReticleBrightness());

        // The NumericUpDown Value setter throws when a value lies outside Minimum and Maximum.
        // Accepting 50 therefore means the 0 to 10 range is enforced by the sensor, and the failed
        // set leaves 8 in place.
        brightness.Value = 50;
        screen.Click("buttonSet");
        Assert.StartsWith("Setting reticle brightness failed (The reticle brightness is 0 to 10.", screen.Status);
        Assert.Equal(8, screen.Sensor.GetInterface<ISsiReticle>().GetReticleBrightness());
      }
    }

    [Fact]
    public void ACalibrationRunsItsStepsInOrderAndTheResultListsTheErrors()
    {
      using (var screen = new Screen(InterfaceConfiguration.Calibration))
      {
        var types = screen.Find<ComboBox>("comboBoxCalibrationTypes");
        // The picker offers three calibration types, in this order.
        Assert.Equal(new object[] { CalibrationType.Compensator, CalibrationType.CollimationError, CalibrationType.TrunnionAxisError },
                     types.Items.Cast<object>());
        types.SelectedItem = CalibrationType.CollimationError;
        // Selecting a type shows its requirement and the ignore-warning box.
        Assert.Equal("Requirement:  SD: 10.00 - 300.00 | VA: 1.41 - 1.73",
                     Ui.Find<Label>(screen.Find<Panel>("panelRunCalibration"), "label1").Text);
        Assert.True(screen.Find<CheckBox>("cbIgnoreWarning").Visible);
        // Step needs exactly one control of each type in the panel. The same controls are reused
        // for every run.
        var manual = Step<CalibrationStepControlManual>(screen);
        var automatic = Step<CalibrationStepControlAutomatic>(screen);
        var result = Step<CalibrationStepControlResult>(screen);

        screen.Click("buttonRunCalibration");
        // While the manual step waits, the picker is disabled and the automatic step has not
        // started, so the steps run one at a time.
        screen.Wait(() => State(manual) == "WaitingForConfirmation", "the manual step");
        Assert.False(types.Enabled);
        Assert.Equal("Waiting", State(automatic));

        Ui.Find<Button>(manual, "buttonOK").PerformClick();
        screen.Wait(() => State(automatic) == "WaitingForConfirmation", "the automatic step");
        Ui.Find<Button>(automatic, "buttonOK").PerformClick();
        screen.Wait(() => State(result) == "Completed", "the result");
        // The collimation calibration lists two errors.
        Assert.Equal(new[] { "Horizontal Collimation Error", "Vertical Collimation Error" },
                     Ui.Find<ListView>(result, "listView").Items.Cast<ListViewItem>().Select(i => i.Text));

        // Confirming the result ends the run: the status reports success, the picker is enabled
        // again, and the errors stay listed.
        Ui.Find<Button>(result, "buttonOK").PerformClick();
        screen.WaitForStatus("CollimationError calibration ok");
        screen.Wait(() => types.Enabled, "the picker");
        Assert.Equal(2, Ui.Find<ListView>(result, "listView").Items.Count);

        // A second run lists the errors once more, in place of the first run's.
        screen.Click("buttonRunCalibration");
        screen.Wait(() => State(manual) == "WaitingForConfirmation", "the manual step again");
        Ui.Find<Button>(manual, "buttonOK").PerformClick();
        screen.Wait(() => State(automatic) == "WaitingForConfirmation", "the automatic step again");
        Ui.Find<Button>(automatic, "buttonOK").PerformClick();
        screen.Wait(() => State(result) == "Completed", "the result again");
        // Two rows again, not four, so the second run replaces the first run's rows.
        Assert.Equal(2, Ui.Find<ListView>(result, "listView").Items.Count);
      }
    }

    [Fact]
    public void CancelEndsACalibrationAndAnUnmetRequirementStopsItUnlessIgnored()
    {
      using (var screen = new Screen(InterfaceConfiguration.Calibration))
      {
        screen.Find<ComboBox>("comboBoxCalibrationTypes").SelectedItem = CalibrationType.TrunnionAxisError;
        var manual = Step<CalibrationStepControlManual>(screen);
        var automatic = Step<CalibrationStepControlAutomatic>(screen);

        screen.Click("buttonRunCalibration");
        screen.Wait(() => State(manual) == "WaitingForConfirmation", "the manual step");
        // Cancelling at the manual step fails the run with the cancel reason. The automatic step
        // stays Waiting, so it never started.
        Ui.Find<Button>(manual, "buttonCancel").PerformClick();
        screen.WaitForStatus("TrunnionAxisError calibration failed (The calibration was cancelled.)");
        Assert.Equal("Waiting", State(automatic));

        // The telescope is level, while the trunnion axis is calibrated on a steep target.
        screen.Click("buttonRunCalibration");
        screen.Wait(() => State(manual) == "WaitingForConfirmation", "the manual step");
        Ui.Find<Button>(manual, "buttonOK").PerformClick();
        // The requirement is checked only after the manual step is confirmed.
        screen.WaitForStatus("TrunnionAxisError calibration failed (The VerticalAngle is outside the calibration's requirement.");

        // With warnings ignored, the same unmet requirement no longer stops the run, and it
        // reaches the automatic step.
        screen.Find<CheckBox>("cbIgnoreWarning").Checked = true;
        screen.Click("buttonRunCalibration");
        screen.Wait(() => State(manual) == "WaitingForConfirmation", "the manual step");
        Ui.Find<Button>(manual, "buttonOK").PerformClick();
        screen.Wait(() => State(automatic) == "WaitingForConfirmation", "the automatic step");
      }
    }

    [Fact]
    public void ServoFocusScreenSendsTheDistance()
    {
      using (var screen = new Screen(InterfaceConfiguration.ServoFocus))
      {
        // The distance box opens at 25.000, with three decimals.
        Assert.Equal("25.000", screen.Find<TextBox>("textBoxSlopeDistance").Text);
        screen.Click("buttonFocus");
        screen.WaitForStatus("Set Focus Success ok");

        screen.Find<TextBox>("textBoxSlopeDistance").Text = "0.5";
        screen.Click("buttonFocus");
        // 0.5 m is below the range the sensor accepts, so the failure comes from the sensor with
        // its reason.
        screen.WaitForStatus("Change focus distance failed (The telescope focuses from 1.5 m to 10000 m.");

        screen.Find<TextBox>("textBoxSlopeDistance").Text = "far";
        screen.Click("buttonFocus");
        // Text that is not a number is reported in the status before the click returns, with no
        // wait. Only the prefix is asserted because the reason is whatever the parse failure
        // gives.
        Assert.StartsWith("Change focus distance failed (", screen.Status);
      }
    }

    [Fact]
    public void ServoScreenTurnsToTheAnglesOfEachParameterType()
    {
      using (var screen = new Screen(InterfaceConfiguration.Servo))
      {
        var types = screen.Find<ComboBox>("comboBoxParameterTypes");
        // The picker lists every TurnToParameterType value, in enum order.
        Assert.Equal(Enum.GetValues(typeof(TurnToParameterType)).Cast<object>(), types.Items.Cast<object>());
        var idleAngles = screen.Sensor.GetInterface<ISsiIdleAngles>();

        types.SelectedItem = TurnToParameterType.HorizontalAndVerticalAngle;
        // Only the both-angles type shows the slope distance panel.
        Assert.True(screen.Find<Panel>("panelSlopeDistance").Visible);
        TurnTo(screen, "10", "80");
        Assert.Equal(new[] { 10.0, 80.0 }, Degrees(idleAngles.GetIdleAngles()));

        types.SelectedItem = TurnToParameterType.HorizontalAngle;
        Assert.False(screen.Find<Panel>("panelSlopeDistance").Visible);
        TurnTo(screen, "20", "0");
        // The vertical angle stays at 80 although its box reads 0, so a horizontal-only turn
        // ignores the vertical box.
        Assert.Equal(new[] { 20.0, 80.0 }, Degrees(idleAngles.GetIdleAngles()));

        types.SelectedItem = TurnToParameterType.VerticalAngle;
        TurnTo(screen, "0", "85");
        // Likewise, the horizontal angle stays at 20 for a vertical-only turn.
        Assert.Equal(new[] { 20.0, 85.0 }, Degrees(idleAngles.GetIdleAngles()));
      }
    }

    [Fact]
    public void ServoScreenChecksTheAnglesAndWritesThemBackInItsUnits()
    {
      using (var screen = new Screen(InterfaceConfiguration.Servo))
      {
        var horizontal = screen.Find<TextBox>("textBoxHAngle");
        horizontal.Text = "45";
        // The private Validating handler is called directly with a fresh CancelEventArgs. It
        // rewrites "45" as "45.0000", with four decimals.
        StandIn.Call(screen.Find<ServoControl>("ServoControl"), "TextBoxAngleValidating", horizontal,
                     new System.ComponentModel.CancelEventArgs());
        Assert.Equal("45.0000", horizontal.Text);

        horizontal.Text = "north";
        screen.Click("buttonTurnTo");
        horizontal.Text = "-10";
        screen.Click("buttonTurnTo");
        // Both bad inputs, text and a negative angle, are reported as messages.
        Assert.Equal(2, screen.Messages.Count);
        Assert.StartsWith("Error while parsing parameter values.: ", screen.Messages[0]);
        Assert.StartsWith("Invalid Values: An angle is from 0 up to 360°.", screen.Messages[1]);
        // The turn state is still Idle, so neither click started a turn.
        Assert.Equal("Idle", screen.Find<TextBox>("textBoxTurnToState").Text);

        // A speed or focus distance out of the instrument's range fails the turn itself.
        screen.Find<ComboBox>("comboBoxParameterTypes").SelectedItem = TurnToParameterType.HorizontalAndVerticalAngle;
        // The both-angles type makes the slope distance panel and its check box usable for the
        // focus case below.
        horizontal.Text = "10";
        screen.Find<CheckBox>("checkBoxSpeed").Checked = true;
        screen.Find<TextBox>("textBoxSpeed").Text = "90";
        screen.Click("buttonTurnTo");
        screen.WaitForStatus("Turn to failed (The telescope turns at most 45° a second.");
        // The speed goes back within range first, so the next failure comes only from the focus
        // distance.
        screen.Find<TextBox>("textBoxSpeed").Text = "45";
        screen.Find<CheckBox>("checkBoxSlopeDistance").Checked = true;
        screen.Find<TextBox>("textBoxSlopeDistance").Text = "0.5";
        screen.Click("buttonTurnTo");
        screen.WaitForStatus("Turn to failed (The telescope focuses from 1.5 m to 10000 m.");
      }
    }

    [Fact]
    public void JoystickScreenTurnsByItsButtonsAndByDraggingTheKnob()
    {
      using (var screen = new Screen(InterfaceConfiguration.Joystick))
      {
        var state = screen.Find<TextBox>("textBoxTurningState");
        var idleAngles = screen.Sensor.GetInterface<ISsiIdleAngles>();
        // The right button keeps turning until Stop, and the 0.3 s pump lets it move.
        screen.Click("buttonRight");
        screen.Wait(() => state.Text == "Turning", "the turn");
        screen.Pump(0.3);
        screen.Click("buttonStop");
        screen.Wait(() => state.Text == "Idle", "the stop");
        var turned = idleAngles.GetIdleAngles();
        // GetIdleAngles returns radians. The horizontal angle grew by a small amount, and the
        // vertical angle stayed at π/2, 90°, to six places.
        Assert.InRange(turned.HorizontalAngle, 0.01, 0.5);
        Assert.Equal(Math.PI / 2, turned.VerticalAngle, 6);

        // Drag the knob 20 pixels down and let go: a variable turn, downwards only.
        var joystick = screen.Find<JoystickControl>("JoystickControl");
        var knob = screen.Find<PictureBox>("pictureBox1");
        // Mouse down at (10, 10), a move to (10, 30) and mouse up call the private handlers
        // directly. This replays a 20-pixel drag straight down.
        StandIn.Call(joystick, "JoystickOnDown", knob, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
        StandIn.Call(joystick, "JoystickOnMove", knob, new MouseEventArgs(MouseButtons.Left, 0, 10, 30, 0));
        StandIn.Call(joystick, "JoystickOnUp", knob, new MouseEventArgs(MouseButtons.Left, 1, 10, 30, 0));
        // The turn is still running after the button is released, until Stop.
        screen.Wait(() => state.Text == "Turning", "the dragged turn");
        // A later move with no button pressed leaves the knob at (44, 44).
        StandIn.Call(joystick, "JoystickOnMove", knob, new MouseEventArgs(MouseButtons.None, 0, 10, 20, 0));
        Assert.Equal(new System.Drawing.Point(44, 44), knob.Location);
        screen.Pump(0.3);
        screen.Click("buttonStop");
        var dragged = idleAngles.GetIdleAngles();
        // The horizontal angle is unchanged and the vertical angle grew, so the drag turned only
        // vertically.
        Assert.Equal(turned.HorizontalAngle, dragged.HorizontalAngle, 6);
        Assert.True(dragged.VerticalAngle > turned.VerticalAngle);
      }
    }

    [Fact]
    public void IdleAnglesScreenGetsAndStreamsTheAngles()
    {
      using (var screen = new Screen(InterfaceConfiguration.IdleAngles))
      {
        screen.Click("buttonGet");
        // A single Get shows both angles with four decimals.
        Assert.Equal("0.0000/90.0000", screen.Find<TextBox>("textBoxHA").Text + "/" + screen.Find<TextBox>("textBoxVA").Text);

        screen.Click("buttonStart");
        screen.Wait(() => screen.Find<TextBox>("textBoxStreamingState").Text == "Started", "the stream");
        // The angle is changed through the servo, not the screen, so only the stream can bring
        // 30.0000 into the box.
        Turn(screen, 30, 90);
        screen.Wait(() => screen.Find<TextBox>("textBoxHA").Text == "30.0000", "the streamed angle");

        screen.Click("buttonStop");
        screen.Wait(() => screen.Find<TextBox>("textBoxStreamingState").Text == "Stopped", "the stop");
        // Stopping the stream empties the angle boxes.
        screen.Wait(() => screen.Find<TextBox>("textBoxHA").Text == string.Empty, "the boxes cleared");
      }
    }

    [Fact]
    public void TargetsScreenEditsTheTargetThatSearchShows()
    {
      using (var screen = new Screen(InterfaceConfiguration.Targets))
      {
        // Each child of TargetControl is a row holding exactly one label.
        var labels = screen.Find<Control>("TargetControl").Controls.Cast<Control>().Select(c => c.Controls.OfType<Label>().Single().Text);
        Assert.Equal(new[] { "Target type:", "Prism constant:" }, labels);
        // The last row's text box holds the prism constant.
        var constant = screen.Find<Control>("TargetControl").Controls.Cast<Control>().Last().Controls.OfType<TextBox>().Single();

        constant.Text = "0.03";
        // Validated is raised by reflection, so the check runs as it does when focus leaves the
        // box. 0.03 is kept, while 5 is rejected and the box returns to 0.03.
        Validated(constant);
        Assert.Equal("0.03", constant.Text);
        constant.Text = "5";
        Validated(constant);
        Assert.Equal("0.03", constant.Text);

        using (var search = new Form())
        {
          // The search control is built from the same sensor and placed on a plain form outside
          // FormInterface.
          var control = InterfaceConfiguration.Search.CreateControl(screen.Sensor);
          search.Controls.Add(control);
          var current = Ui.Find<Control>(control, "targetControlCurrent").Controls.Cast<Control>()
                          .SelectMany(row => row.Controls.Cast<Control>()).Select(c => c.Text);
          // The search control shows 0.03, so the constant edited on the targets screen reached
          // the sensor.
          Assert.Equal(new[] { "1", "Id:", "Prism", "Target type:", "0.03", "Prism constant:" }, current);
        }
      }
    }

    [Fact]
    public void TiltCompensatorScreenSwitchesTheCompensator()
    {
      using (var screen = new Screen(InterfaceConfiguration.TiltCompensator))
      {
        var state = screen.Find<TextBox>("textBoxState");
        // The compensator starts out on.
        Assert.Equal("On", state.Text);
        screen.Click("buttonOff");
        Assert.Equal("Off", state.Text);
        // Switching off is checked on the sensor as well as in the text.
        Assert.False(screen.Sensor.GetInterface<Brimeto.Ssi.Interfaces.Tilt.ISsiTiltCompensator>().IsCompensatorEnabled);
        screen.Click("buttonOn");
        Assert.Equal("On", state.Text);
      }
    }

    [Fact]
    public void TiltScreenStreamsGetsAndLogsTheLevelState()
    {
      using (var screen = new Screen(InterfaceConfiguration.Tilt))
      {
        screen.Click("buttonStreamStart");
        screen.Wait(() => screen.Find<TextBox>("textBoxStreamState").Text == "InRange", "the streamed tilt");
        Assert.Equal("Started", screen.Find<TextBox>("textBoxStreamingState").Text);
        // The first streamed reading: state InRange, with the sighting value shown to four
        // decimals.
        Assert.Equal("0.0324", screen.Find<TextBox>("textBoxStreamSighting").Text);

        // Turned towards the lean, the tilt along the line of sight is more than the compensator takes.
        Turn(screen, 45, 90);
        // The state-change list gains its second entry only when the state changes, and that entry
        // ends with OutOfRange.
        screen.Wait(() => screen.Find<ListBox>("listBoxStateEvents").Items.Count == 2, "the state change");
        Assert.EndsWith("OutOfRange", (string)screen.Find<ListBox>("listBoxStateEvents").Items[1]);

        // The second tab reads the values once, and they agree with the new state.
        screen.Find<TabControl>("tabControl").SelectedIndex = 1;
        screen.Click("buttonGetValues");
        screen.Wait(() => screen.Find<TextBox>("textBoxGetState").Text == "OutOfRange", "the tilt read");
        Assert.Equal("0.0458/0.0000", screen.Find<TextBox>("textBoxGetSighting").Text + "/" + screen.Find<TextBox>("textBoxGetTrunnion").Text);

        // Back on the first tab, the stream is stopped and the state reads Stopped.
        screen.Find<TabControl>("tabControl").SelectedIndex = 0;
        screen.Click("buttonStreamStop");
        screen.Wait(() => screen.Find<TextBox>("textBoxStreamingState").Text == "Stopped", "the stop");
      }
    }

    [Fact]
    public void TrackingScreenShowsEachMeasurementAndFailsAnInvalidOne()
    {
      using (var screen = new Screen(InterfaceConfiguration.Tracking))
      {
        var rows = screen.Find<ListView>("listView");
        screen.Click("buttonStart");
        // A complete measurement fills three rows: two angles and the slope distance.
        screen.Wait(() => rows.Items.Count == 3, "a measurement");
        Assert.Equal("Tracking", screen.Find<TextBox>("textBoxTrackingState").Text);
        Assert.Equal(new[] { "Horizontal angle=0.0000", "Vertical angle=90.0000", "Slope distance=25.000" },
                     rows.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + "=" + i.SubItems[1].Text));

        Turn(screen, 10, 90);
        // Turning off the prism makes the measurement fail with its reason.
        screen.WaitForStatus("New Tracking Observations failed (The prism is not in sight.)");
        // The failed measurement leaves only the two angle rows, without a distance.
        Assert.Equal(new[] { "Horizontal angle=10.0000", "Vertical angle=90.0000" },
                     rows.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + "=" + i.SubItems[1].Text));

        screen.Click("buttonStop");
        screen.Wait(() => screen.Find<TextBox>("textBoxTrackingState").Text == "Stopped", "the stop");
      }
    }

    [Fact]
    public void SearchFindsThePrismInItsWindowAndStopsWhenAsked()
    {
      using (var screen = new Screen(InterfaceConfiguration.Search))
      {
        var idleAngles = screen.Sensor.GetInterface<ISsiIdleAngles>();
        var states = new System.Collections.Generic.List<string>();
        // Every text the search state box takes is recorded, so the full sequence can be checked.
        screen.Find<TextBox>("textBoxSearchState").TextChanged += (s, e) => states.Add(((Control)s).Text);

        // Starting 3° off in each axis, the search ends on the prism at 0° and 90°.
        Turn(screen, 3, 93);
        screen.Click("buttonSearch");
        screen.WaitForStatus("Start Search ok");
        Assert.Equal(new[] { 0.0, 90.0 }, Degrees(idleAngles.GetIdleAngles()));
        screen.Wait(() => states.LastOrDefault() == "Idle", "the idle state");
        // Exactly Searching then Idle, with no other state in between.
        Assert.Equal(new[] { "Searching", "Idle" }, states);

        // On the second tab the search finds the prism from 355° as well, across the 360°/0°
        // boundary.
        screen.Find<TabControl>("tabControl1").SelectedIndex = 1;
        Turn(screen, 355, 90);
        screen.Click("buttonSearch");
        screen.WaitForStatus("Start Search ok");
        Assert.Equal(new[] { 0.0, 90.0 }, Degrees(idleAngles.GetIdleAngles()));

        // Far from the prism the search sweeps its window, until Stop.
        Turn(screen, 90, 90);
        screen.Find<TextBox>("textBoxHaOnly").Text = "120°";
        // The second click stops a search still in progress, so the button toggles between
        // starting and stopping.
        screen.Click("buttonSearch");
        screen.Pump(0.3);
        screen.Click("buttonSearch");
        screen.WaitForStatus("Start Search failed (The search was stopped.)");
        screen.Wait(() => screen.Find<Button>("buttonSearch").Text == "Search", "the search button");
        // The telescope moved off 90° before the stop but stayed at or below 120°.
        Assert.InRange(Degrees(idleAngles.GetIdleAngles())[0], 90.5, 120);
      }
    }

    [Fact]
    public void SearchRefusesBadAnglesAndTheCurrentTargetTab()
    {
      using (var screen = new Screen(InterfaceConfiguration.Search))
      {
        // A 0° window is rejected.
        screen.Find<TextBox>("textBoxHA").Text = "0°";
        screen.Click("buttonSearch");
        // Text that is not an angle is rejected.
        screen.Find<TextBox>("textBoxHA").Text = "wide";
        screen.Click("buttonSearch");
        // The third tab, the current target, is refused as a search type.
        screen.Find<TabControl>("tabControl1").SelectedIndex = 2;
        screen.Click("buttonSearch");

        // Each of the three refusals adds one message.
        Assert.Equal(3, screen.Messages.Count);
        Assert.StartsWith(": Invalid angles: A search window is above 0° and at most 360°.", screen.Messages[0]);
        Assert.Equal(": Error while parsing search angles.", screen.Messages[1]);
        Assert.Equal(": Invalid search parameter type", screen.Messages[2]);
        // The target box still shows Prism after the refusals.
        Assert.Equal("Prism", screen.Find<TextBox>("textBoxTarget").Text);
      }
    }

    [Fact]
    public void TemperatureControlShowsTheInstrumentsTemperature()
    {
      // The sensor is connected without a screen, and the control is built on its temperature
      // interface alone. Both are disposed by the using blocks.
      var sensor = Screen.ConnectedSensor();
      using (sensor)
      using (var control = new TemperatureControl(sensor.GetInterface<ISsiTemperature>()))
      {
        // The temperature is shown with one decimal.
        Assert.Equal("20.0", Ui.Find<TextBox>(control, "textBoxTemperature").Text);
      }
    }

    private static T Step<T>(Screen screen) where T : CalibrationStepControl
    {
      // Single throws when the panel holds none or more than one control of type T.
      return screen.Find<Panel>("panelCalibrationStepControls").Controls.OfType<T>().Single();
    }

    private static string State(CalibrationStepControl step)
    {
      // Each step control shows its progress in its own textBoxState.
      return Ui.Find<TextBox>(step, "textBoxState").Text;
    }

    /// <summary>
    /// The waits come in order: Turning first, so the later Idle wait cannot pass on the state from
    /// before the turn. The status then has to confirm that the turn succeeded.
    /// </summary>
    private static void TurnTo(Screen screen, string horizontal, string vertical)
    {
      screen.Find<TextBox>("textBoxHAngle").Text = horizontal;
      screen.Find<TextBox>("textBoxVAngle").Text = vertical;
      screen.Click("buttonTurnTo");
      screen.Wait(() => screen.Find<TextBox>("textBoxTurnToState").Text == "Turning", "the turn");
      screen.WaitForStatus("Turn to ok");
      screen.Wait(() => screen.Find<TextBox>("textBoxTurnToState").Text == "Idle", "the end of the turn");
    }

    /// <summary>Turns the telescope through the stand-in's servo, as setup for a screen.</summary>
    private static void Turn(Screen screen, double horizontal, double vertical)
    {
      var servo = screen.Sensor.GetInterface<ISsiServo>();
      var angles = (ITurnToParameterAngle)servo.CreateTurnToParameter(TurnToParameterType.HorizontalAndVerticalAngle);
      // Degrees become radians: for example, 90° gives π/2.
      angles.Angles = new SphericalAngles(horizontal * Math.PI / 180, vertical * Math.PI / 180);
      var turn = servo.BeginTurnTo(new TurnToSettings(angles, null), null);
      // BeginTurnTo returns at once. Waiting on IsCompleted before EndTurnTo keeps the UI thread
      // pumping, and EndTurnTo raises any failure of the turn.
      screen.Wait(() => turn.IsCompleted, "the telescope to turn");
      servo.EndTurnTo(turn);
    }

    private static double[] Degrees(SphericalAngles angles)
    {
      // Rounding to six places lets exact values such as 10.0 and 90.0 compare equal despite
      // floating-point error: π/2 gives 90.0.
      return new[] { Math.Round(angles.HorizontalAngle * 180 / Math.PI, 6), Math.Round(angles.VerticalAngle * 180 / Math.PI, 6) };
    }

    private static void Validated(Control control)
    {
      // OnValidated is protected on Control, so reflection raises the Validated event without
      // moving the focus.
      typeof(Control).GetMethod("OnValidated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                     .Invoke(control, new object[] { EventArgs.Empty });
    }
  }
}
