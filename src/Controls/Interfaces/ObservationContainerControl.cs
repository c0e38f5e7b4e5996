/*
 * Fills a two-column list with formatted values from one total station measurement. SetMeasurement
 * clears the rows, adds two angle rows if angles are present and one slope distance row if a slope
 * distance is present, and formats each value through Units.
 */
using System.Windows.Forms;
using Brimeto.Ssi.Components.Core.Formats;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
    /// <summary>
    /// Shows the observations of one total station measurement as name and value rows.
    /// </summary>
    internal class ObservationContainerControl : UserControl
    {
        private ListView listView;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderValue;

        public ObservationContainerControl()
        {
            InitializeComponent();
        }

        public void Clear()
        {
            listView.Items.Clear();
        }

        /// <summary>
        /// Replaces the rows with the measurement's observations; a missing observation adds no row.
        /// </summary>
        public void SetMeasurement(IObservationContainer measurement)
        {
            // Clearing first means a measurement with neither observation leaves the list empty
            // instead of still showing the previous one.
            Clear();

            // Each observation is checked with HasObservation before GetObservation, so a
            // measurement with only angles yields two rows and one with both yields three.
            if (measurement.HasObservation<IAnglesObservation>(ObservationType.Angles))
            {
                var angles = measurement.GetObservation<IAnglesObservation>(ObservationType.Angles);
                AddRow("Horizontal angle", Units.Angles.Format(angles.HorizontalAngle));
                AddRow("Vertical angle", Units.Angles.Format(angles.VerticalAngle));
            }

            if (measurement.HasObservation<ISlopeDistanceObservation>(ObservationType.SlopeDistance))
            {
                var distance = measurement.GetObservation<ISlopeDistanceObservation>(ObservationType.SlopeDistance);
                AddRow("Slope distance", Units.Distances.Format(distance.SlopeDistance));
            }
        }

        private void AddRow(string name, string value)
        {
            // The two strings become the item text and its first sub-item, matching the Name and
            // Value columns in that order.
            listView.Items.Add(new ListViewItem(new[] { name, value }));
        }

        private void InitializeComponent()
        {
            this.listView = new ListView();
            this.columnHeaderName = new ColumnHeader();
            this.columnHeaderValue = new ColumnHeader();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Columns.Add(this.columnHeaderName);
            this.listView.Columns.Add(this.columnHeaderValue);
            this.listView.Dock = DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listView.Name = "listView";
            this.listView.View = View.Details;
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 110;
            // 
            // columnHeaderValue
            // 
            this.columnHeaderValue.Text = "Value";
            this.columnHeaderValue.Width = 90;
            // 
            // ObservationContainerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.listView);
            this.Name = "ObservationContainerControl";
            this.ResumeLayout(false);
        }
    }
}
