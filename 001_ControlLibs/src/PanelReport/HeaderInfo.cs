using System.Drawing;

namespace ControlLibs.PanelReport
{
    /// <summary>
    /// A leaf column of the report: its size, position and the filter its cells use.
    /// </summary>
    public class ColumnHeaderInfo
    {
        public string ColumnName;
        public int width;
        public int height;
        public string ColumnAction;
        public string where;
        public Point Location;
    }

    /// <summary>
    /// A leaf row of the report: its size, position, the filter and the measured columns (on).
    /// </summary>
    public class RowHeaderInfo
    {
        public string RowName;
        public int width;
        public int height;
        public string RowAction;
        public string on;
        public string where;
        public Point Location;
    }

    /// <summary>
    /// A header node as the Excel export writes it: its text, height in points, depth, parent path,
    /// name and the number of leaves below it.
    /// </summary>
    public class NodeTitleInfo
    {
        public string Text;
        public string Height;
        public int Depth;
        public string Parent;
        public string Name;
        public int FinalChildSum;
    }
}
