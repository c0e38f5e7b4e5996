using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
// ReSharper disable InconsistentNaming
// ReSharper disable MemberCanBePrivate.Global

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
    partial class PositioningControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Create the control for the 
        /// <see cref="Brimeto.Ssi.Interfaces.Gnss.Positioning.ISsiPositioning">Positioning Interface</see>.
        /// </summary>
        /// <param name="positioning"><see cref="Brimeto.Ssi.Interfaces.Gnss.Positioning.ISsiPositioning">Positioning Interface</see></param>
        public PositioningControl(Brimeto.Ssi.Interfaces.Gnss.Positioning.ISsiPositioning positioning)
        {
            _interface = positioning;
            InitializeComponent();
            cmbParameterTypes.Items.Clear();
            cmbParameterTypes.Items.Add(Brimeto.Ssi.Interfaces.Gnss.Positioning.MotionState.Moving);
            cmbParameterTypes.Items.Add(Brimeto.Ssi.Interfaces.Gnss.Positioning.MotionState.Stationary);
            cmbParameterTypes.SelectedIndex = 0;
            cmbParameterTypes.Enabled = false;

            _interface.NewPositioningObservations += InterfaceOnNewPositioningObservations;

            _dataTablePositionData = new System.Data.DataTable();
            _dataTablePositionData.Columns.Add("Name");
            _dataTablePositionData.Columns.Add("Value");

            gridPosData.TableStyles.Clear();
            var tableStyle = new System.Windows.Forms.DataGridTableStyle();
            
            Graphics g = CreateGraphics();   // temporary Graphics object for size calculations at startup
            SizeF sizeName = g.MeasureString(new System.String('W',10), Font);
            g.Dispose();

            System.Windows.Forms.DataGridTextBoxColumn numType;
            var nameType = new System.Windows.Forms.DataGridTextBoxColumn();
            nameType.MappingName = "Name";
            nameType.HeaderText = "Name";
            nameType.Width = (int)sizeName.Width;
            numType = nameType;
            tableStyle.GridColumnStyles.Add(numType);

            System.Windows.Forms.DataGridTextBoxColumn counts;
            var countAvg = new System.Windows.Forms.DataGridTextBoxColumn();
            countAvg.MappingName = "Value";
            countAvg.HeaderText = "Value";
            countAvg.Width = (int)sizeName.Width;
            counts = countAvg;
            tableStyle.GridColumnStyles.Add(counts);

            gridPosData.TableStyles.Add(tableStyle);

            gridPosData.DataSource = _dataTablePositionData;

            _interface.StreamingStateChanged += OnStreamingStateChanged;
            textBoxStreamingState.Text = _interface.CurrentStreamingState.ToString();

        }

        /// <summary>
        /// This function is called if the new <see cref="Brimeto.Ssi.Interfaces.Gnss.Positioning.PositioningObservation">Positioning data</see> may be taken from the <paramref name="interface">interface</paramref> and shown in the <see cref="PositioningControl">PositioningControl</see>.
        /// </summary>
        /// <param name="sender">The <paramref name="interface">interface</paramref> that is passing the event.</param>
        /// <param name="e">The <see cref="Brimeto.Ssi.Interfaces.Gnss.Positioning.PositioningObservationEventArgs">event arguments</see> that are given to the <see cref="PositioningControl">PositioningControl</see> to handle the <see cref="Brimeto.Ssi.Interfaces.Gnss.Positioning.IObservationContainer">set of observations</see>.</param>
        private void InterfaceOnNewPositioningObservations(object sender, Brimeto.Ssi.Interfaces.Gnss.Positioning.PositioningObservationEventArgs e)
        {
            SetObservations(e.GetObservations());
        }

        /// <summary>
        /// Calls the disposal functions for the whole <see cref="PositioningControl">Positioning Control</see>.
        /// </summary>
        /// <param name="disposing">Value that defines if the <see cref="PositioningControl">Positioning Control</see> may call disposal methods requiring managed code.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _interface.StreamingStateChanged -= OnStreamingStateChanged;
                _interface.NewPositioningObservations -= InterfaceOnNewPositioningObservations;
                
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Forwards the new streaming state to the <see cref="PositioningControl">Positioning Control</see>.
        /// </summary>
        /// <param name="sender">The <paramref name="interface">interface</paramref> that passes the new streaming state as <paramref name="e">EventArgs</paramref>.</param>
        /// <param name="e">New streaming state of the <paramref name="interface">interface</paramref>.</param>
        private void OnStreamingStateChanged(object sender, Brimeto.Ssi.Interfaces.StreamingStateChangedEventArgs e)
        {
            this.SafeInvoke(()=>textBoxStreamingState.Text = e.StreamingState.ToString());
        }

        /// <summary>
        /// Button handler for starting the <see cref="PositioningControl">operation Positioning</see>.
        /// </summary>
        /// <param name="sender">The button that handles the <paramref name="e">on click event</paramref> to start the operation.</param>
        /// <param name="e">Events that are passed to the button <paramref name="sender">Start</paramref>, defining that the button was clicked.</param>
        private void ButtonStartOnClick(object sender, EventArgs e)
        {
            SetStatusBegin("Start positioning");
            Brimeto.Ssi.Interfaces.Gnss.Positioning.PositioningSettings p;
            if (chkMotionState.Checked)
            {
                var state = (Brimeto.Ssi.Interfaces.Gnss.Positioning.MotionState)cmbParameterTypes.SelectedItem;
                var motionState = (Brimeto.Ssi.Interfaces.Gnss.Positioning.IPositioningParameterMotionState)_interface.CreatePositioningParameter(Brimeto.Ssi.Interfaces.Gnss.Positioning.PositioningParameterType.MotionState);
                motionState.State = state;
                p = new Brimeto.Ssi.Interfaces.Gnss.Positioning.PositioningSettings(new List<Brimeto.Ssi.Interfaces.Gnss.Positioning.IPositioningParameter>() { motionState });
            }
            else
            {
                p = new Brimeto.Ssi.Interfaces.Gnss.Positioning.PositioningSettings();
            }
            _interface.BeginStartPositioning(p, OnStartPositioningCompleted);
        }

        /// <summary>
        /// Handles the callback to finish the processing of the <paramref name="ar">async results</paramref>.
        /// </summary>
        /// <param name="ar">Interface to the results, provided in the async executed method call.</param>
        private void OnStartPositioningCompleted(IAsyncResult ar)
        {
            try
            {
                _interface.EndStartPositioning(ar); // Manage any exceptions; this is also required, if the Function doesn't have a return value

                SetStatusSuccess("Start positioning");
            }
            catch (System.Exception ex)
            {
                SetStatusFail("Start positioning", ex);
            }
        }

        /// <summary>
        /// Button handler for stopping the <see cref="PositioningControl">operation Positioning</see>.
        /// </summary>
        /// <param name="sender">The button that handles the <paramref name="e">on click event</paramref> to stop the operation.</param>
        /// <param name="e">Events that are passed to the button <paramref name="sender">Stop</paramref>, defining that the button was clicked.</param>
        private void ButtonStopOnClick(object sender, EventArgs e)
        {
            SetStatusBegin("Stop positioning");
            _interface.BeginStopPositioning(OnStopPositioningCompleted);
        }


        /// <summary>
        /// Handles the callback to finish the processing of the <paramref name="ar">async results</paramref>.
        /// </summary>
        /// <param name="ar">Interface to the results, provided in the async executed method call.</param>
        private void OnStopPositioningCompleted(IAsyncResult ar)
        {
            try
            {
                _interface.EndStopPositioning(ar);
                gridPosData.SafeInvoke(() => _dataTablePositionData.Clear());
                SetStatusSuccess("Stop positioning");
            }
            catch (System.Exception ex)
            {
                SetStatusFail("Stop positioning", ex);
            }
        }
        /// <summary>
        /// Event that handles changing the motionsState check box.
        /// </summary>
        /// <param name="sender">The check box that handles the <paramref name="e">on check state change event</paramref>.</param>
        /// <param name="e">Events that are passed to the check box <paramref name="sender">Stop</paramref>, defining that the check state is changed.</param>
        private void CheckBoxMotionStateOnCheckStateChanged(object sender, EventArgs e)
        {
            cmbParameterTypes.Enabled = chkMotionState.Checked;
        }

        /// <summary>
        /// Fills the grid with the received <see cref="Brimeto.Ssi.Interfaces.Gnss.Positioning.IObservationContainer">parameter</see> from the<see cref="Brimeto.Ssi.Interfaces.Gnss.Positioning.ISsiPositioning">Positioning Interface</see>. 
        /// </summary>
        /// <param name="observations"><see cref="Brimeto.Ssi.Interfaces.Gnss.Positioning.IObservationContainer">Parameters</see> that need to be presented in the <see cref="PositioningControl">PositioningControl</see>.</param>
        private void SetObservations(Brimeto.Ssi.Interfaces.Gnss.Positioning.IObservationContainer observations)
        {
            this.SafeInvoke(() =>
            {
                _dataTablePositionData.Clear();

                if (observations.HasObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.ISolutionTypeObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.SolutionType))
                {
                    var observation = observations.GetObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.ISolutionTypeObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.SolutionType);
                    _dataTablePositionData.Rows.Add("Solution type", observation.SolutionType.ToString());
                }

                if (observations.HasObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IHDSolutionTypeObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.HDSolutionType))
                {
                    var observation = observations.GetObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IHDSolutionTypeObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.HDSolutionType);
                    _dataTablePositionData.Rows.Add("HD Solution type", observation.HDSolutionType.ToString());
                }

                if (observations.HasObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IGpsTimeObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.GpsTime))
                {
                    var observation = observations.GetObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IGpsTimeObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.GpsTime);
                    _dataTablePositionData.Rows.Add("GPSTime", observation.GpsTime.ToString(System.Globalization.CultureInfo.CurrentCulture));
                    _dataTablePositionData.Rows.Add("GPSUTCOffset", observation.GpsUtcOffset.ToString());
                }

                if (observations.HasObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.ICorrectionAgeObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.CorrectionAge))
                {
                    var observation = observations.GetObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.ICorrectionAgeObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.CorrectionAge);
                    _dataTablePositionData.Rows.Add("Age", observation.Age.ToString());
                }

                if (observations.HasObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IRmsObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.Rms))
                {
                    var observation = observations.GetObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IRmsObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.Rms);
                    _dataTablePositionData.Rows.Add("RMS", Brimeto.Ssi.Components.Core.Formats.Units.StandardDeviations.Format(observation.Rms));
                }

                if (observations.HasObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IPrecisionObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.Precision))
                {
                    var observation = observations.GetObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IPrecisionObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.Precision);
                    _dataTablePositionData.Rows.Add("Vertical precision", Brimeto.Ssi.Components.Core.Formats.Units.StandardDeviations.Format(observation.VerticalPrecision));
                    _dataTablePositionData.Rows.Add("Horizontal precision", Brimeto.Ssi.Components.Core.Formats.Units.StandardDeviations.Format(observation.HorizontalPrecision));
                }

                if (observations.HasObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.ICoordinateObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.Coordinate))
                {
                    Brimeto.Ssi.Interfaces.Gnss.Coordinates coordinates = observations.GetObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.ICoordinateObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.Coordinate).Coordinates;
                    _dataTablePositionData.Rows.Add("Longitude", Brimeto.Ssi.Components.Core.Formats.Units.Angles.Format(coordinates.Longitude));
                    _dataTablePositionData.Rows.Add("Latitude", Brimeto.Ssi.Components.Core.Formats.Units.Angles.Format(coordinates.Latitude));
                    _dataTablePositionData.Rows.Add("Height", Brimeto.Ssi.Components.Core.Formats.Units.Distances.Format(coordinates.Height));
                }

                if (observations.HasObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IGeoidUndulationObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.GeoidUndulation))
                {
                    var observation = observations.GetObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IGeoidUndulationObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.GeoidUndulation);
                    _dataTablePositionData.Rows.Add("Geoid Undulation", observation.Deviation.ToString());
                }
                if (observations.HasObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IDilutionOfPrecisionObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.DilutionOfPrecision))
                {
                    var observation = observations.GetObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IDilutionOfPrecisionObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.DilutionOfPrecision);
                    _dataTablePositionData.Rows.Add("HDOP", observation.HDOP.ToString(System.Globalization.CultureInfo.CurrentCulture));
                    _dataTablePositionData.Rows.Add("VDOP", observation.VDOP.ToString(System.Globalization.CultureInfo.CurrentCulture));
                    _dataTablePositionData.Rows.Add("PDOP", observation.PDOP.ToString(System.Globalization.CultureInfo.CurrentCulture));
                }

                if (observations.HasObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IExtendedDilutionOfPrecisionObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.ExtendedDilutionOfPrecision))
                {
                    var observation = observations.GetObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IExtendedDilutionOfPrecisionObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.ExtendedDilutionOfPrecision);
                    _dataTablePositionData.Rows.Add("HDOP", observation.HDOP.ToString(System.Globalization.CultureInfo.CurrentCulture));
                    _dataTablePositionData.Rows.Add("VDOP", observation.VDOP.ToString(System.Globalization.CultureInfo.CurrentCulture));
                    _dataTablePositionData.Rows.Add("PDOP", observation.PDOP.ToString(System.Globalization.CultureInfo.CurrentCulture));
                    _dataTablePositionData.Rows.Add("TDOP", observation.TDOP.ToString(System.Globalization.CultureInfo.CurrentCulture));
                    _dataTablePositionData.Rows.Add("GDOP", observation.GDOP.ToString(System.Globalization.CultureInfo.CurrentCulture));
                }

                if (observations.HasObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IEpochObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.Epoch))
                {
                    _dataTablePositionData.Rows.Add("Epochs", observations.GetObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IEpochObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.Epoch).Epoch.ToString(System.Globalization.CultureInfo.CurrentCulture));
                }

                if (observations.HasObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.ISatellitesObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.Satellites))
                {
                    _dataTablePositionData.Rows.Add("Satellites", observations.GetObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.ISatellitesObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.Satellites).NumberOfSatellites.ToString(System.Globalization.CultureInfo.CurrentCulture));
                }

                if (observations.HasObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IRtkStatusObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.RtkStatus))
                {
                    var observation = observations.GetObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IRtkStatusObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.RtkStatus);
                    _dataTablePositionData.Rows.Add("RtkErrorStatus", observation.RTKErrorStatus.ToString());
                }

                if (observations.HasObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IReferenceSystemObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.ReferenceSystem))
                {
                    _dataTablePositionData.Rows.Add("ReferenceSystem", observations.GetObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IReferenceSystemObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.ReferenceSystem).ReferenceSystem.ToString());
                }

                if (observations.HasObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IITRFObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.ITRF))
                {
                    var observation = observations.GetObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IITRFObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.ITRF);
                    _dataTablePositionData.Rows.Add("TectonicPlate", observation.TectonicPlate.ToString());
                    _dataTablePositionData.Rows.Add("ITRFEpoch", observation.Epoch.ToString(System.Globalization.CultureInfo.CurrentCulture));
                }

                if (observations.HasObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IVCVObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.VCV))
                {
                    var observation = observations.GetObservation<Brimeto.Ssi.Interfaces.Gnss.Positioning.IVCVObservation>(Brimeto.Ssi.Interfaces.Gnss.Positioning.ObservationType.VCV);
                    _dataTablePositionData.Rows.Add("VCV Matrix (xx)", observation.VCVxx.ToString());
                    _dataTablePositionData.Rows.Add("VCV Matrix (xy)", observation.VCVxy.ToString());
                    _dataTablePositionData.Rows.Add("VCV Matrix (xz)", observation.VCVxz.ToString());
                    _dataTablePositionData.Rows.Add("VCV Matrix (yy)", observation.VCVyy.ToString());
                    _dataTablePositionData.Rows.Add("VCV Matrix (yz)", observation.VCVyz.ToString());
                    _dataTablePositionData.Rows.Add("VCV Matrix (zz)", observation.VCVzz.ToString());
                    _dataTablePositionData.Rows.Add("VCV Matrix (unit)", observation.UnitVariance.ToString());
                }
            });
        }

        #region Vom Designer erzeugter Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.button4 = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.cmbParameterTypes = new System.Windows.Forms.ComboBox();
            this.chkMotionState = new System.Windows.Forms.CheckBox();
            this.btnStop = new System.Windows.Forms.Button();
            this.gridPosData = new System.Windows.Forms.DataGrid();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelStreamingState = new System.Windows.Forms.Label();
            this.textBoxStreamingState = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox5
            // 
            this.textBox5.Location = new System.Drawing.Point(121, 13);
            this.textBox5.Name = "textBox5";
            this.textBox5.Size = new System.Drawing.Size(100, 23);
            this.textBox5.TabIndex = 1;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(7, 14);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(72, 20);
            this.button4.TabIndex = 0;
            this.button4.Text = "button3";
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(3, 3);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(82, 20);
            this.btnStart.TabIndex = 4;
            this.btnStart.Text = "Start";
            this.btnStart.Click += new System.EventHandler(this.ButtonStartOnClick);
            // 
            // cmbParameterTypes
            // 
            this.cmbParameterTypes.Location = new System.Drawing.Point(117, 25);
            this.cmbParameterTypes.Name = "cmbParameterTypes";
            this.cmbParameterTypes.Size = new System.Drawing.Size(133, 23);
            this.cmbParameterTypes.TabIndex = 8;
            // 
            // chkMotionState
            // 
            this.chkMotionState.Location = new System.Drawing.Point(3, 26);
            this.chkMotionState.Name = "chkMotionState";
            this.chkMotionState.Size = new System.Drawing.Size(114, 20);
            this.chkMotionState.TabIndex = 9;
            this.chkMotionState.Text = "Motion State";
            this.chkMotionState.CheckStateChanged += new System.EventHandler(this.CheckBoxMotionStateOnCheckStateChanged);
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(91, 3);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(82, 20);
            this.btnStop.TabIndex = 10;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.ButtonStopOnClick);
            // 
            // gridPosData
            // 
            this.gridPosData.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.gridPosData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridPosData.Location = new System.Drawing.Point(0, 0);
            this.gridPosData.Name = "gridPosData";
            this.gridPosData.RowHeadersVisible = false;
            this.gridPosData.Size = new System.Drawing.Size(259, 42);
            this.gridPosData.TabIndex = 11;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(259, 121);
            // 
            // panel3
            // 
            this.panel3.AutoScroll = true;
            this.panel3.Controls.Add(this.gridPosData);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 79);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(259, 42);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.Controls.Add(this.labelStreamingState);
            this.panel2.Controls.Add(this.textBoxStreamingState);
            this.panel2.Controls.Add(this.btnStart);
            this.panel2.Controls.Add(this.btnStop);
            this.panel2.Controls.Add(this.cmbParameterTypes);
            this.panel2.Controls.Add(this.chkMotionState);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(259, 79);
            // 
            // labelStreamingState
            // 
            this.labelStreamingState.Location = new System.Drawing.Point(3, 55);
            this.labelStreamingState.Name = "labelStreamingState";
            this.labelStreamingState.Size = new System.Drawing.Size(114, 16);
            this.labelStreamingState.Text = "Streaming State:";
            // 
            // textBoxStreamingState
            // 
            this.textBoxStreamingState.Location = new System.Drawing.Point(117, 50);
            this.textBoxStreamingState.Name = "textBoxStreamingState";
            this.textBoxStreamingState.ReadOnly = true;
            this.textBoxStreamingState.Size = new System.Drawing.Size(133, 23);
            this.textBoxStreamingState.TabIndex = 11;
            // 
            // PositioningControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel1);
            this.Name = "PositioningControl";
            this.Size = new System.Drawing.Size(259, 144);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.ComboBox cmbParameterTypes;
        private System.Windows.Forms.CheckBox chkMotionState;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.DataGrid gridPosData;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label labelStreamingState;
        private System.Windows.Forms.TextBox textBoxStreamingState;
    }
}
