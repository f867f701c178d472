using System.Drawing;
using System.Windows.Forms;

namespace ControlLibs.PanelEx
{
    /// <summary>
    /// The library's Panel, as the program's forms place it.
    /// </summary>
    [ToolboxBitmap(typeof(System.Windows.Forms.Panel))]
    public class PanelEx : System.Windows.Forms.Panel
    {
    }
}
