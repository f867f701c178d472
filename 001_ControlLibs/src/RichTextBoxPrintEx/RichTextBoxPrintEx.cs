/*
 * Prints a range of the rich text box's content onto a page during a PrintPage event by sending
 * the native EM_FORMATRANGE message to the control's window. Print converts the page and margin
 * bounds to twips and packs them, with the page's device context and the character range, into an
 * unmanaged FORMATRANGE block. It asks the control to render, then frees the block, clears the
 * control's cached format data and releases the device context. Feeding the returned index back as
 * the next charFrom lets a caller print page after page.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace ControlLibs.RichTextBoxPrintEx
{
    public class RichTextBoxPrintEx : RichTextBox
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// Twips per hundredth of an inch: print bounds come in hundredths of an inch and a twip is
        /// 1/1440 inch, so a margin of 100 becomes 1440 twips.
        /// </summary>
        private const double anInch = 14.4;
        private const int WM_USER = 0x0400;
        private const int EM_FORMATRANGE = WM_USER + 57;

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct CHARRANGE
        {
            public int cpMin;
            public int cpMax;
        }

        /// <summary>
        /// Sequential layout keeps the field order the native message reads: two device contexts,
        /// the printable rectangle, the page rectangle, then the character range.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct FORMATRANGE
        {
            public IntPtr hdc;
            public IntPtr hdcTarget;
            public RECT rc;
            public RECT rcPage;
            public CHARRANGE chrg;
        }

        /// <summary>
        /// When msftedit.dll can be loaded, the control is created with its RICHEDIT50W window
        /// class; otherwise the base class name is kept.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cParams = base.CreateParams;
                if (RichTextBoxPrintEx.LoadLibrary("msftedit.dll") != IntPtr.Zero)
                {
                    cParams.ClassName = "RICHEDIT50W";
                }
                return cParams;
            }
        }

        [DllImport("USER32.dll")]
        private static extern IntPtr SendMessage(
        IntPtr hWnd,
        int msg,
        IntPtr wp,
        IntPtr lp);

        public RichTextBoxPrintEx()
            : base()
        {

        }

        public int Print(int charFrom, int charTo, System.Drawing.Printing.PrintPageEventArgs e)
        {

            //从PrintPageEventArgs处得到格式化后的区域和页面大小，并转化为 »
            //MS RichEdit的单位：缇（在汉语中意思为“20分之一磅” “磅，被定义为1/72英寸”） 
            RECT rectToPrint;

            rectToPrint.Top = (int)(e.MarginBounds.Top * anInch);
            rectToPrint.Bottom = (int)(e.MarginBounds.Bottom * anInch);
            rectToPrint.Left = (int)(e.MarginBounds.Left * anInch);
            rectToPrint.Right = (int)(e.MarginBounds.Right * anInch);

            RECT rectPage;
            rectPage.Top = (int)(e.PageBounds.Top * anInch);
            rectPage.Bottom = (int)(e.PageBounds.Bottom * anInch);
            rectPage.Left = (int)(e.PageBounds.Left * anInch);
            rectPage.Right = (int)(e.PageBounds.Right * anInch);

            //真正的打印在PrintPage事件的图形设备环境（HDC）里完成

            IntPtr hdc = e.Graphics.GetHdc();

            //FORMATRANGE结构体保存格式化信息，包括重要的Hdc（将在哪里被格式化）

            FORMATRANGE fmtRange;
            fmtRange.chrg.cpMax = charTo;    //文档最后一个字符索引。在EM_FORMATRANGE消息之后保存格式化。
            fmtRange.chrg.cpMin = charFrom;   //格式化开始地方   
            fmtRange.hdc = hdc;    //使用的绘图设备
            fmtRange.hdcTarget = hdc;  //指向的绘图设备
            fmtRange.rc = rectToPrint; //用缇说明的矩形区域
            fmtRange.rcPage = rectPage;    //整页的大小，用缇说明

            //用IntPtrs来仿效C++中的指针。分配内存并拷贝结构体数据。

            IntPtr wpar = new IntPtr(1);

            IntPtr lpar = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmtRange));

            Marshal.StructureToPtr(fmtRange, lpar, false);

            // A wParam of 1 tells the control to render rather than only measure; the result is
            // the index of the first character that did not fit inside rc.
            IntPtr res = SendMessage(Handle, EM_FORMATRANGE, wpar, lpar);

            //释放分配结构体占内存和获得的Hdc。

            Marshal.FreeCoTaskMem(lpar);

            // A null lParam makes the control drop the formatting data it cached for this range.
            SendMessage(Handle, EM_FORMATRANGE, IntPtr.Zero, IntPtr.Zero);

            e.Graphics.ReleaseHdc(hdc);

            return res.ToInt32();

        }
    }
}
