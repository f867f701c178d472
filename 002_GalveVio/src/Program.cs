/*
 * Runs FrmMain as the main window; closing it ends the program.
 */
using System;
using System.Windows.Forms;

namespace GalveVio
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FrmMain());
        }
    }
}
