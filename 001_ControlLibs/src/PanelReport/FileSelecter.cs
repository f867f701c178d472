/*
 * Builds a fixed-size modal dialog in code: a path box, a browse button that fills the box from an
 * OpenFileDialog, and OK/Cancel buttons whose DialogResult values close the dialog. Value reads
 * and writes the path box directly, so a caller sets it before ShowDialog and reads it after OK.
 */
using System;
using System.Windows.Forms;

namespace ControlLibs.PanelReport
{
    /// <summary>
    /// The dialog of PanelReporter's FormatFile editor: the user picks a layout file, Value is its
    /// path, and OK closes the dialog with DialogResult.OK.
    /// </summary>
    public class FileSelecter : Form
    {
        private TextBox txtPath = new TextBox();
        private Button btnBrowse = new Button();
        private Button btnOK = new Button();
        private Button btnCancel = new Button();

        public FileSelecter()
        {
            this.Text = "格式文件";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new System.Drawing.Size(420, 80);
            txtPath.SetBounds(10, 12, 320, 23);
            btnBrowse.SetBounds(335, 10, 75, 25);
            btnBrowse.Text = "浏览...";
            btnBrowse.Click += new EventHandler(btnBrowse_Click);
            btnOK.SetBounds(255, 45, 75, 25);
            btnOK.Text = "确定";
            // Setting DialogResult on the button makes a click close the modal form with that
            // result, with no handler needed. AcceptButton below lets Enter do the same.
            btnOK.DialogResult = DialogResult.OK;
            btnCancel.SetBounds(335, 45, 75, 25);
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            this.Controls.AddRange(new Control[] { txtPath, btnBrowse, btnOK, btnCancel });
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
        }

        /// <summary>
        /// The chosen layout file's path.
        /// </summary>
        public string Value
        {
            get { return txtPath.Text; }
            set { txtPath.Text = value; }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = "XML|*.xml|*.*|*.*";
                // Seeding FileName with the current text opens the picker on the path already
                // typed. On Cancel the box keeps its old text.
                ofd.FileName = txtPath.Text;
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    txtPath.Text = ofd.FileName;
                }
            }
        }
    }
}
