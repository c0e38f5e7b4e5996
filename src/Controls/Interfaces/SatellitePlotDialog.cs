/*
 * Draws a polar sky plot on a full-window panel: a light-gray disc with rings every 10 degrees of
 * elevation, plus a small cross and label for each enabled satellite in LastSatellites. Painting
 * runs on every form paint and can also be triggered directly after setting LastSatellites; it
 * draws straight onto the panel through CreateGraphics.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.WindowsCE.Forms;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;
using System.Windows.Forms;
using System.Drawing;

namespace Brimeto.Ssi.Samples.SampleAppCE.Dialogs
{
	/// <summary>
	/// A simple modal dialog box that shows a picture of a styrofoam dish with satellite positions projected on it
	/// </summary>
	internal sealed class SatellitePlotDialog : Form
    {
        private Panel SatellitePlotPanel { get; set; }

		/// <summary>
		/// Supplied by the caller; when null, only the empty grid is drawn.
		/// </summary>
		public IEnumerable<ISatellite> LastSatellites { get; set; }

		public SatellitePlotDialog()
		{
			ControlBox = true;

			WindowState = FormWindowState.Maximized;

			MainMenu mainMenu = new MainMenu();
			Menu = mainMenu;

            SatellitePlotPanel = new Panel()
            {
                Dock = DockStyle.Fill,
            };
			Controls.Add(SatellitePlotPanel);
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			UpdateSatellitePainting();
		}

		public void UpdateSatellitePainting()
		{
			IEnumerable<ISatellite> satellites = LastSatellites;
			if (SatellitePlotPanel == null)
			{
				return;
			}

			Panel panel = SatellitePlotPanel;
			Pen pen = new Pen(Color.Black);
			Brush backgroundBrush = new SolidBrush(panel.BackColor);
			// The plot is a square whose side is the smaller panel dimension minus one, e.g. a
			// 240x300 panel gives 239.
			int size = new int[] { panel.Height, panel.Width }.Min() - 1;
			Point center = new Point(size / 2, size / 2);

			Graphics graphics = panel.CreateGraphics();
			graphics.FillRectangle(backgroundBrush, new Rectangle(panel.Location.X, panel.Location.Y, panel.Size.Width, panel.Height));
			backgroundBrush.Dispose();
			using (Brush brush = new SolidBrush(Color.White)) graphics.FillRectangle(brush, 0, 0, size, size);
			using (Brush brush = new SolidBrush(Color.LightGray)) graphics.FillEllipse(brush, 0, 0, size, size);

			for (int elevation = 0; elevation <= 90; elevation += 10)
			{
				// The ring radius is cos(elevation)*size/2, so with size 200 and elevation 60 the
				// inset is 50 and the ring is 100 wide; 0 gives the outer edge and 90 a point at
				// the center.
				int inset = (int)((1d - Math.Cos(elevation / 180d * Math.PI)) * size / 2d);
				graphics.DrawEllipse(pen, inset, inset, size - 2 * inset, size - 2 * inset);
			}

			// With no satellites, the grid is left drawn and the pen and graphics are released
			// before returning.
			if (satellites == null)
			{
				pen.Dispose();
				graphics.Dispose();
				return;
			}

			Brush textBrush = new SolidBrush(Color.Black);
			foreach (ISatellite satellite in satellites.Where(s => s.Enabled))
			{
				// Math.Cos treats Azimuth and Elevation as radians; y is subtracted so azimuth 0
				// points up, and x grows with sin so azimuth turns clockwise.
				int y = center.Y - (int)(Math.Cos(satellite.Azimuth) * Math.Cos(satellite.Elevation) * size / 2d);
				int x = center.X + (int)(Math.Sin(satellite.Azimuth) * Math.Cos(satellite.Elevation) * size / 2d);
				graphics.DrawLine(pen, x - 2, y, x + 2, y);
				graphics.DrawLine(pen, x, y - 2, x, y + 2);
				// The label is the type character followed by the number, placed just below and
				// right of the cross.
				graphics.DrawString(
					satellite.SatelliteTypeChar.ToString(CultureInfo.CurrentCulture) + satellite.Number.ToString(CultureInfo.CurrentCulture),
					Font,
					textBrush,
					x + 1,
					y + 1);
			}
			textBrush.Dispose();
			pen.Dispose();
			graphics.Dispose();
		}
	}
}
