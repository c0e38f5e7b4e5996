/*
 * Holds the sample application's entry point and its shared settings. Run hands control to the
 * Windows Forms message loop with the main form. Title, Interfaces and SupportedConnectionTypes
 * supply the caption, the sensor interfaces and the link types, each as a read-only list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.Samples.SampleAppCE.Controls;

namespace Brimeto.Ssi.Samples.SampleAppCE
{
	class App
	{
		public void Run()
		{
			// Application.Run blocks until FormMain closes, so Run returns only when the
			// application ends.
			Application.Run(new FormMain());
		}

		public static string Title
		{
			get
			{
				return "SSI";
			}
		}

		public static IEnumerable<InterfaceConfiguration> Interfaces
		{
			get
			{
				// Every read builds a new array, so changes a caller makes to one returned array
				// never reach later callers; entries keep the order written here.
				return new[]
					   {
						   InterfaceConfiguration.Sensor,
						   InterfaceConfiguration.ServiceInfo,
						   InterfaceConfiguration.Power,
						   InterfaceConfiguration.PpmCorrectionParameter,
						   InterfaceConfiguration.Pressure,
						   InterfaceConfiguration.TrackLight,
						   InterfaceConfiguration.Reticle,
						   InterfaceConfiguration.Calibration,
						   InterfaceConfiguration.ServoFocus,
						   InterfaceConfiguration.Servo,
						   InterfaceConfiguration.Joystick,
						   InterfaceConfiguration.IdleAngles,
						   InterfaceConfiguration.Face,
						   InterfaceConfiguration.Targets,
						   InterfaceConfiguration.TiltCompensator,
						   InterfaceConfiguration.Tilt,
						   InterfaceConfiguration.Tracking,
						   InterfaceConfiguration.Measurement,
						   InterfaceConfiguration.Search,
						   InterfaceConfiguration.Corrections,
						   InterfaceConfiguration.RadioConfig,
						   InterfaceConfiguration.Antenna,
						   InterfaceConfiguration.ElectronicBubble,
						   InterfaceConfiguration.RtkSurvey,
						   InterfaceConfiguration.RtxQuickStart,
						   InterfaceConfiguration.Positioning,
						   InterfaceConfiguration.Satellites,
						   InterfaceConfiguration.NmeaOutputBeta,
						   InterfaceConfiguration.Display
					   };
			}
		}

		/// <summary>
		/// Like Interfaces, this returns a fresh array on every read.
		/// </summary>
		public static IEnumerable<ConnectionType> SupportedConnectionTypes
		{
			get
			{
				// Link types in display order.
				return new[]
					   {
						   ConnectionType.Serial, 
						   ConnectionType.USB, 
						   ConnectionType.HandShake, 
						   ConnectionType.Ftdi, 
						   ConnectionType.Bluetooth, 
						   ConnectionType.BluetoothRadio, 
						   ConnectionType.WiFi, 
						   ConnectionType.WiFiBeta
					   };
			}
		}
	}
}
