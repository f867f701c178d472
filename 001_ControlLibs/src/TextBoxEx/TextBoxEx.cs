using System.Drawing;
using System.Windows.Forms;

namespace ControlLibs.TextBoxEx
{
    /// <summary>
    /// The library's TextBox, as the program's forms place it.
    /// </summary>
    [ToolboxBitmap(typeof(System.Windows.Forms.TextBox))]
    public class TextBoxEx : System.Windows.Forms.TextBox
    {
    }
}
