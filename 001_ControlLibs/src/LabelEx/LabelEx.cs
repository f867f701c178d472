/*
 * Label whose left-button presses and double-clicks can be blocked by a rule string in Permission.
 * Once the window handle exists, a nested NativeWindow subclasses it and sees each message before
 * the label does. For every message it parses Permission again. A matching click or doubleclick
 * rule makes it return without forwarding the message, so the label's own handling of that input
 * never runs. Other messages, and all messages while Permission is null or blank, pass through
 * unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace ControlLibs.LabelEx
{
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.Label))]
    public class LabelEx : System.Windows.Forms.Label
    {
        private string _Permission = "";
        private NativeLabel label = new NativeLabel();

        public LabelEx()
        {
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            //准备侦听消息
            label.lbl = this;
            // The back reference is set before AssignHandle because WndProc reads Permission
            // through it from the first message onward.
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
                // The value is not checked here; a malformed rule only shows up later, as an
                // exception thrown from WndProc.
                _Permission = value;
            }
        }
        #endregion

        internal class NativeLabel : NativeWindow
        {
            private const int WM_LBUTTONDOWN = 0x0201;
            private const int WM_LBUTTONDBLCLK = 0x0203;

            public LabelEx lbl;

            protected override void WndProc(ref Message message)
            {
                #region 侦听权限事件
                // Rules such as "a:click|b:doubleclick" split on '|' into "a:click" and
                // "b:doubleclick". Empty pieces, such as the one after a trailing '|', are
                // skipped.
                if (lbl.Permission != null && lbl.Permission.Trim() != "")
                {
                    //有权限控制符判断
                    string[] options = lbl.Permission.Split('|');
                    for (int i = 0; i < options.Length; i++)
                    {
                        if (options[i] != "")
                        {
                            string[] keyvaluepair = options[i].Split(':');
                            // Each entry needs exactly one ':', so "a" or "a:b:c" throws during
                            // message handling. Only the comma list after the ':' is read.
                            if (keyvaluepair.Length != 2)
                                throw new Exception("Incorrect Permission Parameters [" + options[i] + "]");
                            foreach (string sType in keyvaluepair[1].Split(','))
                            {
                                // Types are lower-cased but not trimmed, so "Click" matches while
                                // " click" and unknown words match nothing.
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

                // Reached only when no rule swallowed the message.
                base.WndProc(ref message);
            }
        }
    }
}
