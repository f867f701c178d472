using System;
using System.Data;
using System.Windows.Forms;
using ControlLibs.PanelReport;

namespace ReportExample
{
    /// <summary>
    /// Shows a PanelReporter laid out from layout.xml over a small sales table, then exports the
    /// report as an Excel XML workbook to the path given on the command line.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string exportPath = args.Length > 0 ? args[0] : "report.xls";

            DataTable sales = new DataTable();
            sales.Columns.Add("product", typeof(string));
            sales.Columns.Add("quarter", typeof(int));
            sales.Columns.Add("qty", typeof(decimal));
            sales.Columns.Add("amount", typeof(decimal));
            sales.Rows.Add("甲", 1, 12m, 36.5m);
            sales.Rows.Add("乙", 1, 8m, 20m);
            sales.Rows.Add("甲", 2, 15m, 45m);
            sales.Rows.Add("乙", 2, 6m, 15.5m);

            Form form = new Form();
            form.Text = "PanelReporter";
            form.Width = 560;
            form.Height = 320;
            PanelReporter reporter = new PanelReporter();
            reporter.Dock = DockStyle.Fill;
            reporter.FormatFile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "layout.xml");
            reporter.Data = sales;
            form.Controls.Add(reporter);
            form.Shown += delegate
            {
                reporter.DrawDataGrid();
                reporter.ExportExcel(exportPath);
                Console.WriteLine("exported " + exportPath);
            };
            Application.Run(form);
        }
    }
}
