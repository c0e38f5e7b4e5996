#region using Directives

using System;
using System.Windows.Forms;

#endregion

namespace Brimeto.Ssi.Samples.SampleAppCE
{
    /// <summary>
    /// Program class that contains the Entry Point
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Main Entry Point of the application
        /// </summary>
        [MTAThread]
        private static void Main()
        {
            try
            {
                App app = new App();
                app.Run();
            }
            catch (Exception ex)
            {
                // Shows the full exception text with the message as the caption, then rethrows
                // with the original stack so the process still terminates.
                MessageBox.Show(ex.ToString(),ex.Message);
                throw;
            }
        }
    }
}
