/*
 * Lists a sensor's identity properties as name/value rows in a two-column list view. The
 * constructor asks the sensor properties object for each property in turn. A property that comes
 * back null is skipped, and the rest are added as text rows. Any exception while reading them
 * shows a message box, and the properties after the failing one are not listed.
 */
using Brimeto.Ssi.Interfaces.Gnss.SensorProperties;
using Brimeto.Ssi.Interfaces.SensorProperties;
using System;
using System.Windows.Forms;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
    internal partial class SensorControl : UserControl
    {
        public SensorControl(ISsiSensorProperties sensorProperties)
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            _sensorProperties = sensorProperties;

            try
            {
                listView.Items.Clear();

                // Rows appear in call order. Each generic pair names the property interface and
                // the type of its Value.
                AddProperty<ISensorNameProperty, string>(SensorPropertyType.Name);
                AddProperty<ISensorModelProperty, string>(SensorPropertyType.Model);
                AddProperty<ISensorSerialNumberProperty, string>(SensorPropertyType.SerialNumber);
                AddProperty<ISensorFirmwareProperty, string>(SensorPropertyType.Firmware);

                AddProperty<ISensorReceiverIdProperty, int>(SensorPropertyTypeGnss.ReceiverId);
                // Dates use the short date format instead of the default ToString.
                AddProperty<ISensorFirmwareWarrantyDateProperty, DateTime>(
                    SensorPropertyType.FirmwareWarrantyDate, d => d.ToShortDateString());
                AddProperty<ISensorNumberOfChannelsProperty, int>(SensorPropertyTypeGnss.NumberOfChannels);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Failed to get sensor properties");
            }
        }

        #region Helper Methods

        /// <summary>
        /// Shortcut overload that turns the value into text with its own ToString.
        /// </summary>
        private void AddProperty<TSensorProperty, T>(SensorPropertyType<TSensorProperty> propertyType)
            where TSensorProperty : class, ISensorProperty<T>
        {
            AddProperty<TSensorProperty, T>(propertyType, d => d.ToString());
        }

        private void AddProperty<TSensorProperty, T>(SensorPropertyType<TSensorProperty> propertyType, Func<T, string> toStringDelegate)
            where TSensorProperty : class, ISensorProperty<T>
        {
            // A null result means the sensor does not provide this property, so no row is added.
            var property = _sensorProperties.GetProperty(propertyType);

            var isProperty = (property != null);

            if (isProperty)
            {
                // The first column holds the property type's ToString text and the second holds
                // the formatted value.
                listView.Items.Add(new ListViewItem(new string[]
                                                        {
                                                            propertyType.ToString(),
                                                            toStringDelegate(property.Value)
                                                        }));
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Set once in the constructor and used only while the list is being filled.
        /// </summary>
        private readonly ISsiSensorProperties _sensorProperties;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValue = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // list view
            // 
            this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.listView.Columns.Add(this.columnHeaderName);
            this.listView.Columns.Add(this.columnHeaderValue);
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listView.Location = new System.Drawing.Point(0, 0);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(211, 132);
            this.listView.TabIndex = 2;
            this.listView.View = View.Details;
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 60;
            // 
            // columnHeaderValue
            // 
            this.columnHeaderValue.Text = "Value";
            this.columnHeaderValue.Width = 60;
            // 
            // SensorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.listView);
            this.Name = "SensorControl";
            this.Size = new System.Drawing.Size(211, 132);
            this.ResumeLayout(false);

        }

        private ListView listView;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderValue;

        #endregion
    }
}
