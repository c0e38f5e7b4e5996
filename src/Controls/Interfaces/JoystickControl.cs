/*
 * Turns a joystick-driven instrument either with eight preset-direction buttons or by dragging a
 * red knob. The constructor draws the knob and records its home position and drag limits. It
 * subscribes to turning-state changes and reads the maximum speed from a variable-direction turn.
 * A button click builds a preset turn, and releasing the knob builds a variable-direction turn
 * whose speeds come from where the knob was released. Both turns are started through StartTurn,
 * and Stop calls StopJoystick. Every speed is the trackbar fraction times the maximum speed.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Brimeto.Ssi.Components.Core.Formats;
using Brimeto.Ssi.Interfaces.Joystick;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
  /// <summary>
  /// Provides control for turning a total station
  /// </summary>
  internal class JoystickControl : StatusControl
  {
    private readonly ISsiJoystick _joystick;
    private Point ptStartPosition;
    private Point ptEndPosition;
    private Point imageLocation;
    private Point maxPoint;
    private Point minPoint;
    private readonly UnitsAngle _angleDegrees = new UnitsAngle(AngleTypes.MiliDeg, 4);
    /// <summary>
    /// Stays 0 when no variable-direction turn is returned, which makes every computed speed 0.
    /// </summary>
    private double maximumRadialSpeed = 0.0f;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="joystick">Reference to sensor</param>
    public JoystickControl(ISsiJoystick joystick)
    {
      _joystick = joystick;

      InitializeComponent();

      // Fills the whole picture box with a red ellipse on a transparent background, which forms
      // the draggable knob.
      Bitmap transparentImage = new Bitmap(pictureBox1.Size.Width, pictureBox1.Size.Height);
      pictureBox1.Image = transparentImage;
      Graphics imageGraphics = Graphics.FromImage(transparentImage);
      imageGraphics.Clear(Color.Transparent);

      SolidBrush shadowBrush = new SolidBrush(Color.Red);
      imageGraphics.FillEllipse(shadowBrush, new Rectangle(0, 0,
      pictureBox1.Size.Width, pictureBox1.Size.Height));
      shadowBrush.Dispose();
      imageGraphics.Dispose();

      imageLocation = pictureBox1.Location;
      // The knob may move between the top-left corners of the up-left and down-right buttons,
      // which is (3,3) to (85,85) in this layout.
      minPoint = buttonUpLeft.Location;
      maxPoint = buttonDownRight.Location;

      _joystick.TurningStateChanged += OnTurningStateChanged;
      this.textBoxTurningState.Text = _joystick.TurningState.ToString();

      // This direct cast throws if CreateTurn returns another type; the null check below only
      // covers a null return.
      IJoystickTurnVariableDirection vspeedTurn =
        (IJoystickTurnVariableDirection)joystick.CreateTurn(JoystickTurnType.VariableDirection);

      if (vspeedTurn != null)
      {
        maximumRadialSpeed = vspeedTurn.MaximumSpeed;
      }
      labelSpeed.Text = GetCurrentSpeedString();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Without this, the joystick would keep calling OnTurningStateChanged on a disposed
        // control.
        _joystick.TurningStateChanged -= OnTurningStateChanged;

        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    #region "code specific to this sample"

    private void StartTurn(IJoystickTurn turn)
    {
      // Any exception from StartJoystick is reported to the status bar and not rethrown.
      SetStatusBegin("Start joystick turn");

      try
      {
        _joystick.StartJoystick(turn);

        SetStatusSuccess("Start joystick turn");
      }
      catch (Exception ex)
      {
        SetStatusFail("Start joystick turn", ex);
      }
    }

    private void OnTurningStateChanged(object state, TurningStateChangedEventArgs e)
    {
      this.SafeInvoke(() =>
      {
        textBoxTurningState.Text = e.TurningState.ToString();
      });
    }

    private void StopTurn()
    {
      SetStatusBegin("Stop joystick turn");

      try
      {
        _joystick.StopJoystick();

        SetStatusSuccess("Stop joystick turn");
      }
      catch (Exception ex)
      {
        SetStatusFail("Stop joystick turn", ex);
      }
    }

    private void ButtonOnClick(object sender, EventArgs e)
    {
      Control button = (Control)sender;
      string buttonTag = (string)button.Tag;
      // The button Tag must name a public static field of DirectionPreset, such as "UpLeft";
      // otherwise field is null and GetValue throws.
      FieldInfo field = typeof(DirectionPreset).GetField(buttonTag, BindingFlags.Public | BindingFlags.Static);
      DirectionPreset preset = (DirectionPreset)field.GetValue(null);
      IJoystickTurn turn = _joystick.CreateTurn(JoystickTurnType.PresetDirection);
      try
      {
        IJoystickTurnPresetDirection presetTurn = turn as IJoystickTurnPresetDirection;

        if (presetTurn != null)
        {
          presetTurn.Preset = preset;
          presetTurn.Speed = GetCurrentSpeed();
        }
      }
      catch (Exception ex)
      {
        // If setting the preset or speed fails, the message is shown and no turn is started.
        MessageBox.Show(ex.Message);
        return;
      }

      StartTurn(turn);
    }

    private void ButtonStopOnClick(object sender, EventArgs e)
    {
      StopTurn();
    }

    private void JoystickOnDown(object sender, MouseEventArgs e)
    {
      // A value of (0,0) means no press is in progress, and JoystickOnMove ignores moves while it
      // holds.
      ptStartPosition = PointToScreen(new Point(e.X, e.Y));
    }

    private void JoystickOnMove(object sender, MouseEventArgs e)
    {
      if (ptStartPosition.X == 0 && ptStartPosition.Y == 0)
        return;

      // The start point was converted through this control and this point through the picture box.
      // As a result, if the pointer is at the same spot in the box as at the press, the difference
      // equals the box's current location, and any pointer motion shifts the box by the same
      // amount.
      ptEndPosition = pictureBox1.PointToScreen(new Point(e.X, e.Y));
      ptEndPosition.Offset(-ptStartPosition.X, -ptStartPosition.Y);

      // Clamps each axis separately into the range from minPoint to maxPoint.
      if (ptEndPosition.X < minPoint.X)
      {
        ptEndPosition.X = minPoint.X;
      }

      if (ptEndPosition.Y < minPoint.Y)
      {
        ptEndPosition.Y = minPoint.Y;
      }

      if (ptEndPosition.X > maxPoint.X)
      {
        ptEndPosition.X = maxPoint.X;
      }

      if (ptEndPosition.Y > maxPoint.Y)
      {
        ptEndPosition.Y = maxPoint.Y;
      }
      pictureBox1.Location = ptEndPosition;
    }

    private void JoystickOnUp(object sender, MouseEventArgs e)
    {
      // The press is over, so moves until the next press are ignored.
      ptStartPosition = Point.Empty;
      // A tap without a drag leaves the knob at home, so no turn is started.
      if (pictureBox1.Location == imageLocation)
      {
        return;
      }
      pictureBox1.Location = imageLocation;

      IJoystickTurn turn = _joystick.CreateTurn(JoystickTurnType.VariableDirection);
      IJoystickTurnVariableDirection vspeedTurn = turn as IJoystickTurnVariableDirection;

      if (vspeedTurn != null)
      {
        // Maps the released position linearly onto -1 to 1 and scales it by the current speed.
        // With min 3 and max 85, X=85 gives 2*82/82-1 = 1, X=44 gives 0, and X=3 gives -1. Screen
        // Y grows downward, so dragging down gives a positive VerticalSpeed.
        double offsetX = (double)((2 * (ptEndPosition.X - minPoint.X)) / (double)(maxPoint.X - minPoint.X) - 1) *
            GetCurrentSpeed();
        double offsetY = (double)((2 * (ptEndPosition.Y - minPoint.Y)) / (double)(maxPoint.Y - minPoint.Y) - 1) *
            GetCurrentSpeed();

        vspeedTurn.HorizontalSpeed = offsetX;
        vspeedTurn.VerticalSpeed = offsetY;
      }
      StartTurn(turn);
    }

    private void TrackBarSpeedChanged(object sender, EventArgs e)
    {
      labelSpeed.Text = GetCurrentSpeedString();
    }

    private double GetCurrentSpeed()
    {
      // With Value 50, Maximum 100 and a maximum speed of 20, this returns 10.
      return (double)trackBarSpeed.Value / (double)trackBarSpeed.Maximum * maximumRadialSpeed;
    }

    private string GetCurrentSpeedString()
    {
      return _angleDegrees.Format(GetCurrentSpeed());
    }

    #endregion

    #region "VS generated code"
    private System.Windows.Forms.Button buttonUpLeft;
    private System.Windows.Forms.Button buttonUp;
    private System.Windows.Forms.Button buttonRight;
    private System.Windows.Forms.Button buttonLeft;
    private System.Windows.Forms.Button buttonUpRight;
    private System.Windows.Forms.Button buttonDownLeft;
    private System.Windows.Forms.Button buttonDown;
    private System.Windows.Forms.Button buttonDownRight;
    /// <summary>
    /// Maximum 100 and initial Value 50, so the speed starts at half the maximum.
    /// </summary>
    private System.Windows.Forms.TrackBar trackBarSpeed;
    private System.Windows.Forms.Button buttonStop;
    private System.Windows.Forms.Label labelTurningState;
    private System.Windows.Forms.TextBox textBoxTurningState;
    /// <summary>
    /// The draggable knob; its mouse events drive the variable-direction turn.
    /// </summary>
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Label labelSpeed;
    private System.ComponentModel.IContainer components = null;

    private void InitializeComponent()
    {
      this.buttonUpLeft = new System.Windows.Forms.Button();
      this.buttonUp = new System.Windows.Forms.Button();
      this.buttonRight = new System.Windows.Forms.Button();
      this.buttonLeft = new System.Windows.Forms.Button();
      this.buttonUpRight = new System.Windows.Forms.Button();
      this.buttonDownLeft = new System.Windows.Forms.Button();
      this.buttonDown = new System.Windows.Forms.Button();
      this.buttonDownRight = new System.Windows.Forms.Button();
      this.trackBarSpeed = new System.Windows.Forms.TrackBar();
      this.buttonStop = new System.Windows.Forms.Button();
      this.labelTurningState = new System.Windows.Forms.Label();
      this.textBoxTurningState = new System.Windows.Forms.TextBox();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.labelSpeed = new System.Windows.Forms.Label();
      this.SuspendLayout();

      this._panelStatusBar.Location = new System.Drawing.Point(0, 171);
      this._panelStatusBar.Size = new System.Drawing.Size(224, 23);

      this.buttonUpLeft.Location = new System.Drawing.Point(3, 3);
      this.buttonUpLeft.Name = "buttonUpLeft";
      this.buttonUpLeft.Size = new System.Drawing.Size(35, 35);
      this.buttonUpLeft.TabIndex = 0;
      this.buttonUpLeft.Tag = "UpLeft";
      this.buttonUpLeft.Text = @"\";
      this.buttonUpLeft.Click += new System.EventHandler(ButtonOnClick);

      this.buttonUp.Location = new System.Drawing.Point(44, 3);
      this.buttonUp.Name = "buttonUp";
      this.buttonUp.Size = new System.Drawing.Size(35, 35);
      this.buttonUp.TabIndex = 1;
      this.buttonUp.Tag = "Up";
      this.buttonUp.Text = @"^";
      this.buttonUp.Click += new System.EventHandler(ButtonOnClick);

      this.buttonRight.Location = new System.Drawing.Point(85, 44);
      this.buttonRight.Name = "buttonRight";
      this.buttonRight.Size = new System.Drawing.Size(35, 35);
      this.buttonRight.TabIndex = 2;
      this.buttonRight.Tag = "Right";
      this.buttonRight.Text = @">";
      this.buttonRight.Click += new System.EventHandler(ButtonOnClick);

      this.buttonLeft.Location = new System.Drawing.Point(3, 44);
      this.buttonLeft.Name = "buttonLeft";
      this.buttonLeft.Size = new System.Drawing.Size(35, 35);
      this.buttonLeft.TabIndex = 3;
      this.buttonLeft.Tag = "Left";
      this.buttonLeft.Text = @"<";
      this.buttonLeft.Click += new System.EventHandler(ButtonOnClick);

      this.buttonUpRight.Location = new System.Drawing.Point(85, 3);
      this.buttonUpRight.Name = "buttonUpRight";
      this.buttonUpRight.Size = new System.Drawing.Size(35, 35);
      this.buttonUpRight.TabIndex = 4;
      this.buttonUpRight.Tag = "UpRight";
      this.buttonUpRight.Text = @"/";
      this.buttonUpRight.Click += new System.EventHandler(ButtonOnClick);

      this.buttonDownLeft.Location = new System.Drawing.Point(3, 85);
      this.buttonDownLeft.Name = "buttonDownLeft";
      this.buttonDownLeft.Size = new System.Drawing.Size(35, 35);
      this.buttonDownLeft.TabIndex = 5;
      this.buttonDownLeft.Tag = "DownLeft";
      this.buttonDownLeft.Text = @"/";
      this.buttonDownLeft.Click += new System.EventHandler(ButtonOnClick);

      this.buttonDown.Location = new System.Drawing.Point(44, 85);
      this.buttonDown.Name = "buttonDown";
      this.buttonDown.Size = new System.Drawing.Size(35, 35);
      this.buttonDown.TabIndex = 6;
      this.buttonDown.Tag = "Down";
      this.buttonDown.Text = @"v";
      this.buttonDown.Click += new System.EventHandler(ButtonOnClick);

      this.buttonDownRight.Location = new System.Drawing.Point(85, 85);
      this.buttonDownRight.Name = "buttonDownRight";
      this.buttonDownRight.Size = new System.Drawing.Size(35, 35);
      this.buttonDownRight.TabIndex = 7;
      this.buttonDownRight.Tag = "DownRight";
      this.buttonDownRight.Text = @"\";
      this.buttonDownRight.Click += new System.EventHandler(ButtonOnClick);
      //
      // trackBarSpeed
      //
      this.trackBarSpeed.LargeChange = 1;
      this.trackBarSpeed.Location = new System.Drawing.Point(3, 144);
      this.trackBarSpeed.Maximum = 100;
      this.trackBarSpeed.Name = "trackBarSpeed";
      this.trackBarSpeed.Size = new System.Drawing.Size(117, 21);
      this.trackBarSpeed.TabIndex = 0;
      this.trackBarSpeed.TickFrequency = 1000;
      this.trackBarSpeed.TickStyle = System.Windows.Forms.TickStyle.None;
      this.trackBarSpeed.Value = 50;
      this.trackBarSpeed.ValueChanged += new System.EventHandler(TrackBarSpeedChanged);

      this.buttonStop.Location = new System.Drawing.Point(126, 52);
      this.buttonStop.Name = "buttonStop";
      this.buttonStop.Size = new System.Drawing.Size(93, 27);
      this.buttonStop.TabIndex = 8;
      this.buttonStop.Text = @"Stop";
      this.buttonStop.Click += new System.EventHandler(ButtonStopOnClick);
      //
      // labelTurningState
      //
      this.labelTurningState.Location = new System.Drawing.Point(126, 3);
      this.labelTurningState.Name = "labelTurningState";
      this.labelTurningState.Size = new System.Drawing.Size(93, 17);
      this.labelTurningState.Text = @"Turning State:";
      //
      // textBoxTurningState
      //
      this.textBoxTurningState.Location = new System.Drawing.Point(126, 23);
      this.textBoxTurningState.Name = "textBoxTurningState";
      this.textBoxTurningState.Size = new System.Drawing.Size(93, 23);
      this.textBoxTurningState.TabIndex = 10;

      pictureBox1.Location = new Point(44, 44);
      pictureBox1.Name = "pictureBox1";
      pictureBox1.Size = new Size(35, 35);
      pictureBox1.MouseMove += new MouseEventHandler(JoystickOnMove);
      pictureBox1.MouseDown += new MouseEventHandler(JoystickOnDown);
      pictureBox1.MouseUp += new MouseEventHandler(JoystickOnUp);

      this.labelSpeed.Location = new System.Drawing.Point(3, 123);
      this.labelSpeed.Name = "labelSpeed";
      this.labelSpeed.Size = new System.Drawing.Size(117, 20);
      this.labelSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

      //
      // JoystickControl
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.labelSpeed);
      this.Controls.Add(this.pictureBox1);
      this.Controls.Add(this.labelTurningState);
      this.Controls.Add(this.buttonStop);
      this.Controls.Add(this.textBoxTurningState);
      this.Controls.Add(this.trackBarSpeed);
      this.Controls.Add(this.buttonDownRight);
      this.Controls.Add(this.buttonDown);
      this.Controls.Add(this.buttonDownLeft);
      this.Controls.Add(this.buttonUpRight);
      this.Controls.Add(this.buttonLeft);
      this.Controls.Add(this.buttonRight);
      this.Controls.Add(this.buttonUp);
      this.Controls.Add(this.buttonUpLeft);

      this.Name = "JoystickControl";
      this.Size = new System.Drawing.Size(224, 194);

      this.Controls.SetChildIndex(this._panelStatusBar, 0);
      this.Controls.SetChildIndex(this.buttonUpLeft, 0);
      this.Controls.SetChildIndex(this.buttonUp, 0);
      this.Controls.SetChildIndex(this.buttonRight, 0);
      this.Controls.SetChildIndex(this.buttonLeft, 0);
      this.Controls.SetChildIndex(this.buttonUpRight, 0);
      this.Controls.SetChildIndex(this.buttonDownLeft, 0);
      this.Controls.SetChildIndex(this.buttonDown, 0);
      this.Controls.SetChildIndex(this.buttonDownRight, 0);
      this.Controls.SetChildIndex(this.trackBarSpeed, 0);
      this.Controls.SetChildIndex(this.textBoxTurningState, 0);
      this.Controls.SetChildIndex(this.buttonStop, 0);
      this.Controls.SetChildIndex(this.labelTurningState, 0);
      this.Controls.SetChildIndex(this.pictureBox1, 0);
      this.Controls.SetChildIndex(this.labelSpeed, 0);

      this.ResumeLayout(false);
    }
    #endregion
  }
}
