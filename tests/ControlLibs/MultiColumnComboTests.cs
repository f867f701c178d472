/*
 * Checks CCBColumn's change event and StringList's editing, conversion and joining through their
 * public members.
 */
using global::ControlLibs.MultiColumnCombo;
using Xunit;

namespace Tests.ControlLibs
{
    public class MultiColumnComboTests
    {
        [Fact]
        public void ColumnRaisesItsEventOnlyOnAChange()
        {
            CCBColumn column = new CCBColumn("Code", false);
            int raised = 0;
            column.OnColumnDisplayChanged += (sender, e) =>
            {
                Assert.Same(column, e.Column);
                raised++;
            };
            // Both values equal what the column already holds, so no event fires and the count
            // stays 0. The two real changes after them raise one event each.
            column.Display = false;
            column.Name = "Code";
            Assert.Equal(0, raised);
            column.Display = true;
            column.Name = "Id";
            Assert.Equal(2, raised);
            Assert.Equal(-1, column.Width);
        }

        [Fact]
        public void StringListOperations()
        {
            StringList list = new string[] { "b", "a" };
            // Writing to index 5 of a two-item list appends instead of failing, so "c" lands at
            // index 2.
            list[5] = "c";
            Assert.Equal(3, list.Count);
            Assert.Equal("c", list[2]);
            // AddNoDuplicate returns 3 for the "a" already present, and 4 after adding "A", so it
            // compares case-sensitively.
            Assert.Equal(3, list.AddNoDuplicate("a"));
            Assert.Equal(4, list.AddNoDuplicate("A"));
            list.Add("a");
            Assert.Equal(5, list.Replace("a", "z"));
            Assert.Equal("b,z,c,A,a", list.ToString(","));
            Assert.Equal(4, list.Remove("a"));
            Assert.Equal(4, list.Remove("q"));
            Assert.Equal("b\nz\nc\nA\n", list.ToString());
            list.Insert(0, "x");
            Assert.Equal(0, list.IndexOf("x"));

            // The conversion yields a separate array, so changing it leaves list[0] as "x".
            string[] array = list;
            array[0] = "changed";
            Assert.Equal("x", list[0]);
            StringList fromObjects = new object[] { 1, 2.5m };
            Assert.Equal("1|2.5", fromObjects.ToString("|"));
            Assert.Equal("", new StringList().ToString());
            Assert.Null(list.AddRange(fromObjects));
            Assert.Equal(7, list.Count);
        }
    }
}
