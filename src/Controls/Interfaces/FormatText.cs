/*
 * Callback shape that turns a grid column's cell value into display text.
 */
using System;
using System.Windows.Forms;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
  internal delegate String FormatText(DataGridTextBoxColumn sender, object cellData);
}
