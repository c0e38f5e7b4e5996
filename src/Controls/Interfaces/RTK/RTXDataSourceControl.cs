/*
 * Lets the user choose a tectonic plate for an RTX-via-satellite correction data source. The
 * constructor asks the RTK survey interface to create the source settings and subscribes to
 * positioning observations, which fill the latitude, longitude and height boxes. The button parses
 * those boxes and starts an asynchronous plate lookup, and its callback lists each returned plate
 * with its inside flag and distance. Selecting a row copies the plate name into the plate box.
 * Reading CorrectionDataSource parses that box into the settings and returns them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces.RTK
{
    public class RTXDataSourceControl : CorrectionDataSourceControl
    {
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtAltitude;
        private System.Windows.Forms.TextBox txtLong;
        private System.Windows.Forms.TextBox txtLat;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnGetTectonicPlates;
        private System.Windows.Forms.ListView listViewTectonicPlates;
        private System.Windows.Forms.ColumnHeader chPlate;
        private System.Windows.Forms.ColumnHeader chInside;
        private System.Windows.Forms.ColumnHeader chDistance;
        private System.Windows.Forms.TextBox txtPlate;
        private System.Windows.Forms.Label label2;

        private System.ComponentModel.IContainer components = null;

        private ICorrectionDataSourceRtxViaSatelliteSettings Settings { get; set; }
        private ISsiPositioning _positioning;

        protected override void Dispose(bool disposing)
        {
            // _positioning is only set after settings were created, so this unsubscribes exactly
            // when the constructor subscribed.
            if( disposing && ( _positioning != null ) )
            {
                _positioning.NewPositioningObservations -= positioning_NewPositioningObservations;
            }
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtPlate = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.listViewTectonicPlates = new System.Windows.Forms.ListView();
            this.chPlate = new System.Windows.Forms.ColumnHeader();
            this.chInside = new System.Windows.Forms.ColumnHeader();
            this.chDistance = new System.Windows.Forms.ColumnHeader();
            this.btnGetTectonicPlates = new System.Windows.Forms.Button();
            this.txtAltitude = new System.Windows.Forms.TextBox();
            this.txtLong = new System.Windows.Forms.TextBox();
            this.txtLat = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add( this.txtPlate );
            this.panel1.Controls.Add( this.label2 );
            this.panel1.Controls.Add( this.listViewTectonicPlates );
            this.panel1.Controls.Add( this.btnGetTectonicPlates );
            this.panel1.Controls.Add( this.txtAltitude );
            this.panel1.Controls.Add( this.txtLong );
            this.panel1.Controls.Add( this.txtLat );
            this.panel1.Controls.Add( this.label4 );
            this.panel1.Controls.Add( this.label3 );
            this.panel1.Controls.Add( this.label1 );
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point( 0, 0 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size( 245, 183 );
            // 
            // txtPlate
            // 
            this.txtPlate.Location = new System.Drawing.Point( 162, 157 );
            this.txtPlate.Name = "txtPlate";
            this.txtPlate.Size = new System.Drawing.Size( 75, 23 );
            this.txtPlate.TabIndex = 51;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point( 3, 157 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 153, 20 );
            this.label2.Text = "Selected Tectonic Plate:";
            // 
            // listViewTectonicPlates
            // 
            this.listViewTectonicPlates.Columns.Add( this.chPlate );
            this.listViewTectonicPlates.Columns.Add( this.chInside );
            this.listViewTectonicPlates.Columns.Add( this.chDistance );
            this.listViewTectonicPlates.Location = new System.Drawing.Point( 3, 87 );
            this.listViewTectonicPlates.Name = "listViewTectonicPlates";
            this.listViewTectonicPlates.Size = new System.Drawing.Size( 235, 67 );
            this.listViewTectonicPlates.TabIndex = 48;
            this.listViewTectonicPlates.View = System.Windows.Forms.View.Details;
            this.listViewTectonicPlates.SelectedIndexChanged += new System.EventHandler( this.listViewTectonicPlates_SelectedIndexChanged );
            // 
            // chPlate
            // 
            this.chPlate.Text = "Plate";
            this.chPlate.Width = 80;
            // 
            // chInside
            // 
            this.chInside.Text = "Inside";
            this.chInside.Width = 60;
            // 
            // chDistance
            // 
            this.chDistance.Text = "Distance";
            this.chDistance.Width = 60;
            // 
            // btnGetTectonicPlates
            // 
            this.btnGetTectonicPlates.Location = new System.Drawing.Point( 84, 61 );
            this.btnGetTectonicPlates.Name = "btnGetTectonicPlates";
            this.btnGetTectonicPlates.Size = new System.Drawing.Size( 153, 20 );
            this.btnGetTectonicPlates.TabIndex = 47;
            this.btnGetTectonicPlates.Text = "Get Tectonic Plates";
            this.btnGetTectonicPlates.Click += new System.EventHandler( this.btnGetTectonicPlates_Click );
            // 
            // txtAltitude
            // 
            this.txtAltitude.Location = new System.Drawing.Point( 165, 32 );
            this.txtAltitude.Name = "txtAltitude";
            this.txtAltitude.Size = new System.Drawing.Size( 73, 23 );
            this.txtAltitude.TabIndex = 41;
            // 
            // txtLong
            // 
            this.txtLong.Location = new System.Drawing.Point( 84, 32 );
            this.txtLong.Name = "txtLong";
            this.txtLong.Size = new System.Drawing.Size( 75, 23 );
            this.txtLong.TabIndex = 40;
            // 
            // txtLat
            // 
            this.txtLat.Location = new System.Drawing.Point( 3, 32 );
            this.txtLat.Name = "txtLat";
            this.txtLat.Size = new System.Drawing.Size( 75, 23 );
            this.txtLat.TabIndex = 39;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point( 165, 9 );
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size( 26, 20 );
            this.label4.Text = "Alt.:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point( 84, 9 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 54, 20 );
            this.label3.Text = "Long.:";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point( 3, 9 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 54, 20 );
            this.label1.Text = "Lat.:";
            // 
            // RTXDataSourceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add( this.panel1 );
            this.Name = "RTXDataSourceControl";
            this.Size = new System.Drawing.Size( 245, 183 );
            this.panel1.ResumeLayout( false );
            this.ResumeLayout( false );
        }

        public RTXDataSourceControl( ISsiRtkSurvey Interface,
                                    ISsiPositioning positioning )
            : base( Interface )
        {
            // This call is required by the control designer.
            InitializeComponent();

            // The explicit cast throws if the created source is of another type. A null result
            // ends the constructor early, leaving CorrectionDataSourceRtxViaSatellite null and no
            // observation handler attached.
            Settings = (ICorrectionDataSourceRtxViaSatelliteSettings) Interface.CreateCorrectionDataSource( CorrectionDataSourceType.RtxViaSatellite );
            if( null == Settings ) return;

            ICorrectionDataSourceRtxViaSatelliteSettings csi = Settings;
            if( null == csi )
                return;
            CorrectionDataSourceRtxViaSatellite = csi;

            // Kept so Dispose can detach the handler.
            _positioning = positioning;
            positioning.NewPositioningObservations += new EventHandler<PositioningObservationEventArgs>( positioning_NewPositioningObservations );

            // show the current settings
            txtPlate.Text = csi.TectonicPlate.ToString();        
        }

        void positioning_NewPositioningObservations( object sender, PositioningObservationEventArgs e )
        {
            this.SafeInvoke( () =>
            {
                // The boxes are only overwritten when the observation set holds a coordinate;
                // otherwise the previous values stay.
                if( e.GetObservations().HasObservation<ICoordinateObservation>( ObservationType.Coordinate ) )
                {
                    Coordinates coordinates = e.GetObservations().GetObservation<ICoordinateObservation>( ObservationType.Coordinate ).Coordinates;

                    // Values are formatted with the current culture, which double.Parse in the
                    // button handler also uses, so a comma-decimal value such as "52,1" reads back
                    // correctly.
                    txtLat.Text = coordinates.Latitude.ToString( System.Globalization.CultureInfo.CurrentCulture);
                    txtLong.Text = coordinates.Longitude.ToString( System.Globalization.CultureInfo.CurrentCulture);
                    txtAltitude.Text = coordinates.Height.ToString( System.Globalization.CultureInfo.CurrentCulture);
                }
            } );
        }

        public ICorrectionDataSourceRtxViaSatelliteSettings CorrectionDataSourceRtxViaSatellite { get; set; }

        public override Brimeto.Ssi.Interfaces.Gnss.Rtk.ICorrectionDataSource CorrectionDataSource
        {
            // The getter writes the plate into the settings on every read. It needs the
            // constructor to have created the settings.
            get
            {
                // assign the user selection from options
                if( string.IsNullOrEmpty( txtPlate.Text ) )
                {
                    CorrectionDataSourceRtxViaSatellite.TectonicPlate = TectonicPlate.None;
                }
                else
                {
                    // Enum.Parse is case-insensitive and throws ArgumentException for text that is
                    // no member name. This includes the status text shown during a lookup or an
                    // error message left in the box.
                    CorrectionDataSourceRtxViaSatellite.TectonicPlate = (TectonicPlate) Enum.Parse( typeof( TectonicPlate ), txtPlate.Text, true );
                }

                return CorrectionDataSourceRtxViaSatellite;
            }
        }

        private void btnGetTectonicPlates_Click( object sender, EventArgs e )
        {
            ICorrectionDataSourceRtxViaSatelliteSettings settings = CorrectionDataSourceRtxViaSatellite;

            Coordinates coords = null;
            // Any parse failure, whether empty, non-numeric or out of range, shows a message and
            // returns before the list is cleared, so earlier results stay visible.
            try
            {
                double lat = double.Parse( txtLat.Text );
                double lon = double.Parse( txtLong.Text );
                double alt = double.Parse( txtAltitude.Text );

                // Coordinates takes longitude before latitude.
                coords = new Coordinates( lon, lat, alt );
            }
            catch( Exception )
            {
                MessageBox.Show( "Wrong coordinates format" );
                return;
            }


            listViewTectonicPlates.Items.Clear();
            // This status text is cleared by the completion callback on success and replaced by
            // the error text on failure.
            txtPlate.Text = "Identifying Tectonic Plates";

            settings.BeginGetTectonicPlates( coords, new AsyncCallback( OnGetTectonicPlatesCompleted ) );
        }

        /// <summary>
        /// Handles the end of the request for getting the plates.
        /// For the results check GetTectonicPlatesResult
        /// </summary>
        /// <param name="ar">Result</param>
        private void OnGetTectonicPlatesCompleted( IAsyncResult ar )
        {
            this.SafeInvoke( () =>
            {
                try
                {
                    // Errors from the lookup surface here and are caught below. Rows added before
                    // an exception during enumeration remain in the list.
                    IEnumerable<TectonicPlateInfo> plateInfos = CorrectionDataSourceRtxViaSatellite.EndGetTectonicPlates( ar );

                    foreach( TectonicPlateInfo plateInfo in plateInfos )
                    {
                        ListViewItem item = new ListViewItem( new string[] { plateInfo.TectonicPlate.ToString(),
                        plateInfo.Inside.ToString(),
                        plateInfo.Distance.ToString( System.Globalization.CultureInfo.CurrentCulture)} );

                        listViewTectonicPlates.Items.Add( item );
                    }

                    //set back to empty
                    txtPlate.Text = string.Empty;
                }
                catch( Exception ex )
                {
                    txtPlate.Text = "GetTectonicPlate:" + ex.Message;
                }

            } );
        }

        private void listViewTectonicPlates_SelectedIndexChanged( object sender, EventArgs e )
        {
            // SelectedIndexChanged also fires when a row is deselected, with nothing selected. The
            // guard then leaves the plate box unchanged.
            if( listViewTectonicPlates.SelectedIndices.Count != 0 )
            {
                // The item text is the first column, the plate's enum name, which the
                // CorrectionDataSource getter can parse back.
                txtPlate.Text = listViewTectonicPlates.Items[listViewTectonicPlates.SelectedIndices[0]].Text;
            }
        }
    }
}
