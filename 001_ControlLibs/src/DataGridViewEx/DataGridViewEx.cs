/*
 * Extends DataGridView with eight designer-visible settings for merged columns and a summary row.
 * Each is a plain field behind a get/set property, and the class adds no drawing or logic of its
 * own.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibs.DataGridViewEx
{
    /// <summary>
    /// A DataGridView with the summary-row and merge settings that the program's designer sets.
    /// </summary>
    [ToolboxBitmap(typeof(System.Windows.Forms.DataGridView))]
    public class DataGridViewEx : System.Windows.Forms.DataGridView
    {
        /// <summary>
        /// Starts as an empty list, so callers can Add to it without assigning one first. The
        /// setter stores whatever it is given, null included, and the getter returns that same list
        /// instance.
        /// </summary>
        private List<string> _MergeColumnNames = new List<string>();
        /// <summary>
        /// An empty array rather than null, so a loop over SummaryColumns runs zero times on a new
        /// grid.
        /// </summary>
        private string[] _SummaryColumns = new string[0];
        private Color _SummaryRowBackColor = Color.White;
        private int _SummaryRowSpace = 0;
        private bool _SummaryRowVisible = false;
        private bool _DisplaySumRowHeader = false;
        private string _SumRowHeaderText = "合计";
        private bool _SumRowHeaderTextBold = true;

        [Description("需要合并的列名")]
        public List<string> MergeColumnNames
        {
            get { return _MergeColumnNames; }
            set { _MergeColumnNames = value; }
        }

        [Description("需要合计的列名")]
        public string[] SummaryColumns
        {
            get { return _SummaryColumns; }
            set { _SummaryColumns = value; }
        }

        [Description("合计行背景色")]
        public Color SummaryRowBackColor
        {
            get { return _SummaryRowBackColor; }
            set { _SummaryRowBackColor = value; }
        }

        /// <summary>
        /// DefaultValue matches the field's initial value, so the Windows Forms designer writes
        /// this property into form code only once it differs. The attributes below follow the same
        /// rule.
        /// </summary>
        [Description("合计行间距")]
        [DefaultValue(0)]
        public int SummaryRowSpace
        {
            get { return _SummaryRowSpace; }
            set { _SummaryRowSpace = value; }
        }

        [Description("是否显示合计行")]
        [DefaultValue(false)]
        public bool SummaryRowVisible
        {
            get { return _SummaryRowVisible; }
            set { _SummaryRowVisible = value; }
        }

        [Description("是否显示合计行行头")]
        [DefaultValue(false)]
        public bool DisplaySumRowHeader
        {
            get { return _DisplaySumRowHeader; }
            set { _DisplaySumRowHeader = value; }
        }

        [Description("合计行行头文字")]
        [DefaultValue("合计")]
        public string SumRowHeaderText
        {
            get { return _SumRowHeaderText; }
            set { _SumRowHeaderText = value; }
        }

        [Description("合计行行头文字是否加粗")]
        [DefaultValue(true)]
        public bool SumRowHeaderTextBold
        {
            get { return _SumRowHeaderTextBold; }
            set { _SumRowHeaderTextBold = value; }
        }
    }
}
