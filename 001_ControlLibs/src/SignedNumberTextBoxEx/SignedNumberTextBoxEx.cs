/*
 * A text box that accepts only a signed decimal number with at most DecimalDigits places. WndProc
 * screens each typed character against the current text and caret. It checks each paste by
 * building the text the paste would produce and matching it against a pattern built lazily from
 * DecimalDigits. OnKeyPress maps full-width digits to ASCII, and OnLostFocus rewrites the text in
 * fixed-point form.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace ControlLibs.SignedNumberTextBoxEx
{
    public class SignedNumberTextBoxEx : TextBox
    {
        private const int WM_CHAR = 0x0102;
        private const int WM_PASTE = 0x0302;
        /// <summary>
        /// Only {0} is a format slot, and the doubled braces become literal regex braces; for 2
        /// digits this gives ^-?[0-9]+(\.[0-9]{1,2})?$, an optional leading minus and a literal dot.
        /// </summary>
        private static readonly string MatchStringFormat = @"^-?[0-9]+(\.[0-9]{{1,{0}}})?$";

        public SignedNumberTextBoxEx()
            : base()
        {
        }

        private int _decimalDigits = 2;
        [Description("小数的位数。")]
        [DefaultValue(2)]
        public int DecimalDigits
        {
            get
            {
                return _decimalDigits;
            }
            set
            {
                // Empty strings mark both caches as stale; MatchString and FormatString rebuild
                // them from the new value when next read.
                if (this._decimalDigits != value)
                {
                    _decimalDigits = value;
                    _matchString = string.Empty;
                    _formatString = string.Empty;
                }
            }
        }
        [Browsable(false)]
        public decimal Number
        {
            get
            {
                if (string.IsNullOrEmpty(this.Text))
                {
                    return Decimal.Zero;
                }
                else
                {
                    // Text that is only "-" or ".", which keystrokes alone can leave in the box,
                    // reads as zero.
                    decimal value;
                    return Decimal.TryParse(this.Text, out value) ? value : Decimal.Zero;
                }
            }
        }
        private string _matchString = string.Empty;
        private string MatchString
        {
            get
            {
                if (this._matchString == string.Empty)
                {
                    // With no decimal places there is no fraction part: {1,0} is no valid pattern.
                    _matchString = this._decimalDigits > 0 ? string.Format(MatchStringFormat, this._decimalDigits.ToString()) : "^-?[0-9]+$";
                }
                return _matchString;
            }
        }

        private string _formatString = string.Empty;
        private string FormatString
        {
            get
            {
                if (_formatString == string.Empty)
                {
                    // Fixed-point format with DecimalDigits places: with 2 places, 1.5 is shown as
                    // 1.50.
                    _formatString = "f" + this.DecimalDigits.ToString();
                }
                return _formatString;
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // fix the text format
            decimal value;
            // Text that does not parse, such as a lone minus sign, is left as it is.
            if (!string.IsNullOrEmpty(this.Text) && Decimal.TryParse(this.Text, out value))
            {
                this.Text = value.ToString(this.FormatString);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The mapping runs after the base handler, so KeyPress subscribers see the full-width
            // character while the box gets the ASCII one: U+FF10 (65296) minus 65248 gives '0'
            // (48).
            base.OnKeyPress(e);
            // 对全角数字字符进行转换
            //相减之后可以得到半角字符的ascii码  
            if (e.KeyChar >= '０' && e.KeyChar <= '９')
                e.KeyChar = (char)(e.KeyChar - 65248);


        }

        protected override void WndProc(ref Message m)
        {
            // Rejected characters are not removed from the message; their code is set to zero
            // before it reaches the base handler.
            if (m.Msg == WM_CHAR)
            {
                int ascii = m.WParam.ToInt32();
                // Full-width digits pass too; OnKeyPress turns them into ASCII digits.
                bool isDigit = ascii > 47 && ascii < 58 || ascii >= '０' && ascii <= '９';
                // Backspace and the Ctrl+C, Ctrl+V, Ctrl+X and Ctrl+Z codes pass untouched.
                bool isControlChar = ascii == 8
                    || ascii == 26
                    || ascii == 3
                    || ascii == 22
                    || ascii == 24;
                bool isDot = ascii == 46;
                bool isMinus = ascii == 45;
                int dotIndex = this.Text.IndexOf('.');
                int minusIndex = this.Text.IndexOf('-');

                if (isDigit)
                {
                    // Limits the fraction: with 2 places and text 1.25, the dot is at 1 and 4 - 1
                    // = 3 > 2, so a digit after the dot is blocked; with 1.2 this gives 2 and the
                    // digit is let in.
                    if (dotIndex != -1 && this.SelectionStart > dotIndex && this.Text.Length - dotIndex > this.DecimalDigits)
                    {
                        m.WParam = IntPtr.Zero;
                    }

                    // No digit may go in front of an existing minus sign.
                    if (minusIndex != -1 && this.SelectionStart == 0)
                    {
                        m.WParam = IntPtr.Zero;
                    }
                }
                else if (isDot)
                {
                    if (dotIndex != -1)
                    {
                        // A second dot is refused unless the selection covers the existing dot, so
                        // that the typed dot replaces it.
                        if (this.SelectionStart > dotIndex || dotIndex >= this.SelectionStart + this.SelectionLength)
                        {
                            m.WParam = IntPtr.Zero;
                        }
                    }
                    else
                    {
                        // A new dot is refused if more than DecimalDigits characters would follow
                        // it: in 12345 with 2 places, the caret must be at 3 or later.
                        if (this.Text.Length - this.SelectionStart > this.DecimalDigits)
                        {
                            m.WParam = IntPtr.Zero;
                        }
                    }
                }
                else if (isMinus)
                {
                    // A minus goes only at the very start, and only when the text does not already
                    // begin with one.
                    if ((minusIndex != -1 && this.Text.StartsWith("-")) || this.SelectionStart != 0)
                    {
                        m.WParam = IntPtr.Zero;
                    }
                }
                else if (!isControlChar)
                {
                    m.WParam = IntPtr.Zero;
                }
            }
            else if (m.Msg == WM_PASTE)
            {
                // Pasting is all or nothing: when the text it would leave in the box fails the
                // pattern, the whole paste is dropped.
                IDataObject obj = Clipboard.GetDataObject();

                if (!obj.GetDataPresent(DataFormats.Text) ||
                    !Regex.IsMatch(this.Text.Remove(this.SelectionStart, this.SelectionLength).Insert(this.SelectionStart, (string)obj.GetData(DataFormats.Text)), MatchString))
                {
                    // Returning before base.WndProc keeps the edit control from seeing the paste
                    // at all.
                    m.Result = IntPtr.Zero;
                    return;
                }
            }
            base.WndProc(ref m);
        }
    }
}
