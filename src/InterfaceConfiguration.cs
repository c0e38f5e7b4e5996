/*
 * Describes each entry of the interface list as a static field that holds a name, a test of
 * whether a sensor offers the interfaces the screen needs, and a factory for that screen. Most
 * entries come from Screen<T>, which tests for one sensor interface and passes it on. Sensor,
 * Search and RtkSurvey are built directly because they need a keyed lookup or two interfaces.
 * NoScreen entries report unsupported and have no factory. Callers check IsSupported before
 * CreateControl, because CreateControl hands the sensor to the stored factory.
 */
using System;
using System.Windows.Forms;
using Brimeto.Ssi.Interfaces.Calibration;
using Brimeto.Ssi.Interfaces.Gnss.Antenna;
using Brimeto.Ssi.Interfaces.Gnss.NMEAOutput;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;
using Brimeto.Ssi.Interfaces.Joystick;
using Brimeto.Ssi.Interfaces.RadioConfiguration;
using Brimeto.Ssi.Interfaces.SensorProperties;
using Brimeto.Ssi.Interfaces.Servo;
using Brimeto.Ssi.Interfaces.Tilt;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation.Search;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;
using Brimeto.Ssi.Samples.SampleAppCE.Controls.BaseControls;
using Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces;
using Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.RTK;

namespace Brimeto.Ssi.Samples.SampleAppCE
{
  /// <summary>
  /// One entry of the interface list: its name, whether a sensor offers what its screen needs, and
  /// the screen. A name without a screen is never supported.
  /// </summary>
  internal class InterfaceConfiguration
  {
    /// <summary>
    /// Evaluated on each call against the given sensor; nothing is cached between sensors.
    /// </summary>
    private readonly Func<ISensor, bool> _isSupported;
    /// <summary>
    /// Null for NoScreen entries.
    /// </summary>
    private readonly Func<ISensor, Control> _createControl;

    private InterfaceConfiguration(string name, Func<ISensor, bool> isSupported, Func<ISensor, Control> createControl)
    {
      Name = name;
      _isSupported = isSupported;
      _createControl = createControl;
    }

    public string Name { get; private set; }

    public bool IsSupported(ISensor sensor)
    {
      return _isSupported(sensor);
    }

    /// <summary>
    /// Creates the screen for the sensor; only call it when IsSupported is true.
    /// </summary>
    public Control CreateControl(ISensor sensor)
    {
      // On a NoScreen entry the factory is null, so calling this throws NullReferenceException;
      // checking IsSupported first avoids that, because those entries answer false.
      return _createControl(sensor);
    }

    /// <summary>
    /// A screen that needs one interface of the sensor.
    /// </summary>
    private static InterfaceConfiguration Screen<T>(string name, Func<T, Control> createControl) where T : class
    {
      // IsSupported and CreateControl each call GetInterface<T> on their own. For Servo, the entry
      // is supported exactly when GetInterface<ISsiServo>() returns non-null, and CreateControl
      // looks it up again to pass to ServoControl.
      return new InterfaceConfiguration(name, sensor => sensor.GetInterface<T>() != null,
                                        sensor => createControl(sensor.GetInterface<T>()));
    }

    private static InterfaceConfiguration NoScreen(string name)
    {
      // The test returns false whatever the sensor, so a name-only entry never enables a screen.
      return new InterfaceConfiguration(name, sensor => false, null);
    }

    /// <summary>
    /// Built directly instead of through Screen&lt;T&gt; because the sensor properties are looked
    /// up with the SensorPropertyInterfaces.SensorProperties key, not by type alone.
    /// </summary>
    public static readonly InterfaceConfiguration Sensor = new InterfaceConfiguration(
      "Sensor",
      sensor => sensor.GetInterface<ISsiSensorProperties>(SensorPropertyInterfaces.SensorProperties) != null,
      sensor => new SensorControl(sensor.GetInterface<ISsiSensorProperties>(SensorPropertyInterfaces.SensorProperties)));

    /// <summary>
    /// Name-only entries keep the interface in the list while IsSupported keeps its screen
    /// unavailable.
    /// </summary>
    public static readonly InterfaceConfiguration ServiceInfo = NoScreen("ServiceInfo");
    public static readonly InterfaceConfiguration Power = NoScreen("Power");
    public static readonly InterfaceConfiguration PpmCorrectionParameter = NoScreen("PpmCorrectionParameter");
    public static readonly InterfaceConfiguration Pressure = NoScreen("Pressure");
    public static readonly InterfaceConfiguration TrackLight = NoScreen("TrackLight");
    public static readonly InterfaceConfiguration Reticle = Screen<ISsiReticle>("Reticle", reticle => new ReticleControl(reticle));
    public static readonly InterfaceConfiguration Calibration =
      Screen<ISsiCalibration>("Calibration", calibration => new CalibrationControl(calibration));
    public static readonly InterfaceConfiguration ServoFocus =
      Screen<ISsiServoFocus>("ServoFocus", servoFocus => new ServoFocusControl(servoFocus));
    public static readonly InterfaceConfiguration Servo = Screen<ISsiServo>("Servo", servo => new ServoControl(servo));
    public static readonly InterfaceConfiguration Joystick = Screen<ISsiJoystick>("Joystick", joystick => new JoystickControl(joystick));
    public static readonly InterfaceConfiguration IdleAngles =
      Screen<ISsiIdleAngles>("IdleAngles", idleAngles => new IdleAnglesControl(idleAngles));
    public static readonly InterfaceConfiguration Face = NoScreen("Face");

    /// <summary>
    /// The current target, editable.
    /// </summary>
    public static readonly InterfaceConfiguration Targets = Screen<ISsiTargets>("Targets", targets =>
      {
        // The target is read once, when the screen is created; nothing here tells the control of
        // later target changes.
        var targetControl = new TargetControl();
        targetControl.SetTarget(targets.GetTarget(), false);
        return targetControl;
      });

    public static readonly InterfaceConfiguration TiltCompensator =
      Screen<ISsiTiltCompensator>("TiltCompensator", compensator => new TiltCompensatorControl(compensator));
    public static readonly InterfaceConfiguration Tilt = Screen<ISsiTilt>("Tilt", tilt => new TiltControl(tilt));
    public static readonly InterfaceConfiguration Tracking = Screen<ISsiTracking>("Tracking", tracking => new TrackingControl(tracking));
    public static readonly InterfaceConfiguration Measurement = NoScreen("Measurement");

    /// <summary>
    /// Search needs the targets interface as well, so a sensor that has search but no targets
    /// reports this entry as unsupported.
    /// </summary>
    public static readonly InterfaceConfiguration Search = new InterfaceConfiguration(
      "Search",
      sensor => sensor.GetInterface<ISsiSearch>() != null && sensor.GetInterface<ISsiTargets>() != null,
      sensor => new SearchControl(sensor.GetInterface<ISsiSearch>(), sensor.GetInterface<ISsiTargets>()));

    public static readonly InterfaceConfiguration Corrections = NoScreen("Corrections");
    public static readonly InterfaceConfiguration RadioConfig =
      Screen<ISsiRadioConfiguration>("RadioConfig", radioConfiguration => new RadioConfigurationControl(radioConfiguration));
    public static readonly InterfaceConfiguration Antenna = Screen<ISsiAntenna>("Antenna", antenna => new AntennaControl(antenna));
    public static readonly InterfaceConfiguration ElectronicBubble = NoScreen("ElectronicBubble");
    /// <summary>
    /// The RTX correction source shows the receiver's position, so the survey screen needs
    /// positioning too.
    /// </summary>
    public static readonly InterfaceConfiguration RtkSurvey = new InterfaceConfiguration(
      "RtkSurvey",
      sensor => sensor.GetInterface<ISsiRtkSurvey>() != null && sensor.GetInterface<ISsiPositioning>() != null,
      sensor => new RtkSurveyControl(sensor.GetInterface<ISsiRtkSurvey>(), sensor.GetInterface<ISsiPositioning>()));
    public static readonly InterfaceConfiguration RtxQuickStart = NoScreen("RtxQuickStart");
    /// <summary>
    /// RtkSurvey above also requires this interface, so a sensor without it loses both screens.
    /// </summary>
    public static readonly InterfaceConfiguration Positioning =
      Screen<ISsiPositioning>("Positioning", positioning => new PositioningControl(positioning));
    public static readonly InterfaceConfiguration Satellites =
      Screen<ISsiSatellites>("Satellites", satellites => new SatellitesControl(satellites));
    /// <summary>
    /// The Beta suffix is part of the interface name and is kept as the name of the list entry.
    /// </summary>
    public static readonly InterfaceConfiguration NmeaOutputBeta =
      Screen<ISsiNmeaOutputBeta>("NmeaOutputBeta", nmeaOutput => new NmeaOutputBetaControl(nmeaOutput));
    /// <summary>
    /// Last entry; like the other NoScreen entries, it always reports unsupported.
    /// </summary>
    public static readonly InterfaceConfiguration Display = NoScreen("Display");
  }
}
