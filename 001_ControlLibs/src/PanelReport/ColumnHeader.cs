using System.Drawing;
using System.Windows.Forms;

namespace ControlLibs.PanelReport
{
    /// <summary>
    /// A column header cell. Action and Where come from the layout's action and where attributes.
    /// </summary>
    public class ColumnHeader : Label
    {
        public string Action;
        public string Where;

        public ColumnHeader()
        {
            this.AutoSize = false;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.TextAlign = ContentAlignment.MiddleCenter;
        }
    }
}
