/*
 * Drives SignedNumberTextBoxEx through reflection. Accepts pushes a WM_CHAR through the protected
 * WndProc and reads back the message. The other tests call OnLostFocus and OnKeyPress directly, or
 * read the private MatchString pattern. Only the key-filter test needs a window handle, so only it
 * puts the box on a shown form.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using global::ControlLibs.NumberTextBoxEx;
using global::ControlLibs.SignedNumberTextBoxEx;
using Xunit;

namespace Tests.ControlLibs
{
    public class NumberTextBoxTests
    {
        /// <summary>
        /// The Win32 message for a typed character; its WParam carries the character code.
        /// </summary>
        private const int WM_CHAR = 0x0102;

        /// <summary>
        /// Sends one WM_CHAR through the box's window procedure with the caret at caret, and tells
        /// whether the filter let the character through.
        /// </summary>
        private static bool Accepts(SignedNumberTextBoxEx box, string text, int caret, char ch, int selection = 0)
        {
            box.Text = text;
            box.Select(caret, selection);
            Message m = Message.Create(box.Handle, WM_CHAR, (IntPtr)ch, IntPtr.Zero);
            object[] args = { m };
            // Message is a struct, so changes made by WndProc reach the caller only through the
            // args array. That is why the result is read from args[0] after Invoke.
            typeof(SignedNumberTextBoxEx).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, args);
            // A WParam of zero after the call means the filter swallowed the character.
            return ((Message)args[0]).WParam != IntPtr.Zero;
        }

        [Fact]
        public void FiltersKeysByDigitsDotsAndMinus()
        {
            using (Form form = new Form())
            {
                NumberTextBoxEx box = new NumberTextBoxEx();
                form.Controls.Add(box);
                form.Show();

                Assert.True(Accepts(box, "12", 2, '5'));
                Assert.False(Accepts(box, "12", 2, 'a'));
                Assert.True(Accepts(box, "12", 2, '\b'));
                // (char)22, the code Ctrl+V sends, is let through like backspace.
                Assert.True(Accepts(box, "12", 2, (char)22));
                // Decimal places: two digits after the dot are the most.
                Assert.True(Accepts(box, "1.2", 3, '3'));
                Assert.False(Accepts(box, "1.23", 4, '4'));
                // With the caret before the dot, the digit goes into the whole part, so the
                // two-place cap does not apply.
                Assert.True(Accepts(box, "1.23", 1, '4'));
                // A second dot only where the selection covers the first.
                Assert.False(Accepts(box, "1.2", 3, '.'));
                // The selection from 0 with length 2 covers "1.", so the new dot replaces the old
                // one.
                Assert.True(Accepts(box, "1.2", 0, '.', 2));
                Assert.False(Accepts(box, "1.2", 1, '.'));
                // A dot at position 2 of "12345" would leave three decimal places, one more than
                // allowed. At position 3 it leaves two, so it passes.
                Assert.False(Accepts(box, "12345", 2, '.'));
                Assert.True(Accepts(box, "12345", 3, '.'));
                // Minus: once, and only in front.
                Assert.True(Accepts(box, "12", 0, '-'));
                Assert.False(Accepts(box, "-12", 0, '-'));
                // A digit typed before the minus would put the sign inside the number.
                Assert.False(Accepts(box, "-12", 0, '7'));
                Assert.False(Accepts(box, "12", 2, '-'));

                box.DecimalDigits = 0;
                Assert.False(Accepts(box, "12", 1, '.'));
            }
        }

        [Fact]
        public void FormatsOnLeavingAndReadsTheNumber()
        {
            SignedNumberTextBoxEx box = new SignedNumberTextBoxEx();
            MethodInfo lostFocus = typeof(SignedNumberTextBoxEx).GetMethod("OnLostFocus", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.Equal(0m, box.Number);
            box.Text = "3.5";
            // Leaving pads the text to DecimalDigits places: "3.5" becomes "3.50", and "-.7" also
            // gains its leading zero as "-0.70".
            lostFocus.Invoke(box, new object[] { EventArgs.Empty });
            Assert.Equal("3.50", box.Text);
            Assert.Equal(3.5m, box.Number);
            box.Text = "-.7";
            lostFocus.Invoke(box, new object[] { EventArgs.Empty });
            Assert.Equal("-0.70", box.Text);
            box.DecimalDigits = 0;
            box.Text = "8";
            lostFocus.Invoke(box, new object[] { EventArgs.Empty });
            Assert.Equal("8", box.Text);
            box.Text = "-";
            lostFocus.Invoke(box, new object[] { EventArgs.Empty });
            // A lone minus is left as typed and reads as 0.
            Assert.Equal("-", box.Text);
            Assert.Equal(0m, box.Number);
        }

        [Fact]
        public void TurnsFullWidthDigitsIntoDigits()
        {
            SignedNumberTextBoxEx box = new SignedNumberTextBoxEx();
            // The full-width seven is rewritten to ASCII '7' inside the event args, so the
            // character the box receives is a plain digit.
            KeyPressEventArgs e = new KeyPressEventArgs('７');
            typeof(SignedNumberTextBoxEx).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { e });
            Assert.Equal('7', e.KeyChar);
        }

        [Fact]
        public void PasteChecksTheWholeClipboardText()
        {
            FieldInfo pattern = typeof(SignedNumberTextBoxEx).GetField("MatchStringFormat", BindingFlags.Static | BindingFlags.NonPublic);
            SignedNumberTextBoxEx box = new SignedNumberTextBoxEx();
            box.DecimalDigits = 3;
            string match = (string)typeof(SignedNumberTextBoxEx).GetProperty("MatchString", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
            // MatchString is the static format pattern with DecimalDigits filled in. After
            // DecimalDigits is set to 0, it rejects any dot.
            Assert.Equal(string.Format((string)pattern.GetValue(null), 3), match);
            Assert.Matches(match, "12.345");
            Assert.DoesNotMatch(match, "12.3456");
            Assert.Matches(match, "-12");
            Assert.DoesNotMatch(match, "1a");
            Assert.DoesNotMatch(match, "1a2");
            box.DecimalDigits = 0;
            match = (string)typeof(SignedNumberTextBoxEx).GetProperty("MatchString", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
            Assert.Matches(match, "465");
            Assert.DoesNotMatch(match, "4.5");
        }
    }
}
