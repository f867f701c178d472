/*
 * Menu strip whose left-button presses and double-clicks on its own window can be suppressed by a
 * rule string in Permission. Once the handle exists, a nested NativeWindow subclasses it and
 * filters messages before the strip handles them. Permission is reparsed on each message. A click
 * or doubleclick rule that matches makes WndProc return without calling the base handler. All
 * other messages, and all messages while Permission is null or whitespace, go through.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibs.MenuStripEx
{
    [ToolboxBitmap(typeof(MenuStripEx))]
    public class MenuStripEx : System.Windows.Forms.MenuStrip
    {
        private string _Permission = "";
        private NativeMenuStrip menustrip = new NativeMenuStrip();

        public MenuStripEx()
        {
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            //准备侦听消息
            menustrip.mse = this;
            // mse is assigned before subclassing because WndProc reads Permission through it on
            // the very first message.
            menustrip.AssignHandle(this.Handle);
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
                // The value is stored unchecked; parsing and any resulting exception happen in
                // WndProc.
                _Permission = value;
            }
        }
        #endregion

        internal class NativeMenuStrip : NativeWindow
        {
            private const int WM_LBUTTONDOWN = 0x0201;
            private const int WM_LBUTTONDBLCLK = 0x0203;

            public MenuStripEx mse;

            protected override void WndProc(ref Message message)
            {
                #region 侦听权限事件
                // With "m:click|" the rules are "m:click" and an empty piece, which is skipped, so
                // left presses on the strip are dropped.
                if (mse.Permission != null && mse.Permission.Trim() != "")
                {
                    //有权限控制符判断
                    string[] options = mse.Permission.Split('|');
                    for (int i = 0; i < options.Length; i++)
                    {
                        if (options[i] != "")
                        {
                            string[] keyvaluepair = options[i].Split(':');
                            // Any non-empty entry without exactly one ':' throws, so "m" or
                            // "m:n:o" fails on every message. The text before ':' is ignored.
                            if (keyvaluepair.Length != 2)
                                throw new Exception("Incorrect Permission Parameters [" + options[i] + "]");
                            foreach (string sType in keyvaluepair[1].Split(','))
                            {
                                // Matching uses ToLower with no trimming, so " click" or unknown
                                // types block nothing.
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

                // Only messages that no rule blocked are handled by the strip.
                base.WndProc(ref message);
            }
        }
    }
}
