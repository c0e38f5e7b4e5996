/*
 * Holds the state the positioning control shares: the interface whose events fill the grid, and
 * the table of rows shown.
 */
using System.Data;
using Brimeto.Ssi.Components.Core.Formats;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
    /// <summary>
    /// Representation of the <see cref="ISsiPositioning">Positioning Interface</see>.
    /// </summary>
    internal sealed partial class PositioningControl : StatusControl
    {
        /// <summary>
        /// Its events are subscribed in the constructor and detached in Dispose.
        /// </summary>
        private readonly ISsiPositioning _interface;
        /// <summary>
        /// Bound to the grid; each observation batch clears it and refills its name and value rows.
        /// </summary>
        private readonly DataTable _dataTablePositionData;

    }
}
