using System.Drawing;
using System.Windows.Forms;

namespace ControlLibs.ButtonEx
{
    /// <summary>
    /// The library's Button, as the program's forms place it.
    /// </summary>
    [ToolboxBitmap(typeof(System.Windows.Forms.Button))]
    public class ButtonEx : System.Windows.Forms.Button
    {
    }
}
