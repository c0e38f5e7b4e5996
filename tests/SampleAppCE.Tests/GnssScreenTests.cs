using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;
using Brimeto.Ssi.Interfaces.RadioConfiguration;
using Brimeto.Ssi.Samples.SampleAppCE;
using Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces;
using Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.RTK;
using Brimeto.Ssi.Samples.SampleAppCE.Dialogs;
using Xunit;

namespace SampleAppCE.Tests
{
  /// <summary>The GNSS receiver's screens, on the stand-in instrument.</summary>
  public class GnssScreenTests
  {
    [Fact]
    public void PositioningScreenShowsEachObservationWhileItStreams()
    {
      using (var screen = new Screen(InterfaceConfiguration.Positioning))
      {
        var state = screen.Find<TextBox>("textBoxStreamingState");
        var rows = (DataTable)screen.Find<DataGrid>("gridPosData").DataSource;
        screen.Click("btnStart");
        // The grid is empty until the first observation arrives, so it is read only after a wait.
        screen.Wait(() => rows.Rows.Count > 0, "an observation");
        Assert.Equal("Started", state.Text);
        // The grid holds one Name/Value row per field, and the latitude is shown to four decimals.
        Assert.Contains("53.0000", rows.Rows.Cast<DataRow>().Where(r => (string)r["Name"] == "Latitude").Select(r => (string)r["Value"]));

        // Stopping clears the grid as well as setting the state, and both are awaited.
        screen.Click("btnStop");
        screen.Wait(() => state.Text == "Stopped", "the stop");
        screen.Wait(() => rows.Rows.Count == 0, "the grid cleared");

        // A start with a motion-state parameter of Stationary goes through the same start and stop
        // cycle.
        screen.Find<CheckBox>("chkMotionState").Checked = true;
        screen.Find<ComboBox>("cmbParameterTypes").SelectedItem = MotionState.Stationary;
        screen.Click("btnStart");
        screen.Wait(() => state.Text == "Started", "the start with the motion state");
        screen.Click("btnStop");
        screen.Wait(() => state.Text == "Stopped", "the second stop");

        // A stop with nothing started is refused, and the status shows the reason in parentheses.
        screen.Click("btnStop");
        screen.WaitForStatus("Stop positioning failed (Positioning is not started.)");
      }
    }

    [Fact]
    public void SatellitesScreenShowsTheSatellitesInViewAndPlotsThem()
    {
      using (var screen = new Screen(InterfaceConfiguration.Satellites))
      {
        screen.Click("btnStart");
        screen.Wait(() => Grid(screen).Length > 0, "the satellites");
        Assert.Equal("Started", screen.Find<TextBox>("textBoxSteamingState").Text);
        // Elevations are held in radians, so each is turned into degrees, e.g. π/4 into 45, and
        // every satellite must lie between 10° and 90°.
        var elevations = Grid(screen).Select(r => (double)r["Elevation"] * 180 / Math.PI).ToArray();
        Assert.All(elevations, e => Assert.InRange(e, 10, 90));
        // The plot dialog sits in a private field, read by reflection; it holds as many satellites
        // as the grid shows.
        var plotted = ((SatellitePlotDialog)Field(screen, "_satellitePlotDialog")).LastSatellites;
        Assert.Equal(Grid(screen).Length, plotted.Count());
        // Each azimuth is painted in degrees with two decimals, e.g. π/2 radians as '90.00'.
        Assert.All(PaintedAzimuths(screen), a => Assert.Equal((a.Item1 * 180 / Math.PI).ToString("F2"), a.Item2));

        screen.Click("btnStop");
        screen.Wait(() => Grid(screen).Length == 0, "the grid cleared");
        Assert.Equal("Stopped", screen.Find<TextBox>("textBoxSteamingState").Text);
      }
    }

    [Fact]
    public void SatellitesScreenEnablesAndDisablesASatelliteOfTheChosenType()
    {
      using (var screen = new Screen(InterfaceConfiguration.Satellites))
      {
        screen.Click("btnStart");
        screen.Wait(() => Grid(screen).Length > 0, "the satellites");
        // A GPS satellite in view is taken so the disable and enable act on a number the grid
        // shows; the second tab holds those controls.
        var gps = Grid(screen).First(r => (SatelliteType)r["SatelliteType"] == SatelliteType.GPS);
        var number = (int)gps["Number"];
        screen.Find<TabControl>("tabControl").SelectedIndex = 1;
        screen.Find<NumericUpDown>("numericSatNo").Value = number;

        screen.Click("btnDisable");
        // With no satellite type chosen, the refusal is already in the status right after the
        // click, with no wait.
        Assert.Equal("Disabling Satellite failed: select a satellite type", screen.Status);

        screen.Find<ComboBox>("cmbSatTypes").SelectedItem = SatelliteType.GPS;
        screen.Click("btnDisable");
        Assert.StartsWith("Disabling Satellite ok", screen.Status);
        // The grid shows the change only on a later update, hence the wait on its Enabled column.
        screen.Wait(() => !Enabled(screen, number), "the disabled satellite");

        screen.Click("btnEnable");
        screen.Wait(() => Enabled(screen, number), "the enabled satellite");
      }
    }

    [Fact]
    public void TheSatelliteMaskClampsTheMinimumElevationAndLeavesOutUntrackedConstellations()
    {
      using (var screen = new Screen(InterfaceConfiguration.Satellites))
      {
        screen.Click("btnStart");
        screen.Wait(() => Grid(screen).Length > 0, "the satellites");
        // The third tab holds the mask, whose minimum elevation starts at 0.
        screen.Find<TabControl>("tabControl").SelectedIndex = 2;
        var minElevation = screen.Find<TextBox>("txtMinElevation");
        Assert.Equal("0", minElevation.Text);

        // The click clamps the box itself into 0 to 90, so 95 becomes 90 and, with no satellite
        // above 90°, the grid empties.
        minElevation.Text = "95";
        screen.Click("btnSetMask");
        Assert.Equal("90", minElevation.Text);
        screen.WaitForStatus("Setting Satellite Mask ok");
        screen.Wait(() => Grid(screen).Length == 0, "no satellite above 90°");

        // Text that is no number fails the mask, with the reason in the status.
        minElevation.Text = "high";
        screen.Click("btnSetMask");
        Assert.StartsWith("Setting Satellite Mask failed (", screen.Status);

        // −5 clamps to 0; with GPS tracking unchecked in the same mask, satellites come back but
        // none of type GPS.
        minElevation.Text = "-5";
        screen.Find<CheckBox>("chkTrackGPS").Checked = false;
        screen.Click("btnSetMask");
        Assert.Equal("0", minElevation.Text);
        screen.Wait(() => Grid(screen).Length > 0, "the satellites above the horizon");
        Assert.DoesNotContain(SatelliteType.GPS, Grid(screen).Select(r => (SatelliteType)r["SatelliteType"]));
      }
    }

    [Fact]
    public void AntennaScreenReadsTheBuiltinAntennaAndSetsTheExternalOne()
    {
      using (var screen = new Screen(InterfaceConfiguration.Antenna))
      {
        var types = screen.Find<ComboBox>("comboBoxAntennaTypes");
        var id = screen.Find<NumericUpDown>("numericUpDownID");
        var serialNumber = screen.Find<TextBox>("textBoxSN");
        // The built-in antenna reads back id 1 and serial SI000001, and its serial box is
        // disabled.
        screen.Click("buttonGet");
        screen.Wait(() => serialNumber.Text == "SI000001", "the built-in antenna");
        Assert.Equal(1, id.Value);
        Assert.False(serialNumber.Enabled);

        // Reading the external type enables the serial box; id 7 and ANT-7 are set, and after the
        // fields are cleared they come back from the receiver.
        types.SelectedItem = Brimeto.Ssi.Interfaces.Gnss.Antenna.AntennaType.External;
        screen.Click("buttonGet");
        screen.Wait(() => serialNumber.Enabled, "the external antenna");
        id.Value = 7;
        serialNumber.Text = "ANT-7";
        screen.Click("buttonSet");
        screen.Wait(() => screen.Status.StartsWith("Setting") && screen.Status.Contains(" ok in "), "the antenna set");

        id.Value = 0;
        serialNumber.Text = string.Empty;
        screen.Click("buttonGet");
        screen.Wait(() => serialNumber.Text == "ANT-7", "the external antenna read back");
        Assert.Equal(7, id.Value);

        // An external antenna with an empty serial number is refused, with the reason in the
        // status.
        serialNumber.Text = string.Empty;
        screen.Click("buttonSet");
        screen.Wait(() => screen.Status.Contains(" failed (An external antenna needs its serial number."), "the refusal");

        // Back on the built-in type, the Set button is hidden.
        types.SelectedItem = Brimeto.Ssi.Interfaces.Gnss.Antenna.AntennaType.Builtin;
        screen.Click("buttonGet");
        screen.Wait(() => serialNumber.Text == "SI000001", "the built-in antenna again");
        Assert.False(screen.Find<Button>("buttonSet").Visible);
      }
    }

    [Fact]
    public void RadioConfigScreenLoadsEachModesRangesAndSetsTheRadio()
    {
      using (var screen = new Screen(InterfaceConfiguration.RadioConfig))
      {
        var channel = screen.Find<NumericUpDown>("numericUpDownChannel");
        var network = screen.Find<NumericUpDown>("numericUpDownNetwork");
        // The configuration loads by itself when the screen opens, first with Uhf's limits.
        screen.Wait(() => Ranges(screen, channel, network) == "Uhf 1-32 1-255", "the radio's configuration");

        // Choosing a mode swaps the limits at once; network 300 fits SpreadSpectrum's 1-4000 but
        // not Uhf's 1-255.
        screen.Find<ComboBox>("comboBoxRadioModes").SelectedItem = RadioMode.SpreadSpectrum;
        Assert.Equal("SpreadSpectrum 1-10 1-4000", Ranges(screen, channel, network));
        channel.Value = 5;
        network.Value = 300;
        screen.Click("buttonSet");
        screen.WaitForStatus("Setting radio configuration ok");

        // The channel is moved to 1 before Get, so the wait for 5 shows the value came back from
        // the radio.
        channel.Value = 1;
        screen.Click("buttonGet");
        screen.Wait(() => channel.Value == 5, "the radio read back");
        Assert.Equal(300, network.Value);
        Assert.Equal(RadioMode.SpreadSpectrum, screen.Find<ComboBox>("comboBoxRadioModes").SelectedItem);
      }
    }

    [Fact]
    public void NmeaOutputScreenKeepsARatePerSentenceTypeAndShowsTheSentences()
    {
      using (var screen = new Screen(InterfaceConfiguration.NmeaOutputBeta))
      {
        var type = screen.Find<ComboBox>("comboBoxType");
        var rate = screen.Find<ComboBox>("comboBoxOutputRate");
        var output = screen.Find<TextBox>("textBoxNmeaOuput");
        // The rate box shows the selected sentence type's own rate: OneHz set on GGA stays with
        // GGA, ZDA starts Disabled, and ZDA's TwoHz does not replace GGA's OneHz.
        rate.SelectedItem = Brimeto.Ssi.Interfaces.Gnss.NMEAOutput.OutputRate.OneHz;
        type.SelectedItem = type.Items.Cast<object>().Single(t => t.ToString() == "ZDA");
        Assert.Equal(Brimeto.Ssi.Interfaces.Gnss.NMEAOutput.OutputRate.Disabled, rate.SelectedItem);
        rate.SelectedItem = Brimeto.Ssi.Interfaces.Gnss.NMEAOutput.OutputRate.TwoHz;
        type.SelectedItem = type.Items.Cast<object>().Single(t => t.ToString() == "GGA");
        Assert.Equal(Brimeto.Ssi.Interfaces.Gnss.NMEAOutput.OutputRate.OneHz, rate.SelectedItem);

        screen.Click("buttonStartNmeaOutput");
        screen.WaitForStatus("Start Nmea Output ok");
        screen.Wait(() => output.Text.StartsWith("$GPGGA,"), "the sentences");
        var lines = output.Text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        // The GGA line gives 53°00' N and 2°30' W as degrees and minutes, fix quality 1, 12
        // satellites, HDOP 0.9 and 100 m, then a two-digit hex checksum.
        Assert.Matches(@"^\$GPGGA,\d{6}\.\d\d,5300\.00000,N,00230\.00000,W,1,12,0\.9,100\.000,M,,M,,\*[0-9A-F]{2}$", lines[0]);
        // With GGA at one and ZDA at two a second, the first three lines are one GGA and then two
        // ZDA.
        Assert.Equal(new[] { "$GPGGA", "$GPZDA", "$GPZDA" }, lines.Take(3).Select(l => l.Split(',')[0]));

        // Fifty GGA plus two ZDA a second make the 52 in the refusal, above the 11 that 9600 baud
        // carries.
        rate.SelectedItem = Brimeto.Ssi.Interfaces.Gnss.NMEAOutput.OutputRate.FiftyHz;
        screen.Click("buttonStartNmeaOutput");
        screen.WaitForStatus("Start Nmea Output failed (9600 baud carries at most 11 sentences a second; these rates need 52.");

        // With both types Disabled the start is still accepted, and the text no longer grows while
        // the screen is pumped.
        rate.SelectedItem = Brimeto.Ssi.Interfaces.Gnss.NMEAOutput.OutputRate.Disabled;
        type.SelectedItem = type.Items.Cast<object>().Single(t => t.ToString() == "ZDA");
        rate.SelectedItem = Brimeto.Ssi.Interfaces.Gnss.NMEAOutput.OutputRate.Disabled;
        screen.Click("buttonStartNmeaOutput");
        screen.WaitForStatus("Start Nmea Output ok");
        var stopped = output.Text;
        screen.Pump(1.5);
        Assert.Equal(stopped, output.Text);
      }
    }

    [Fact]
    public void RtkSurveyScreenStartsAndEndsTheSurveyWithTheChosenLinkSourceAndFeatures()
    {
      using (var screen = new Screen(InterfaceConfiguration.RtkSurvey))
      {
        // The survey interface is read directly to check the settings the screen passed on start.
        var survey = screen.Sensor.GetInterface<ISsiRtkSurvey>();
        Assert.Equal(new object[] { LinkParameterType.Cellular, LinkParameterType.ExternalRadio },
                     screen.Find<ComboBox>("comboBoxLinkTypes").Items.Cast<object>());
        Assert.Equal(new object[] { CorrectionDataSourceType.Ntrip, CorrectionDataSourceType.RtxViaSatellite },
                     screen.Find<ComboBox>("comboBoxCorrectionSources").Items.Cast<object>());
        Assert.Equal("Ended", screen.Find<TextBox>("textBoxSurveyState").Text);

        // The first feature row is XFill; checking it makes XFill the survey's only feature, and
        // its status turns Active later.
        screen.Find<ListView>("listViewRtkFeature").Items[0].Checked = true;
        screen.Click("buttonStart");
        Assert.StartsWith("Start survey ok", screen.Status);
        Assert.Equal("Started", screen.Find<TextBox>("textBoxSurveyState").Text);
        Assert.IsAssignableFrom<ICorrectionDataSourceNTRIPSettings>(survey.SurveySettings.CorrectionDataSource);
        Assert.Equal(RtkFeatureType.XFill, survey.SurveySettings.Features.Single().Type);
        screen.Wait(() => screen.Find<TextBox>("txtXFillStatus").Text == "Active", "XFill");

        // The end shows at once; a second end finds no survey and is refused.
        screen.Click("buttonEnd");
        Assert.Equal("Ended", screen.Find<TextBox>("textBoxSurveyState").Text);
        screen.Click("buttonEnd");
        Assert.StartsWith("End survey failed (No survey is running.)", screen.Status);
      }
    }

    [Fact]
    public void TheExternalRadioSettingsOfTheSurveyAreReadBack()
    {
      using (var screen = new Screen(InterfaceConfiguration.RtkSurvey))
      {
        // Link settings chosen before the start stay in the survey settings, so a new
        // ExternalRadioControl on the same survey opens with port 3, 19200 baud and even parity.
        screen.Find<ComboBox>("comboBoxLinkTypes").SelectedItem = LinkParameterType.ExternalRadio;
        screen.Find<NumericUpDown>("numericPort").Value = 3;
        screen.Find<ComboBox>("cmbBaudRate").SelectedItem = 19200;
        screen.Find<ComboBox>("cmbParity").SelectedItem = Parity.Even;
        screen.Click("buttonStart");
        Assert.StartsWith("Start survey ok", screen.Status);

        using (var again = new ExternalRadioControl(screen.Sensor.GetInterface<ISsiRtkSurvey>()))
        {
          Assert.Equal(3, Ui.Find<NumericUpDown>(again, "numericPort").Value);
          Assert.Equal(19200, Ui.Find<ComboBox>(again, "cmbBaudRate").SelectedItem);
          Assert.Equal(Parity.Even, Ui.Find<ComboBox>(again, "cmbParity").SelectedItem);
        }
      }
    }

    [Fact]
    public void RtxListsThePlatesNearTheTypedPositionAndTakesThePlateTyped()
    {
      using (var screen = new Screen(InterfaceConfiguration.RtkSurvey))
      {
        var survey = screen.Sensor.GetInterface<ISsiRtkSurvey>();
        screen.Find<ComboBox>("comboBoxCorrectionSources").SelectedItem = CorrectionDataSourceType.RtxViaSatellite;
        screen.Find<TabControl>("tabControl").SelectedIndex = 1;
        var plate = screen.Find<TextBox>("txtPlate");
        Assert.Equal("None", plate.Text);

        // The position is typed in radians, 53° and −2.5° converted and formatted with the current
        // culture.
        screen.Find<TextBox>("txtLat").Text = (53 * Math.PI / 180).ToString();
        screen.Find<TextBox>("txtLong").Text = (-2.5 * Math.PI / 180).ToString();
        screen.Find<TextBox>("txtAltitude").Text = "100";
        screen.Click("btnGetTectonicPlates");
        var plates = screen.Find<ListView>("listViewTectonicPlates");
        screen.Wait(() => plates.Items.Count > 0, "the plates");
        // A lookup lists Eurasian first, with True and 0 in the other columns, and empties the
        // plate box that held None.
        Assert.Equal(new[] { "Eurasian", "True", "0" }, plates.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
        Assert.Equal(string.Empty, plate.Text);

        // The typed plate name matches whatever its case, so 'eurasian' becomes
        // TectonicPlate.Eurasian; an unknown name fails the start.
        plate.Text = "eurasian";
        screen.Click("buttonStart");
        Assert.Equal(TectonicPlate.Eurasian,
                     ((ICorrectionDataSourceRtxViaSatelliteSettings)survey.SurveySettings.CorrectionDataSource).TectonicPlate);

        plate.Text = "Atlantis";
        screen.Click("buttonStart");
        Assert.StartsWith("Start survey failed (", screen.Status);

        // As radians, 53 lies outside the ±π/2 a latitude can take, and the lookup's refusal lands
        // in the plate box.
        screen.Find<TextBox>("txtLat").Text = "53";
        plate.Text = string.Empty;
        screen.Click("btnGetTectonicPlates");
        screen.Wait(() => plate.Text.StartsWith("GetTectonicPlate:"), "the refusal");

        // The refusal stays in the plate box, and the next lookup still runs.
        screen.Find<TextBox>("txtLat").Text = (53 * Math.PI / 180).ToString();
        screen.Click("btnGetTectonicPlates");
        screen.Wait(() => plates.Items.Count > 0, "the plates after the refusal");
      }
    }

    /// <summary>The rows of the satellites grid; none before the first update.</summary>
    private static DataRow[] Grid(Screen screen)
    {
      // DataSource is no DataTable before the first update, so an empty array stands for no rows;
      // copying the rows lets callers count and filter one snapshot.
      var table = screen.Find<DataGrid>("gridSatellites").DataSource as DataTable;
      return table == null ? new DataRow[0] : table.Rows.Cast<DataRow>().ToArray();
    }

    private static bool Enabled(Screen screen, int gpsNumber)
    {
      // A satellite missing from the grid counts as enabled through DefaultIfEmpty(true); Single
      // throws if two GPS rows share the number.
      return Grid(screen).Where(r => (SatelliteType)r["SatelliteType"] == SatelliteType.GPS && (int)r["Number"] == gpsNumber)
                         .Select(r => (bool)r["Enabled"]).DefaultIfEmpty(true).Single();
    }

    /// <summary>
    /// The Azimuth cells the grid paints, each with the radians it was painted from. The grid
    /// paints through the screen's column styles only when they apply to its table.
    /// </summary>
    private static Tuple<double, string>[] PaintedAzimuths(Screen screen)
    {
      var grid = screen.Find<DataGrid>("gridSatellites");
      var painted = new System.Collections.Generic.List<Tuple<double, string>>();
      // Wraps each column's format delegate so it records Azimuth cells with their value and text;
      // format is declared inside the loop, so each wrapper calls its own column's delegate, and
      // the cast throws for a style of another type.
      foreach (CustomDataGridTextBoxColumn column in grid.TableStyles[0].GridColumnStyles)
      {
        var format = column.FormatTextDelegate;
        column.FormatTextDelegate = (sender, value) =>
        {
          var text = format(sender, value);
          if (sender.HeaderText == "Azimuth")
            painted.Add(Tuple.Create((double)value, text));
          return text;
        };
      }
      // Refresh forces a repaint, and the wait lets it run before the list is copied; the wrappers
      // stay on the columns afterwards.
      grid.Refresh();
      screen.Wait(() => painted.Count > 0, "the grid painted");
      return painted.ToArray();
    }

    private static object Field(Screen screen, string name)
    {
      var control = screen.Find<SatellitesControl>("SatellitesControl");
      // GetField returns null for a name the control lacks, and GetValue then throws.
      return typeof(SatellitesControl).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                                      .GetValue(control);
    }

    private static string Ranges(Screen screen, NumericUpDown channel, NumericUpDown network)
    {
      // Gives e.g. 'Uhf 1-32 1-255': the mode, then the channel's and the network's minimum and
      // maximum.
      return string.Format("{0} {1}-{2} {3}-{4}", screen.Find<ComboBox>("comboBoxRadioModes").SelectedItem, channel.Minimum,
                           channel.Maximum, network.Minimum, network.Maximum);
    }
  }
}
