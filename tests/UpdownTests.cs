/*
 * Exercises the stepping controls through their named child buttons, checking values and events
 * after each action. UpdownControl tests cover clamping to Minimum and Maximum, inverted buttons,
 * the one-step extended range and auto-repeat while a button is held. The UpdownTextBox test
 * checks that its text comes from UpdownCallback.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Linear;
using Xunit;
using static Tests.Helpers;

namespace Tests
{
    public class UpdownTests
    {
        /// <summary>
        /// Searches all nested children by name, and Single throws unless exactly one control
        /// matches.
        /// </summary>
        static Control Button(Control c, string name)
        {
            return c.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ButtonsStepWithinMinimumAndMaximum()
        {
            var c = new UpdownControl { Maximum = 30, Minimum = 0 };
            int changes = 0;
            c.ValueChanged += (s, e) => ++changes;
            // Plain buttons step by 1 and fast buttons by 10, so the value goes 0, 1, 11, 21, then
            // clamps to 30.
            Click(Button(c, "upButton"));
            Assert.Equal(1, c.Value);
            Click(Button(c, "fastUpButton"));
            Assert.Equal(11, c.Value);
            Click(Button(c, "fastUpButton"));
            Click(Button(c, "fastUpButton"));
            Assert.Equal(30, c.Value);
            Click(Button(c, "downButton"));
            Assert.Equal(29, c.Value);
            Click(Button(c, "fastDownButton"));
            Click(Button(c, "fastDownButton"));
            Click(Button(c, "fastDownButton"));
            Assert.Equal(0, c.Value);
            // Every one of the eight clicks changed the value, including the two that were clamped
            // (31 to 30, and -1 to 0).
            Assert.Equal(8, changes);
            c.Value = 20;
            c.Maximum = 10;
            Assert.Equal(10, c.Value);
            // Raising Minimum above Maximum pulls Maximum up to 15 as well.
            c.Minimum = 15;
            Assert.Equal(15, c.Value);
            Assert.Equal(15, c.Maximum);
        }

        [Fact]
        public void InvertedButtonsStepTheOtherWay()
        {
            var c = new UpdownControl { Value = 50, InvertButtons = true };
            Click(Button(c, "upButton"));
            Assert.Equal(49, c.Value);
            // With InvertButtons set, up lowers the value by 1 and fast-down raises it by 10.
            Click(Button(c, "fastDownButton"));
            Assert.Equal(59, c.Value);
        }

        [Fact]
        public void ExtendedRangeAllowsOneStepOutsideUntilTurnedOff()
        {
            var c = new UpdownControl { ExtendedRange = true };
            c.Value = 105;
            // The value is held one past the range on either side: 105 becomes 101 and -5 becomes
            // -1.
            Assert.Equal(101, c.Value);
            Assert.True(c.OutOfRange);
            Click(Button(c, "upButton"));
            Assert.Equal(100, c.Value);
            c.Value = -5;
            Assert.Equal(-1, c.Value);
            c.ExtendedRange = false;
            Assert.Equal(0, c.Value);
            Assert.False(c.OutOfRange);
        }

        [Fact]
        public void TextBoxShowsTheCallbacksText()
        {
            var t = new UpdownTextBox { Maximum = 5 };
            Assert.Equal("0", t.Text);
            string seen = null;
            // Reading Text inside the handler shows the text is already updated when ValueChanged
            // fires.
            t.ValueChanged += (s, e) => seen = t.Text;
            // At Value 0 this yields 1 << 0, which is 1; at Value 3 it yields 8.
            t.UpdateCallback = n => (1 << n) + " samples";
            Assert.Equal("1 samples", t.Text);
            t.Value = 3;
            Assert.Equal("8 samples", seen);
            t.UpdateCallback = n => null;
            Assert.Equal("", t.Text);
        }

        [Fact]
        public void HeldButtonRepeatsUntilReleased()
        {
            var c = new UpdownControl();
            var up = Button(c, "upButton");
            Call(up, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            Assert.True(PumpUntil(() => c.Value >= 3, 5000));
            Call(up, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            int held = c.Value;
            // Pumping for 600 ms with a predicate that never passes confirms the repeat stopped
            // after release.
            PumpUntil(() => false, 600);
            Assert.Equal(held, c.Value);
        }
    }
}
