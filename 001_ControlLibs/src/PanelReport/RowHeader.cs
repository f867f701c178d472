using System.Drawing;
using System.Windows.Forms;

namespace ControlLibs.PanelReport
{
    /// <summary>
    /// A row header cell, also used for the title, the subtitle and the corner. Action, On and
    /// Where come from the layout's action, on and where attributes.
    /// </summary>
    public class RowHeader : Label
    {
        public string Action;
        public string On;
        public string Where;

        public RowHeader()
        {
            this.AutoSize = false;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.TextAlign = ContentAlignment.MiddleCenter;
        }
    }
}
