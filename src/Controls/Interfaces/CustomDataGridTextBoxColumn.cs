/*
 * Draws a DataGrid text column whose cell text comes from the caller-supplied FormatTextDelegate.
 * Both FormatTextDelegate and Owner must be set before the first paint, because the text is
 * formatted by the delegate and drawn in Owner's font.
 */
using System.Windows.Forms;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Interfaces
{
  internal class CustomDataGridTextBoxColumn : DataGridTextBoxColumn
  {
    public FormatText FormatTextDelegate;
    private DataGrid ds;

    protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, System.Drawing.Brush backBrush, System.Drawing.Brush foreBrush, bool alignToRight)
    {
      DrawBackground(g, bounds, rowNum, backBrush);

      // Only the text area shrinks: a 100x20 cell is filled in full, but its text is drawn in
      // 96x16 at offset (2,2).
      bounds.Inflate(-2, -2);

      System.Drawing.RectangleF rowRect = new System.Drawing.RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);

      // Reads this column's bound property from the row object at rowNum.
      object o = PropertyDescriptor.GetValue(source.List[rowNum]);

      g.DrawString(FormatTextDelegate(this, o), Owner.Font, foreBrush, rowRect);
    }

    private void DrawBackground(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, int rowNum, System.Drawing.Brush backBrush)
    {
      System.Drawing.Brush brush = backBrush;
      g.FillRectangle(brush, bounds);
    }

    public DataGrid Owner
    {
      private get { return ds; }
      set { ds = value; }
    }
  }
}
