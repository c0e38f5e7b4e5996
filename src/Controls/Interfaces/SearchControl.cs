/*
 * Lets the user start and cancel an asynchronous search and shows the search state and the current
 * target. The selected tab decides the search parameter type, the angle text boxes fill the
 * parameter, and BeginSearch runs it with OnSearchCompleted as the callback. A private three-state
 * value, changed only through SetState, decides whether a button click starts a search, cancels
 * one or does nothing, and the button's text and enabled flag follow it. SearchStateChanged and
 * TargetChanged refresh the display; both handlers are attached in the constructor and detached in
 * Dispose.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Brimeto.Ssi.Components.Core.Formats;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;
using Brimeto.Ssi.Interfaces.TotalStation.Search;
using Brimeto.Ssi.Samples.SampleAppCE.Controls.BaseControls;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
	/// <summary>
	/// UI Control for Searching.<br/>
	/// Applicable for
	/// <see cref="Brimeto.Ssi.Interfaces.TotalStation.ISsiMainTps"/> and 
	/// <see cref="Brimeto.Ssi.Interfaces.TotalStation.ISsiAux"/> classes. 
	/// </summary>
	internal class SearchControl : StatusControl
	{
		/// <summary>
		/// Idle means a click starts a search, Searching means a click cancels it, and Stopping
		/// means a cancel is pending and the button is disabled.
		/// </summary>
		private enum State
		{
			Idle,
			Searching,
			Stopping
		}

		/// <summary>
		/// Each string is used for the begin, success and fail status of one operation, so all
		/// three messages name the same operation.
		/// </summary>
		private const string cancleSearchString = "Cancel Search";
		private const string startSearchString = "Start Search";
		// ReSharper disable InconsistentNaming
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button buttonSearch;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageSearch;
		private System.Windows.Forms.TabPage tabPageCurrentTarget;
		private TargetControl targetControlCurrent;
		private System.Windows.Forms.TextBox textBoxVA;
		private System.Windows.Forms.TextBox textBoxHA;
		private System.Windows.Forms.TextBox textBoxSearchState;
		private System.Windows.Forms.Label labelSearchState;
		private System.Windows.Forms.Panel panelTarget;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox textBoxTarget;
		private System.Windows.Forms.Label labelTargetType;
		private System.Windows.Forms.TabPage tabPageHaOnly;
		private System.Windows.Forms.TextBox textBoxHaOnly;
		private System.Windows.Forms.Label label3;
		// ReSharper restore InconsistentNaming

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Starts Idle, which matches the designer's initial button text of Search.
		/// </summary>
		private State _state = State.Idle;

	    private readonly Brimeto.Ssi.Interfaces.TotalStation.Search.ISsiSearch _search;
		
        private readonly Brimeto.Ssi.Interfaces.TotalStation.Targets.ISsiTargets _targets;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="search">The Search interface</param>
		/// <param name="targets">The targets interface from the main tps</param>
		public SearchControl(
			Brimeto.Ssi.Interfaces.TotalStation.Search.ISsiSearch search,
			Brimeto.Ssi.Interfaces.TotalStation.Targets.ISsiTargets targets)
		{
			_search = search;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            
			// Default 15 degree window, in the text form that Search later passes to
			// Units.Angles.Parse.
			textBoxHA.Text = "15°";
			textBoxVA.Text = "15°";
			textBoxHaOnly.Text = "15°";

			//
			// GetManager notification when searh state changed
			//
			search.SearchStateChanged += OnSearchStateChanged;
			// Shows the state once at construction; later changes arrive through
			// OnSearchStateChanged.
			textBoxSearchState.Text = _search.SearchState.ToString();

			//
			// GetManager notification when targets changed
			//
			_targets = targets;
			_targets.TargetChanged += OnTargetChanged;
			var target = _targets.GetTarget();
			// The target type box is filled only here, while OnTargetChanged updates only the
			// target control.
			targetControlCurrent.SetTarget(target, true);
			textBoxTarget.Text = target.TargetType.ToString();
		}

		/// <summary>
		/// Called to indicate that the search state has changed
		/// </summary>
		/// <param name="state">State</param>
		/// <param name="e">Event Arguments</param>
		private void OnSearchStateChanged(object state, Brimeto.Ssi.Interfaces.TotalStation.Search.SearchStateChangedEventArgs e)
		{
			ControlExtensions.SafeInvoke(this, delegate
			                                   	{
			                                   		textBoxSearchState.Text = e.SearchState.ToString();
			                                   	});
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Detaching both handlers keeps the interfaces from calling into this control
				// after it is disposed.
				_targets.TargetChanged -= OnTargetChanged;
				_search.SearchStateChanged -= OnSearchStateChanged;
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Called to inform the target changed
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event Arguments</param>
		private void OnTargetChanged(object sender, TargetChangedEventArgs e)
		{
			targetControlCurrent.SetTarget(e.Target, true);
		}

		private void ButtonSearchOnClick(object sender, EventArgs e)
		{
			// In the Stopping state no case runs, so extra clicks are ignored until a callback
			// sets Idle.
			switch (_state)
			{
				case State.Idle:
					Search();
					break;
				case State.Searching:
					SetStatusBegin(cancleSearchString);
					// The state moves to Stopping before the cancel is begun, so its callback's
					// Idle comes last.
					SetState(State.Stopping);
					_search.BeginCancelSearch(OnCancelSearchCompleted);
					break;
				case State.Stopping:
					//To early to cancel
					break;
			}
		}

		private void Search()
		{
			SearchParameterType type;
			// Compares tab positions, so the Current Target tab falls to the else branch. Example:
			// with tabs Search, Horizontal only, Current Target, index 0 gives RelativeAngles, 1
			// gives HorizontalSearch and 2 shows the message.
			if (tabControl1.TabPages.IndexOf(tabPageSearch) == tabControl1.SelectedIndex)
			{
				type = SearchParameterType.RelativeAngles;
			}
			else if (tabControl1.TabPages.IndexOf(tabPageHaOnly) == tabControl1.SelectedIndex)
			{
				type = SearchParameterType.HorizontalSearch;
			}
			else
			{
				MessageBox.Show("Invalid search parameter type");
				return;
			}

			// Checked before CreateParameter, so an unsupported type stops with a message and the
			// state stays Idle.
			if (!_search.IsSupported(type))
			{
				MessageBox.Show(string.Format("Cannot start search parameter type {0} is not supported.",
					type.ToString()));
				return;
			}

			var searchParameter = _search.CreateParameter(type);
			try
			{
				if (type == SearchParameterType.RelativeAngles)
				{
					//Both HA and VA in RelativeAngles Parameters
					var relativeAnglesSearchParameters = (ISearchParameterRelativeAngles)searchParameter;
					relativeAnglesSearchParameters.HorizontalAngle = Units.Angles.Parse(textBoxHA.Text);
					relativeAnglesSearchParameters.VerticalAngle = Units.Angles.Parse(textBoxVA.Text);
				}
				if (type == SearchParameterType.HorizontalSearch)
				{
					//Horizontal angle only
					var haSearchParameter = (ISearchParameterHorizontalAngle)searchParameter;
					haSearchParameter.HorizontalAngle = Units.Angles.Parse(textBoxHaOnly.Text);
				}
			}
			catch (ArgumentOutOfRangeException ex)
			{
				// Both catches return before any status or state change, so the button stays in
				// Search mode.
				MessageBox.Show(string.Format("Invalid angles: {0}", ex.Message));
				return;
			}
			catch(FormatException)
			{
				MessageBox.Show("Error while parsing search angles.");
				return;
			}

			if (searchParameter == null)
			{
				return;
			}

			//Start search
			SetStatusBegin(startSearchString);
			// Set before BeginSearch, so the callback's Idle comes last.
			SetState(State.Searching);
			// Returns at once; failures of the search itself are caught around EndSearch in
			// OnSearchCompleted.
			_search.BeginSearch(searchParameter, OnSearchCompleted);
		}

		//Callback for async search
		private void OnSearchCompleted(IAsyncResult asyncResult)
		{
			try
			{
				_search.EndSearch(asyncResult);
				SetStatusSuccess(startSearchString);
			}
			catch (Exception ex)
			{
				SetStatusFail(startSearchString, ex);
			}
			// Runs after success and failure alike, so the button always returns to Search when
			// the search ends.
			SetState(State.Idle);
		}

		//Callback for async search
		private void OnCancelSearchCompleted(IAsyncResult asyncResult)
		{
			try
			{
				_search.EndCancelSearch(asyncResult);
				SetStatusSuccess(cancleSearchString);
			}
			catch (Exception ex)
			{
				SetStatusFail(cancleSearchString, ex);
			}
			// Reached after a successful or failed cancel, ending the Stopping state.
			SetState(State.Idle);
		}

		/// <summary>
		/// Stores the state first, then applies the matching button text and enabled flag in one
		/// SafeInvoke call. Example: Stopping gives a disabled button reading Stopping, and
		/// Searching gives an enabled button reading Stop.
		/// </summary>
		private void SetState(State state)
		{
			bool enabled;
			string text;
			_state = state;
			switch (state)
			{
				case State.Idle:
					enabled = true;
					text = "Search";
					break;
				case State.Searching:
					enabled = true;
					text = "Stop";
					break;
				case State.Stopping:
					enabled = false;
					text = "Stopping";
					break;
				default:
					enabled = false;
					text = string.Empty;
					break;
			}
			ControlExtensions.SafeInvoke(buttonSearch, () =>
			                                           	{
			                                           		buttonSearch.Enabled = enabled;
			                                           		buttonSearch.Text = text;
			                                           	});
		}

		private void labelSearchState_ParentChanged(object sender, EventArgs e)
		{

		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonSearch = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageSearch = new System.Windows.Forms.TabPage();
			this.textBoxVA = new System.Windows.Forms.TextBox();
			this.textBoxHA = new System.Windows.Forms.TextBox();
			this.tabPageHaOnly = new System.Windows.Forms.TabPage();
			this.textBoxHaOnly = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tabPageCurrentTarget = new System.Windows.Forms.TabPage();
			this.panel1 = new System.Windows.Forms.Panel();
			this.targetControlCurrent = new Brimeto.Ssi.Samples.SampleAppCE.Controls.BaseControls.TargetControl();
			this.panelTarget = new System.Windows.Forms.Panel();
			this.labelTargetType = new System.Windows.Forms.Label();
			this.textBoxTarget = new System.Windows.Forms.TextBox();
			this.textBoxSearchState = new System.Windows.Forms.TextBox();
			this.labelSearchState = new System.Windows.Forms.Label();
			this.tabControl1.SuspendLayout();
			this.tabPageSearch.SuspendLayout();
			this.tabPageHaOnly.SuspendLayout();
			this.tabPageCurrentTarget.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panelTarget.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelStatusBar
			// 
			this._panelStatusBar.Location = new System.Drawing.Point(0, 197);
			this._panelStatusBar.Size = new System.Drawing.Size(292, 23);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(27, 20);
			this.label1.Text = "HA:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(13, 39);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(26, 20);
			this.label2.Text = "VA:";
			// 
			// buttonSearch
			// 
			this.buttonSearch.Location = new System.Drawing.Point(19, 17);
			this.buttonSearch.Name = "buttonSearch";
			this.buttonSearch.Size = new System.Drawing.Size(72, 20);
			this.buttonSearch.TabIndex = 2;
			this.buttonSearch.Text = "Search";
			this.buttonSearch.Click += new System.EventHandler(this.ButtonSearchOnClick);
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPageSearch);
			this.tabControl1.Controls.Add(this.tabPageHaOnly);
			this.tabControl1.Controls.Add(this.tabPageCurrentTarget);
			this.tabControl1.Location = new System.Drawing.Point(0, 80);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(292, 120);
			this.tabControl1.TabIndex = 5;
			// 
			// tabPageSearch
			// 
			this.tabPageSearch.Controls.Add(this.textBoxVA);
			this.tabPageSearch.Controls.Add(this.textBoxHA);
			this.tabPageSearch.Controls.Add(this.label1);
			this.tabPageSearch.Controls.Add(this.label2);
			this.tabPageSearch.Location = new System.Drawing.Point(4, 25);
			this.tabPageSearch.Name = "tabPageSearch";
			this.tabPageSearch.Size = new System.Drawing.Size(284, 91);
			this.tabPageSearch.Text = "Search";
			// 
			// textBoxVA
			// 
			this.textBoxVA.Location = new System.Drawing.Point(45, 35);
			this.textBoxVA.Name = "textBoxVA";
			this.textBoxVA.Size = new System.Drawing.Size(100, 23);
			this.textBoxVA.TabIndex = 11;
			// 
			// textBoxHA
			// 
			this.textBoxHA.Location = new System.Drawing.Point(45, 6);
			this.textBoxHA.Name = "textBoxHA";
			this.textBoxHA.Size = new System.Drawing.Size(100, 23);
			this.textBoxHA.TabIndex = 10;
			// 
			// tabPageHaOnly
			// 
			this.tabPageHaOnly.Controls.Add(this.textBoxHaOnly);
			this.tabPageHaOnly.Controls.Add(this.label3);
			this.tabPageHaOnly.Location = new System.Drawing.Point(4, 25);
			this.tabPageHaOnly.Name = "tabPageHaOnly";
			this.tabPageHaOnly.Size = new System.Drawing.Size(284, 91);
			this.tabPageHaOnly.Text = "Horizontal only";
			// 
			// textBoxHaOnly
			// 
			this.textBoxHaOnly.Location = new System.Drawing.Point(45, 6);
			this.textBoxHaOnly.Name = "textBoxHaOnly";
			this.textBoxHaOnly.Size = new System.Drawing.Size(100, 23);
			this.textBoxHaOnly.TabIndex = 10;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(12, 9);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(27, 20);
			this.label3.Text = "HA:";
			// 
			// tabPageCurrentTarget
			// 
			this.tabPageCurrentTarget.AutoScroll = true;
			this.tabPageCurrentTarget.Controls.Add(this.panel1);
			this.tabPageCurrentTarget.Controls.Add(this.panelTarget);
			this.tabPageCurrentTarget.Location = new System.Drawing.Point(4, 25);
			this.tabPageCurrentTarget.Name = "tabPageCurrentTarget";
			this.tabPageCurrentTarget.Size = new System.Drawing.Size(284, 91);
			this.tabPageCurrentTarget.Text = "Current Target";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.targetControlCurrent);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 29);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(284, 62);
			// 
			// targetControlCurrent
			// 
			this.targetControlCurrent.AutoScroll = true;
			this.targetControlCurrent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.targetControlCurrent.Location = new System.Drawing.Point(0, 0);
			this.targetControlCurrent.Name = "targetControlCurrent";
			this.targetControlCurrent.Size = new System.Drawing.Size(284, 62);
			this.targetControlCurrent.TabIndex = 0;
			// 
			// panelTarget
			// 
			this.panelTarget.BackColor = System.Drawing.SystemColors.Control;
			this.panelTarget.Controls.Add(this.labelTargetType);
			this.panelTarget.Controls.Add(this.textBoxTarget);
			this.panelTarget.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTarget.Location = new System.Drawing.Point(0, 0);
			this.panelTarget.Name = "panelTarget";
			this.panelTarget.Size = new System.Drawing.Size(284, 29);
			// 
			// labelTargetType
			// 
			this.labelTargetType.Location = new System.Drawing.Point(0, 6);
			this.labelTargetType.Name = "labelTargetType";
			this.labelTargetType.Size = new System.Drawing.Size(88, 17);
			this.labelTargetType.Text = "Target Type:";
			// 
			// textBoxTarget
			// 
			this.textBoxTarget.Enabled = false;
			this.textBoxTarget.Location = new System.Drawing.Point(94, 0);
			this.textBoxTarget.Name = "textBoxTarget";
			this.textBoxTarget.Size = new System.Drawing.Size(182, 23);
			this.textBoxTarget.TabIndex = 0;
			// 
			// textBoxSearchState
			// 
			this.textBoxSearchState.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxSearchState.Location = new System.Drawing.Point(197, 19);
			this.textBoxSearchState.Name = "textBoxSearchState";
			this.textBoxSearchState.Size = new System.Drawing.Size(92, 23);
			this.textBoxSearchState.TabIndex = 15;
			// 
			// labelSearchState
			// 
			this.labelSearchState.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelSearchState.Location = new System.Drawing.Point(106, 19);
			this.labelSearchState.Name = "labelSearchState";
			this.labelSearchState.Size = new System.Drawing.Size(88, 18);
			this.labelSearchState.Text = "Search State:";
			this.labelSearchState.ParentChanged += new System.EventHandler(this.labelSearchState_ParentChanged);
			// 
			// SearchControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.textBoxSearchState);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.labelSearchState);
			this.Controls.Add(this.buttonSearch);
			this.Name = "SearchControl";
			this.Size = new System.Drawing.Size(292, 220);
			this.Controls.SetChildIndex(this.buttonSearch, 0);
			this.Controls.SetChildIndex(this._panelStatusBar, 0);
			this.Controls.SetChildIndex(this.labelSearchState, 0);
			this.Controls.SetChildIndex(this.tabControl1, 0);
			this.Controls.SetChildIndex(this.textBoxSearchState, 0);
			this.tabControl1.ResumeLayout(false);
			this.tabPageSearch.ResumeLayout(false);
			this.tabPageHaOnly.ResumeLayout(false);
			this.tabPageCurrentTarget.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panelTarget.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
