using System.Windows.Forms;

namespace ControlLibs
{
    /// <summary>
    /// The base of the program's forms.
    /// </summary>
    public class BaseForm : Form
    {
    }
}
