/*
 * Main window of a handheld GNSS sample. On first activation it loads stored correction-service
 * credentials and a driver assembly and builds an ISensor; a one-second timer then runs the
 * connect, start-tracking and start-VRS steps from flags that the sensor callbacks set. Connection
 * changes flow from the sensor's ConnectionStateChanged event into SetState, which updates the
 * status label and the connect button. Each positioning event becomes a status line and a
 * comma-separated "$TPGPS" record on the clipboard. A second one-second timer writes a zero-fix
 * record when no event arrives for more than five ticks, and Exit disconnects first when connected
 * so that the disconnect callback can schedule the close.
 */
namespace Brimeto.Ssi.Samples.SampleAppCE
{
  using System;
  using System.ComponentModel;
  using System.Reflection;
  using System.Windows.Forms;
  using Brimeto.Ssi.DriverManagement;
  using Brimeto.Ssi.Interfaces;
  using Brimeto.Ssi.Interfaces.Gnss.Positioning;
  using Brimeto.Ssi.Interfaces.Gnss.Rtk;
  using Brimeto.Ssi.Interfaces.SensorProperties;
  using Brimeto.Ssi.Connection;

  public class FormMain : Form
  {
    #region Fields

    private IContainer components = null;
    /// <summary>
    /// Null until LoadDriverAndCreateSensor succeeds; the first timer tick waits for it before
    /// opening the connect dialog.
    /// </summary>
    private ISensor _sensor;
    /// <summary>
    /// Selects the mock driver path in GetDriverAssemblyPathFromConfigFileOrNull and switches the
    /// observation handler to its rescaled coordinates.
    /// </summary>
    private bool _bSim = false;
    /// <summary>
    /// Last state passed to SetState; ConnectionToggle branches on it to decide between connect,
    /// cancel and disconnect.
    /// </summary>
    private State _state = State.Disconnected;
    /// <summary>
    /// Makes the OnActivated setup run once even though activation, and the Shown hook, can fire
    /// repeatedly.
    /// </summary>
    private bool _firstActivated = true;

    /// <summary>
    /// When true, OnClosing skips the quit question, and OnDisconnectCompleted schedules a close
    /// once the disconnect finishes.
    /// </summary>
    private bool _bEnding = false;
    /// <summary>
    /// Cleared by the first tick that finds a sensor, so the connect dialog opens automatically
    /// only once.
    /// </summary>
    private bool _bFirstConnect = true;
    /// <summary>
    /// These one-shot flags are set in callbacks and consumed by timerFunction_Tick, so the work
    /// runs from the form's timer instead of inside the sensor event.
    /// </summary>
    private bool _bEndOnNextTick = false;
    private bool _bStartTrackingOnNextTick = false;
    private bool _bStartVRSOnNextTick = false;
    private bool _bFirstStartTracking = true;

    /// <summary>
    /// VRS starts automatically only on the first observation whose fix number is above zero; later
    /// fixes do not restart it.
    /// </summary>
    private bool _bFirstStartVRSonFirstPos = true;

    /// <summary>
    /// Ticks of timerTimeOut since the last positioning event; each event resets it to zero.
    /// </summary>
    private int _iTimeOut = 0;

    /// <summary>
    /// Settings built from the last accepted connect dialog.
    /// </summary>
    private ConnectionSettings _connectionParameter;

    private Button buttonConnect;
    private ListView listViewInterfaces;
    private Panel panel2;
    private OpenFileDialog openDriverAssemblyDialog;
    private Label labelStatus;
    private Button button2;
    private Button btnStartTracking;
    private Button btnEnd;
    private Timer timerFunction;
    private Button btnEndVRS;
    private Button btnEndTracking;
    private Panel panelVRSUser;
    private LinkLabel lnkSaveVRS;
    private TextBox txtVRSpass;
    private TextBox txtVRSuser;
    private Label label2;
    private Label label1;
    private LinkLabel lnkUser;
    private Button btnClose2;
    private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
    private TextBox txtVRSmount;
    private Label label3;
    private Timer timerTimeOut;

    #endregion

    public FormMain()
    {
      // Set before InitializeComponent so the layout is created for the maximized window.
      this.WindowState = FormWindowState.Maximized;
      InitializeComponent();
      // The interface list stays hidden until the panel is double-clicked.
      this.listViewInterfaces.Visible = false;
      // Without a window manager (Mono under Xvfb) a form is never activated, so the first show
      // also runs the first-activation work; the flag in OnActivated keeps it to once.
      Shown += (sender, e) => OnActivated(e);
      timerFunction.Enabled = true; //allows for form FireEvents etc to start working
    }

    /// <summary>
    /// Designer layout: both timers use a 1000 ms interval, and panelVRSUser sits over the same
    /// area as listViewInterfaces and starts hidden.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
      this.buttonConnect = new System.Windows.Forms.Button();
      this.listViewInterfaces = new System.Windows.Forms.ListView();
      this.panel2 = new System.Windows.Forms.Panel();
      this.btnClose2 = new System.Windows.Forms.Button();
      this.lnkUser = new System.Windows.Forms.LinkLabel();
      this.btnEndVRS = new System.Windows.Forms.Button();
      this.btnEndTracking = new System.Windows.Forms.Button();
      this.btnEnd = new System.Windows.Forms.Button();
      this.button2 = new System.Windows.Forms.Button();
      this.btnStartTracking = new System.Windows.Forms.Button();
      this.labelStatus = new System.Windows.Forms.Label();
      this.panelVRSUser = new System.Windows.Forms.Panel();
      this.txtVRSmount = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.lnkSaveVRS = new System.Windows.Forms.LinkLabel();
      this.txtVRSpass = new System.Windows.Forms.TextBox();
      this.txtVRSuser = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.openDriverAssemblyDialog = new System.Windows.Forms.OpenFileDialog();
      this.timerFunction = new System.Windows.Forms.Timer();
      this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
      this.timerTimeOut = new System.Windows.Forms.Timer();
      this.panel2.SuspendLayout();
      this.panelVRSUser.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonConnect
      // 
      this.buttonConnect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonConnect.BackColor = System.Drawing.Color.DarkOrange;
      this.buttonConnect.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.buttonConnect.ForeColor = System.Drawing.Color.White;
      this.buttonConnect.Location = new System.Drawing.Point(9, 3);
      this.buttonConnect.Name = "buttonConnect";
      this.buttonConnect.Size = new System.Drawing.Size(193, 50);
      this.buttonConnect.TabIndex = 0;
      this.buttonConnect.Text = "Connect";
      this.buttonConnect.Click += new System.EventHandler(this.ButtonConnectOnClick);
      // 
      // listViewInterfaces
      // 
      this.listViewInterfaces.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.listViewInterfaces.Location = new System.Drawing.Point(10, 60);
      this.listViewInterfaces.Name = "listViewInterfaces";
      this.listViewInterfaces.Size = new System.Drawing.Size(272, 108);
      this.listViewInterfaces.TabIndex = 2;
      this.listViewInterfaces.ItemActivate += new System.EventHandler(this.ListViewInterfacesOnItemActivate);
      this.listViewInterfaces.SelectedIndexChanged += new System.EventHandler(this.listViewInterfaces_SelectedIndexChanged);
      // 
      // panel2
      // 
      this.panel2.BackColor = System.Drawing.Color.Gray;
      this.panel2.Controls.Add(this.btnClose2);
      this.panel2.Controls.Add(this.lnkUser);
      this.panel2.Controls.Add(this.btnEndVRS);
      this.panel2.Controls.Add(this.btnEndTracking);
      this.panel2.Controls.Add(this.btnEnd);
      this.panel2.Controls.Add(this.button2);
      this.panel2.Controls.Add(this.btnStartTracking);
      this.panel2.Controls.Add(this.buttonConnect);
      this.panel2.Controls.Add(this.labelStatus);
      this.panel2.Controls.Add(this.listViewInterfaces);
      this.panel2.Controls.Add(this.panelVRSUser);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel2.Location = new System.Drawing.Point(0, 0);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(292, 312);
      this.panel2.DoubleClick += new System.EventHandler(this.panel2_DoubleClick);
      this.panel2.GotFocus += new System.EventHandler(this.panel2_GotFocus);
      // 
      // btnClose2
      // 
      this.btnClose2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.btnClose2.BackColor = System.Drawing.Color.DarkOrange;
      this.btnClose2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.btnClose2.ForeColor = System.Drawing.Color.White;
      this.btnClose2.Location = new System.Drawing.Point(10, 233);
      this.btnClose2.Name = "btnClose2";
      this.btnClose2.Size = new System.Drawing.Size(269, 50);
      this.btnClose2.TabIndex = 15;
      this.btnClose2.Text = "Close";
      this.btnClose2.Click += new System.EventHandler(this.btnClose2_Click);
      // 
      // lnkUser
      // 
      this.lnkUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.lnkUser.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Underline);
      this.lnkUser.Location = new System.Drawing.Point(240, 286);
      this.lnkUser.Name = "lnkUser";
      this.lnkUser.Size = new System.Drawing.Size(51, 21);
      this.lnkUser.TabIndex = 14;
      this.lnkUser.Text = "User";
      this.lnkUser.Click += new System.EventHandler(this.lnkUser_Click);
      // 
      // btnEndVRS
      // 
      this.btnEndVRS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnEndVRS.BackColor = System.Drawing.Color.DarkOrange;
      this.btnEndVRS.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.btnEndVRS.ForeColor = System.Drawing.Color.White;
      this.btnEndVRS.Location = new System.Drawing.Point(208, 113);
      this.btnEndVRS.Name = "btnEndVRS";
      this.btnEndVRS.Size = new System.Drawing.Size(74, 50);
      this.btnEndVRS.TabIndex = 8;
      this.btnEndVRS.Text = "End";
      this.btnEndVRS.Click += new System.EventHandler(this.btnEndVRS_Click);
      // 
      // btnEndTracking
      // 
      this.btnEndTracking.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnEndTracking.BackColor = System.Drawing.Color.DarkOrange;
      this.btnEndTracking.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.btnEndTracking.ForeColor = System.Drawing.Color.White;
      this.btnEndTracking.Location = new System.Drawing.Point(208, 58);
      this.btnEndTracking.Name = "btnEndTracking";
      this.btnEndTracking.Size = new System.Drawing.Size(74, 50);
      this.btnEndTracking.TabIndex = 7;
      this.btnEndTracking.Text = "Stop";
      this.btnEndTracking.Click += new System.EventHandler(this.btnEndTracking_Click);
      // 
      // btnEnd
      // 
      this.btnEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnEnd.BackColor = System.Drawing.Color.DarkOrange;
      this.btnEnd.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.btnEnd.ForeColor = System.Drawing.Color.White;
      this.btnEnd.Location = new System.Drawing.Point(208, 3);
      this.btnEnd.Name = "btnEnd";
      this.btnEnd.Size = new System.Drawing.Size(74, 50);
      this.btnEnd.TabIndex = 5;
      this.btnEnd.Text = "Exit";
      this.btnEnd.Click += new System.EventHandler(this.btnEnd_Click);
      // 
      // button2
      // 
      this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.button2.BackColor = System.Drawing.Color.DarkOrange;
      this.button2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.button2.ForeColor = System.Drawing.Color.White;
      this.button2.Location = new System.Drawing.Point(10, 113);
      this.button2.Name = "button2";
      this.button2.Size = new System.Drawing.Size(192, 50);
      this.button2.TabIndex = 4;
      this.button2.Text = "Start VRS";
      this.button2.Click += new System.EventHandler(this.button2_Click);
      // 
      // btnStartTracking
      // 
      this.btnStartTracking.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.btnStartTracking.BackColor = System.Drawing.Color.DarkOrange;
      this.btnStartTracking.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.btnStartTracking.ForeColor = System.Drawing.Color.White;
      this.btnStartTracking.Location = new System.Drawing.Point(10, 58);
      this.btnStartTracking.Name = "btnStartTracking";
      this.btnStartTracking.Size = new System.Drawing.Size(192, 50);
      this.btnStartTracking.TabIndex = 3;
      this.btnStartTracking.Text = "Start Tracking";
      this.btnStartTracking.Click += new System.EventHandler(this.btnStartTracking_Click);
      // 
      // labelStatus
      // 
      this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.labelStatus.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.labelStatus.ForeColor = System.Drawing.Color.White;
      this.labelStatus.Location = new System.Drawing.Point(9, 288);
      this.labelStatus.Name = "labelStatus";
      this.labelStatus.Size = new System.Drawing.Size(270, 20);
      this.labelStatus.Text = "Not connected";
      this.labelStatus.ParentChanged += new System.EventHandler(this.labelStatus_ParentChanged);
      // 
      // panelVRSUser
      // 
      this.panelVRSUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.panelVRSUser.BackColor = System.Drawing.Color.Gray;
      this.panelVRSUser.Controls.Add(this.txtVRSmount);
      this.panelVRSUser.Controls.Add(this.label3);
      this.panelVRSUser.Controls.Add(this.lnkSaveVRS);
      this.panelVRSUser.Controls.Add(this.txtVRSpass);
      this.panelVRSUser.Controls.Add(this.txtVRSuser);
      this.panelVRSUser.Controls.Add(this.label2);
      this.panelVRSUser.Controls.Add(this.label1);
      this.panelVRSUser.Location = new System.Drawing.Point(10, 59);
      this.panelVRSUser.Name = "panelVRSUser";
      this.panelVRSUser.Size = new System.Drawing.Size(272, 109);
      this.panelVRSUser.Visible = false;
      // 
      // txtVRSmount
      // 
      this.txtVRSmount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.txtVRSmount.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.txtVRSmount.Location = new System.Drawing.Point(96, 5);
      this.txtVRSmount.Name = "txtVRSmount";
      this.txtVRSmount.Size = new System.Drawing.Size(171, 26);
      this.txtVRSmount.TabIndex = 10;
      // 
      // label3
      // 
      this.label3.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.label3.ForeColor = System.Drawing.Color.White;
      this.label3.Location = new System.Drawing.Point(13, 7);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(77, 20);
      this.label3.Text = "Mount";
      // 
      // lnkSaveVRS
      // 
      this.lnkSaveVRS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lnkSaveVRS.Location = new System.Drawing.Point(225, 74);
      this.lnkSaveVRS.Name = "lnkSaveVRS";
      this.lnkSaveVRS.Size = new System.Drawing.Size(44, 26);
      this.lnkSaveVRS.TabIndex = 6;
      this.lnkSaveVRS.Text = "Save";
      this.lnkSaveVRS.Click += new System.EventHandler(this.lnkSaveVRS_Click);
      // 
      // txtVRSpass
      // 
      this.txtVRSpass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.txtVRSpass.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.txtVRSpass.Location = new System.Drawing.Point(96, 69);
      this.txtVRSpass.Name = "txtVRSpass";
      this.txtVRSpass.Size = new System.Drawing.Size(123, 26);
      this.txtVRSpass.TabIndex = 5;
      // 
      // txtVRSuser
      // 
      this.txtVRSuser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.txtVRSuser.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.txtVRSuser.Location = new System.Drawing.Point(96, 37);
      this.txtVRSuser.Name = "txtVRSuser";
      this.txtVRSuser.Size = new System.Drawing.Size(171, 26);
      this.txtVRSuser.TabIndex = 4;
      // 
      // label2
      // 
      this.label2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.label2.ForeColor = System.Drawing.Color.White;
      this.label2.Location = new System.Drawing.Point(13, 74);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(77, 20);
      this.label2.Text = "password";
      // 
      // label1
      // 
      this.label1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.label1.ForeColor = System.Drawing.Color.White;
      this.label1.Location = new System.Drawing.Point(13, 39);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(45, 20);
      this.label1.Text = "user";
      // 
      // openDriverAssemblyDialog
      // 
      this.openDriverAssemblyDialog.Filter = "Driver assemblies|*.dll";
      // 
      // timerFunction
      // 
      this.timerFunction.Interval = 1000;
      this.timerFunction.Tick += new System.EventHandler(this.timerFunction_Tick);
      // 
      // timerTimeOut
      // 
      this.timerTimeOut.Interval = 1000;
      this.timerTimeOut.Tick += new System.EventHandler(this.timerTimeOut_Tick);
      // 
      // FormMain
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(292, 312);
      this.Controls.Add(this.panel2);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MinimizeBox = false;
      this.Name = "FormMain";
      this.Text = "TP SDK";
      this.panel2.ResumeLayout(false);
      this.panelVRSUser.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #region Disposal

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The handler is detached before disposal so no state event reaches a form that is being
        // torn down.
        if (_sensor != null)
        {
          _sensor.ConnectionStateChanged -= SensorOnConnectionStateChanged;
          _sensor.Dispose();
        }
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Starts from built-in defaults and overrides them from a file holding
    /// "user,password[,mount]". An empty file or fewer than two fields keeps all defaults; "a,b"
    /// sets user a and password b and keeps the default mount.
    /// </summary>
    private void LoadVRSDetails()
    {
      txtVRSuser.Text = "vrsuser";
      txtVRSpass.Text = "vrspass";
      txtVRSmount.Text = "15_TVN_CMR_PLUS";
      string sFName = @"\my documents\daldarix\vrs.txt";
      string s = pelrito.pelritoUtils.ReadCompleteFile(sFName);
      if (s == "") return;
      string[] aFields = s.Split(',');
      if (aFields.Length < 2) return;
      txtVRSuser.Text = aFields[0];
      txtVRSpass.Text = aFields[1];
      if (aFields.Length < 3) return;
      txtVRSmount.Text = aFields[2];
    }

    #endregion

    protected override void OnActivated( EventArgs e )
    {
      base.OnActivated( e );
      // Runs LoadVRSDetails before the driver load, so the text boxes are filled before any
      // automatic VRS start can read them.
      if ( _firstActivated )
      {
        _firstActivated = false;
        LoadVRSDetails();
        LoadDriverAndCreateSensor();
      }
    }

    protected override void OnClosing( CancelEventArgs e )
    {
      // The base handler runs first; the prompt follows only when no exit path has set _bEnding.
      base.OnClosing( e );

      if ( _bEnding ) return;

      var dlgResult = MessageBox.Show("Do you want to quit the application now?", "Quit Application", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
      // Any answer other than Yes cancels the close.
      if (dlgResult != DialogResult.Yes)
      {
        e.Cancel = true;
      }
    }

    /// <summary>
    /// Load the Driver to use and create an instance of an ISensor
    /// </summary>
    /// <remarks>
    /// If the driver cannot be loaded the user is asked to choose a driver assembly.
    /// </remarks>
    private void LoadDriverAndCreateSensor()
    {
      // Asks for a driver repeatedly until a sensor exists; cancelling the file dialog is the only
      // other way out.
      string driverAssemblyFile;
      try
      {
        driverAssemblyFile = GetDriverAssemblyPathFromConfigFileOrNull();
      }
      catch (Exception ex)
      {
        // A failure reading the configured path falls through to letting the user pick the file.
        driverAssemblyFile = null;
        MessageBox.Show(ex.Message, "Failed get driver from app config", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
      }

      if (driverAssemblyFile == null)
      {
        MessageBox.Show("Please choose a driver assembly.", "Choose a driver", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
      }

      // loop until a sensor is created
      do
      {
        if (driverAssemblyFile == null)
        {
          // let the user choose the driver
          var dlgResult = openDriverAssemblyDialog.ShowDialog();
          // Cancelling sets _bEnding before Application.Exit so OnClosing does not ask the quit
          // question.
          if (dlgResult != DialogResult.OK)
          {
            // if they cancel, leave the app, without the quit question.
            _bEnding = true;
            Application.Exit();
            return;
          }

          driverAssemblyFile = openDriverAssemblyDialog.FileName;
        }

        try
        {
          _sensor = CreateSensor(driverAssemblyFile);
        }
        catch (Exception ex)
        {
          // Clearing the path makes the next loop pass show the file dialog again instead of
          // retrying the same assembly.
          driverAssemblyFile = null;
          _sensor = null;
          MessageBox.Show(ex.Message, "Failed to load driver", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }
      } while (_sensor == null);

      // Subscribed only after the loop, when _sensor is known to be non-null.
      _sensor.ConnectionStateChanged += SensorOnConnectionStateChanged;
    }

    /// <summary>
    /// Loads the assembly, registers it, and creates a driver and sensor from the first
    /// registration it returns. Any failure, including an empty registration result failing on the
    /// index, propagates to the caller's catch, which prompts again.
    /// </summary>
    private ISensor CreateSensor(string driverAssemblyFile)
    {
      IDriverManager driverManager = new DriverManager(IsvDetails.Developer);
      Assembly assembly = Assembly.LoadFrom(driverAssemblyFile);
      
      var driverInformation = driverManager.RegisterDriverAssembly(assembly)[0];
      var driver = driverManager.CreateDriver(driverInformation);
      return driver.CreateSensor();
    }

    /// <summary>
    /// Returns a fixed path chosen by _bSim and never null in this code, so the file dialog appears
    /// only after a load failure.
    /// </summary>
    private string GetDriverAssemblyPathFromConfigFileOrNull()
    {
      string driverPath = @"\Program Files\solvalin\TPsdk\drivers\Brimeto.Ssi.Driver.RSeries.dll";
      if(_bSim) driverPath = @"\Program Files\solvalin\TPsdk\drivers\Brimeto.Ssi.Driver.MockGnss.dll";

      return driverPath;
  }


    /// <summary>
    /// Handle the connection changed event of the sensor.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="e">The event argument.</param>
    private void SensorOnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e )
    {
      var connectionState = e.ConnectionState;
      // Maps the sensor's connection state onto the UI State; no sensor state maps to
      // StopConnecting.
      switch (connectionState)
      {
        case ConnectionState.Connected:
          SetState(State.Connected);
            // Tracking is queued only on the first Connected; a later reconnect does not restart
            // it automatically.
            if (_bFirstStartTracking)
            {
                _bFirstStartTracking = false;
                _bStartTrackingOnNextTick = true; //when connected we start tracking
            }
            break;
        case ConnectionState.Connecting:
          SetState(State.Connecting);
          break;
        case ConnectionState.Disconnected:
          SetState(State.Disconnected);
          break;
        case ConnectionState.Disconnecting:
          SetState(State.Disconnecting);
          break;
        case ConnectionState.LinkDown:
          SetState(State.LinkDown);
          break;
      }

      // Runs for every state, so the interface list is emptied whenever the sensor is not
      // connected.
      RefreshInterfaces();
    }

    /// <summary>
    /// Toggle the connection between connect disconnect.
    /// </summary>
    private void ConnectionToggle()
    {
      try
      {
        // Yellow marks work in progress; Refresh repaints now because a modal dialog or a sensor
        // call follows on the same thread.
        buttonConnect.BackColor = System.Drawing.Color.Yellow;
        buttonConnect.Refresh();
        // StopConnecting and Disconnecting have no branch, so a click in those states only
        // recolours the button, which SetState has disabled anyway.
        switch (_state)
        {
          case State.Disconnected:
            using (var formConnect = new FormConnect(_sensor))
            {
              var dlgResult = formConnect.ShowDialog();
              if (dlgResult == DialogResult.OK)
              {
                // Connecting is shown before BeginConnect; the final state comes later from
                // SensorOnConnectionStateChanged.
                SetState(State.Connecting);

                var connectionType = formConnect.ConnectionType;
                var connectionParameters = formConnect.ConnectionParameters;
                {
                  // just use whatever config might have been specified
                  _connectionParameter = new ConnectionSettings(connectionType, connectionParameters);
                  _sensor.BeginConnect(_connectionParameter, OnConnectCompleted);
                }
              }
              else
              {
                SetState(State.Disconnected);            
              }
            }
            break;
          case State.Connecting: // cancel the connect
            SetState(State.StopConnecting);
            // The cancel result arrives in OnCancelConnectCompleted, and the resulting state comes
            // through the sensor event.
            _sensor.BeginCancelConnect(OnCancelConnectCompleted);
            break;
          case State.Connected:
          case State.LinkDown:
            using (var formDisconnect = new FormDisconnect(_sensor))
            {
              var dlgResult = formDisconnect.ShowDialog();
              if (dlgResult == DialogResult.OK)
              {
                SetState(State.Disconnecting);
                var disconnectMode = formDisconnect.DisconnectMode;
                _sensor.BeginDisconnect(disconnectMode, OnDisconnectCompleted);
              }
              else
              {                
                // Still connected, or still with the link down; an exit waits for the next one.
                _bEnding = false;
                // Re-applies the current state to restore the button text and enabled flag.
                SetState(_state);
              }
            }            
            break;
        }
      }
      catch (Exception ex)
      {
        // Any exception from the dialogs or the Begin calls resets the UI to Disconnected; the
        // message text also becomes the caption prefix in ShowErrorMessage.
        SetState(State.Disconnected);
        ShowErrorMessage(ex, ex.Message);
      }

      buttonConnect.BackColor = System.Drawing.Color.DarkOrange;
      buttonConnect.Refresh();
    }

    private void ButtonConnectOnClick(object sender, EventArgs e)
    {
      ConnectionToggle();
    }

    /// <summary>
    /// Handle the event that the disconnect request finished.
    /// </summary>
    /// <param name="asyncResult">The async result of the operation.</param>
    private void OnDisconnectCompleted(IAsyncResult asyncResult)
    {
      try
      {
        // Completes the asynchronous disconnect and rethrows its error into the catch.
        _sensor.EndDisconnect(asyncResult);
        // An exit requested through btnEnd is finished on the next timer tick; if EndDisconnect
        // throws, the flag stays unset and the form stays open.
        if (_bEnding) _bEndOnNextTick = true;
      }
      catch (Exception ex)
      {
        ShowErrorMessage(ex, "Disconnect");
      }
    }

    /// <summary>
    /// Handle the event that the cancel connect request finished.
    /// </summary>
    /// <param name="asyncResult">The async result of the operation.</param>
    private void OnCancelConnectCompleted(IAsyncResult asyncResult)
    {
      try
      {
        _sensor.EndCancelConnect(asyncResult);
      }
      catch (Exception ex)
      {
        ShowErrorMessage(ex, "Cancel Connection");
      }
    }

    /// <summary>
    /// Handle the event that the connect request finished.
    /// </summary>
    /// <param name="asyncResult">The async result of the operation.</param>
    private void OnConnectCompleted(IAsyncResult asyncResult)
    {
      try
      {
        // Only reports errors; the Connected or Disconnected UI state arrives separately through
        // ConnectionStateChanged.
        _sensor.EndConnect(asyncResult);
      }
      catch (Exception ex)
      {
        ShowErrorMessage(ex, "Connect");
      }
    }


    /// <summary>
    /// Show an error message.
    /// </summary>
    /// <param name="ex">The exception causing the error.</param>
    /// <param name="operation">The operation failing</param>
    private void ShowErrorMessage(Exception ex, string operation)
    {
      // The caption reads "<operation> failed", for example "Disconnect failed".
      MessageBox.Show(ex.Message, string.Format("{0} failed", operation));
    }

    private void ListViewInterfacesOnItemActivate(object sender, EventArgs e)
    {
      if (listViewInterfaces.FocusedItem == null)
      {
        return;
      }

      // Tag holds the InterfaceConfiguration that RefreshInterfaces stored with each item.
      var interfaceConfiguration = listViewInterfaces.FocusedItem.Tag as InterfaceConfiguration;

      using (var formInterface = new FormInterface(_sensor, interfaceConfiguration))
      {
        formInterface.ShowDialog();
      }
    }

    private void RefreshInterfaces()
    {
      // The list is always cleared first, then filled only while connected, with entries from
      // App.Interfaces that report support for this sensor.
      this.SafeInvoke(() =>
                        {
                          listViewInterfaces.Items.Clear();

                          if (_sensor == null || _sensor.ConnectionState != ConnectionState.Connected)
                          {
                            return;
                          }

                          foreach (var interfaceConfiguration in App.Interfaces)
                          {
                            if (interfaceConfiguration.IsSupported(_sensor))
                            {
                              listViewInterfaces.Items.Add(new ListViewItem
                                                             {
                                                               Text = interfaceConfiguration.Name,
                                                               Tag = interfaceConfiguration
                                                             });
                            }
                          }
                        });
    }

    /// <summary>
    /// UI-side states; StopConnecting exists only on this side and is set by ConnectionToggle while
    /// a cancel is pending.
    /// </summary>
    private enum State
    {
      Connecting,
      Connected,
      StopConnecting,
      Disconnecting,
      Disconnected,
      LinkDown
    }

    /// <summary>
    /// Set the state of the UI.
    /// </summary>
    /// <param name="state">The state to set.</param>
    private void SetState(State state)
    {
      _state = state;

      // Every state enables the button first; StopConnecting and Disconnecting disable it again
      // below.
      SetButtonEnabled(true);

      //set the status text and button text
      switch (state)
      {
        case State.Connected:
          // display sensor name over ethernet driver because IP interface provided by sensor

            string Name = "Unknown";
          // The label uses the sensor's Name property, then its Model property, else an empty
          // string; "Unknown" remains only when the properties interface is unavailable.
          var sensorProperties = _sensor.GetInterface<ISsiSensorProperties>(SensorPropertyInterfaces.SensorProperties);
          if (sensorProperties != null)
          {
            // attempt to get name, if this fails try to get the model - both are optional
            var nameProperty = sensorProperties.GetProperty<ISensorNameProperty>(SensorPropertyType.Name);
            if (nameProperty != null)
            {
              Name = nameProperty.Value;
            }
            else
            {
              var modelProperty =
                sensorProperties.GetProperty<ISensorModelProperty>(SensorPropertyType.Model);
              var modelName = string.Empty;
              if (modelProperty != null)
              {
                modelName = modelProperty.Value;
              }

              Name = modelName;
            }
          }

          SetStatus(string.Format("Connected: {0}", Name));
          // Only Connected, Connecting and Disconnected change the button text, so LinkDown keeps
          // "Disconnect", which btnEnd_Click reads as still connected.
          SetButtonText("Disconnect");
          break;

        case State.Connecting:
          SetStatus("Connecting ...");
          SetButtonText("Stop");
          break;

        case State.Disconnected:
          SetStatus("Not connected");
          SetButtonText("Connect");
          SetButtonEnabled(true);
          break;

        case State.StopConnecting:
          SetStatus("Stopping");
          SetButtonEnabled(false);
          break;

        case State.Disconnecting:
          SetStatus("Disconnecting");
          SetButtonEnabled(false);
          break;

        case State.LinkDown:
          SetStatus("Link down");
          SetButtonEnabled(true);
          break;
      }
    }

    private void SetButtonEnabled(bool enabled)
    {
      // Like SetStatus and SetButtonText, this goes through SafeInvoke because SetState is also
      // reached from the sensor's event handler.
      buttonConnect.SafeInvoke(() => buttonConnect.Enabled = enabled);

    }

    private void SetButtonText(string text)
    {
      this.SafeInvoke(() => buttonConnect.Text = text);
    }

    private void SetStatus(string status)
    {
      this.SafeInvoke(() => labelStatus.Text = status);
    }

    private void listViewInterfaces_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Builds one comma-separated record and places it on the clipboard; it always returns true.
    /// With fix 4 and 12 satellites the line begins "$TPGPS,4,12," and continues with the time,
    /// latitude and longitude to eight decimals, altitude, speed and bearing (always 0.000), HDOP
    /// and accuracy to three decimals.
    /// </summary>
    private bool CreateComsFile(int iFix,
                                int iSats,
                                DateTime dtGPStime,
                                double dLat,
                                double dLng,
                                double dAlt,
                                double dHdop,
                                double dAcc)
    {
      {
        String sTime = dtGPStime.ToString("dd/MM/yyyy HH:mm:ss");
        double dHAcc = 0.0;
        double dVAcc = 0.0;
        string sCmd = "";
        sCmd = "$TPGPS," + iFix.ToString() + "," + iSats.ToString() + "," + sTime + "," +
             dLat.ToString("0.00000000") + "," + dLng.ToString("0.00000000") + "," + dAlt.ToString("0.000");


        double dSpeed = 0;
        double dBearing = 0.0;
        sCmd = sCmd + "," + dSpeed.ToString("0.000") + "," + dBearing.ToString("0.000") + "," +
               dHdop.ToString("0.000") + "," +
               dAcc.ToString("0.000");


        Clipboard.SetDataObject(sCmd);
      }

      return true;
    }

    private int FixDescToNumber(string sSolutionType)
    {
      // Lower-cased prefixes map to 1 auto, 2 dif, 3 rtkfloat and 4 rtkfix; anything else,
      // including "UNK", gives 0.
      sSolutionType = sSolutionType.ToLower();

      if (sSolutionType.StartsWith("auto")) return 1;
      if (sSolutionType.StartsWith("dif")) return 2;
      if (sSolutionType.StartsWith("rtkfloat")) return 3;
      if (sSolutionType.StartsWith("rtkfix")) return 4; 

      return 0;
    }

    #region Positioning Data

    
    private void PositioningOnNewPositioningObservations(object sender, PositioningObservationEventArgs e)
    {
      // Any event resets the timeout counter, even one without a coordinate.
      _iTimeOut = 0;
      IObservationContainer observationContainer = e.GetObservations();

        // Only the coordinate is required; the other observations may be absent and are
        // null-checked below.
        if (observationContainer.HasObservation<ICoordinateObservation>(ObservationType.Coordinate))
        {
          ICoordinateObservation coordinateObservation = observationContainer.GetObservation<ICoordinateObservation>(ObservationType.Coordinate);
          var precisionObservation = observationContainer.GetObservation<IPrecisionObservation>(ObservationType.Precision);
          ISolutionTypeObservation solutionTypeObservation = observationContainer.GetObservation<ISolutionTypeObservation>(ObservationType.SolutionType);
          ISatellitesObservation satellitesObservation = observationContainer.GetObservation<ISatellitesObservation>(ObservationType.Satellites);
          IDilutionOfPrecisionObservation modelMessageTypeList = observationContainer.GetObservation<IDilutionOfPrecisionObservation>(ObservationType.DilutionOfPrecision);
          IGpsTimeObservation gpsTimeObservation = observationContainer.GetObservation<IGpsTimeObservation>(ObservationType.GpsTime);

          // Radians to degrees: 0.925 rad times 180/π gives about 53.0°. Height is passed through
          // unchanged.
          double dLat = coordinateObservation.Coordinates.Latitude* 180.0/Math.PI;
          double dLng = coordinateObservation.Coordinates.Longitude * 180.0/Math.PI;
          double dAlt = coordinateObservation.Coordinates.Height;

          if (_bSim)
          {
            // Mock values are shifted by fixed offsets and divided by 1000 rather than converted
            // from radians.
            dLat = 53+(coordinateObservation.Coordinates.Latitude / 1000);
            dLng = -2.5-(coordinateObservation.Coordinates.Longitude / 1000);
            dAlt = 100+(coordinateObservation.Coordinates.Height / 1000);
          }

         
          // Defaults used when an observation is missing: precision 999, HDOP 99, no satellites
          // and a default DateTime.
          double dPrecision = 999.0;
          double dHDOP = 99;
          string sSolType = "UNK";
          DateTime gpsTime = new DateTime();
          int iSats = 0;

          if (solutionTypeObservation!=null )
          {
            sSolType = solutionTypeObservation.SolutionType.ToString();
          }

          if (precisionObservation != null)
          {
            dPrecision = precisionObservation.HorizontalPrecision;
            // Without a reported solution type, the thresholds are tested in sequence and the last
            // match wins: 0.05 passes all four and gives rtkfix, 2.0 gives Dif, and 150 stays UNK,
            // which becomes fix 0.
            if (sSolType == "UNK")
            {
              if (dPrecision < 100.0) sSolType = "Auto";
              if (dPrecision < 5.0) sSolType = "Dif";
              if (dPrecision < 1.0) sSolType = "rtkfloat";
              if (dPrecision < 0.1) sSolType = "rtkfix";
            }
          }

          if (satellitesObservation != null)
          {
            iSats = satellitesObservation.NumberOfSatellites;
          }

          if (gpsTimeObservation != null)
          {
            gpsTime = gpsTimeObservation.GpsTime;
          }

          if (modelMessageTypeList != null)
          {
            dHDOP = modelMessageTypeList.HDOP;
          }

          int iFix = FixDescToNumber(sSolType);
          // Precision is shown times 100 with a "cm" suffix: 0.05 reads "rtkfix,5.0cm".
          string sMsg = sSolType + "," + (dPrecision * 100.0).ToString("0.0") + "cm";
          SetStatus(sMsg);
          CreateComsFile(iFix, iSats, gpsTime, dLat, dLng, dAlt, dHDOP, dPrecision);


          // Fix 0 from UNK never triggers the automatic VRS start.
          if ((iFix > 0) && (_bFirstStartVRSonFirstPos))
          {
              _bFirstStartVRSonFirstPos = false;
              _bStartVRSOnNextTick = true; 
          }

        }
        else
        {
          // An event without a coordinate still writes a zero record, with one satellite and
          // precision 999.
          SetStatus("Beat Bad");
          CreateComsFile(0, 1, DateTime.Now, 0, 0, 0, 0, 999);
        }


    }
    #endregion

    private void StartGPSTracking()
    {
      SetStatus("Starting Tracking");
      btnStartTracking.BackColor = System.Drawing.Color.Yellow;
      buttonConnect.Refresh();
      try
      {
        btnStartTracking.Text = "Starting...";
        btnStartTracking.Refresh();
        ISsiPositioning positioning = _sensor.GetInterface<ISsiPositioning>();
        // Removing before adding keeps a single subscription when tracking is started more than
        // once.
        positioning.NewPositioningObservations -= PositioningOnNewPositioningObservations;
        positioning.NewPositioningObservations += PositioningOnNewPositioningObservations;

        PositioningSettings positioningSettings = new PositioningSettings();

        positioning.StartPositioning(positioningSettings);
        btnStartTracking.Text = "Started";
        btnStartTracking.Refresh();
      } catch (Exception Ex)
      {
        btnStartTracking.Text = "Failed";
        btnStartTracking.Refresh();
      }

      btnStartTracking.BackColor = System.Drawing.Color.DarkOrange;
      buttonConnect.Refresh();
      // The timeout watch starts whether or not StartPositioning succeeded.
      timerTimeOut.Enabled = true;
    }

    private void StopGPSTracking()
    {
      SetStatus("Stoping Tracking");
      btnEndTracking.Text = "Stop...";
      btnEndTracking.Refresh();
      ISsiPositioning positioning = _sensor.GetInterface<ISsiPositioning>();
      // Stops only a running stream. Unlike the start method this has no catch, so its exceptions
      // reach the caller.
      if (positioning.CurrentStreamingState == StreamingState.Started)
      {
        positioning.StopPositioning();
      }
      btnEndTracking.Text = "Stopped";
      btnEndTracking.Refresh();
    }

    private void btnStartTracking_Click(object sender, EventArgs e)
    {
      StartGPSTracking();
    }

    private void labelStatus_ParentChanged(object sender, EventArgs e)
    {

    }

    private void StartVRSSurvey()
    {
      button2.BackColor = System.Drawing.Color.Yellow;
      buttonConnect.Refresh();
      try
      {
        SetStatus("Starting VRS");
        button2.Text = "Starting...";
        button2.Refresh();

        ISsiRtkSurvey rtkSurvey = _sensor.GetInterface<ISsiRtkSurvey>();

        // The survey combines a cellular link with an NTRIP correction source configured from the
        // VRS text boxes.
        ILinkParameter linkParameter = rtkSurvey.CreateLinkParameter(LinkParameterType.Cellular);

        ICorrectionDataSource correctionDataSource =
          rtkSurvey.CreateCorrectionDataSource(CorrectionDataSourceType.Ntrip);
        // If the source does not implement the settings interface, the cast yields null and the
        // catch below reports "VRS Failed".
        var ntripSettings = (correctionDataSource as ICorrectionDataSourceNTRIPSettings);
        ntripSettings.ServerAddress =  "www.vrsnow.co.uk";
        ntripSettings.ServerPort = 2101;
        // Mount, user and password come from the text boxes that LoadVRSDetails filled or the user
        // edited.
        ntripSettings.MountPoint = txtVRSmount.Text;
        ntripSettings.User = txtVRSuser.Text;
        ntripSettings.Password = txtVRSpass.Text;


        SurveySettings surveySettings = new SurveySettings(linkParameter, correctionDataSource);

        rtkSurvey.StartSurvey(surveySettings);

        button2.Text = "VRS Started";
        button2.Refresh();

      }
      catch
      {
        button2.Text = "VRS Failed";
      }
      button2.BackColor = System.Drawing.Color.DarkOrange;
      buttonConnect.Refresh();
    }

    private void EndVRSSurvey()
    {
      btnEndVRS.Text = "End...";
      btnEndVRS.Refresh();

      ISsiRtkSurvey rtkSurvey = _sensor.GetInterface<ISsiRtkSurvey>();
      // Ends only a started survey; the start button is relabelled in either case.
      if (rtkSurvey.SurveyState == Brimeto.Ssi.Interfaces.Gnss.Rtk.SurveyState.Started)
      {
        rtkSurvey.EndSurvey();
      }

      button2.Text = "Re-Start VRS";
      button2.Refresh();

      btnEndVRS.Text = "Ended";
      btnEndVRS.Refresh();
    }

    private void button2_Click(object sender, EventArgs e)
    {
      StartVRSSurvey();
    }
    
    private void btnEnd_Click(object sender, EventArgs e)
    {
      //End but if we are still connected then disconnect
      if (this.buttonConnect.Text == "Disconnect")
      {
        EndVRSSurvey();
        StopGPSTracking();
        // The survey and tracking stop before _bEnding is set, so OnDisconnectCompleted later
        // schedules the close; the timeout timer is stopped so it cannot overwrite the status.
        _bEnding = true;
        timerTimeOut.Enabled = false;
        ConnectionToggle();
      }
      else
      {
        // Set before Close so OnClosing skips the quit question.
        _bEnding = true;
        timerTimeOut.Enabled = false;
        this.Close();
      }
    }

    private void timerFunction_Tick(object sender, EventArgs e)
    {
      // The first connect waits for the sensor, which the driver dialogs may still be choosing.
      if (_bFirstConnect == true && _sensor != null)
      {
        _bFirstConnect = false;
        ConnectionToggle();
      }
      if (_bEndOnNextTick)
      {
        // Disabled before Close so no further tick acts during shutdown.
        timerFunction.Enabled = false;
        this.Close();
      }
      if (_bStartTrackingOnNextTick)
      {
        // Each flag is cleared before its action runs, so a flag set once produces one action.
        _bStartTrackingOnNextTick = false;
        StartGPSTracking();
      }
      if (_bStartVRSOnNextTick)
      {
        _bStartVRSOnNextTick = false;
        StartVRSSurvey();
      }
    }

    private void panel2_GotFocus(object sender, EventArgs e)
    {

    }

    private void panel2_DoubleClick(object sender, EventArgs e)
    {
      // Toggles the hidden interface list; BringToFront lifts it above panelVRSUser, which
      // occupies the same area.
      listViewInterfaces.Visible = (listViewInterfaces.Visible==false);
      listViewInterfaces.BringToFront();
    }

    private void btnEndVRS_Click(object sender, EventArgs e)
    {
      EndVRSSurvey();
    }

    private void btnEndTracking_Click(object sender, EventArgs e)
    {
      StopGPSTracking();
    }

    private void btnClose_Click(object sender, EventArgs e)
    {
    }

    private void lnkSaveVRS_Click(object sender, EventArgs e)
    {
      string sFName = @"\my documents\daldarix\vrs.txt";
      // Written in the same comma order that LoadVRSDetails reads back, so a comma inside a value
      // would split it into extra fields when read back.
      string sData = txtVRSuser.Text + "," + txtVRSpass.Text + "," + txtVRSmount.Text;
      pelrito.pelritoUtils.WriteCompleteFile(sFName, sData);
      panelVRSUser.Visible = false;
    }

    private void lblVRS_ParentChanged(object sender, EventArgs e)
    {

    }

    private void lnkUser_Click(object sender, EventArgs e)
    {
      // Toggles the credentials panel, aligns it with the connect button and shows the soft input
      // panel only while the credentials panel is visible.
      panelVRSUser.Visible = (panelVRSUser.Visible == false);
      panelVRSUser.Top = buttonConnect.Top;
      panelVRSUser.BringToFront();
      inputPanel1.Enabled = panelVRSUser.Visible;
    }

    private void btnClose2_Click(object sender, EventArgs e)
    {
      string sFName = @"\program files\solvalin\solvalin.exe";
      // Launches another executable through the helper; this form stays open.
      pelrito.pelritoUtils.StartNewApp(sFName, "", true, false);
    }

    private void timerTimeOut_Tick(object sender, EventArgs e)
    {
      // At a 1000 ms interval the counter passes 5 after six ticks without an event; the status
      // then reads "Timeout", a zero record is written, and counting restarts, so this repeats
      // about every six seconds.
      _iTimeOut++;
      if (_iTimeOut > 5)
      {
        SetStatus("Timeout");
        CreateComsFile(0, 1, DateTime.Now, 0, 0, 0, 0, 999);
        _iTimeOut = 0; 
      }
    }


  }
}
