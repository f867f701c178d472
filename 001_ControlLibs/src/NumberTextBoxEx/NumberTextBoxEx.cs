using System.Drawing;
using System.Windows.Forms;

namespace ControlLibs.NumberTextBoxEx
{
    /// <summary>
    /// The numeric text box under the name the program's forms use; all of its work is
    /// SignedNumberTextBoxEx's.
    /// </summary>
    [ToolboxBitmap(typeof(System.Windows.Forms.TextBox))]
    public class NumberTextBoxEx : ControlLibs.SignedNumberTextBoxEx.SignedNumberTextBoxEx
    {
    }
}
