/*
 * Label styled like a hyperlink whose left-button presses and double-clicks can be blocked by a
 * rule string in Permission. After the handle is created, a nested NativeWindow subclasses it and
 * inspects every message first. Permission is parsed on each message, so a change takes effect at
 * once. When a click or doubleclick rule matches the message, WndProc returns early and the label
 * never receives that input. Everything else, including all input while Permission is blank, is
 * forwarded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibs.LinkLabelEx
{
    [ToolboxBitmap(typeof(System.Windows.Forms.LinkLabel))]
    public class LinkLabelEx : System.Windows.Forms.Label
    {
        private string _Permission = "";
        private NativeLinkLabel label = new NativeLinkLabel();

        /// <summary>
        /// Uses a new underlined font of the same family and size as the inherited one, with blue
        /// text and a hand cursor.
        /// </summary>
        public LinkLabelEx()
        {
            //缺省状态化为超级链接的形状
            base.Font = new Font(base.Font.Name, base.Font.Size, FontStyle.Underline);
            base.ForeColor = Color.Blue;
            base.Cursor = Cursors.Hand;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            //准备侦听消息
            label.lbl = this;
            // The reference is filled in before subclassing starts because the first message
            // WndProc handles already reads Permission through it.
            label.AssignHandle(this.Handle);
        }

        #region 属性定义
        /// <summary>
        /// 过滤关键代码
        /// 如:name:doubleclick,click
        /// </summary>
        [System.ComponentModel.Description("权限选项，请不要在设计时给它赋值")]
        [System.ComponentModel.DefaultValue("")]
        public String Permission
        {
            get
            {
                return _Permission;
            }
            set
            {
                // Stored as-is; a malformed rule only surfaces later, as an exception from
                // WndProc.
                _Permission = value;
            }
        }
        #endregion

        internal class NativeLinkLabel : NativeWindow
        {
            private const int WM_LBUTTONDOWN = 0x0201;
            private const int WM_LBUTTONDBLCLK = 0x0203;

            public LinkLabelEx lbl;

            protected override void WndProc(ref Message message)
            {
                #region 侦听权限事件
                // "x:doubleclick|" splits into "x:doubleclick" and an empty piece; the empty piece
                // is skipped.
                if (lbl.Permission != null && lbl.Permission.Trim() != "")
                {
                    //有权限控制符判断
                    string[] options = lbl.Permission.Split('|');
                    for (int i = 0; i < options.Length; i++)
                    {
                        if (options[i] != "")
                        {
                            string[] keyvaluepair = options[i].Split(':');
                            // Each entry must contain exactly one ':', so "x" or "x:y:z" throws on
                            // every message until Permission is corrected. The text before ':' is
                            // never used.
                            if (keyvaluepair.Length != 2)
                                throw new Exception("Incorrect Permission Parameters [" + options[i] + "]");
                            foreach (string sType in keyvaluepair[1].Split(','))
                            {
                                // Only exact lower-case matches after ToLower count; padded or
                                // unknown types are ignored.
                                switch (sType.ToLower())
                                {
                                    case "doubleclick":
                                        if (message.Msg == WM_LBUTTONDBLCLK)
                                            return;
                                        break;
                                    case "click":
                                        if (message.Msg == WM_LBUTTONDOWN)
                                            return;
                                        break;
                                }
                            }
                        }
                    }
                }
                #endregion

                // Only messages that no rule suppressed get here.
                base.WndProc(ref message);
            }
        }
    }
}
