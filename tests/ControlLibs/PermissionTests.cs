using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests.ControlLibs
{
    /// <summary>
    /// The click filters of the Permission controls. Mono hands every message of a handle to each
    /// NativeWindow on it, so the tests call the filter's window procedure as Windows would, and a
    /// message that reaches base.WndProc has its Result reset by the default procedure.
    /// </summary>
    public class PermissionTests
    {
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONDBLCLK = 0x0203;

        public static readonly object[][] Controls =
        {
            new object[] { typeof(global::ControlLibs.LabelEx.LabelEx) },
            new object[] { typeof(global::ControlLibs.LinkLabelEx.LinkLabelEx) },
            new object[] { typeof(global::ControlLibs.ListBoxEx.ListBoxEx) },
            new object[] { typeof(global::ControlLibs.ListViewEx.ListViewEx) },
            new object[] { typeof(global::ControlLibs.MenuStripEx.MenuStripEx) },
            new object[] { typeof(global::ControlLibs.StatusStripEx.StatusStripEx) },
        };

        /// <summary>
        /// Shows the control so that its filter is hooked, sends one message through the filter
        /// and tells whether it got past it.
        /// </summary>
        private static bool PassesFilter(Control control, string permission, int msg)
        {
            control.GetType().GetProperty("Permission").SetValue(control, permission);
            FieldInfo field = Array.Find(control.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic), f => typeof(NativeWindow).IsAssignableFrom(f.FieldType));
            NativeWindow filter = (NativeWindow)field.GetValue(control);
            Assert.Equal(control.Handle, filter.Handle);
            Message m = Message.Create(control.Handle, msg, IntPtr.Zero, IntPtr.Zero);
            m.Result = (IntPtr)42;
            object[] args = { m };
            try
            {
                filter.GetType().GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(filter, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
            return ((Message)args[0]).Result != (IntPtr)42;
        }

        [Theory]
        [MemberData(nameof(Controls))]
        public void DropsTheClicksNamedInPermission(Type type)
        {
            using (Form form = new Form())
            {
                Control control = (Control)Activator.CreateInstance(type);
                form.Controls.Add(control);
                form.Show();

                Assert.True(PassesFilter(control, "", WM_LBUTTONDOWN));
                Assert.False(PassesFilter(control, "btn:click", WM_LBUTTONDOWN));
                Assert.True(PassesFilter(control, "btn:click", WM_LBUTTONDBLCLK));
                Assert.False(PassesFilter(control, "a:move|btn:DoubleClick", WM_LBUTTONDBLCLK));
                Assert.True(PassesFilter(control, "a:move|btn:DoubleClick", WM_LBUTTONDOWN));
                Assert.False(PassesFilter(control, "btn:click,doubleclick", WM_LBUTTONDBLCLK));
                // An entry without exactly one colon throws on any message.
                Exception ex = Assert.Throws<Exception>(() => PassesFilter(control, "btn:click|click", 0x000F));
                Assert.Equal("Incorrect Permission Parameters [click]", ex.Message);
                PassesFilter(control, "", 0x000F);
            }
        }

        [Fact]
        public void LinkLabelExLooksLikeALink()
        {
            global::ControlLibs.LinkLabelEx.LinkLabelEx link = new global::ControlLibs.LinkLabelEx.LinkLabelEx();
            Assert.Equal(FontStyle.Underline, link.Font.Style);
            Assert.Equal(Color.Blue, link.ForeColor);
            Assert.Equal(Cursors.Hand, link.Cursor);
        }
    }
}
