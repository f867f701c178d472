using System.Drawing;
using System.Windows.Forms;

namespace ControlLibs.TabControlEx
{
    /// <summary>
    /// The library's TabControl, as the program's forms place it.
    /// </summary>
    [ToolboxBitmap(typeof(System.Windows.Forms.TabControl))]
    public class TabControlEx : System.Windows.Forms.TabControl
    {
    }
}
