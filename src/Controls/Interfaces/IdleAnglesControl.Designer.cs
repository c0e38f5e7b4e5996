#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
	partial class IdleAnglesControl
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private IContainer components = null;
		
		private TextBox textBox5;
		private Button button4;
		private Label labelHA;
		private Label labelVA;
		private Button buttonStart;
		private Button buttonStop;
		private Button buttonGet;
		private TextBox textBoxHA;
		private TextBox textBoxVA;
		private Label labelStreamingState;
		private TextBox textBoxStreamingState;
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox5 = new System.Windows.Forms.TextBox();
			this.button4 = new System.Windows.Forms.Button();
			this.labelHA = new System.Windows.Forms.Label();
			this.labelVA = new System.Windows.Forms.Label();
			this.buttonStart = new System.Windows.Forms.Button();
			this.buttonStop = new System.Windows.Forms.Button();
			this.buttonGet = new System.Windows.Forms.Button();
			this.textBoxHA = new System.Windows.Forms.TextBox();
			this.textBoxVA = new System.Windows.Forms.TextBox();
			this.labelStreamingState = new System.Windows.Forms.Label();
			this.textBoxStreamingState = new System.Windows.Forms.TextBox();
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
			// labelHA
			// 
			this.labelHA.Location = new System.Drawing.Point(12, 52);
			this.labelHA.Name = "labelHA";
			this.labelHA.Size = new System.Drawing.Size(27, 20);
			this.labelHA.Text = "HA:";
			// 
			// labelVA
			// 
			this.labelVA.Location = new System.Drawing.Point(13, 86);
			this.labelVA.Name = "labelVA";
			this.labelVA.Size = new System.Drawing.Size(26, 20);
			this.labelVA.Text = "VA:";
			// 
			// buttonStart
			// 
			this.buttonStart.Location = new System.Drawing.Point(12, 7);
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.Size = new System.Drawing.Size(72, 20);
			this.buttonStart.TabIndex = 2;
			this.buttonStart.Text = "Start";
			this.buttonStart.Click += new System.EventHandler(this.ButtonStartOnClick);
			// 
			// buttonStop
			// 
			this.buttonStop.Location = new System.Drawing.Point(90, 7);
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.Size = new System.Drawing.Size(72, 20);
			this.buttonStop.TabIndex = 3;
			this.buttonStop.Text = "Stop";
			this.buttonStop.Click += new System.EventHandler(this.ButtonStopOnClick);
			// 
			// buttonGet
			// 
			this.buttonGet.Location = new System.Drawing.Point(168, 7);
			this.buttonGet.Name = "buttonGet";
			this.buttonGet.Size = new System.Drawing.Size(72, 20);
			this.buttonGet.TabIndex = 4;
			this.buttonGet.Text = "Get";
			this.buttonGet.Click += new System.EventHandler(this.ButtonGetOnClick);
			// 
			// textBoxHA
			// 
			this.textBoxHA.Location = new System.Drawing.Point(45, 49);
			this.textBoxHA.Name = "textBoxHA";
			this.textBoxHA.ReadOnly = true;
			this.textBoxHA.Size = new System.Drawing.Size(100, 23);
			this.textBoxHA.TabIndex = 5;
			// 
			// textBoxVA
			// 
			this.textBoxVA.Location = new System.Drawing.Point(45, 83);
			this.textBoxVA.Name = "textBoxVA";
			this.textBoxVA.ReadOnly = true;
			this.textBoxVA.Size = new System.Drawing.Size(100, 23);
			this.textBoxVA.TabIndex = 6;
			// 
			// labelStreamingState
			// 
			this.labelStreamingState.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.labelStreamingState.Location = new System.Drawing.Point(55, 114);
			this.labelStreamingState.Name = "labelStreamingState";
			this.labelStreamingState.Size = new System.Drawing.Size(107, 17);
			this.labelStreamingState.Text = "StreamingState:";
			// 
			// textBoxStreamingState
			// 
			this.textBoxStreamingState.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.textBoxStreamingState.Location = new System.Drawing.Point(156, 111);
			this.textBoxStreamingState.Name = "textBoxStreamingState";
			this.textBoxStreamingState.ReadOnly = true;
			this.textBoxStreamingState.Size = new System.Drawing.Size(100, 23);
			this.textBoxStreamingState.TabIndex = 10;
			// 
			// IdleAnglesControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.textBoxStreamingState);
			this.Controls.Add(this.labelStreamingState);
			this.Controls.Add(this.textBoxVA);
			this.Controls.Add(this.textBoxHA);
			this.Controls.Add(this.buttonGet);
			this.Controls.Add(this.buttonStop);
			this.Controls.Add(this.buttonStart);
			this.Controls.Add(this.labelVA);
			this.Controls.Add(this.labelHA);
			this.Name = "IdleAnglesControl";
			this.Size = new System.Drawing.Size(259, 163);
			this.Controls.SetChildIndex(this.labelHA, 0);
			this.Controls.SetChildIndex(this.labelVA, 0);
			this.Controls.SetChildIndex(this.buttonStart, 0);
			this.Controls.SetChildIndex(this.buttonStop, 0);
			this.Controls.SetChildIndex(this.buttonGet, 0);
			this.Controls.SetChildIndex(this.textBoxHA, 0);
			this.Controls.SetChildIndex(this.textBoxVA, 0);
			this.Controls.SetChildIndex(this.labelStreamingState, 0);
			this.Controls.SetChildIndex(this.textBoxStreamingState, 0);
			this.ResumeLayout(false);
		}
	}
}
