/*
 * Drives PanelReporter end to end: an XML layout, given as text or as a file path, and a DataTable
 * are drawn into header controls and GridTextBox cells. The tests then read back the cell texts,
 * the header sizes and positions, and the XML workbook that ExportExcel writes. Report is the
 * setup most tests use. It sets the layout first, then Data, then creates the handle before
 * calling DrawDataGrid. Cells turns the drawn text boxes into rows of strings by position. A stub
 * editor service drives the design-time editor of FormatFile.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using global::ControlLibs.PanelReport;
using Xunit;

namespace Tests.ControlLibs
{
    public class PanelReporterTests
    {
        /// <summary>
        /// Two column-header levels sit beside a 120 by 60 corner: 地区 over 华东 (region E) and 华北
        /// (region N), then 平均 with action avg and height 60. The rows are 数量, which sums qty over
        /// all data, and 金额, the parent of A and B. A sums amount and qty for product A; B has
        /// action none. A parent's own width or height is replaced by its children's, as
        /// HeadersTakeTheSizeOfTheirChildren checks.
        /// </summary>
        private const string Layout =
            "<repert>" +
            "<Name text=\"销售报表\" width=\"400\" height=\"30\" align=\"center\"/>" +
            "<SubName text=\"\" width=\"400\" height=\"20\" align=\"left\"/>" +
            "<TableCorner text=\"项目\" width=\"120\" height=\"60\"/>" +
            "<ColumnHeader text=\"地区\" width=\"10\" height=\"30\" action=\"none\" where=\"\">" +
            "<ColumnHeader text=\"华东\" width=\"80\" height=\"30\" action=\"none\" where=\"region='E'\"/>" +
            "<ColumnHeader text=\"华北\" width=\"90\" height=\"30\" action=\"none\" where=\"region='N'\"/>" +
            "</ColumnHeader>" +
            "<ColumnHeader text=\"平均\" width=\"70\" height=\"60\" action=\"avg\" where=\"region='E' or region='N'\"/>" +
            "<RowHeader text=\"数量\" width=\"120\" height=\"25\" action=\"sum\" on=\"qty\" where=\"\"/>" +
            "<RowHeader text=\"金额\" width=\"60\" height=\"10\" action=\"sum\" on=\"\" where=\"\">" +
            "<RowHeader text=\"A\" width=\"60\" height=\"25\" action=\"sum\" on=\"amount,qty\" where=\"product='A'\"/>" +
            "<RowHeader text=\"B\" width=\"60\" height=\"25\" action=\"none\" on=\"amount\" where=\"product='B'\"/>" +
            "</RowHeader>" +
            "</repert>";

        // Three levels of column and of row headers, and a row header after a parent one.
        private const string NestedLayout =
            "<repert>" +
            "<Name text=\"\" width=\"400\" height=\"30\" align=\"center\"/>" +
            "<SubName text=\"\" width=\"400\" height=\"20\" align=\"left\"/>" +
            "<TableCorner text=\"\" width=\"100\" height=\"90\"/>" +
            "<ColumnHeader text=\"全年\" width=\"10\" height=\"30\" action=\"none\" where=\"\">" +
            "<ColumnHeader text=\"上半年\" width=\"10\" height=\"30\" action=\"none\" where=\"\">" +
            "<ColumnHeader text=\"Q1\" width=\"50\" height=\"30\" action=\"none\" where=\"region='E'\"/>" +
            "<ColumnHeader text=\"Q2\" width=\"60\" height=\"30\" action=\"none\" where=\"region='N'\"/>" +
            "</ColumnHeader>" +
            "<ColumnHeader text=\"下半年\" width=\"70\" height=\"60\" action=\"none\" where=\"region='E'\"/>" +
            "</ColumnHeader>" +
            "<RowHeader text=\"R\" width=\"40\" height=\"10\" action=\"sum\" on=\"\" where=\"\">" +
            "<RowHeader text=\"R2\" width=\"80\" height=\"30\" action=\"sum\" on=\"qty\" where=\"\"/>" +
            "<RowHeader text=\"R1\" width=\"40\" height=\"10\" action=\"sum\" on=\"\" where=\"\">" +
            "<RowHeader text=\"a\" width=\"40\" height=\"20\" action=\"sum\" on=\"qty\" where=\"product='A'\"/>" +
            "<RowHeader text=\"b\" width=\"40\" height=\"25\" action=\"sum\" on=\"qty\" where=\"product='B'\"/>" +
            "</RowHeader>" +
            "<RowHeader text=\"R3\" width=\"80\" height=\"15\" action=\"sum\" on=\"qty\" where=\"\"/>" +
            "</RowHeader>" +
            "<RowHeader text=\"S\" width=\"120\" height=\"25\" action=\"sum\" on=\"qty\" where=\"\"/>" +
            "</repert>";

        /// <summary>
        /// Holds four rows, one per region and product. amount is typed object so the last row can
        /// hold the string n/a beside decimals; a Clone of this table keeps the columns but no
        /// rows.
        /// </summary>
        private static DataTable Sales()
        {
            DataTable table = new DataTable();
            table.Columns.Add("region", typeof(string));
            table.Columns.Add("product", typeof(string));
            table.Columns.Add("qty", typeof(decimal));
            table.Columns.Add("amount", typeof(object));
            table.Rows.Add("E", "A", 1m, 10m);
            table.Rows.Add("E", "B", 2m, 20m);
            table.Rows.Add("N", "A", 3m, 30m);
            table.Rows.Add("N", "B", 4m, "n/a");
            return table;
        }

        /// <summary>
        /// A non-null file goes to FormatFile; otherwise layout goes to FormatContent as XML text.
        /// Reading Handle creates the window handle, which the tests here always do before
        /// DrawDataGrid.
        /// </summary>
        private static PanelReporter Report(DataTable data, string file = null, string layout = Layout)
        {
            PanelReporter reporter = new PanelReporter();
            if (file != null)
                reporter.FormatFile = file;
            else
                reporter.FormatContent = layout;
            reporter.Data = data;
            IntPtr handle = reporter.Handle;
            reporter.DrawDataGrid();
            return reporter;
        }

        /// <summary>
        /// Text boxes sharing a Top form one row, with rows ordered top to bottom and each row left
        /// to right. Header controls are not GridTextBox, so only data cells appear.
        /// </summary>
        private static string[][] Cells(PanelReporter reporter)
        {
            GridTextBox[] cells = reporter.Controls.OfType<GridTextBox>().ToArray();
            return cells.GroupBy(c => c.Top).OrderBy(g => g.Key)
                .Select(g => g.OrderBy(c => c.Left).Select(c => c.Text).ToArray()).ToArray();
        }

        [Fact]
        public void LaysOutFillsAndExportsAReportFromALayoutFile()
        {
            // A fresh temp folder holds both the layout file and the exported workbook, and it is
            // deleted at the end.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string layout = Path.Combine(dir, "layout.xml");
            File.WriteAllText(layout, Layout);
            PanelReporter reporter = Report(Sales(), layout);

            string[][] cells = Cells(reporter);
            // 数量 has no row filter: region E gives qty 1 + 2 = 3, region N gives 3 + 4 = 7, and 平均
            // reads 5.00; values carry two decimals.
            Assert.Equal(new[] { "3.00", "7.00", "5.00" }, cells[0]);
            // Row A adds amount and qty for product A: 10 + 1 = 11 in region E and 30 + 3 = 33 in
            // region N.
            Assert.Equal(new[] { "11.00", "33.00", "22.00" }, cells[1]);
            // Row B, whose action is none, reads 0.00 in both region cells and 10.00 under 平均.
            Assert.Equal(new[] { "0.00", "0.00", "10.00" }, cells[2]);

            string xls = Path.Combine(dir, "report.xls");
            reporter.ExportExcel(xls);
            XmlDocument book = new XmlDocument();
            book.Load(xls);
            XmlNamespaceManager ns = new XmlNamespaceManager(book.NameTable);
            ns.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");
            XmlElement table = (XmlElement)book.SelectSingleNode("//ss:Worksheet[@ss:Name='销售报表']/ss:Table", ns);
            // Five columns: two for the two row-header levels and three for the leaf columns 华东,
            // 华北 and 平均. Six rows: the title, two header rows, and the data rows 数量, A and B.
            Assert.Equal("5", table.GetAttribute("ExpandedColumnCount", ns.LookupNamespace("ss")));
            Assert.Equal("6", table.GetAttribute("ExpandedRowCount", ns.LookupNamespace("ss")));
            XmlNodeList rows = table.SelectNodes("ss:Row", ns);
            Assert.Equal(6, rows.Count);
            Func<int, string[]> texts = r => rows[r].SelectNodes("ss:Cell", ns).Cast<XmlElement>().Select(c => c.InnerText).ToArray();
            // Joins MergeAcross and MergeDown with a slash, with an empty side where the attribute
            // is absent; 4/ spans five columns and one row.
            Func<int, int, string> merges = (r, c) =>
            {
                XmlElement cell = (XmlElement)rows[r].SelectNodes("ss:Cell", ns)[c];
                return cell.GetAttribute("MergeAcross", ns.LookupNamespace("ss")) + "/" + cell.GetAttribute("MergeDown", ns.LookupNamespace("ss"));
            };
            Assert.Equal(new[] { "销售报表" }, texts(0));
            Assert.Equal("4/", merges(0, 0));
            Assert.Equal(new[] { "项目", "地区", "平均" }, texts(1));
            // The corner covers both row-header columns and both header rows; 地区 spans its two
            // children; 平均, which has no children, runs down into the second header row.
            Assert.Equal("1/1", merges(1, 0));
            Assert.Equal("1/", merges(1, 1));
            Assert.Equal("/1", merges(1, 2));
            // The second header row holds only the leaves under 地区, because the other positions
            // are covered by cells merged down from the row above.
            Assert.Equal(new[] { "华东", "华北" }, texts(2));
            Assert.Equal(new[] { "数量", "3.00", "7.00", "5.00" }, texts(3));
            // 数量 has no children, so it spans both row-header columns. 金额 merges down over the
            // rows of A and B, which is why the last row starts with B.
            Assert.Equal("1/", merges(3, 0));
            Assert.Equal(new[] { "金额", "A", "11.00", "33.00", "22.00" }, texts(4));
            Assert.Equal("/1", merges(4, 0));
            Assert.Equal(new[] { "B", "0.00", "0.00", "10.00" }, texts(5));

            // No title row for an empty title, and texts are escaped in the workbook.
            reporter = Report(Sales(), null, Layout.Replace("销售报表", "").Replace("项目", "R&amp;D &lt;1&gt;"));
            reporter.ExportExcel(xls);
            book.Load(xls);
            table = (XmlElement)book.SelectSingleNode("//ss:Table", ns);
            rows = table.SelectNodes("ss:Row", ns);
            // With an empty title no title row is written, and ExpandedRowCount must still match
            // the rows actually present.
            Assert.Equal(rows.Count.ToString(), table.GetAttribute("ExpandedRowCount", ns.LookupNamespace("ss")));
            Assert.Equal("R&D <1>", texts(0)[0]);

            // Three levels of rows: a row for each leaf, the middle parent merged down beside them.
            reporter = Report(Sales(), null, NestedLayout);
            // NestedLayout has an empty title and three header rows. Row 4 is the row of leaf a;
            // it starts with R1 because R's cell lies in the row above and spans down past it.
            reporter.ExportExcel(xls);
            book.Load(xls);
            table = (XmlElement)book.SelectSingleNode("//ss:Table", ns);
            rows = table.SelectNodes("ss:Row", ns);
            Assert.Equal(rows.Count.ToString(), table.GetAttribute("ExpandedRowCount", ns.LookupNamespace("ss")));
            // The values of a are the qty of product A: Q1 filters region E to 1, Q2 filters
            // region N to 3, and 下半年 filters region E to 1; the parents 全年 and 上半年 add no data
            // column.
            Assert.Equal(new[] { "R1", "a", "1.00", "3.00", "1.00" }, texts(4));
            Assert.Equal("/1", merges(4, 0));

            // A deeper column header is placed past a leaf header merged down before it.
            string average = "<ColumnHeader text=\"平均\" width=\"70\" height=\"60\" action=\"avg\" where=\"region='E' or region='N'\"/>";
            reporter = Report(Sales(), null, Layout.Replace(average, "").Replace("<ColumnHeader text=\"地区\"", average + "<ColumnHeader text=\"地区\""));
            reporter.ExportExcel(xls);
            book.Load(xls);
            rows = book.SelectNodes("//ss:Row", ns);
            // With 平均 moved before 地区, 平均 covers column 3 of the second header row, so 华东 there
            // needs ss:Index 4, one-based, after the two corner columns and 平均.
            Assert.Equal("4", ((XmlElement)rows[2].SelectNodes("ss:Cell", ns)[0]).GetAttribute("Index", ns.LookupNamespace("ss")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void HeadersTakeTheSizeOfTheirChildren()
        {
            PanelReporter reporter = Report(Sales());
            // A top-level header is named by its text. A nested header is named by its top-level
            // ancestor's text, then pos, then its own text, as 全年posQ2 shows.
            Func<string, Control> header = name => reporter.Controls.Cast<Control>().First(c => c.Name == name);
            // 地区's own width of 10 becomes 80 + 90 = 170. 华北 starts at 130 + 80 = 210, and 平均
            // starts at 130 + 170 = 300.
            Assert.Equal(170, header("地区").Width);
            Assert.Equal(new Point(130, 40), header("地区").Location);
            Assert.Equal(new Point(130, 70), header("地区pos华东").Location);
            Assert.Equal(new Point(210, 70), header("地区pos华北").Location);
            Assert.Equal(new Point(300, 40), header("平均").Location);
            // 金额's height of 10 becomes 25 + 25 = 50. A sits right of the 60-wide parent at x 70,
            // and below the 25-high 数量 row at 100 + 25 = 125.
            Assert.Equal(50, header("金额").Height);
            Assert.Equal(new Point(70, 125), header("金额pos A".Replace(" ", "")).Location);
            Assert.Equal(ContentAlignment.MiddleCenter, ((Label)header("销售报表")).TextAlign);
            // Cells start at y 100, which is the header top of 40 plus the corner height of 60.
            Assert.Equal(new Point(130, 100), reporter.Controls.OfType<GridTextBox>().First().Location);

            // Here the corner is 100 by 90, so columns start at x 110 and cells at y 130. 上半年 is
            // 50 + 60 = 110 wide and 全年 is 110 + 70 = 180; 下半年 sits at 110 + 110 = 220 and Q2 at
            // 110 + 50 = 160.
            reporter = Report(Sales(), null, NestedLayout);
            Assert.Equal(180, header("全年").Width);
            Assert.Equal(110, header("全年pos上半年").Width);
            Assert.Equal(new Point(220, 70), header("全年pos下半年").Location);
            Assert.Equal(new Point(160, 100), header("全年posQ2").Location);
            // R1 is 20 + 25 = 45 high and R is 30 + 45 + 15 = 90. R3 starts at 130 + 30 + 45 =
            // 205, and S follows R at 130 + 90 = 220.
            Assert.Equal(45, header("RposR1").Height);
            Assert.Equal(new Point(50, 205), header("RposR3").Location);
            Assert.Equal(90, header("R").Height);
            Assert.Equal(new Point(10, 220), header("S").Location);
            // Cell rows exist only for the leaf rows R2, a, b, R3 and S; the parents R and R1 add
            // none.
            Assert.Equal(new[] { 130, 160, 180, 205, 220 }, reporter.Controls.OfType<GridTextBox>().Select(c => c.Top).Distinct().OrderBy(y => y));
        }

        [Fact]
        public void CellsStayBlankWithoutDataOrColumnFilter()
        {
            // The clone has no rows, so every cell stays empty rather than showing 0.00.
            Assert.All(Cells(Report(Sales().Clone())).SelectMany(r => r), text => Assert.Equal("", text));

            PanelReporter noFilter = new PanelReporter();
            // With 华北's filter cleared its cell stays blank, while 华东 and 平均 keep their values.
            noFilter.FormatContent = Layout.Replace("where=\"region='N'\"", "where=\"\"");
            noFilter.Data = Sales();
            IntPtr handle = noFilter.Handle;
            noFilter.DrawDataGrid();
            Assert.Equal(new[] { "3.00", "", "5.00" }, Cells(noFilter)[0]);
        }

        [Fact]
        public void NothingIsDrawnWithoutALayout()
        {
            PanelReporter reporter = new PanelReporter();
            IntPtr handle = reporter.Handle;
            reporter.DrawDataGrid();
            Assert.Empty(reporter.Controls);
        }

        /// <summary>
        /// GetService returns this object for any type, so the editor finds its dialog service
        /// here. ShowDialog puts layout.xml into the FileSelecter and returns the preset Answer.
        /// </summary>
        private class EditorService : IWindowsFormsEditorService, IServiceProvider
        {
            public DialogResult Answer;
            public object GetService(Type serviceType) { return this; }
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public DialogResult ShowDialog(Form dialog)
            {
                ((FileSelecter)dialog).Value = "layout.xml";
                return Answer;
            }
        }

        [Fact]
        public void FormatFileEditorTakesThePathChosenInFileSelecter()
        {
            UITypeEditor editor = (UITypeEditor)TypeDescriptor.GetProperties(typeof(PanelReporter))["FormatFile"].GetEditor(typeof(UITypeEditor));
            Assert.Equal(UITypeEditorEditStyle.Modal, editor.GetEditStyle(null));
            // OK yields the path set in the dialog, while Cancel returns the old value unchanged.
            Assert.Equal("layout.xml", editor.EditValue(null, new EditorService { Answer = DialogResult.OK }, "old.xml"));
            Assert.Equal("old.xml", editor.EditValue(null, new EditorService { Answer = DialogResult.Cancel }, "old.xml"));
        }
    }
}
