/*
 * List view whose left-button presses and double-clicks can be suppressed by a rule string in
 * Permission. After the handle is created, a nested NativeWindow subclasses it and intercepts each
 * message first. Permission is parsed again for every message. A click or doubleclick rule that
 * matches the message makes WndProc return without forwarding it, so the list view does not act on
 * that input. Other messages, and all input while Permission is null or blank, reach the list view
 * unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibs.ListViewEx
{
    [ToolboxBitmap(typeof(System.Windows.Forms.ListView))]
    public class ListViewEx : System.Windows.Forms.ListView
    {
        private string _Permission = "";
        private NativeListView listview = new NativeListView();

        public ListViewEx()
        {
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            //准备侦听消息
            listview.lve = this;
            // lve is set first because WndProc reads Permission through it as soon as subclassing
            // begins.
            listview.AssignHandle(this.Handle);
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
                // No check on assignment; a malformed value surfaces as an exception from WndProc.
                _Permission = value;
            }
        }
        #endregion

        internal class NativeListView : NativeWindow
        {
            private const int WM_LBUTTONDOWN = 0x0201;
            private const int WM_LBUTTONDBLCLK = 0x0203;
            public ListViewEx lve;

            protected override void WndProc(ref Message message)
            {
                #region 侦听权限事件
                // "r:doubleclick" blocks double-clicks but leaves single presses through, since
                // only WM_LBUTTONDBLCLK matches that type.
                if (lve.Permission != null && lve.Permission.Trim() != "")
                {
                    //有权限控制符判断
                    string[] options = lve.Permission.Split('|');
                    for (int i = 0; i < options.Length; i++)
                    {
                        if (options[i] != "")
                        {
                            string[] keyvaluepair = options[i].Split(':');
                            // Each non-empty entry split on ':' must give two parts; "r" or
                            // "r:s:t" throws during message handling. Part one is never used.
                            if (keyvaluepair.Length != 2)
                                throw new Exception("Incorrect Permission Parameters [" + options[i] + "]");
                            foreach (string sType in keyvaluepair[1].Split(','))
                            {
                                // ToLower allows "DoubleClick", but untrimmed spaces or unknown
                                // types match neither case.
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

                // Messages reach the list view only after every rule has been checked without a
                // match.
                base.WndProc(ref message);
            }
        }
    }
}
