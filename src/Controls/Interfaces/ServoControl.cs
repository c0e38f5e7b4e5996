/*
 * A WinForms control that lets the user pick one of the turn-to parameter types an ISsiServo
 * supports, enter angles and optional speed and slope distance, and start an asynchronous turn.
 * The constructor builds the UI, subscribes to the servo's TurnToStateChanged event and fills the
 * combo box. Choosing a type shows only the angle panels that type uses and the feature panels the
 * servo supports for it. The button builds a parameter and a feature sequence from the visible
 * fields and calls BeginTurnTo, whose callback reports the outcome through the inherited status
 * methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brimeto.Ssi.Components.Core;
using Brimeto.Ssi.Components.Core.Formats;
using Brimeto.Ssi.Interfaces.Servo;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
  internal class ServoControl : StatusControl
  {
    #region fields

    private Label label2;
    private Label label3;
    private Button buttonTurnTo;
    private TextBox textBoxHAngle;
    private TextBox textBoxVAngle;
    private Label label1;
    private ComboBox comboBoxParameterTypes;
    private Panel panel1;
    private Panel panelHA;
    private Panel panelVA;
    private Label labelTurnToState;
    private TextBox textBoxTurnToState;
    private Panel panelSlopeDistance;
    private Panel panelSpeed;
    private CheckBox checkBoxSlopeDistance;
    private CheckBox checkBoxSpeed;
    private TextBox textBoxSpeed;
    private TextBox textBoxSlopeDistance;
    private Panel panel2;
    private IContainer components = null;

    /// <summary>
    /// The angle boxes and the speed box share this formatter, so speed is entered in the same
    /// degree format as the angles.
    /// </summary>
    private readonly UnitsAngle _angleDegrees = new UnitsAngle(AngleTypes.Degrees, 4);
    private readonly ISsiServo _servo;
    
    #endregion
    #region public constructor

    public ServoControl(ISsiServo servo)
    {
      _servo = servo;
      
      // set up the UI    
      InitializeComponent();
      
      // Keeps the Fill-docked panel2 at the front of the z-order, so the Top-docked panel1 is laid
      // out first and panel2 fills only the space below it.
      panel2.BringToFront();

      _servo.TurnToStateChanged += OnTurnToStateChanged;

      textBoxTurnToState.Text = _servo.TurnToState.ToString();
      textBoxHAngle.Text = _angleDegrees.Format(0);
      // The formatter takes radians: 90*pi/180 ≈ 1.5708 is passed so that the box shows 90
      // degrees.
      textBoxVAngle.Text = _angleDegrees.Format(90*Math.PI/180);
      textBoxSlopeDistance.Text = Units.Distances.Format(3);
      textBoxSpeed.Text = _angleDegrees.Format(0.1);

      foreach (var type in _servo.ListSupportedTurnToParameterTypes())
      {
        comboBoxParameterTypes.Items.Add(type);
      }

      // Setting SelectedIndex raises SelectedIndexChanged, which sets the panel visibility for the
      // first type. With an empty list, no type is selected and the panels keep their designer
      // visibility.
      if (comboBoxParameterTypes.Items.Count > 0)
      {
        comboBoxParameterTypes.SelectedIndex = 0;
      }
    }
    
    #endregion
    #region public method overrides

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Detaches from the servo so it no longer calls into this control after disposal.
        _servo.TurnToStateChanged -= OnTurnToStateChanged;

        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    
    #endregion
    #region private methods

    private void InitializeComponent()
    {
      label2 = new Label();
      label3 = new Label();
      buttonTurnTo = new Button();
      textBoxHAngle = new TextBox();
      textBoxVAngle = new TextBox();
      label1 = new Label();
      comboBoxParameterTypes = new ComboBox();
      panel1 = new Panel();
      textBoxTurnToState = new TextBox();
      labelTurnToState = new Label();
      panelHA = new Panel();
      panelVA = new Panel();
      panelSlopeDistance = new Panel();
      checkBoxSlopeDistance = new CheckBox();
      textBoxSlopeDistance = new TextBox();
      panelSpeed = new Panel();
      checkBoxSpeed = new CheckBox();
      textBoxSpeed = new TextBox();
      panel2 = new Panel();
      panel1.SuspendLayout();
      panelHA.SuspendLayout();
      panelVA.SuspendLayout();
      panelSlopeDistance.SuspendLayout();
      panelSpeed.SuspendLayout();
      panel2.SuspendLayout();
      SuspendLayout();
      // 
      // label2
      // 
      label2.Location = new Point(25, 5);
      label2.Name = "label2";
      label2.Size = new Size(71, 20);
      label2.Text = "Horizontal:";
      // 
      // label3
      // 
      label3.Location = new Point(25, 3);
      label3.Name = "label3";
      label3.Size = new Size(56, 20);
      label3.Text = "Vertical:";
      // 
      // buttonTurnTo
      // 
      buttonTurnTo.Location = new Point(189, 31);
      buttonTurnTo.Name = "buttonTurnTo";
      buttonTurnTo.Size = new Size(61, 23);
      buttonTurnTo.TabIndex = 4;
      buttonTurnTo.Text = "Turn to";
      buttonTurnTo.Click += ButtonTurnToOnClick;
      // 
      // textBoxHAngle
      // 
      textBoxHAngle.Location = new Point(144, 2);
      textBoxHAngle.Name = "textBoxHAngle";
      textBoxHAngle.Size = new Size(106, 23);
      textBoxHAngle.TabIndex = 5;
      textBoxHAngle.Validating += TextBoxAngleValidating;
      // 
      // textBoxVAngle
      // 
      textBoxVAngle.Location = new Point(144, 0);
      textBoxVAngle.Name = "textBoxVAngle";
      textBoxVAngle.Size = new Size(106, 23);
      textBoxVAngle.TabIndex = 6;
      textBoxVAngle.Validating += TextBoxAngleValidating;
      // 
      // label1
      // 
      label1.Location = new Point(25, 5);
      label1.Name = "label1";
      label1.Size = new Size(62, 20);
      label1.Text = "Distance:";
      // 
      // comboBoxParameterTypes
      // 
      comboBoxParameterTypes.DisplayMember = "Name";
      comboBoxParameterTypes.Location = new Point(5, 31);
      comboBoxParameterTypes.Name = "comboBoxParameterTypes";
      comboBoxParameterTypes.Size = new Size(178, 23);
      comboBoxParameterTypes.TabIndex = 11;
      comboBoxParameterTypes.SelectedIndexChanged += ComboBoxParameterTypesOnSelectedIndexChanged;
      // 
      // panel1
      // 
      panel1.BackColor = SystemColors.Control;
      panel1.Controls.Add(textBoxTurnToState);
      panel1.Controls.Add(comboBoxParameterTypes);
      panel1.Controls.Add(buttonTurnTo);
      panel1.Controls.Add(labelTurnToState);
      panel1.Dock = DockStyle.Top;
      panel1.Location = new Point(0, 0);
      panel1.Name = "panel1";
      panel1.Size = new Size(272, 64);
      // 
      // textBoxTurnToState
      // 
      textBoxTurnToState.Location = new Point(146, 4);
      textBoxTurnToState.Name = "textBoxTurnToState";
      textBoxTurnToState.ReadOnly = true;
      textBoxTurnToState.Size = new Size(104, 23);
      textBoxTurnToState.TabIndex = 6;
      // 
      // labelTurnToState
      // 
      labelTurnToState.Location = new Point(27, 9);
      labelTurnToState.Name = "labelTurnToState";
      labelTurnToState.Size = new Size(96, 18);
      labelTurnToState.Text = "Turning State:";
      // 
      // panelHA
      // 
      panelHA.BackColor = SystemColors.Control;
      panelHA.Controls.Add(textBoxHAngle);
      panelHA.Controls.Add(label2);
      panelHA.Dock = DockStyle.Top;
      panelHA.Location = new Point(0, 27);
      panelHA.Name = "panelHA";
      panelHA.Size = new Size(272, 31);
      // 
      // panelVA
      // 
      panelVA.BackColor = SystemColors.Control;
      panelVA.Controls.Add(textBoxVAngle);
      panelVA.Controls.Add(label3);
      panelVA.Dock = DockStyle.Top;
      panelVA.Location = new Point(0, 0);
      panelVA.Name = "panelVA";
      panelVA.Size = new Size(272, 27);
      // 
      // panelSlopeDistance
      // 
      panelSlopeDistance.BackColor = SystemColors.Control;
      panelSlopeDistance.Controls.Add(checkBoxSlopeDistance);
      panelSlopeDistance.Controls.Add(textBoxSlopeDistance);
      panelSlopeDistance.Dock = DockStyle.Top;
      panelSlopeDistance.Location = new Point(0, 88);
      panelSlopeDistance.Name = "panelSlopeDistance";
      panelSlopeDistance.Size = new Size(272, 33);
      // 
      // checkBoxSlopeDistance
      // 
      checkBoxSlopeDistance.Location = new Point(2, 6);
      checkBoxSlopeDistance.Name = "checkBoxSlopeDistance";
      checkBoxSlopeDistance.Size = new Size(100, 20);
      checkBoxSlopeDistance.TabIndex = 7;
      checkBoxSlopeDistance.Text = "Distance:";
      checkBoxSlopeDistance.CheckStateChanged += checkBoxSlopeDistance_CheckStateChanged;
      // 
      // textBoxSlopeDistance
      // 
      textBoxSlopeDistance.Location = new Point(144, 3);
      textBoxSlopeDistance.Name = "textBoxSlopeDistance";
      textBoxSlopeDistance.Size = new Size(106, 23);
      textBoxSlopeDistance.TabIndex = 10;
      textBoxSlopeDistance.Validating += TextBoxDistanceValidating;
      // 
      // panelSpeed
      // 
      panelSpeed.BackColor = SystemColors.Control;
      panelSpeed.Controls.Add(checkBoxSpeed);
      panelSpeed.Controls.Add(textBoxSpeed);
      panelSpeed.Dock = DockStyle.Top;
      panelSpeed.Location = new Point(0, 121);
      panelSpeed.Name = "panelSpeed";
      panelSpeed.Size = new Size(272, 33);
      // 
      // checkBoxSpeed
      // 
      checkBoxSpeed.Location = new Point(2, 6);
      checkBoxSpeed.Name = "checkBoxSpeed";
      checkBoxSpeed.Size = new Size(100, 20);
      checkBoxSpeed.TabIndex = 8;
      checkBoxSpeed.Text = "Speed:";
      checkBoxSpeed.CheckStateChanged += checkBoxSpeed_CheckStateChanged;
      // 
      // textBoxSpeed
      // 
      textBoxSpeed.Location = new Point(144, 3);
      textBoxSpeed.Name = "textBoxSpeed";
      textBoxSpeed.Size = new Size(106, 23);
      textBoxSpeed.TabIndex = 9;
      textBoxSpeed.Validating += TextBoxSpeedValidating;
      // 
      // panel2
      // 
      panel2.AutoScroll = true;
      panel2.BackColor = SystemColors.Control;
      panel2.Controls.Add(panelSpeed);
      panel2.Controls.Add(panelSlopeDistance);
      panel2.Controls.Add(panelHA);
      panel2.Controls.Add(panelVA);
      panel2.Dock = DockStyle.Fill;
      panel2.Location = new Point(0, 64);
      panel2.Name = "panel2";
      panel2.Size = new Size(272, 184);
      // 
      // ServoControl
      // 
      AutoScaleDimensions = new SizeF(96F, 96F);
      AutoScaleMode = AutoScaleMode.Dpi;
      BackColor = SystemColors.Control;
      Controls.Add(panel2);
      Controls.Add(panel1);
      Name = "ServoControl";
      Size = new Size(272, 248);
      panel1.ResumeLayout(false);
      panelHA.ResumeLayout(false);
      panelVA.ResumeLayout(false);
      panelSlopeDistance.ResumeLayout(false);
      panelSpeed.ResumeLayout(false);
      panel2.ResumeLayout(false);
      ResumeLayout(false);
    }

    private void OnTurnToStateChanged(object state, TurnToStateChangedEventArgs e)
    {
      this.SafeInvoke(() => textBoxTurnToState.Text = e.TurnToState.ToString());
    }

    private void ButtonTurnToOnClick(object sender, EventArgs e)
    {
      // A null result means a message box has already been shown, and no turn is started.
      var toParameter = CreateParameterFromUI();
      if (toParameter == null)
        return;

      // CreateFeaturesFromUI is an iterator, so its checks and parsing run only when the sequence
      // is enumerated, not on this line.
      var features = CreateFeaturesFromUI();
      
      // Start asynchronous session
      SetStatusBegin("Turning instrument");
      
      // TurnToCompleted is the callback that calls EndTurnTo and sets the final status.
      _servo.BeginTurnTo(new TurnToSettings(toParameter, features), TurnToCompleted);
    }

    private void ComboBoxParameterTypesOnSelectedIndexChanged(object sender, EventArgs e)
    {
      var parameter = (TurnToParameterType)comboBoxParameterTypes.SelectedItem;
   
      // hide all parameters, and then set them to visible based on selected type
      panelHA.Visible = false;
      // Both panels are hidden first so that switching types leaves no stale panel visible. A type
      // not matched below leaves both hidden.
      panelVA.Visible = false;

      if (parameter == TurnToParameterType.HorizontalAngle)
      {
        panelHA.Visible = true;
      }
      else if (parameter == TurnToParameterType.VerticalAngle)
      {
        panelVA.Visible = true;
      }
      else if (parameter == TurnToParameterType.HorizontalAndVerticalAngle)
      {
        panelHA.Visible = true;
        panelVA.Visible = true;
      }
      
      // check what kind of features are supported for the TPS, 
      var features = _servo.ListSupportedTurnToFeatureTypes(parameter).ToList();

      // depending on if lt is supported or not, hide/show the ui settings instead of showing everything all the time
      panelSlopeDistance.Visible = features.Contains(TurnToFeatureType.ServoFocus); 
      // CreateFeaturesFromUI also checks Visible, so a checked box on a hidden panel adds no
      // feature.
      panelSpeed.Visible = features.Contains(TurnToFeatureType.Speed); 
    }
    
    private ITurnToParameter CreateParameterFromUI()
    {
      var type = (TurnToParameterType)comboBoxParameterTypes.SelectedItem;

      SphericalAngles values;
      // Both angle boxes are always parsed, even when a panel is hidden, so bad text in a hidden
      // box still stops the turn.
      try
      {
        var angleHA = _angleDegrees.Parse(textBoxHAngle.Text);
        var angleVA = _angleDegrees.Parse(textBoxVAngle.Text);
        values = new SphericalAngles(angleHA, angleVA);
      }
      catch (FormatException ex)
      {
        MessageBox.Show(ex.Message, "Error while parsing parameter values.");
        return null;
      }

      // create parameter instance
      var para = _servo.CreateTurnToParameter(type);
      try
      {
        // Only the angle fields the chosen type uses are copied in. Any other type returns the
        // parameter without values.
        switch (para.Type)
        {
          case TurnToParameterType.HorizontalAndVerticalAngle:
            ((ITurnToParameterAngle)para).Angles = values;
            break;
          case TurnToParameterType.HorizontalAngle:
            ((ITurnToParameterHorizontalAngle)para).HorizontalAngle = values.HorizontalAngle;
            break;
          case TurnToParameterType.VerticalAngle:
            ((ITurnToParameterVerticalAngle)para).VerticalAngle = values.VerticalAngle;
            break;
        }
      }
      catch (ArgumentOutOfRangeException ex)
      {
        // A setter that rejects a value out of range cancels the turn after showing its message.
        MessageBox.Show(ex.Message, "Invalid Values");
        return null;
      }

      return para;
    }

    private IEnumerable<ITurnToFeature> CreateFeaturesFromUI()
    {
      // add speed? 
      if (panelSpeed.Visible && checkBoxSpeed.Checked)
      {
        // The cast relies on the servo returning the speed-specific interface for
        // TurnToFeatureType.Speed. The same holds for ServoFocus below.
        var speed = (ITurnToFeatureSpeed)_servo.CreateTurnToFeature(TurnToFeatureType.Speed);
        speed.Speed = _angleDegrees.Parse(textBoxSpeed.Text);
        yield return speed;
      }

      // add slope distance? 
      if (panelSlopeDistance.Visible && checkBoxSlopeDistance.Checked)
      {
        var sd = (ITurnToFeatureServoFocus)_servo.CreateTurnToFeature(TurnToFeatureType.ServoFocus);
        sd.SlopeDistance = Units.Distances.Parse(textBoxSlopeDistance.Text);
        yield return sd;
      }
    }

    /// <summary>
    /// Runs when the asynchronous turn finishes. Any exception from EndTurnTo is reported as a
    /// failed status instead of leaving the callback.
    /// </summary>
    private void TurnToCompleted(IAsyncResult ar)
    {
      try
      {
        _servo.EndTurnTo(ar);
        SetStatusSuccess("Turn to");
      }
      catch (Exception ex)
      {
        SetStatusFail("Turn to", ex);
      }
    }

    private void checkBoxSlopeDistance_CheckStateChanged(object sender, EventArgs e)
    {
      textBoxSlopeDistance.Enabled = checkBoxSlopeDistance.Checked;
    }

    private void checkBoxSpeed_CheckStateChanged(object sender, EventArgs e)
    {
      textBoxSpeed.Enabled = checkBoxSpeed.Checked;
    }

    private void TextBoxAngleValidating(object sender, CancelEventArgs e)
    {
      TextBoxValidating(sender, e, _angleDegrees);
    }

    private void TextBoxSpeedValidating(object sender, CancelEventArgs e)
    {
      TextBoxValidating(sender, e, _angleDegrees);
    }

    private void TextBoxDistanceValidating(object sender, CancelEventArgs e)
    {
      TextBoxValidating(sender, e, Units.Distances);
    }

    /// <summary>
    /// Normalises a box by parsing its text and formatting it again with the given units. A parse
    /// failure is only reported through the status, and e.Cancel is left unset, so focus can still
    /// leave the box.
    /// </summary>
    private void TextBoxValidating(object sender, CancelEventArgs e, Units format)
    {
      if (!(sender is TextBox))
        return;

      var textbox = (TextBox)sender;

      try
      {
        // A format that is neither UnitsAngle nor UnitsDistance leaves the text unchanged.
        if (format is UnitsAngle)
        {
          var angle = (UnitsAngle)format;
          textbox.Text = angle.Format(angle.Parse(textbox.Text));
        }
        if (format is UnitsDistance)
        {
          var unitsDistance = (UnitsDistance)format;
          textbox.Text = unitsDistance.Format(unitsDistance.Parse(textbox.Text));
        }
      }
      catch (Exception ex)
      {
        SetStatusFail("operation failed", ex);
      }
    }
    
    #endregion
  }
}
