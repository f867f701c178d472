using System.Drawing;
using System.Windows.Forms;

namespace ControlLibs.CheckBoxEx
{
    /// <summary>
    /// The library's CheckBox, as the program's forms place it.
    /// </summary>
    [ToolboxBitmap(typeof(System.Windows.Forms.CheckBox))]
    public class CheckBoxEx : System.Windows.Forms.CheckBox
    {
    }
}
