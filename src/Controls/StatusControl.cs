/*
 * Base control that reports named operations in a bottom status bar with a details button.
 * SetStatusBegin restarts one shared stopwatch and SetStatusSuccess reports its elapsed time, so
 * each Begin should be followed by Success or Fail, and a nested pair restarts the same timer.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls
{
    partial class StatusControl : UserControl
    {
        private Stopwatch watch = new Stopwatch();

        protected StatusControl()
        {
            InitializeComponent();
        }

        protected void SetStatusBegin(string operation)
        {
            watch.Reset();
            watch.Start();
            SetStatus(string.Format("{0} ...", operation));
        }

        protected void SetStatusSuccess(string operation)
        {
            // Elapsed is read before stopping; a Begin followed by Success 1.234 s later shows "X
            // ok in 1.23 sec".
            var elapsed = watch.Elapsed;
            watch.Stop();

            var elapsedTime = string.Format(" in {0:0.00} sec", elapsed.TotalSeconds);
            SetStatus(string.Format("{0} ok{1}", operation, elapsedTime));
        }

        protected void SetStatusFail(string operation, Exception e)
        {
            watch.Stop();
            SetStatus(string.Format("{0} failed ({1})", operation, e.Message));
        }

        /// <summary>
        /// Exceptions from endCallDelegate become a failure status instead of leaving the callback.
        /// </summary>
        protected AsyncCallback CreateStatusAsyncCallback(string name, Action<IAsyncResult> endCallDelegate)
        {
            return delegate(IAsyncResult ar)
                       {
                           try
                           {
                               endCallDelegate(ar);
                               SetStatusSuccess(name);
                           }
                           catch (Exception ex)
                           {
                               SetStatusFail(name, ex);
                           }
                       };
        }

        protected void SetStatus(string status)
        {
            // The details button is hidden when the status is null or empty.
            var showDetailsButton = !String.IsNullOrEmpty(status);

            _buttonStatusDetails.SafeInvoke(() => _buttonStatusDetails.Visible = showDetailsButton);
            _statusBar.SafeInvoke(() => _statusBar.Text = status);
        }

        private void ButtonStatusDetailsOnClick(object sender, EventArgs e)
        {
            MessageBox.Show(_statusBar.Text, "Current Status");
        }
    }
}
