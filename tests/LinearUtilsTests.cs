/*
 * Drives FrequencyControl through its key handlers, invoked by name through Call. Typed text is
 * read as MHz and committed with Enter. Escape, or text that does not parse, keeps the last value.
 * The key filter passes only digits, backspace and a single decimal point. In coherent mode the
 * value snaps to a bin and is clamped to MaxFrequency.
 */
using System;
using System.Windows.Forms;
using Linear.Utils;
using Xunit;
using static Tests.Helpers;

namespace Tests
{
    public class FrequencyControlTests
    {
        static FrequencyControl Make(bool coherent = false)
        {
            // 65536 samples at 2400 MHz make a bin 2400e6 / 65536 = 36621.09375 Hz wide, and 1200
            // MHz is half the sample rate.
            return new FrequencyControl { IsCoherent = coherent, NumSamples = 65536, SampleFrequency = 2400e6, MaxFrequency = 1200e6 };
        }

        static void Type(FrequencyControl c, string text, Keys commit = Keys.Enter)
        {
            // Sets the text and then sends the commit key, as a user typing and pressing Enter
            // would.
            c.Text = text;
            Call(c, "OnKeyDown", new KeyEventArgs(commit));
        }

        [Fact]
        public void TypedMHzValueIsCommittedAndEscapeRestoresTheLastValue()
        {
            var c = Make();
            int changes = 0;
            c.ValueChanged += (s, e) => ++changes;
            Type(c, "123.5");
            Assert.Equal(123.5e6, c.Value);
            // A committed value is shown again in MHz with nine decimals.
            Assert.Equal("123.500000000", c.Text);
            Assert.True(changes > 0);
            c.Text = "77";
            Call(c, "OnKeyDown", new KeyEventArgs(Keys.Escape));
            Assert.Equal("123.500000000", c.Text);
            Assert.Equal(123.5e6, c.Value);
            Type(c, "abc");
            Assert.Equal(123.5e6, c.Value);
        }

        [Fact]
        public void KeyFilterRefusesNonDigitsAndASecondPoint()
        {
            var c = Make();
            // A key counts as refused when the handler marks the event as handled.
            Func<char, bool> refused = ch => { var e = new KeyPressEventArgs(ch); Call(c, "OnKeyPress", e); return e.Handled; };
            Assert.True(refused('x'));
            Assert.False(refused('7'));
            Assert.False(refused('\b'));
            c.Text = "1.5";
            Assert.True(refused('.'));
            c.Text = "15";
            Assert.False(refused('.'));
        }

        [Fact]
        public void CoherentModeSnapsToOddBinsAndClampsToTheMaximum()
        {
            var c = Make(true);
            double bin = FrequencyControl.GetBinWidth(65536, 2400e6);
            Type(c, "100");
            // 100 MHz is 2730.67 bins; rounding gives 2731, which is already odd, so the expected
            // bin is 2731.
            Assert.Equal((int)Math.Round(100e6 / bin) | 1, c.Value / bin, 6);
            c.ForceOddBin = false;
            Assert.Equal(Math.Round(100e6 / bin), c.Value / bin, 6);
            // 10 Hz rounds to bin 0. Forcing odd bins turns that into bin 1, while without forcing
            // it stays at 0 Hz.
            Assert.Equal(1 * bin, FrequencyControl.MakeCoherent(65536, 2400e6, 10, true), 6);
            Assert.Equal(0, FrequencyControl.MakeCoherent(65536, 2400e6, 10, false));
            // 5000 MHz is clamped, and in coherent mode it lands exactly on MaxFrequency.
            Type(c, "5000");
            Assert.True(c.Value <= 1200e6);
            Assert.Equal(c.MaxFrequency, c.Value);
            c.IsCoherent = false;
            c.MaxFrequency = 1000e6;
            Type(c, "5000");
            Assert.Equal(1000e6, c.Value);
        }
    }
}
