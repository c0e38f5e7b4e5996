/*
 * Lets the user choose a Bluetooth socket target for the sensor, either by typing an address or by
 * picking a row from a list filled by device discovery. The constructor hides both panels and
 * skips discovery when the sensor does not support Bluetooth socket settings. Discovery events add
 * paired devices to the list through SafeInvoke and remember the address of the last device whose
 * name starts with "R". When discovery completes, that address is written into the text box, which
 * is emptied if no name matched. ConnectionParameters then turns the text box contents into one
 * Bluetooth socket settings parameter, or yields nothing when the box is empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brimeto.Csi.IO;
using Brimeto.Csi.IO.WinCE;
using Brimeto.Ssi.Connection;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Connection
{
    internal class BluetoothSocketControl : UserControl, IConnectionControl
    {
        #region windows form designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panelDeviceList = new System.Windows.Forms.Panel();
            listViewDevList = new System.Windows.Forms.ListView();
            columnDevName = new System.Windows.Forms.ColumnHeader();
            columnAddress = new System.Windows.Forms.ColumnHeader();
            label4 = new System.Windows.Forms.Label();
            panelAddress = new System.Windows.Forms.Panel();
            txtAddress = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            panelDeviceList.SuspendLayout();
            panelAddress.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelDeviceList
            // 
            panelDeviceList.Controls.Add(listViewDevList);
            panelDeviceList.Controls.Add(label4);
            panelDeviceList.Dock = System.Windows.Forms.DockStyle.Top;
            panelDeviceList.Location = new System.Drawing.Point(0, 30);
            panelDeviceList.Name = "panelDeviceList";
            panelDeviceList.Size = new System.Drawing.Size(234, 106);
            // 
            // listViewDevList
            // 
            listViewDevList.Columns.Add(columnDevName);
            listViewDevList.Columns.Add(columnAddress);
            listViewDevList.Dock = System.Windows.Forms.DockStyle.Fill;
            listViewDevList.FullRowSelect = true;
            listViewDevList.Location = new System.Drawing.Point(0, 20);
            listViewDevList.Name = "listViewDevList";
            listViewDevList.Size = new System.Drawing.Size(234, 86);
            listViewDevList.TabIndex = 11;
            listViewDevList.View = System.Windows.Forms.View.Details;
            listViewDevList.SelectedIndexChanged += new System.EventHandler(ListViewDevListSelectedIndexChanged);
            // 
            // columnDevName
            // 
            columnDevName.Text = "Name";
            columnDevName.Width = 60;
            // 
            // columnAddress
            // 
            columnAddress.Text = "Address";
            columnAddress.Width = 60;
            // 
            // label4
            // 
            label4.BackColor = System.Drawing.Color.Gray;
            label4.Dock = System.Windows.Forms.DockStyle.Top;
            label4.Location = new System.Drawing.Point(0, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(234, 20);
            label4.Text = "Devices:";
            // 
            // panelAddress
            // 
            panelAddress.BackColor = System.Drawing.Color.Gray;
            panelAddress.Controls.Add(txtAddress);
            panelAddress.Controls.Add(label1);
            panelAddress.Dock = System.Windows.Forms.DockStyle.Top;
            panelAddress.Location = new System.Drawing.Point(0, 0);
            panelAddress.Name = "panelAddress";
            panelAddress.Size = new System.Drawing.Size(234, 30);
            // 
            // txtAddress
            // 
            txtAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            txtAddress.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            txtAddress.Location = new System.Drawing.Point(72, 3);
            txtAddress.Name = "txtAddress";
            txtAddress.Size = new System.Drawing.Size(154, 26);
            txtAddress.TabIndex = 11;
            // 
            // label1
            // 
            label1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            label1.Location = new System.Drawing.Point(3, 6);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(63, 20);
            label1.Text = "Address:";
            // 
            // BluetoothSocketControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Gray;
            this.Controls.Add(panelDeviceList);
            this.Controls.Add(panelAddress);
            this.Name = "BluetoothSocketControl";
            this.Size = new System.Drawing.Size(234, 227);
            this.Click += new System.EventHandler(BluetoothSocketControl_Click);
            panelDeviceList.ResumeLayout(false);
            panelAddress.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelDeviceList;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panelAddress;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView listViewDevList;
        private System.Windows.Forms.ColumnHeader columnDevName;
        private System.Windows.Forms.ColumnHeader columnAddress;
        private System.Windows.Forms.TextBox txtAddress;

        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Used twice: for the support check in the constructor and to create the parameter in
        /// ConnectionParameters.
        /// </summary>
        private readonly ISensor _sensor;

        public BluetoothSocketControl(ISensor sensor)
        {
            InitializeComponent();
            _sensor = sensor;
            var visible = _sensor.IsSupported(ConnectionType.BluetoothSocket, ConnectionParameterType.BluetoothSocketSettings);
            panelDeviceList.Visible = visible;
            panelAddress.Visible = visible;
            // With the panels hidden, the address box stays empty, so ConnectionParameters yields
            // nothing for an unsupported sensor.
            if (!visible)
                return;

            // create and perform device discovery for paired and discoverable devices
            var deviceManager = new DeviceManager();
            // The handler is attached before discovery starts, so every device-discovered event
            // raised by this manager reaches it.
            deviceManager.DeviceDiscovered += DeviceManagerDeviceDiscovered;
            deviceManager.GetDeviceProvider<IBluetoothDevice>(LinkType.BluetoothPaired).StartDiscovery(OnDiscoveryCompleted);
        }

        private void SetTextBoxText(string text)
        {
            this.SafeInvoke(() =>
            {
                txtAddress.Text = text;
            });
        }

        /// <summary>
        /// Starts empty and is overwritten by each matching device, so the last "R" device reported
        /// wins.
        /// </summary>
        private string _sPairedAddess = "";
        private void OnDiscoveryCompleted(IAsyncResult ar)
        {
            SetTextBoxText(_sPairedAddess);
        }

        private void DeviceManagerDeviceDiscovered(object sender, DeviceDiscoveredEventArgs e)
        {
            // The cast assumes the event is raised by a device provider; any other sender type
            // throws InvalidCastException here.
            var ddp = (IDeviceProvider)sender;
            var device = ddp.GetDevice(e.DeviceInfo);
            // only add paired devices here
            if (device.LinkType == LinkType.BluetoothPaired)
            {
                var bthDevice = (IBluetoothDevice)device;
                this.SafeInvoke(() =>
                {
                    listViewDevList.Items.Add(new ListViewItem(new string[] { device.Info.Name, bthDevice.Address }));
                    // The check is case-sensitive, so "R200" matches but "r200" does not.
                    if (device.Info.Name.StartsWith("R"))
                    {
                        _sPairedAddess = bthDevice.Address;
                    }
                });
            }
        }

        public ConnectionType ConnectionType
        {
            get { return ConnectionType.BluetoothSocket; }
        }

        public IEnumerable<IConnectionParameter> ConnectionParameters
        {
            get
            {
                // The property is an iterator, so the text is read when the sequence is
                // enumerated, not when the property is read.
                if (!String.IsNullOrEmpty(txtAddress.Text))
                {
                    // to use the ConnectionParameters from the paired and authenticated Bluetooth device, simply create an empty "connectionParameter"
                    // OR specify the Bluetooth Parameters instead - as demonstrated here
                    var connectionParameter = (IConnectionParameterBluetoothSocketSettings)_sensor.CreateConnectionParameter(ConnectionParameterType.BluetoothSocketSettings);
                    connectionParameter.BluetoothParameter = connectionParameter.CreateBluetoothParameter(txtAddress.Text);
                    yield return connectionParameter;
                }
            }
        }

        private void ListViewDevListSelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewDevList.SelectedIndices.Count != 0)
            {
                // Index 1 is the Address column, because rows are built as {name, address}; the
                // copied address is what ConnectionParameters later reads.
                txtAddress.Text = listViewDevList.Items[listViewDevList.SelectedIndices[0]].SubItems[1].Text;
            }
        }

        private void BluetoothSocketControl_Click(object sender, EventArgs e)
        {

        }
    }
}
