/*
 * Hosts a satellite status panel on a device GNSS interface, showing live satellites in a grid and
 * an optional plot dialog, and offering start and stop of streaming, enabling or disabling single
 * satellites, and a tracking mask. The constructor subscribes to the interface's events, fills the
 * satellite type list and builds one mask parameter per type the interface supports. Each update
 * event stores the latest container, rebuilds the grid table and repaints the plot. The start,
 * stop and mask commands use Begin/End pairs whose callbacks report through the base class status
 * methods. Enable and disable search the most recent container for the satellite.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Globalization;
using Brimeto.Ssi.Components.Core;
using Brimeto.Ssi.Components.Core.Formats;
using Brimeto.Ssi.Components.Core.Extensions;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;
using Brimeto.Ssi.Samples.SampleAppCE.Dialogs;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
  internal class SatellitesControl : StatusControl
  {
    /// <summary>
    /// Shared angle format used by FormatText for every Azimuth and Elevation cell.
    /// </summary>
    private static readonly UnitsAngle Deg = new UnitsAngle(AngleTypes.DecimalDegrees, 2);
    private readonly ISsiSatellites _interface;
    /// <summary>
    /// Latest container from the interface; null until the first update and again after a
    /// successful stop, and every reader falls back to _emptySatellites then.
    /// </summary>
    private ISatelliteContainer _lastSatellites;
    /// <summary>
    /// Each mask parameter below stays null when the interface does not list its type, and
    /// ButtonSetMaskOnClick leaves null ones out of the mask.
    /// </summary>
    private readonly ISatelliteMaskParameterMinElevation _minElevationParameter;
    private readonly ISatelliteMaskParameterTrackGPS _trackGPSParameter;
    private readonly ISatelliteMaskParameterTrackGlonass _trackGlonassParameter;
    private readonly ISatelliteMaskParameterTrackGalileo _trackGalileoParameter;
    private readonly ISatelliteMaskParameterTrackBeiDou _trackBeiDouParameter;
    private readonly ISatelliteMaskParameterTrackQZSS _trackQZSSParameter;
    /// <summary>
    /// Empty sequence that gives the grid its column schema and stands in for satellites when no
    /// container is held.
    /// </summary>
    private readonly IEnumerable<Brimeto.Ssi.Interfaces.Gnss.Satellites.ISatellite> _emptySatellites = Enumerable.Empty<ISatellite>();
    /// <summary>
    /// Replaced by a new table on each update rather than edited in place.
    /// </summary>
    private DataTable _satelliteTable;
    /// <summary>
    /// Created only through the SatellitePlotDialog property, so it stays null until an update
    /// arrives or Plot is pressed.
    /// </summary>
    private SatellitePlotDialog _satellitePlotDialog;

    private System.ComponentModel.IContainer components = null;
    private TextBox textBox5;
    private Button button4;
    private Panel panelSatellites;
    private Panel pnlMask;
    private TabControl tabControl;
    private TabPage tabPage1;
    private TabPage tabPage2;
    private Panel panel1;
    private Panel panel2;
    private Button btnStart;
    private Button btnStop;
    private TabPage tabPage3;
    private DataGrid gridSatellites;
    private Panel pnlMinElevation;
    private Label label1;
    private Panel pnlEnable;
    private CheckBox chkTrackGalileo;
    private CheckBox chkTrackGlonass;
    private Button btnSetMask;
    private ComboBox cmbSatTypes;
    private Label label2;
    private NumericUpDown numericSatNo;
    private Label label3;
    private Button btnDisable;
    private Button btnEnable;
    private TextBox txtMinElevation;
    private Button btnPlot;
    private TextBox textBoxSteamingState;
    private Label labelStreamingState;
    private CheckBox chkTrackQZSS;
    private CheckBox chkTrackBeiDou;
    private Label label4;
    private CheckBox chkTrackGPS;

    public SatellitesControl(ISsiSatellites satellites)
    {
      this._interface = satellites;
      InitializeComponent();

      // Both handlers are removed again in Dispose, so the interface stops calling into this
      // control once it is disposed.
      this._interface.SatellitesUpdate += this.InterfaceOnSatellitesUpdate;
      this._interface.StreamingStateChanged += this.OnStreamingStateChanged;
      this.textBoxSteamingState.Text = _interface.CurrentStreamingState.ToString();
      
      // _lastSatellites is still null here, so the grid starts with no rows until UpdateDataSet
      // assigns a table.
      this.gridSatellites.DataSource = _lastSatellites;
      
      var satelliteTypes = this._interface.ListSupportedSatelliteTypes();

      foreach (SatelliteType type in satelliteTypes)
      {
        this.cmbSatTypes.Items.Add(type);     
      }
      // No type is preselected, so Enable and Disable refuse to act until the user picks one.
      this.cmbSatTypes.SelectedIndex = -1;
  
      // Materialized once so each Contains check below reads the same list.
      var elements = this._interface.ListSupportedSatelliteMaskParameterTypes().ToList();
      if (elements.Contains(SatelliteMaskParameterType.MinElevation))
      {
        pnlMinElevation.Visible = true;
        _minElevationParameter = (ISatelliteMaskParameterMinElevation)this._interface.CreateSatelliteMaskParameter(SatelliteMaskParameterType.MinElevation);
        // The text starts at the lowest allowed elevation, replacing the designer's "10.0".
        txtMinElevation.Text = _minElevationParameter.MinElevationMinimum.ToString(CultureInfo.CurrentCulture);
      }
      else
      {
        pnlMinElevation.Visible = false;
        _minElevationParameter = null;
        // The panel is hidden in this case and the text is never read, because
        // ButtonSetMaskOnClick skips a null parameter.
        txtMinElevation.Text = "0.0";
      }
      
      if (elements.Contains(SatelliteMaskParameterType.TrackGPS))
      {
        chkTrackGPS.Visible = true;
        _trackGPSParameter = (ISatelliteMaskParameterTrackGPS)this._interface.CreateSatelliteMaskParameter(SatelliteMaskParameterType.TrackGPS);
        chkTrackGPS.Checked = _trackGPSParameter.TrackGPS;
      }
      else
      {
        chkTrackGPS.Visible = false;
        _trackGPSParameter = null;
      }

      if (elements.Contains(SatelliteMaskParameterType.TrackGlonass))
      {
        chkTrackGlonass.Visible = true;
        _trackGlonassParameter = (ISatelliteMaskParameterTrackGlonass)this._interface.CreateSatelliteMaskParameter(SatelliteMaskParameterType.TrackGlonass);
        chkTrackGlonass.Checked = _trackGlonassParameter.TrackGlonass;
      }
      else
      {
        chkTrackGlonass.Visible = false;
        _trackGlonassParameter = null;
      }
      
      if (elements.Contains(SatelliteMaskParameterType.TrackGalileo))
      {
        chkTrackGalileo.Visible = true;
        _trackGalileoParameter = (ISatelliteMaskParameterTrackGalileo)this._interface.CreateSatelliteMaskParameter(SatelliteMaskParameterType.TrackGalileo);
        chkTrackGalileo.Checked = _trackGalileoParameter.TrackGalileo;
      }
      else
      {
        chkTrackGalileo.Visible = false;
        _trackGalileoParameter = null;
      }

      if (elements.Contains(SatelliteMaskParameterType.TrackBeiDou))
      {
        chkTrackBeiDou.Visible = true;
        _trackBeiDouParameter = (ISatelliteMaskParameterTrackBeiDou)this._interface.CreateSatelliteMaskParameter(SatelliteMaskParameterType.TrackBeiDou);
        chkTrackBeiDou.Checked = _trackBeiDouParameter.TrackBeiDou;
      }
      else
      {
        chkTrackBeiDou.Visible = false;
        _trackBeiDouParameter = null;
      }
      
      if (elements.Contains(SatelliteMaskParameterType.TrackQZSS))
      {
        chkTrackQZSS.Visible = true;
        _trackQZSSParameter = (ISatelliteMaskParameterTrackQZSS)this._interface.CreateSatelliteMaskParameter(SatelliteMaskParameterType.TrackQZSS);
        chkTrackQZSS.Checked = _trackQZSSParameter.TrackQZSS;
      }
      else
      {
        chkTrackQZSS.Visible = false;
        _trackQZSSParameter = null;
      }

      // Converting an empty sequence yields a table with columns and no rows, used only to learn
      // the column names for the styles.
      _satelliteTable = this._emptySatellites.ConvertToDataTable();
      this.gridSatellites.TableStyles.Clear();
      var tableStyle = new DataGridTableStyle();

      foreach (DataColumn column in _satelliteTable.Columns)
      {
        // MappingName and HeaderText are both the column name; FormatText picks the angle format
        // by HeaderText.
        var dgtc = new CustomDataGridTextBoxColumn() {Owner = this.gridSatellites, MappingName = column.ColumnName, HeaderText = column.ColumnName};
        dgtc.FormatTextDelegate = this.FormatText;
        var stringColumn = dgtc;
        tableStyle.GridColumnStyles.Add(stringColumn);
      }

      this.gridSatellites.TableStyles.Add(tableStyle);    
    }

    /// <summary>
    /// Cell text callback for every grid column: Azimuth and Elevation values are cast to double
    /// and shown through Deg, and any other value uses its own ToString.
    /// </summary>
    private string FormatText(DataGridTextBoxColumn sender, object celldData)
    {
      if (sender.HeaderText == "Azimuth" || sender.HeaderText == "Elevation")
      {
        return Deg.Format((double)celldData);        
      }
      else
      {
        return celldData.ToString();
      }
    }

    #region Event handling

    /// <summary>
    /// Raised by the interface; the work runs through SafeInvoke because it touches the grid and
    /// the dialog.
    /// </summary>
    private void InterfaceOnSatellitesUpdate(object sender, SatelliteUpdateEventArgs e)
    {
      this.SafeInvoke(() =>
      {
        this._lastSatellites = e.SatelliteContainer;
        // UpdateDataSet hands the new satellites to the dialog before the repaint, so the plot
        // draws the same data the grid shows.
        this.UpdateDataSet();
        // Going through the property creates the dialog on the first update even when Plot has
        // never been pressed.
        this.SatellitePlotDialog.UpdateSatellitePainting();
      });
    }

    #endregion

    #region Overrides

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this._interface.StreamingStateChanged -= this.OnStreamingStateChanged;
        this._interface.SatellitesUpdate -= this.InterfaceOnSatellitesUpdate;
        // The dialog exists only if the lazy property was used.
        if (_satellitePlotDialog != null)
        {
          _satellitePlotDialog.Dispose();
        }

        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #endregion

    /// <summary>
    /// The streaming state arrives through an event, and SafeInvoke wraps the text box write.
    /// </summary>
    private void OnStreamingStateChanged(object sender, StreamingStateChangedEventArgs e)
    {
      this.SafeInvoke(() => this.textBoxSteamingState.Text = e.StreamingState.ToString());
    }

    #region Button Start

    /// <summary>
    /// The status is marked as begun here, and the completion callback reports the outcome.
    /// </summary>
    private void ButtonStartOnClick(object sender, EventArgs e)
    {
      this.SetStatusBegin("Start Satellites stream");
      this._interface.BeginStartSatelliteStreaming(this.OnStartSatelliteStreamingCompleted);    
    }

    /// <summary>
    /// EndStartSatelliteStreaming surfaces any failure of the start call, and the catch turns it
    /// into a failed status.
    /// </summary>
    private void OnStartSatelliteStreamingCompleted(IAsyncResult ar)
    {
      this.SafeInvoke(() =>
                      {
                        try
                        {
                          this._interface.EndStartSatelliteStreaming(ar);
                          this.SetStatusSuccess("Start Satellites stream");
                        }
                        catch (Exception ex)
                        {
                          this.SetStatusFail("Start Satellites stream", ex);
                        }
                      });
    }

    #endregion

    #region Button Stop

    private void ButtonStopOnClick(object sender, EventArgs e)
    {
      this.SetStatusBegin("Stop Satellites stream");
      this._interface.BeginStopSatelliteStreaming(this.OnStopSatelliteStreamingCompleted);
    }

    /// <summary>
    /// The grid and plot are cleared only when the stop succeeded; a failed stop keeps the last
    /// satellites on screen.
    /// </summary>
    private void OnStopSatelliteStreamingCompleted(IAsyncResult ar)
    {
      this.SafeInvoke(() =>
      {
        try
        {
          this._interface.EndStopSatelliteStreaming(ar);
          this.SetStatusSuccess("Stop Satellites stream");
          // The container is cleared before the table rebuild and the repaint, so both fall back
          // to the empty sequence and show no satellites after a stop.
          _lastSatellites = null;
          this.UpdateDataSet();
          this.SatellitePlotDialog.UpdateSatellitePainting();
        }
        catch (Exception ex)
        {
          this.SetStatusFail("Stop Satellites stream", ex);
        }
      });    
    }

    #endregion

    #region Dataset

    /// <summary>
    /// Called on every update and after a stop, using the container, or the empty sequence when
    /// none is held.
    /// </summary>
    private void UpdateDataSet()
    {
      var satellites = _lastSatellites != null ? _lastSatellites.Satellites : this._emptySatellites;
      SatellitePlotDialog.LastSatellites = satellites;
      
      // The table is built from the dialog's LastSatellites, so the grid and the plot read one
      // sequence.
      _satelliteTable = SatellitePlotDialog.LastSatellites.ConvertToDataTable();
      this.gridSatellites.DataSource = _satelliteTable;
    }


    #endregion

    #region SetMask

    /// <summary>
    /// Builds a mask from every supported parameter and sends it asynchronously, and only the
    /// minimum elevation needs checking first.
    /// </summary>
    private void ButtonSetMaskOnClick(object sender, EventArgs e)
    {
      var elements = new List<ISatelliteMaskParameter>();

      if (_minElevationParameter != null)
      {
        // An empty box is refilled with the minimum before parsing, so an empty entry sends the
        // lowest allowed elevation.
        if (String.IsNullOrEmpty(txtMinElevation.Text))  {
          txtMinElevation.Text = _minElevationParameter.MinElevationMinimum.ToString(CultureInfo.CurrentCulture);  
        }
        double minElevation;
        try
        {
          // Parsed with the current culture, which matches the culture used to write the limits
          // back into the box.
          minElevation = double.Parse(txtMinElevation.Text);
        }
        catch (Exception ex)
        {
          // Text that is not a number fails the operation, and no mask is sent.
          this.SetStatusFail("Setting Satellite Mask", ex);
          return;
        }
        // Out-of-range values are clamped and shown back to the user; if the limits were 0 and 90,
        // "95" would become 90 and "-5" would become 0.
        if (minElevation < _minElevationParameter.MinElevationMinimum) { 
          txtMinElevation.Text = _minElevationParameter.MinElevationMinimum.ToString(CultureInfo.CurrentCulture);     
          minElevation = _minElevationParameter.MinElevationMinimum;
        }

        if (minElevation > _minElevationParameter.MinElevationMaximum)
        {
          txtMinElevation.Text = _minElevationParameter.MinElevationMaximum.ToString(CultureInfo.CurrentCulture);
          minElevation = _minElevationParameter.MinElevationMaximum;
        }

        _minElevationParameter.MinElevation = minElevation;
        elements.Add(_minElevationParameter);
      }

      if (_trackGPSParameter != null)
      {
        _trackGPSParameter.TrackGPS = chkTrackGPS.Checked;
        elements.Add(_trackGPSParameter);
      }

      if (_trackGlonassParameter != null)
      {
        _trackGlonassParameter.TrackGlonass = chkTrackGlonass.Checked;
        elements.Add(_trackGlonassParameter);
      }

      if (_trackGalileoParameter != null)
      {
        _trackGalileoParameter.TrackGalileo = chkTrackGalileo.Checked;
        elements.Add(_trackGalileoParameter);
      }

      if (_trackBeiDouParameter != null)
      {
        _trackBeiDouParameter.TrackBeiDou = chkTrackBeiDou.Checked;
        elements.Add(_trackBeiDouParameter);
      }

      if (_trackQZSSParameter != null)
      {
        _trackQZSSParameter.TrackQZSS = chkTrackQZSS.Checked;
        elements.Add(_trackQZSSParameter);
      }

      // If the interface supports no mask parameter, the mask is built from an empty list.
      var satelliteMask = new SatelliteMask(elements);

      this.SetStatusBegin("Setting Satellite Mask");
      _interface.BeginSetSatelliteMask(satelliteMask, OnSetMaskCompleted);
    }

    private void OnSetMaskCompleted(IAsyncResult ar)
    {
      this.SafeInvoke(() =>
      {
        try
        {
          _interface.EndSetSatelliteMask(ar);
          this.SetStatusSuccess("Setting Satellite Mask");
        }
        catch (Exception ex)
        {
          this.SetStatusFail("Setting Satellite Mask", ex);
        }
      });  
    }


    #endregion

    #region EnableDisable

    /// <summary>
    /// Enabling is synchronous, unlike start, stop and mask, so begin, success or failure are all
    /// reported within this handler.
    /// </summary>
    private void ButtonEnableOnClick(object sender, EventArgs e)
    {
      if (cmbSatTypes.SelectedIndex == -1 || cmbSatTypes.SelectedItem == null)
      {
        this.SetStatus("Enabling Satellite failed: select a satellite type");
        return;
      }

      // The up-down value is a decimal and is cast to int for the comparison with Number.
      var number = (int)numericSatNo.Value;
      var satellites = _lastSatellites != null ? _lastSatellites.Satellites : this._emptySatellites;
      // The satellite is looked up by number and selected type among the most recent satellites;
      // SingleOrDefault yields null when nothing matches, and that value is what
      // SetSatelliteEnabled receives.
      var sat = satellites.SingleOrDefault(s=>s.Number == number && s.SatelliteType == (SatelliteType)this.cmbSatTypes.SelectedItem);

      try
      {
        this.SetStatusBegin("Enabling Satellite");
        _interface.SetSatelliteEnabled(sat, true);
        this.SetStatusSuccess("Enabling Satellite");
      }
      catch (Exception ex)
      {
        this.SetStatusFail("Enabling Satellite", ex);
      } 
    }

    /// <summary>
    /// Same lookup as ButtonEnableOnClick, but passes false to SetSatelliteEnabled.
    /// </summary>
    private void ButtonDisableOnClick(object sender, EventArgs e)
    {
      if (cmbSatTypes.SelectedIndex == -1 || cmbSatTypes.SelectedItem == null)
      {
        this.SetStatus("Disabling Satellite failed: select a satellite type");
        return;
      }

      var number = (int)numericSatNo.Value;
      var satellites = _lastSatellites != null ? _lastSatellites.Satellites : this._emptySatellites;
      var sat = satellites.SingleOrDefault(s => s.Number == number && s.SatelliteType == (SatelliteType)this.cmbSatTypes.SelectedItem);

      try
      {
        this.SetStatusBegin("Disabling Satellite");
        _interface.SetSatelliteEnabled(sat, false);
        this.SetStatusSuccess("Disabling Satellite");
      }
      catch (Exception ex)
      {
        this.SetStatusFail("Disabling Satellite", ex);
      }     
    }
    #endregion

    #region Plot

    /// <summary>
    /// Shows the dialog modally; it is kept for reuse after closing and disposed with this control.
    /// </summary>
    private void ButtonPlotOnClick(object sender, EventArgs e)
    {
      this.SatellitePlotDialog.ShowDialog();
    }

    /// <summary>
    /// Lazily creates the plot dialog once and returns the same instance afterwards.
    /// </summary>
    private SatellitePlotDialog SatellitePlotDialog
    {
      get { return _satellitePlotDialog ?? (_satellitePlotDialog = new SatellitePlotDialog()); }
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Builds the layout with three tabs: the satellite grid with Start, Stop, Plot and the
    /// streaming state, the Enable\Disable page with type and number inputs, and the Set Mask page
    /// with the elevation box and per-system track checkboxes.
    /// </summary>
    private void InitializeComponent()
    {
      this.textBox5 = new TextBox();
      this.button4 = new Button();
      this.panelSatellites = new Panel();
      this.gridSatellites = new DataGrid();
      this.pnlMask = new Panel();
      this.chkTrackGPS = new CheckBox();
      this.label4 = new Label();
      this.chkTrackQZSS = new CheckBox();
      this.chkTrackBeiDou = new CheckBox();
      this.chkTrackGalileo = new CheckBox();
      this.chkTrackGlonass = new CheckBox();
      this.btnSetMask = new Button();
      this.pnlMinElevation = new Panel();
      this.txtMinElevation = new TextBox();
      this.label1 = new Label();
      this.tabControl = new TabControl();
      this.tabPage1 = new TabPage();
      this.panel2 = new Panel();
      this.textBoxSteamingState = new TextBox();
      this.labelStreamingState = new Label();
      this.btnPlot = new Button();
      this.btnStop = new Button();
      this.btnStart = new Button();
      this.tabPage2 = new TabPage();
      this.pnlEnable = new Panel();
      this.btnDisable = new Button();
      this.btnEnable = new Button();
      this.numericSatNo = new NumericUpDown();
      this.label3 = new Label();
      this.cmbSatTypes = new ComboBox();
      this.label2 = new Label();
      this.tabPage3 = new TabPage();
      this.panel1 = new Panel();
      this.panelSatellites.SuspendLayout();
      this.pnlMask.SuspendLayout();
      this.pnlMinElevation.SuspendLayout();
      this.tabControl.SuspendLayout();
      this.tabPage1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.tabPage2.SuspendLayout();
      this.pnlEnable.SuspendLayout();
      this.tabPage3.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // textBox5
      // 
      this.textBox5.Location = new Point(121, 13);
      this.textBox5.Name = "textBox5";
      this.textBox5.Size = new Size(100, 23);
      this.textBox5.TabIndex = 1;
      // 
      // button4
      // 
      this.button4.Location = new Point(7, 14);
      this.button4.Name = "button4";
      this.button4.Size = new Size(72, 20);
      this.button4.TabIndex = 0;
      this.button4.Text = "button3";
      // 
      // panelSatellites
      // 
      this.panelSatellites.AutoScroll = true;
      this.panelSatellites.BackColor = SystemColors.Control;
      this.panelSatellites.Controls.Add(this.gridSatellites);
      this.panelSatellites.Dock = DockStyle.Fill;
      this.panelSatellites.Location = new Point(0, 0);
      this.panelSatellites.Name = "panelSatellites";
      this.panelSatellites.Size = new Size(251, 53);
      // 
      // gridSatellites
      // 
      this.gridSatellites.BackgroundColor = Color.FromArgb(128, 128, 128);
      this.gridSatellites.Dock = DockStyle.Fill;
      this.gridSatellites.Location = new Point(0, 0);
      this.gridSatellites.Name = "gridSatellites";
      this.gridSatellites.Size = new Size(251, 53);
      this.gridSatellites.TabIndex = 0;
      // 
      // pnlMask
      // 
      this.pnlMask.AutoScroll = true;
      this.pnlMask.BackColor = SystemColors.Control;
      this.pnlMask.Controls.Add(this.chkTrackGPS);
      this.pnlMask.Controls.Add(this.label4);
      this.pnlMask.Controls.Add(this.chkTrackQZSS);
      this.pnlMask.Controls.Add(this.chkTrackBeiDou);
      this.pnlMask.Controls.Add(this.chkTrackGalileo);
      this.pnlMask.Controls.Add(this.chkTrackGlonass);
      this.pnlMask.Controls.Add(this.btnSetMask);
      this.pnlMask.Controls.Add(this.pnlMinElevation);
      this.pnlMask.Dock = DockStyle.Fill;
      this.pnlMask.Location = new Point(0, 0);
      this.pnlMask.Name = "pnlMask";
      this.pnlMask.Size = new Size(251, 92);
      // 
      // chkTrackGPS
      // 
      this.chkTrackGPS.Location = new Point(3, 68);
      this.chkTrackGPS.Name = "chkTrackGPS";
      this.chkTrackGPS.Size = new Size(52, 20);
      this.chkTrackGPS.TabIndex = 0;
      this.chkTrackGPS.Text = "GPS";
      // 
      // label4
      // 
      this.label4.Location = new Point(3, 42);
      this.label4.Name = "label4";
      this.label4.Size = new Size(48, 20);
      this.label4.Text = "Track:";
      // 
      // chkTrackQZSS
      // 
      this.chkTrackQZSS.Location = new Point(142, 68);
      this.chkTrackQZSS.Name = "chkTrackQZSS";
      this.chkTrackQZSS.Size = new Size(72, 20);
      this.chkTrackQZSS.TabIndex = 5;
      this.chkTrackQZSS.Text = "QZSS";
      // 
      // chkTrackBeiDou
      // 
      this.chkTrackBeiDou.Location = new Point(57, 68);
      this.chkTrackBeiDou.Name = "chkTrackBeiDou";
      this.chkTrackBeiDou.Size = new Size(88, 20);
      this.chkTrackBeiDou.TabIndex = 4;
      this.chkTrackBeiDou.Text = "BeiDou";
      // 
      // chkTrackGalileo
      // 
      this.chkTrackGalileo.Location = new Point(142, 42);
      this.chkTrackGalileo.Name = "chkTrackGalileo";
      this.chkTrackGalileo.Size = new Size(72, 20);
      this.chkTrackGalileo.TabIndex = 0;
      this.chkTrackGalileo.Text = "Galileo";
      // 
      // chkTrackGlonass
      // 
      this.chkTrackGlonass.Location = new Point(57, 42);
      this.chkTrackGlonass.Name = "chkTrackGlonass";
      this.chkTrackGlonass.Size = new Size(88, 20);
      this.chkTrackGlonass.TabIndex = 0;
      this.chkTrackGlonass.Text = "GLONASS";
      // 
      // btnSetMask
      // 
      this.btnSetMask.Location = new Point(220, 68);
      this.btnSetMask.Name = "btnSetMask";
      this.btnSetMask.Size = new Size(28, 20);
      this.btnSetMask.TabIndex = 2;
      this.btnSetMask.Text = "Set";
      this.btnSetMask.Click += new EventHandler(this.ButtonSetMaskOnClick);
      // 
      // pnlMinElevation
      // 
      this.pnlMinElevation.BackColor = SystemColors.Control;
      this.pnlMinElevation.Controls.Add(this.txtMinElevation);
      this.pnlMinElevation.Controls.Add(this.label1);
      this.pnlMinElevation.Location = new Point(3, 3);
      this.pnlMinElevation.Name = "pnlMinElevation";
      this.pnlMinElevation.Size = new Size(248, 33);
      // 
      // txtMinElevation
      // 
      this.txtMinElevation.Location = new Point(135, 4);
      this.txtMinElevation.Name = "txtMinElevation";
      this.txtMinElevation.Size = new Size(110, 23);
      this.txtMinElevation.TabIndex = 3;
      this.txtMinElevation.Text = "10.0";
      // 
      // label1
      // 
      this.label1.Location = new Point(3, 5);
      this.label1.Name = "label1";
      this.label1.Size = new Size(126, 20);
      this.label1.Text = "Minimum Elevation:";
      // 
      // tabControl
      // 
      this.tabControl.Controls.Add(this.tabPage1);
      this.tabControl.Controls.Add(this.tabPage2);
      this.tabControl.Controls.Add(this.tabPage3);
      this.tabControl.Dock = DockStyle.Fill;
      this.tabControl.Location = new Point(0, 0);
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      this.tabControl.Size = new Size(259, 121);
      this.tabControl.TabIndex = 0;
      // 
      // tabPage1
      // 
      this.tabPage1.BackColor = SystemColors.Control;
      this.tabPage1.Controls.Add(this.panelSatellites);
      this.tabPage1.Controls.Add(this.panel2);
      this.tabPage1.Location = new Point(4, 25);
      this.tabPage1.Name = "tabPage1";
      this.tabPage1.Size = new Size(251, 115);
      this.tabPage1.Text = "Satellites";
      // 
      // panel2
      // 
      this.panel2.BackColor = SystemColors.Control;
      this.panel2.Controls.Add(this.textBoxSteamingState);
      this.panel2.Controls.Add(this.labelStreamingState);
      this.panel2.Controls.Add(this.btnPlot);
      this.panel2.Controls.Add(this.btnStop);
      this.panel2.Controls.Add(this.btnStart);
      this.panel2.Dock = DockStyle.Bottom;
      this.panel2.Location = new Point(0, 53);
      this.panel2.Name = "panel2";
      this.panel2.Size = new Size(251, 62);
      // 
      // textBoxSteamingState
      // 
      this.textBoxSteamingState.Location = new Point(112, 32);
      this.textBoxSteamingState.Name = "textBoxSteamingState";
      this.textBoxSteamingState.ReadOnly = true;
      this.textBoxSteamingState.Size = new Size(136, 23);
      this.textBoxSteamingState.TabIndex = 4;
      // 
      // labelStreamingState
      // 
      this.labelStreamingState.Location = new Point(3, 34);
      this.labelStreamingState.Name = "labelStreamingState";
      this.labelStreamingState.Size = new Size(116, 17);
      this.labelStreamingState.Text = "Streaming State :";
      // 
      // btnPlot
      // 
      this.btnPlot.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.btnPlot.Location = new Point(55, 6);
      this.btnPlot.Name = "btnPlot";
      this.btnPlot.Size = new Size(46, 20);
      this.btnPlot.TabIndex = 3;
      this.btnPlot.Text = "Plot";
      this.btnPlot.Click += new EventHandler(this.ButtonPlotOnClick);
      // 
      // btnStop
      // 
      this.btnStop.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.btnStop.Location = new Point(205, 6);
      this.btnStop.Name = "btnStop";
      this.btnStop.Size = new Size(43, 20);
      this.btnStop.TabIndex = 2;
      this.btnStop.Text = "Stop";
      this.btnStop.Click += new EventHandler(this.ButtonStopOnClick);
      // 
      // btnStart
      // 
      this.btnStart.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.btnStart.Location = new Point(3, 6);
      this.btnStart.Name = "btnStart";
      this.btnStart.Size = new Size(46, 20);
      this.btnStart.TabIndex = 0;
      this.btnStart.Text = "Start";
      this.btnStart.Click += new EventHandler(this.ButtonStartOnClick);
      // 
      // tabPage2
      // 
      this.tabPage2.BackColor = SystemColors.Control;
      this.tabPage2.Controls.Add(this.pnlEnable);
      this.tabPage2.Location = new Point(4, 25);
      this.tabPage2.Name = "tabPage2";
      this.tabPage2.Size = new Size(251, 115);
      this.tabPage2.Text = "Enable\\Disable";
      // 
      // pnlEnable
      // 
      this.pnlEnable.AutoScroll = true;
      this.pnlEnable.BackColor = SystemColors.Control;
      this.pnlEnable.Controls.Add(this.btnDisable);
      this.pnlEnable.Controls.Add(this.btnEnable);
      this.pnlEnable.Controls.Add(this.numericSatNo);
      this.pnlEnable.Controls.Add(this.label3);
      this.pnlEnable.Controls.Add(this.cmbSatTypes);
      this.pnlEnable.Controls.Add(this.label2);
      this.pnlEnable.Dock = DockStyle.Fill;
      this.pnlEnable.Location = new Point(0, 0);
      this.pnlEnable.Name = "pnlEnable";
      this.pnlEnable.Size = new Size(251, 115);
      // 
      // btnDisable
      // 
      this.btnDisable.Location = new Point(179, 71);
      this.btnDisable.Name = "btnDisable";
      this.btnDisable.Size = new Size(69, 20);
      this.btnDisable.TabIndex = 5;
      this.btnDisable.Text = "Disable";
      this.btnDisable.Click += new EventHandler(this.ButtonDisableOnClick);
      // 
      // btnEnable
      // 
      this.btnEnable.Location = new Point(109, 71);
      this.btnEnable.Name = "btnEnable";
      this.btnEnable.Size = new Size(64, 20);
      this.btnEnable.TabIndex = 4;
      this.btnEnable.Text = "Enable";
      this.btnEnable.Click += new EventHandler(this.ButtonEnableOnClick);
      // 
      // numericSatNo
      // 
      this.numericSatNo.Location = new Point(109, 32);
      this.numericSatNo.Name = "numericSatNo";
      this.numericSatNo.Size = new Size(139, 24);
      this.numericSatNo.TabIndex = 3;
      // 
      // label3
      // 
      this.label3.Location = new Point(3, 34);
      this.label3.Name = "label3";
      this.label3.Size = new Size(100, 20);
      this.label3.Text = "Satellite No:";
      // 
      // cmbSatTypes
      // 
      this.cmbSatTypes.Location = new Point(109, 3);
      this.cmbSatTypes.Name = "cmbSatTypes";
      this.cmbSatTypes.Size = new Size(139, 23);
      this.cmbSatTypes.TabIndex = 1;
      // 
      // label2
      // 
      this.label2.Location = new Point(3, 4);
      this.label2.Name = "label2";
      this.label2.Size = new Size(100, 20);
      this.label2.Text = "Satellite Type:";
      // 
      // tabPage3
      // 
      this.tabPage3.BackColor = SystemColors.Control;
      this.tabPage3.Controls.Add(this.pnlMask);
      this.tabPage3.Location = new Point(4, 25);
      this.tabPage3.Name = "tabPage3";
      this.tabPage3.Size = new Size(251, 92);
      this.tabPage3.Text = "Set Mask";
      // 
      // panel1
      // 
      this.panel1.BackColor = SystemColors.Control;
      this.panel1.Controls.Add(this.tabControl);
      this.panel1.Dock = DockStyle.Fill;
      this.panel1.Location = new Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new Size(259, 121);
      // 
      // SatellitesControl
      // 
      this.AutoScaleDimensions = new SizeF(96F, 96F);
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.BackColor = SystemColors.Control;
      this.Controls.Add(this.panel1);
      this.Name = "SatellitesControl";
      this.Size = new Size(259, 144);
      this.Controls.SetChildIndex(this.panel1, 0);
      this.panelSatellites.ResumeLayout(false);
      this.pnlMask.ResumeLayout(false);
      this.pnlMinElevation.ResumeLayout(false);
      this.tabControl.ResumeLayout(false);
      this.tabPage1.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.tabPage2.ResumeLayout(false);
      this.pnlEnable.ResumeLayout(false);
      this.tabPage3.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
