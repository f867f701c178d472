/*
 * A status strip whose left clicks and double-clicks can be suppressed through the Permission
 * string. When the handle is created, a NativeWindow subclass is attached to it and sees each
 * window message first. It parses Permission on every message and returns without passing the
 * message on when a listed level matches. Permission holds entries of the form key:level,level
 * separated by '|'.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;

namespace ControlLibs.StatusStripEx
{
    [ToolboxBitmap(typeof(StatusStrip))]
    public class StatusStripEx : StatusStrip
    {
        private string _Permission = "";
        private NativeStatusStrip statusstrip = new NativeStatusStrip();

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // The back reference is set before AssignHandle because WndProc reads sse.Permission
            // for every message it receives once the handle is assigned.
            statusstrip.sse = this;

            statusstrip.AssignHandle(this.Handle);
        }

        [Description("权限选项，请不要在设计时给它赋值")]
        [DefaultValue("")]
        public string Permission
        {
            get {
                return this._Permission;
            }
            set {
                this._Permission = value;
            }
        }

        internal class NativeStatusStrip : NativeWindow
        {
            private const int WM_LBUTTONDOWN = 0x201;
            private const int WM_LBUTTONDBLCLK = 0x203;

            public StatusStripEx sse;
            
            protected override void WndProc(ref Message message)
            {
                if (sse.Permission != null && sse.Permission.Trim() != "" )
                {
                    string[] options = sse.Permission.Split(new char[] { '|' });
                    for (int i = 0; i < options.Length; i++)
                    {
                        if (options[i] != "")
                        {
                            // Only the part after the colon is used; the key is ignored. An entry
                            // without exactly one colon throws, and does so on every message while
                            // Permission holds it.
                            string[] keyvaluepair = options[i].Split(new char[] { ':' });
                            if (keyvaluepair.Length != 2)
                            {
                                throw new Exception("Incorrect Permission Parameters [" + options[i] + "]");
                            }
                            foreach (string level in keyvaluepair[1].Split(new char[] { ',' }))
                            {
                                // Levels match case-insensitively but are not trimmed, so a:click
                                // swallows WM_LBUTTONDOWN while "a: click" swallows nothing;
                                // unknown levels are ignored.
                                switch (level.ToLower())
                                {
                                    case "doubleclick":
                                        if (message.Msg == WM_LBUTTONDBLCLK)
                                        {
                                            return;
                                        }
                                        break;
                                    case "click":
                                        if (message.Msg == WM_LBUTTONDOWN)
                                        {
                                            return;
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }

                base.WndProc(ref message);
            }
        }

    }
}
