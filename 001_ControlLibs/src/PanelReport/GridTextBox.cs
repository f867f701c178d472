using System.Windows.Forms;

namespace ControlLibs.PanelReport
{
    /// <summary>
    /// One data cell of the report. It keeps the filters and actions of its leaf column and leaf
    /// row, from which PanelReporter computes its text.
    /// </summary>
    public class GridTextBox : TextBox
    {
        public string ColumnAction;
        public string ColumnWhere;
        public string RowAction;
        public string RowOn;
        public string RowWhere;

        public GridTextBox()
        {
            this.AutoSize = false;
            this.ReadOnly = true;
            this.BackColor = System.Drawing.Color.White;
            this.TextAlign = HorizontalAlignment.Right;
        }
    }
}
