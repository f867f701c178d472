/*
 * List box whose left-button presses and double-clicks can be suppressed by a rule string in
 * Permission. When the handle is created, a nested NativeWindow subclasses it and sees each
 * message before the list box does. Permission is split into rules on every message. If a click or
 * doubleclick rule matches, the message is dropped, so selection and the related events do not
 * happen for that input. All other messages, and everything while Permission is null or blank, are
 * passed on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibs.ListBoxEx
{
    [ToolboxBitmap(typeof(System.Windows.Forms.ListBox))]
    public class ListBoxEx : System.Windows.Forms.ListBox
    {
        private string _Permission = "";
        private NativeListBox listbox = new NativeListBox();

        public ListBoxEx()
        {
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            //准备侦听消息
            listbox.lb = this;
            // lb must be assigned before this call because WndProc dereferences it on the first
            // message it gets.
            listbox.AssignHandle(this.Handle);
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
                // Not validated; a bad rule throws later from WndProc instead of here.
                _Permission = value;
            }
        }
        #endregion

        internal class NativeListBox : NativeWindow
        {
            private const int WM_LBUTTONDOWN = 0x0201;
            private const int WM_LBUTTONDBLCLK = 0x0203;

            public ListBoxEx lb;

            protected override void WndProc(ref Message message)
            {
                #region 侦听权限事件
                // For example, "p:click,doubleclick" gives one rule with types "click" and
                // "doubleclick", which blocks both messages.
                if (lb.Permission != null && lb.Permission.Trim() != "")
                {
                    //有权限控制符判断
                    string[] options = lb.Permission.Split('|');
                    for (int i = 0; i < options.Length; i++)
                    {
                        if (options[i] != "")
                        {
                            string[] keyvaluepair = options[i].Split(':');
                            // Exactly one ':' per non-empty entry is required; "p" or "p:q:r"
                            // throws. The name before ':' is never read.
                            if (keyvaluepair.Length != 2)
                                throw new Exception("Incorrect Permission Parameters [" + options[i] + "]");
                            foreach (string sType in keyvaluepair[1].Split(','))
                            {
                                // Types are compared after ToLower without trimming, so "p: click"
                                // blocks nothing.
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

                // Forwarded only when no rule matched this message.
                base.WndProc(ref message);
            }
        }
    }
}
