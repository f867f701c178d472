/*
 * Builds a cross-tab report inside a scrolling panel from an XML layout, and can write the same
 * layout with its figures to a SpreadsheetML workbook. When the handle is created, DrawGrid reads
 * the layout from a file path or an XML string and places the title, subtitle and corner. It then
 * walks the nested RowHeader and ColumnHeader elements recursively, adding a header control per
 * node and sizing each parent to the total of its children. Those walks fill shared state: leaf
 * row and column lists, pre-order title lists with depth and leaf counts, and the deepest header
 * levels. DrawDataGrid must run next, laying one GridTextBox per leaf column and row whose value
 * comes from filtering the Data table with the column's and row's where clauses. ExportExcel reads
 * those boxes, so it needs both earlier steps.
 */
using System;
using System.Data;
using System.Collections;

using System.IO;

using System.Text;

using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;

using System.Web;
using System.Security;

namespace ControlLibs.PanelReport
{
    /// <summary>
    /// The designer toolbox shows this control with the standard Button icon.
    /// </summary>
    [ToolboxBitmap(typeof(Button))]
    public class PanelReporter:Panel
    {
        /// <summary>
        /// Layout XML path, also reachable through the FormatFile property; when set it takes
        /// precedence over FormatContent in DrawGrid.
        /// </summary>
        public string _FormatFile = ""; // 格式文件
        /// <summary>
        /// Layout XML held as a string, used only when FormatFile is empty.
        /// </summary>
        private string _FormatContent = ""; //格式格式化的内容
        /// <summary>
        /// Table that is filtered and summed for each cell; when it is null or has no rows every
        /// cell text is empty.
        /// </summary>
        private DataTable _Data;//数据源

        private int _ColumnHeight = 30;
        private int _RowWidth = 60;

        /// <summary>
        /// Deepest column header level seen, starting at 1 and only raised by UpdateColumnDepth;
        /// ExportExcel uses it for the number of header rows and for merge spans.
        /// </summary>
        private int ColumnDepth = 1; // 列深度
        /// <summary>
        /// Deepest row header level seen, starting at 1; in the export it is the number of row
        /// header columns to the left of the data.
        /// </summary>
        private int RowDepth = 1; //行深度

        /// <summary>
        /// Drawing cursor: StartY is moved past the title, subtitle and corner while drawing, and
        /// DrawGrid later sets StartX to the corner's right edge.
        /// </summary>
        private int StartX = 10;
        private int StartY = 10;

        /// <summary>
        /// Leaf column headers as ColumnHeaderInfo, left to right; a position in this list is the
        /// first index of DataGridCollection and the column offset in the export.
        /// </summary>
        private System.Collections.ArrayList FinalColumnList = new System.Collections.ArrayList(); //终极列
        /// <summary>
        /// Leaf row headers as RowHeaderInfo, top to bottom; a position in this list is the second
        /// index of DataGridCollection.
        /// </summary>
        private System.Collections.ArrayList FinalRowList = new System.Collections.ArrayList(); //终极行

        /// <summary>
        /// One NodeTitleInfo per column header node at any depth, in pre-order (a parent before its
        /// children), which the header rows of ExportExcel rely on.
        /// </summary>
        private System.Collections.ArrayList ColumnNodeTitleList = new ArrayList();//列标题集合
        /// <summary>
        /// One NodeTitleInfo per row header node in pre-order, which ExportExcel walks to write the
        /// row header cells.
        /// </summary>
        private System.Collections.ArrayList RowNodeTitleList = new ArrayList();//行标题集合

        /// <summary>
        /// Data cells indexed [leaf column, leaf row]; filled by DrawDataGrid and read by
        /// ExportExcel, so it stays null until DrawDataGrid has run.
        /// </summary>
        private GridTextBox[,] DataGridCollection;//数据表格 列x行
      
        //头以及角
        private XmlNode CornerNode;//左上角节点
        /// <summary>
        /// Title and subtitle elements, stored with CornerNode each time DrawGrid loads a layout
        /// and read again by ExportExcel.
        /// </summary>
        private XmlNode NameNode;//表格中
        private XmlNode SubNameNode;//子标题

        /// <summary>
        /// Total height of the title and subtitle controls, used to place the column headers level
        /// with the top of the corner.
        /// </summary>
        private int NameHeight = 0;


        public PanelReporter()
        {
            Initialize();
        }

        //初始化相关属性信息
        protected void Initialize()
        {
            this.BackColor = Color.White;
            // AutoScroll lets the panel scroll when the header and data controls reach past its
            // bounds.
            this.AutoScroll = true;
   
        }

        protected override void OnPaint(PaintEventArgs e)
        {

            base.OnPaint(e);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The layout is read and drawn only here, so FormatFile or FormatContent must be set
            // before the handle exists; changing them afterwards does not redraw.
            DrawGrid();
        }

        // 绘制表格
        private void DrawGrid()
        {
            // Returns without drawing when neither a path nor a string is set. A layout whose root
            // is not named repert, or that lacks either header list, also draws nothing, because
            // the node lists come back empty.
            if ((FormatFile == null || FormatFile == ""))
            {
                if (FormatContent == null || FormatContent == "")
                {
                    return;
                }
            }
            XmlDocument _xmlDoc = new XmlDocument();
            // With no resolver, external references in the layout, such as a DTD, are not fetched.
            _xmlDoc.XmlResolver = null;
            if (FormatFile != null && FormatFile != "")
            {
                // Load accepts a path or URI; a file that cannot be read or parsed throws here,
                // and DrawGrid has no handler for it.
                _xmlDoc.Load(FormatFile);
            }
            else if (FormatContent != null && FormatContent != "")
            {
                _xmlDoc.LoadXml(FormatContent);
            }
            else
            {
                return;
            }
            // Only top-level header elements are selected; their descendants are walked by the
            // recursive draw methods.
            XmlNodeList xml_columnHeader_node_list = _xmlDoc.SelectNodes("repert/ColumnHeader");//列头根节点集合
            XmlNodeList xml_rowHeader_node_list = _xmlDoc.SelectNodes("repert/RowHeader");//行头根节点集合

            //左上角
            CornerNode = _xmlDoc.SelectSingleNode("repert/TableCorner");

            //标题
            NameNode = _xmlDoc.SelectSingleNode("repert/Name");
            SubNameNode = _xmlDoc.SelectSingleNode("repert/SubName");

            // Name, SubName and TableCorner are read below without a null check, so a layout with
            // both header lists must also have these three elements.
            if ((xml_columnHeader_node_list.Count > 0) && (xml_rowHeader_node_list.Count > 0))
            {
                int CornerStartx = 0; //角的起点
                // StartY before the titles are added; the column headers go at this value plus
                // NameHeight, which is the top of the corner, while row headers start below the
                // corner.
                int RStartY = StartY;

                //绘制标题
                DrawName(NameNode);

                //绘制子标题
                DrawSubName(SubNameNode);

                //绘制角落
                DrawCorner(CornerNode, ref CornerStartx);

                //绘制RowHeader
                DrawRowHeader(xml_rowHeader_node_list, StartX, StartY);

                //绘制ColumnHeader
                StartX = CornerStartx;
                // The StartX field takes the corner's right edge, so the first top-level column
                // starts where the corner ends. Example: StartX 10 and a corner 120 wide put it at
                // x = 130.
                DrawColumnHeader(xml_columnHeader_node_list, StartX, RStartY + NameHeight);
            }
        }

        //绘制标题
        private void DrawName(XmlNode xn)
        {
            // Adds the title label at the cursor and moves StartY and NameHeight down by its
            // height. The element needs text, width, height and align attributes; any align other
            // than center sets MiddleLeft, and a missing attribute makes the Value read throw.
            RowHeader headerName = new RowHeader();
            headerName.Text = xn.Attributes["text"].Value;
            headerName.Name = xn.Attributes["text"].Value;
            headerName.Width = System.Convert.ToInt32(xn.Attributes["width"].Value);
            headerName.Height = System.Convert.ToInt32(xn.Attributes["height"].Value);
            headerName.Location = new Point(StartX, StartY);
            if (xn.Attributes["align"].Value.Trim() != "center")
            {
                headerName.TextAlign = ContentAlignment.MiddleLeft;
            }

            if (!this.Controls.Contains(headerName))
            {
                StartY = StartY + headerName.Height;
                NameHeight = NameHeight + headerName.Height;
                this.Controls.Add(headerName);
            }
                
        }

        //绘制子标题
        private void DrawSubName(XmlNode xn)
        {
            // Unlike the title, the subtitle is skipped when its text is blank after trimming,
            // leaving StartY and NameHeight unchanged; ExportExcel makes the same test so its
            // title rows match.
            if (xn.Attributes["text"].Value.Trim() != "")
            {
                RowHeader headerName = new RowHeader();
                headerName.Text = xn.Attributes["text"].Value;
                headerName.Name = xn.Attributes["text"].Value;
                headerName.Width = System.Convert.ToInt32(xn.Attributes["width"].Value);
                headerName.Height = System.Convert.ToInt32(xn.Attributes["height"].Value);
                headerName.Location = new Point(StartX, StartY);
                if (xn.Attributes["align"].Value.Trim() != "center")
                {
                    headerName.TextAlign = ContentAlignment.MiddleLeft;
                }

                if (!this.Controls.Contains(headerName))
                {
                    StartY = StartY + headerName.Height;
                    NameHeight = NameHeight + headerName.Height;
                    this.Controls.Add(headerName);
                }
            }

        }

        //绘制数据内容
        public void DrawDataGrid()
        {
            // Must run after DrawGrid has filled the leaf lists. The x origin is the first leaf
            // column's left edge and the first data row starts at that leaf's bottom edge; x then
            // grows by each column's width and y by each row's height.
            ColumnHeaderInfo[] ColumnArr = (ColumnHeaderInfo[])FinalColumnList.ToArray(typeof(ColumnHeaderInfo));
            RowHeaderInfo[] RowArr= (RowHeaderInfo[])FinalRowList.ToArray(typeof(RowHeaderInfo));
            if (ColumnArr.Length == 0 || ColumnArr.Length == 0)
                return;
            // First index is the leaf column, second the leaf row, matching
            // GetExcelCellValue(column, row).
            DataGridCollection = new GridTextBox[ColumnArr.Length, RowArr.Length];
            int gridStart_X = 0;
            int gridStart_Y = 0;

            // Example: a first leaf column at y 70 and 30 high puts the first data row at y 100.
            int gridFirstdata_Y = ColumnArr[0].Location.Y + ColumnArr[0].height;//第二行数据的Y
            Point originLocation = ColumnArr[0].Location;
            gridStart_X = originLocation.X;
            gridStart_Y = gridFirstdata_Y;
            
            for (int j = 0; j <= DataGridCollection.GetUpperBound(1); j++)
            {
                
                // x returns to the origin at the start of each data row.
                gridStart_X = originLocation.X;
                for (int i = 0; i <= DataGridCollection.GetUpperBound(0); i++)
                {
                    DataGridCollection[i, j] = new GridTextBox();
                    
                    // Each cell takes its aggregation and filter from its column and from its row,
                    // which GetCellData combines.
                    DataGridCollection[i, j].ColumnAction = ColumnArr[i].ColumnAction;
                    DataGridCollection[i, j].ColumnWhere = ColumnArr[i].where;
                    DataGridCollection[i, j].RowAction = RowArr[j].RowAction;
                    DataGridCollection[i, j].RowOn = RowArr[j].on;
                    DataGridCollection[i, j].RowWhere = RowArr[j].where;

                    DataGridCollection[i, j].Width = ColumnArr[i].width;
                    DataGridCollection[i, j].Height = RowArr[j].height;
                    DataGridCollection[i, j].Location = new Point(gridStart_X, gridStart_Y);
                    // The text is computed once here from Data; replacing Data later does not
                    // change what is shown.
                    DataGridCollection[i, j].Text = GetCellData(DataGridCollection[i, j], Data);

                    gridStart_X = gridStart_X + DataGridCollection[i, j].Width ;

                    this.Controls.Add(DataGridCollection[i, j]);
                }
                gridStart_Y = gridStart_Y + RowArr[j].height;
            }
        }

        //获取某一个单元格的值
        private string GetCellData(GridTextBox gtb, DataTable dt)
        {
            // Filters Data with the column's where clause, and the row's when present, then adds
            // the values of the columns named in the row's on list over all matching rows. Returns
            // an empty string when the table has no rows or the column has no where clause;
            // otherwise the total has two decimals, so a cell whose actions match neither branch
            // shows 0.00.
            if (dt == null || dt.Rows == null || dt.Rows.Count <= 0)
                return "";
            if (gtb.ColumnWhere == null || gtb.ColumnWhere == "")
                return "";

            // Example: ColumnWhere "Region='A' or Region='B'" and RowWhere "Kind=1" give
            // "(Region='A' or Region='B') and (Kind=1)"; the brackets keep each clause's or inside
            // its own group.
            string Wherestr = "(" + gtb.ColumnWhere + ")";
            if (gtb.RowWhere != null && gtb.RowWhere != "")
            {
                Wherestr = Wherestr + " and (" + gtb.RowWhere + ")";
            }

            

            // Commas on both ends let IndexOf match whole names in a comma-separated list: on
            // "Qty,Price" becomes ",Qty,Price,", which contains ",Qty," but not ",Q,".
            string FilterColumnstr = "," + gtb.RowOn + ",";
            // DataTable.Select evaluates the text as a filter expression and throws on invalid
            // syntax or unknown column names.
            DataRow[] FilterRows = dt.Select(Wherestr);

            // The avg divisor is one more than the number of " or " in the whole filter, row
            // clause included. In the example above it is 2, so matching values 10 and 30 give
            // 10/2 + 30/2 = 20.00.
            int avgIndex = FindStringCount(Wherestr, " or ") + 1; //求平均数的时候除数

            decimal TotalSum = 0;
            for (int j = 0; j < FilterRows.Length; j++)
            {
                // Every column named in the on list contributes, so several listed columns add
                // into one total.
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    string MeasureName = dt.Columns[i].ColumnName;
                    if (FilterColumnstr.IndexOf("," + MeasureName+",")> -1)
                    {
                        // With column action none only a row action of sum adds values; with
                        // column action avg each value is divided before adding, whatever the row
                        // action.
                        if (gtb.ColumnAction == "none")
                        {
                            if (gtb.RowAction == "sum")
                            {
                               
                                // Values that cannot be converted to decimal, such as DBNull or
                                // non-numeric text, are left out of the total.
                                try
                                {
                                    TotalSum = TotalSum + System.Convert.ToDecimal(FilterRows[j][i]);
                                }
                                catch
                                { }
                            }
                        }
                        else
                            if (gtb.ColumnAction == "avg")//求平均数
                            {
                                try
                                {
                                    TotalSum = TotalSum + System.Convert.ToDecimal(FilterRows[j][i])/avgIndex;
                                }
                                catch
                                { }
                            }
                    }
                }
            }

            return TotalSum.ToString("0.00");
        }

        // 查找字符串出现的次数
        private int FindStringCount(string OriginString,string FindString)
        {
            // Counts non-overlapping occurrences and returns 0 for null or empty input. Example:
            // "(a or b) and (c or d)" holds " or " twice; since the search resumes past each
            // match, "aaaa" holds "aa" twice, not three times.
            if (OriginString == null || OriginString == "")
                return 0;

            if (FindString == null || FindString == "")
                return 0;

            int index = 0; //当前索引位置
            int FoundIndex = 0;//发现的位置
            int ActualCount = 0;//实际发现的次数
            // Stops when IndexOf finds nothing or the search index passes the end of the string.
            while (FoundIndex > -1 && index < OriginString.Length)
            {
                FoundIndex = OriginString.IndexOf(FindString, index);
                if (FoundIndex > -1)
                {
                    ActualCount++;
                    index = FoundIndex + FindString.Length;
                }
            }

            return ActualCount;
        }

        //绘制列头
        private void DrawColumnHeader(XmlNodeList xnl, int StartX, int StartY)
        {
            // Lays the top-level columns left to right from the given point; StartX here is the
            // parameter, not the field. Each element needs text, width, height, action and where
            // attributes. A parent's width is replaced by its children's total before x moves on,
            // so the configured width of a node with children does not affect where its siblings
            // go.
            foreach (XmlNode xn in xnl)
            {
                ColumnHeader headerCell = new ColumnHeader();
                headerCell.Text = xn.Attributes["text"].Value;
                headerCell.Name = xn.Attributes["text"].Value;
                headerCell.Width = System.Convert.ToInt32(xn.Attributes["width"].Value);
                headerCell.Height = System.Convert.ToInt32(xn.Attributes["height"].Value);
                headerCell.Action = xn.Attributes["action"].Value;
                headerCell.Where = xn.Attributes["where"].Value;
                headerCell.Location = new Point(StartX, StartY);

                // Recorded before the children are walked, which keeps ColumnNodeTitleList in
                // pre-order; a top-level node has an empty parent.
                UpdateColumnNodeTitleInfo(xn, "", headerCell.Name);
                // Descendants at every depth are named from this top-level name, because the
                // recursion passes FullPath on unchanged.
                string FullPath = headerCell.Name;

                if (!this.Controls.Contains(headerCell))
                {
                    
                    this.Controls.Add(headerCell);
                    
                    // ChildNodes holds every XML child, so a header element should contain only
                    // nested header elements; a text node has no attributes and would fail on the
                    // reads above.
                    if (xn.ChildNodes.Count > 0)//表名该节点有下级节点
                    {
                        int childWidthSum = 0;
                        // Children go one header height lower, starting at this header's x.
                        DrawColumnHeaderChild(xn.ChildNodes, StartX, StartY + headerCell.Height, ref childWidthSum, ref FullPath);
                        headerCell.Width = childWidthSum;
                    }
                    else
                    {
                        //已经没有更深的节点需要绘制
                        ColumnHeaderInfo CellInfo = new ColumnHeaderInfo();
                        // A leaf becomes a data column; DrawDataGrid takes its width, and the
                        // first leaf's location sets the origin of the data cells.
                        CellInfo.ColumnName = headerCell.Name;
                        CellInfo.height = headerCell.Height;
                        CellInfo.width = headerCell.Width;
                        CellInfo.ColumnAction = headerCell.Action;
                        CellInfo.where = headerCell.Where;
                        CellInfo.Location = headerCell.Location;
                        FinalColumnList.Add(CellInfo);
                    }
                   

                    StartX = StartX + headerCell.Width;
                }
            }
        }

        //绘制列头子节点
        private void DrawColumnHeaderChild(XmlNodeList xnl, int StartX, int StartY,ref int ChildWidthSum,ref string FullPath)
        {
            // Recursive form for nested column headers: siblings at one level go left to right,
            // and ChildWidthSum returns their total width to the caller, each parent counted by
            // its own children's total. Unlike the top level, each node here also raises
            // ColumnDepth.
            foreach (XmlNode xn in xnl)
            {
                ColumnHeader headerCell = new ColumnHeader();
                headerCell.Text = xn.Attributes["text"].Value;
                // Example: a child Q1 under top-level Sales is named SalesposQ1, and a child Jan
                // under Q1 is named SalesposJan, not SalesposQ1posJan.
                headerCell.Name = FullPath+"pos"+xn.Attributes["text"].Value;
                headerCell.Width = System.Convert.ToInt32(xn.Attributes["width"].Value);
                headerCell.Height = System.Convert.ToInt32(xn.Attributes["height"].Value);
                headerCell.Action= xn.Attributes["action"].Value;
                headerCell.Where = xn.Attributes["where"].Value;
                headerCell.Location = new Point(StartX, StartY);

                UpdateColumnDepth(xn);

                UpdateColumnNodeTitleInfo(xn, FullPath, headerCell.Name);
                if (!this.Controls.Contains(headerCell))
                {
                    ChildWidthSum = ChildWidthSum + headerCell.Width;
                    this.Controls.Add(headerCell);
                    if (xn.ChildNodes.Count > 0)//表名该节点有下级节点
                    {
                        //转移到下一行
                        int ChildStartY = StartY + headerCell.Height;
                        //递归
                        int ChildChildWidthSum = 0;
                        DrawColumnHeaderChild(xn.ChildNodes, StartX, ChildStartY, ref ChildChildWidthSum, ref FullPath);
                        // Example: a node 50 wide whose children total 100 first adds 50 to the
                        // running sum, then swaps it for 100, so both the sum and the next
                        // sibling's x grow by 100.
                        ChildWidthSum = ChildWidthSum - headerCell.Width + ChildChildWidthSum;
                        headerCell.Width = ChildChildWidthSum;//纠正当前节点的宽度为它所有子节点宽度之和
                        
                    }
                    else
                    {
                        //已经没有更深的节点需要绘制
                        ColumnHeaderInfo CellInfo = new ColumnHeaderInfo();
                        CellInfo.ColumnName = headerCell.Name;
                        CellInfo.height = headerCell.Height;
                        CellInfo.width = headerCell.Width;
                        CellInfo.ColumnAction = headerCell.Action;
                        CellInfo.where = headerCell.Where;
                        CellInfo.Location = headerCell.Location;
                        FinalColumnList.Add(CellInfo);
                    }

                    // Moves past the corrected width, so the next sibling starts after all of this
                    // node's leaves.
                    StartX = StartX + headerCell.Width;
                }
            }
        }

        //更新列头的标题信息
        private void UpdateColumnNodeTitleInfo(XmlNode xn,string parent,string name)
        {
            // Stores the node's text, its export height, depth, parent name and number of leaf
            // descendants. The height is the layout value times 0.75 with two decimals, so 30
            // gives 22.50.
            NodeTitleInfo NTI = new NodeTitleInfo();
            int ChildSum = 0;
            NTI.Text = xn.Attributes["text"].Value;
            NTI.Height = (System.Convert.ToDecimal(xn.Attributes["height"].Value) * new decimal(0.75)).ToString("0.00");
            NTI.Depth = GetColumnNodeDepth(xn);
            NTI.Parent = parent;
            NTI.Name = name;

            // A leaf has FinalChildSum 0; ExportExcel treats 0 as a leaf and any other value as
            // the width of a merged span.
            GetNodeFinalChildSum(xn, ref ChildSum);
            NTI.FinalChildSum = ChildSum;
            ColumnNodeTitleList.Add(NTI);
        }

        //寻找节点所在深度
        private int GetColumnNodeDepth(XmlNode xn)
        {
            // Depth is 1 plus the number of consecutive ancestors named ColumnHeader, so a
            // top-level ColumnHeader under repert has depth 1 and its grandchild 3; counting stops
            // at the first ancestor with another name.
            int ColumnNodeDepth = 1;
            while (xn.ParentNode != null && xn.ParentNode.Name != "report" && xn.ParentNode.Name == "ColumnHeader")
            {
                ColumnNodeDepth++;
                xn = xn.ParentNode;
            }

            return ColumnNodeDepth;
        }

        //递归获取节点下最终子节点个数
        private void GetNodeFinalChildSum(XmlNode xn,ref int sum)
        {
            // Counts leaves below the node, not the node itself. Example: children A, a leaf, and
            // B, with two leaf children, give 3; a node with no children gives 0.
            foreach (XmlNode childNode in xn.ChildNodes)
            {
                if (childNode.ChildNodes == null || childNode.ChildNodes.Count <= 0)
                {
                    sum = sum + 1;
                }
                else//递归
                {
                    GetNodeFinalChildSum(childNode, ref sum);
                }
            }
        }
        

        //更新列头深度
        private void UpdateColumnDepth(XmlNode xn)
        {
            // Computes depth the same way as GetColumnNodeDepth and keeps the largest seen in
            // ColumnDepth.
            int NodeDepth = 1;

            while (xn.ParentNode != null && xn.ParentNode.Name != "report" && xn.ParentNode.Name == "ColumnHeader")
            {
                NodeDepth++;
                xn = xn.ParentNode;
            }

            if (NodeDepth > ColumnDepth)
                ColumnDepth = NodeDepth;
        }

        // 绘制角落
        private void DrawCorner(XmlNode xn, ref int NewStartX)
        {
            // Places the corner at the cursor below the titles and moves StartY below it, which is
            // where the row headers begin. It hands back the x of its right edge for the columns,
            // so the corner's width, not the row header widths, decides where the columns start.
            RowHeader headerCell = new RowHeader();
            headerCell.Text = xn.Attributes["text"].Value;
            headerCell.Name = xn.Attributes["text"].Value;
            headerCell.Width = System.Convert.ToInt32(xn.Attributes["width"].Value);
            headerCell.Height = System.Convert.ToInt32(xn.Attributes["height"].Value);
            headerCell.Location = new Point(StartX, StartY);
            
            if (!this.Controls.Contains(headerCell))
            {
                this.Controls.Add(headerCell);
            }
            StartY = StartY + headerCell.Height;
            NewStartX = StartX + headerCell.Width;
        }

        //绘制行头
        private void DrawRowHeader(XmlNodeList xnl, int StartX, int StartY)
        {
            // Stacks the top-level row headers downward from the given point, with nested levels
            // in further columns to the right. Each element needs text, width, height, action, on
            // and where attributes. A parent's height becomes its children's total, and only
            // leaves go to FinalRowList.
            foreach (XmlNode xn in xnl)
            {
                RowHeader headerCell = new RowHeader();
                headerCell.Text = xn.Attributes["text"].Value;
                headerCell.Name = xn.Attributes["text"].Value;
                headerCell.Width = System.Convert.ToInt32(xn.Attributes["width"].Value);
                headerCell.Height = System.Convert.ToInt32(xn.Attributes["height"].Value);
                headerCell.Action = xn.Attributes["action"].Value;
                headerCell.On = xn.Attributes["on"].Value;
                headerCell.Location = new Point(StartX, StartY);
                headerCell.Where = xn.Attributes["where"].Value;

                // Recorded before its children, keeping RowNodeTitleList in pre-order as
                // ExportExcel expects.
                UpdateRowNodeTitleInfo(xn, "", headerCell.Name);

                string FullPath = headerCell.Name;
                if (!this.Controls.Contains(headerCell))
                {
                    this.Controls.Add(headerCell);
                    // StartY is advanced before the children are laid out, so the children are
                    // passed StartY - Height to begin level with this header, one column to the
                    // right; a parent then moves StartY on by its children's total instead.
                    StartY = StartY + headerCell.Height;
                    if (xn.ChildNodes.Count > 0)//表名该节点有下级节点
                    {
                        int ChildHeightSum = 0;
                        DrawRowHeaderChild(xn.ChildNodes, StartX + headerCell.Width, StartY - headerCell.Height, ref ChildHeightSum, ref FullPath);
                        // Example: a header 30 high at y 100 whose children total 90 moves StartY
                        // to 100 + 30 - 30 + 90 = 190 for the next top-level header.
                        StartY = StartY - headerCell.Height + ChildHeightSum;
                        headerCell.Height = ChildHeightSum;//纠正当前节点的高度为它所有子节点高度之和
                        
                    }else
                    {
                        //已经没有更深的节点需要绘制
                        RowHeaderInfo CellInfo = new RowHeaderInfo();
                        // Leaf rows become data rows in this order; DrawDataGrid takes their
                        // heights and accumulates the data rows' y from those heights rather than
                        // from this location.
                        CellInfo.RowName = headerCell.Name;
                        CellInfo.height = headerCell.Height;
                        CellInfo.width = headerCell.Width;
                        CellInfo.RowAction = headerCell.Action;
                        CellInfo.on = headerCell.On;
                        CellInfo.where = headerCell.Where;
                        CellInfo.Location = headerCell.Location;
                        FinalRowList.Add(CellInfo);
                    }
                }
            }           
        }

        //绘制行头子节点
        private void DrawRowHeaderChild(XmlNodeList xnl, int StartX, int StartY, ref int ChildHeightSum,ref string FullPath)
        {
            // Recursive form for nested row headers: siblings at one level are stacked downward,
            // ChildHeightSum returns their total height to the caller, and each node raises
            // RowDepth.
            foreach (XmlNode xn in xnl)
            {
                RowHeader headerCell = new RowHeader();
                headerCell.Text = xn.Attributes["text"].Value;
                // Named from the top-level name as with columns, so a grandchild's name does not
                // include its parent's text.
                headerCell.Name = FullPath+"pos"+xn.Attributes["text"].Value;
                headerCell.Width = System.Convert.ToInt32(xn.Attributes["width"].Value);
                headerCell.Height = System.Convert.ToInt32(xn.Attributes["height"].Value);
                headerCell.Action = xn.Attributes["action"].Value;
                headerCell.On = xn.Attributes["on"].Value;
                headerCell.Location = new Point(StartX, StartY);
                headerCell.Where = xn.Attributes["where"].Value;

                UpdateRowDepth(xn);
                UpdateRowNodeTitleInfo(xn, FullPath, headerCell.Name);

                if (!this.Controls.Contains(headerCell))
                {
                    // Added before it is known whether the node has children; the correction after
                    // the recursion swaps it for the children's total.
                    ChildHeightSum = ChildHeightSum + headerCell.Height;
                    this.Controls.Add(headerCell);
                    StartY = StartY + headerCell.Height;

                    if (xn.ChildNodes.Count > 0)//表名该节点有下级节点
                    {
                        //递归
                        int ChildChildHeightSum = 0;
                        // The parent's own height is replaced by its children's total, in its
                        // level's running sum and in where its next sibling starts.
                        DrawRowHeaderChild(xn.ChildNodes, StartX + headerCell.Width, StartY-headerCell.Height, ref ChildChildHeightSum, ref FullPath);
                        ChildHeightSum = ChildHeightSum - headerCell.Height + ChildChildHeightSum;
                        StartY = StartY - headerCell.Height + ChildChildHeightSum;
                        headerCell.Height = ChildChildHeightSum;//纠正当前节点的高度为它所有子节点高度之和
                    }
                    else
                    {

                        //已经没有更深的节点需要绘制
                        RowHeaderInfo CellInfo = new RowHeaderInfo();
                        CellInfo.RowName = headerCell.Name;
                        CellInfo.height = headerCell.Height;
                        CellInfo.width = headerCell.Width;
                        CellInfo.RowAction = headerCell.Action;
                        CellInfo.on = headerCell.On;
                        CellInfo.where = headerCell.Where;
                        CellInfo.Location = headerCell.Location;
                        FinalRowList.Add(CellInfo);
                    }
                }
            }
        }

        //更新行头的标题信息
        private void UpdateRowNodeTitleInfo(XmlNode xn, string parent, string name)
        {
            // Same record as UpdateColumnNodeTitleInfo, with depth counted over RowHeader
            // ancestors, added to RowNodeTitleList.
            NodeTitleInfo NTI = new NodeTitleInfo();
            int ChildSum = 0;
            NTI.Text = xn.Attributes["text"].Value;
            NTI.Height = (System.Convert.ToDecimal(xn.Attributes["height"].Value) * new decimal(0.75)).ToString("0.00");
            NTI.Depth = GetRowNodeDepth(xn);
            NTI.Parent = parent;
            NTI.Name = name;

            GetNodeFinalChildSum(xn, ref ChildSum);
            NTI.FinalChildSum = ChildSum;
            RowNodeTitleList.Add(NTI);
        }

        //寻找节点所在深度
        private int GetRowNodeDepth(XmlNode xn)
        {
            // Example: a RowHeader nested inside two RowHeader elements has depth 3.
            int RowNodeDepth = 1;
            while (xn.ParentNode != null && xn.ParentNode.Name != "report" && xn.ParentNode.Name == "RowHeader")
            {
                RowNodeDepth++;
                xn = xn.ParentNode;
            }

            return RowNodeDepth;
        }

        //更新行头深度
        private void UpdateRowDepth(XmlNode xn)
        {
            // Keeps the deepest row header level in RowDepth, the number of row header columns in
            // the export.
            int NodeDepth = 1;

            while (xn.ParentNode != null && xn.ParentNode.Name != "report" && xn.ParentNode.Name == "RowHeader")
            {
                NodeDepth++;
                xn = xn.ParentNode;
            }

            if (NodeDepth > RowDepth)
                RowDepth = NodeDepth;
        }


        /// <summary>
        /// 导出的EXCEL的格式
        /// </summary>
        /// <param name="ExportPath"></param>
        public void ExportExcel(string ExportPath)
        {
            // Writes the report as SpreadsheetML to ExportPath. It needs DrawGrid to have loaded a
            // layout, for the title, subtitle and corner nodes and the title lists, and
            // DrawDataGrid to have run, since every data value is read through DataGridCollection.
            // Leaf columns follow RowDepth header columns, and leaf rows follow the title rows and
            // ColumnDepth header rows.
            string NameStr = NameNode.Attributes["text"].Value;
            int NameRow = 0;
            
            // Each non-empty title or subtitle adds a leading sheet row, and this count feeds
            // ExpandedRowCount.
            if (NameNode.Attributes["text"].Value != "")
            {
                NameRow++;
            }
            if (SubNameNode.Attributes["text"].Value.Trim() != "")
            {
                NameRow++;
            }

            // Both arrays are in pre-order, the order the draw methods recorded them.
            NodeTitleInfo[] ColumnTitleArr =  (NodeTitleInfo[])ColumnNodeTitleList.ToArray(typeof(NodeTitleInfo));
            NodeTitleInfo[] RowTitleArr = (NodeTitleInfo[])RowNodeTitleList.ToArray(typeof(NodeTitleInfo));

            System.Text.StringBuilder StrB = new System.Text.StringBuilder();
            StrB.Append("<?xml version=\"1.0\"?><?mso-application progid=\"Excel.Sheet\"?>");
            StrB.Append("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:o=\"urn:schemas-microsoft-com:office:office\" xmlns:x=\"urn:schemas-microsoft-com:office:excel\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:html=\"http://www.w3.org/TR/REC-html40\">");
            StrB.Append("<DocumentProperties xmlns=\"urn:schemas-microsoft-com:office:office\"><Author>NordeVex</Author><LastAuthor>NordeVex</LastAuthor><Created>" + System.DateTime.Now.ToString("yyyy-MM-dd") + "T00:00:00Z</Created><LastSaved>" + System.DateTime.Now.ToString("yyyy-MM-dd") + "T00:00:00Z</LastSaved><Version>11.6568</Version></DocumentProperties>");
            StrB.Append("<ExcelWorkbook xmlns=\"urn:schemas-microsoft-com:office:excel\"><WindowHeight>7770</WindowHeight><WindowWidth>15480</WindowWidth><WindowTopX>480</WindowTopX><WindowTopY>105</WindowTopY><TabRatio>694</TabRatio><ProtectStructure>False</ProtectStructure><ProtectWindows>False</ProtectWindows></ExcelWorkbook>");
            StrB.Append("<Styles>");
            StrB.Append("<Style ss:ID=\"defaultstyle\"><Alignment ss:Horizontal=\"Center\" ss:Vertical=\"Center\"/><Borders><Border ss:Position=\"Bottom\" ss:LineStyle=\"Continuous\" ss:Weight=\"1\"/><Border ss:Position=\"Left\" ss:LineStyle=\"Continuous\" ss:Weight=\"1\"/><Border ss:Position=\"Right\" ss:LineStyle=\"Continuous\" ss:Weight=\"1\"/><Border ss:Position=\"Top\" ss:LineStyle=\"Continuous\" ss:Weight=\"1\"/></Borders><Font ss:FontName=\"宋体\" x:CharSet=\"134\" ss:Size=\"12\" ss:Color=\"#000000\"/><Interior ss:Color=\"#FFFFFF\" ss:Pattern=\"Solid\"/></Style>");
            StrB.Append("</Styles>");
            // SecurityElement.Escape replaces <, >, &, " and ' with entities, so title text can
            // sit inside an attribute or element.
            StrB.Append("<Worksheet ss:Name=\"" + SecurityElement.Escape(NameStr) + "\">"); 
            // Example: RowDepth 2, four leaf columns, ColumnDepth 3, six leaf rows and both titles
            // give 6 columns and 3 + 6 + 2 = 11 rows.
            StrB.Append("<Table ss:ExpandedColumnCount=\"" + (RowDepth + FinalColumnList.Count) + "\" ss:ExpandedRowCount=\"" + (ColumnDepth + FinalRowList.Count+NameRow) + "\" x:FullColumns=\"1\" x:FullRows=\"1\" ss:StyleID=\"defaultstyle\" ss:DefaultColumnWidth=\"54\" ss:DefaultRowHeight=\"13.5\">"); 

           //标题头
            if (NameNode.Attributes["text"].Value != "")
            {
                // Title rows use the layout height times 0.75 and merge across every column; with
                // 6 columns MergeAcross is 5.
                StrB.Append("<Row ss:AutoFitHeight=\"0\" ss:Height=\"" + (System.Convert.ToDecimal(NameNode.Attributes["height"].Value) * new decimal(0.75)).ToString("0.00") + "\" ss:StyleID=\"defaultstyle\">"); 
                StrB.Append("<Cell ss:MergeAcross=\"" + (RowDepth + FinalColumnList.Count-1) + "\" ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">"+SecurityElement.Escape(NameNode.Attributes["text"].Value)+"</Data></Cell>"); 
                StrB.Append("</Row>");
            }

            if (SubNameNode.Attributes["text"].Value.Trim() != "")
            {
                //标题头
                StrB.Append("<Row ss:AutoFitHeight=\"0\" ss:Height=\"" + (System.Convert.ToDecimal(SubNameNode.Attributes["height"].Value) * new decimal(0.75)).ToString("0.00") + "\" ss:StyleID=\"defaultstyle\">");
                StrB.Append("<Cell ss:MergeAcross=\"" + (RowDepth + FinalColumnList.Count-1) + "\" ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + SecurityElement.Escape(SubNameNode.Attributes["text"].Value) + "</Data></Cell>");
                StrB.Append("</Row>");
            }

            // First header row: the corner spans the row header columns and all header rows, so
            // later rows place their cells by index past it.
            StrB.Append("<Row ss:AutoFitHeight=\"0\" ss:Height=\"18.75\" ss:StyleID=\"defaultstyle\">"); 
            // Example: RowDepth 2 and ColumnDepth 3 give MergeAcross 1 and MergeDown 2, a block
            // two columns wide and three rows high.
            StrB.Append("<Cell ss:MergeAcross=\"" + (RowDepth - 1) + "\" ss:MergeDown=\"" + (ColumnDepth - 1) + "\" ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + SecurityElement.Escape(CornerNode.Attributes["text"].Value) + "</Data></Cell>"); 
           
           
            
            // Top-level columns follow the corner without an index, each cell landing right after
            // the previous merged span.
            for (int i = 0; i < ColumnTitleArr.Length; i++)
            {
                if (ColumnTitleArr[i].Depth == 1)
                {
                    if (ColumnTitleArr[i].FinalChildSum == 0)
                    {
                        // A leaf above the deepest level merges down to the last header row; a
                        // depth-1 leaf with ColumnDepth 3 gets MergeDown 2.
                        if (ColumnTitleArr[i].Depth < ColumnDepth)
                        {
                            StrB.Append("<Cell ss:MergeDown=\"" + (ColumnDepth - ColumnTitleArr[i].Depth) + "\" ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + SecurityElement.Escape(ColumnTitleArr[i].Text) + "</Data></Cell>");
                        }
                        else
                        {
                            StrB.Append("<Cell ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + SecurityElement.Escape(ColumnTitleArr[i].Text) + "</Data></Cell>");
                        }
                    }
                    else
                    {
                        // A parent spans one column per leaf below it, so two leaves give
                        // MergeAcross 1.
                        StrB.Append("<Cell ss:MergeAcross=\"" + (ColumnTitleArr[i].FinalChildSum - 1) + "\" ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + SecurityElement.Escape(ColumnTitleArr[i].Text) + "</Data></Cell>");
                    }
                }
            } 
            StrB.Append("</Row>");
            // Each deeper header row takes the nodes of that depth from the pre-order list.
            for (int j = 2; j <= ColumnDepth; j++)
            {
                StrB.Append("<Row ss:AutoFitHeight=\"0\" ss:Height=\"18.75\" ss:StyleID=\"defaultstyle\">");
                int LeafNum = 0;
                for (int i = 0; i < ColumnTitleArr.Length; i++)
                {
                    if (ColumnTitleArr[i].Depth == j)
                    {
                        StrB.Append("<Cell ");
                        // Every cell on a deeper header row is placed past the row-header columns
                        // and the leaf columns that come before it in the pre-order list, so it
                        // skips the cells merged down from the rows above.
                        StrB.Append("ss:Index=\"" + (RowDepth + 1 + LeafNum) + "\" ");
                        if (ColumnTitleArr[i].FinalChildSum == 0)
                        {
                            if (ColumnTitleArr[i].Depth < ColumnDepth)
                            {
                                StrB.Append("ss:MergeDown=\"" + (ColumnDepth - ColumnTitleArr[i].Depth) + "\" ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + SecurityElement.Escape(ColumnTitleArr[i].Text) + "</Data>");
                            }
                            else
                            {
                                StrB.Append("ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + SecurityElement.Escape(ColumnTitleArr[i].Text) + "</Data>");
                            }
                        }
                        else
                        {
                            StrB.Append("ss:MergeAcross=\"" + (ColumnTitleArr[i].FinalChildSum - 1) + "\" ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + SecurityElement.Escape(ColumnTitleArr[i].Text) + "</Data>");
                        }
                        StrB.Append("</Cell>");
                    }
                    // Counted after the cell is written, so LeafNum is the number of leaves before
                    // the current node in pre-order. Example: with RowDepth 1 and top-level A
                    // holding leaves A1 and A2, A1 gets index 2 and A2 index 3.
                    if (ColumnTitleArr[i].FinalChildSum == 0)
                    {
                        LeafNum++;
                    }
                }
                StrB.Append("</Row>");
            }


            // Second index into DataGridCollection; it advances once per written data row so the
            // values follow the order of FinalRowList.
            int ActualRowNum = 0; //实际行数
            //开始绘制数据表格
            for (int i = 0; i < RowTitleArr.Length; i++)
            {
                if (RowTitleArr[i].Depth == 1)
                {
                    // A top-level leaf fills all row header columns with one merged cell, and its
                    // data starts at column RowDepth + 1.
                    if (RowTitleArr[i].FinalChildSum == 0)
                    {
                        StrB.Append("<Row ss:AutoFitHeight=\"0\" ss:Height=\"18.75\" ss:StyleID=\"defaultstyle\">");
                        if (RowDepth > 1)
                            StrB.Append("<Cell ss:MergeAcross=\"" + (RowDepth - 1) + "\" ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + SecurityElement.Escape(RowTitleArr[i].Text) + "</Data></Cell>");
                        else
                            StrB.Append("<Cell ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + SecurityElement.Escape(RowTitleArr[i].Text) + "</Data></Cell>");

                        for (int j = 0; j < FinalColumnList.Count; j++)
                        {
                            if (j == 0)
                            {
                                // Only the first data cell carries an index, which puts it right
                                // after the row header columns; the rest follow in order.
                                StrB.Append("<Cell ss:Index=\"" + (RowDepth + 1) + "\" ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">"+GetExcelCellValue(j,ActualRowNum)+"</Data></Cell>");
                            }
                            else
                            {
                                StrB.Append("<Cell ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">"+GetExcelCellValue(j,ActualRowNum)+"</Data></Cell>");
                            }
                        }

                        StrB.Append("</Row>");
                        ActualRowNum++;
                    }
                    else
                    {
                        // RowHeadChildNum marks whether the first leaf has been written; that leaf
                        // shares the row opened with the top-level cell.
                        int RowHeadChildNum = 0;
                        // Cells of the parents below the top level, written on their first leaf's row.
                        string ParentCells = "";
                        StrB.Append("<Row ss:AutoFitHeight=\"0\" ss:Height=\"18.75\" ss:StyleID=\"defaultstyle\">");
                        // The top-level cell spans all its leaf rows; with a single leaf no merge
                        // is needed.
                        if (RowTitleArr[i].FinalChildSum > 1)
                            StrB.Append("<Cell ss:MergeDown=\"" + (RowTitleArr[i].FinalChildSum-1) + "\" ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + SecurityElement.Escape(RowTitleArr[i].Text) + "</Data></Cell>");
                        else
                            StrB.Append("<Cell ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + SecurityElement.Escape(RowTitleArr[i].Text) + "</Data></Cell>");

                        for (int j = 0; j < RowTitleArr.Length; j++)
                        {
                            // Descendants are matched by their Parent path, which holds the top-level
                            // name at every depth. A parent below the top level spans down over its
                            // leaves from the row of its first leaf; each leaf writes one data row.
                            if (RowTitleArr[j].Parent == RowTitleArr[i].Name)
                            {
                                if (RowTitleArr[j].FinalChildSum > 0)
                                {
                                    // A nested parent's index is its depth, which is its column;
                                    // its cell is held back until the next leaf opens a row.
                                    ParentCells += "<Cell ss:Index=\"" + RowTitleArr[j].Depth + "\" ss:MergeDown=\"" + (RowTitleArr[j].FinalChildSum - 1) + "\" ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + SecurityElement.Escape(RowTitleArr[j].Text) + "</Data></Cell>";
                                    // continue skips the reset at the end of the loop, so pending
                                    // parent cells survive until a leaf writes them.
                                    continue;
                                }
                                if (RowHeadChildNum == 0)
                                {
                                    RowHeadChildNum++;
                                    // This leaf cell has no index, so it lands right after the
                                    // top-level cell or after the pending parent cells.
                                    StrB.Append(ParentCells + "<Cell ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + SecurityElement.Escape(RowTitleArr[j].Text) + "</Data></Cell>");

                                    for (int k = 0; k < FinalColumnList.Count; k++)
                                    {
                                        if (k == 0)
                                        {
                                            StrB.Append("<Cell ss:Index=\"" + (RowDepth+1) + "\" ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">"+GetExcelCellValue(k,ActualRowNum)+"</Data></Cell>");
                                        }
                                        else
                                        {
                                            StrB.Append("<Cell ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + GetExcelCellValue(k, ActualRowNum) + "</Data></Cell>");
                                        }
                                    }
                                    StrB.Append("</Row>");
                                    ActualRowNum++;
                                }
                                else
                                {
                                    // Later leaves open their own row, with their depth as index
                                    // to skip columns covered by cells merged down from above; a
                                    // depth-2 leaf under a merged top-level cell starts at column
                                    // 2.
                                    StrB.Append("<Row ss:AutoFitHeight=\"0\" ss:Height=\"18.75\" ss:StyleID=\"defaultstyle\">" + ParentCells + "<Cell ss:Index=\"" + RowTitleArr[j].Depth + "\" ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + SecurityElement.Escape(RowTitleArr[j].Text) + "</Data></Cell>");

                                    for (int k = 0; k < FinalColumnList.Count; k++)
                                    {
                                        if (k == 0)
                                        {
                                            StrB.Append("<Cell ss:Index=\"" + (RowDepth+1) + "\" ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + GetExcelCellValue(k, ActualRowNum) + "</Data></Cell>");
                                        }
                                        else
                                        {
                                            StrB.Append("<Cell ss:StyleID=\"defaultstyle\"><Data ss:Type=\"String\">" + GetExcelCellValue(k, ActualRowNum) + "</Data></Cell>");
                                        }
                                    }
                                    StrB.Append("</Row>");
                                    ActualRowNum++;
                                    
                                }
                                // Cleared after each leaf, so a parent's cell is written only
                                // once, on its first leaf's row.
                                ParentCells = "";
                            }
                        }
                    }
                }
            } 
           

            StrB.Append("</Table>");       
            StrB.Append("</Worksheet>");
            StrB.Append("</Workbook>"); 

            // Encoding.UTF8.GetBytes writes no byte-order mark; the declaration names no encoding,
            // so readers take UTF-8 by default.
            byte[] btArray = System.Text.Encoding.UTF8.GetBytes(StrB.ToString());

            // FileMode.Create replaces any existing file at the path.
            FileStream oStream = new FileStream(ExportPath, FileMode.Create, FileAccess.Write);
            oStream.Write(btArray, 0, btArray.Length); //写文件 
            oStream.Close(); 
            oStream.Dispose();

        }

        //获得单元格的值字符串
        private string GetExcelCellValue(int PosX,int PosY)
        {
            // Recomputes the value from the current Data rather than reading the box's text, so an
            // export reflects Data as it is when exported, even if it changed after the grid was
            // drawn.
            return GetCellData(DataGridCollection[PosX, PosY], Data);
        }

        /// <summary>
        /// The designer edits this path through FileObjectEditor; the setter only stores it, and it
        /// is read when the handle is created.
        /// </summary>
        [DescriptionAttribute("格式文件路径")]
        [DefaultValue("")]
        [EditorAttribute(typeof(FileObjectEditor), typeof(UITypeEditor))]
        public string FormatFile
        {
            get
            {
                return _FormatFile;
            }
            set
            {
                _FormatFile = value;
            }
        }

        /// <summary>
        /// Used only when FormatFile is empty; the setter does not redraw.
        /// </summary>
        [DescriptionAttribute("格式样式")]
        [DefaultValue("")]
        public string FormatContent
        {
            get
            {
                return _FormatContent;
            }
            set
            {
                _FormatContent = value;
            }
        }


        /// <summary>
        /// Read by DrawDataGrid and again by each ExportExcel call.
        /// </summary>
        [DescriptionAttribute("数据源")]
        [DefaultValue(null)]
        public DataTable Data
        {
            get
            {
                return _Data;
            }
            set
            {
                _Data = value;
            }
        }

      
        [DescriptionAttribute("列头基准高度")]
        [DefaultValue(30)]
        public int ColumnHeight
        {
            get
            {
                return _ColumnHeight;
            }
            set
            {
                _ColumnHeight = value;
            }
        }

        [DescriptionAttribute("行头基准宽度")]
        [DefaultValue(60)]
        public int RowWidth
        {
            get
            {
                return _RowWidth;
            }
            set
            {
                _RowWidth = value;
            }
        }


        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
        }


        /// <summary>
        /// Designer editor for FormatFile: the Modal style gives the property grid an ellipsis
        /// button that opens a FileSelecter, whose Value becomes the new path only when the dialog
        /// returns OK.
        /// </summary>
        private class FileObjectEditor : UITypeEditor
        {
            /// <summary>
            /// 获取编辑器的字面样式
            /// </summary>
            /// <param name="context"></param>
            /// <returns></returns>
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {

                return UITypeEditorEditStyle.Modal;
            }
            /// <summary>
            /// 显示用户界面
            /// </summary>
            /// <param name="context"></param>
            /// <param name="provider"></param>
            /// <param name="value"></param>
            /// <returns></returns>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                // Without the editor service, or when the dialog is not confirmed, the current
                // value is returned unchanged.
                IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                if (edSvc != null)
                {
                    // The using block disposes the dialog after it closes, whatever result it
                    // returns.
                    using (FileSelecter fileSelecter = new FileSelecter())
                    {
                        if (edSvc.ShowDialog(fileSelecter) == DialogResult.OK)
                        {
                            return fileSelecter.Value;
                        }
                    }
                }
                return value;
            }

        }
    }
}
