/*
 * Exercises MainForm and the dialogs end to end by clicking menu items and buttons and reaching
 * private controls by field name. Output is collected with Request and measured per FFT bin with
 * Amplitude. Window sets the sample-count control to 0 and the rate to 1.024, so each bin is 1
 * kHz. WaveList writes one saved wave per line into a temporary file for OpenWaves. The tests
 * cover adding, editing, saving and reopening lists, resizing, out-of-memory handling, the
 * multi-channel dialog's checks and spacing, and the temperature calculator.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Linear;
using Linear.LanraLor;
using Linear.Utils;
using Xunit;
using static Tests.Helpers;
using static Tests.SigGenTests;

namespace Tests
{
    public class MainFormTests
    {
        /// <summary>A window at 1024 samples and 1.024 MHz, so bin k is k kHz.</summary>
        static MainForm Window()
        {
            var form = new MainForm();
            // An updown value of 0 gives 1024 samples; the resize test below shows 1 gives 2048.
            Field<UpdownTextBox>(form, "numSamplesUpdown").Value = 0;
            Field<NumericUpDown>(form, "sampleFrequencyNumeric").Value = 1.024m;
            return form;
        }

        static string WaveList(params WaveParams[] waves)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, waves.Select(w => w.SaveToString()));
            return path;
        }

        [Fact]
        public void ReadsTheShippedWaveDefinitions()
        {
            // defs comes from the shipped definitions folder, loaded once in SigGenTests, and
            // holds exactly these two types in this order.
            Assert.Equal(new[] { "Channel20MHz", "Wideband" }, defs.Keys.ToArray());
            var channel = defs["Channel20MHz"];
            Assert.Equal("Channel20MHz", channel.Name);
            Assert.Equal(20e6, channel.Bandwidth);
            Assert.True(channel.IsFixedBandwidth);
            Assert.Equal(25e6, channel.FrequencyOffset);
            Assert.Equal(new[] { 0, 0.1, 0.9, 1 }, channel.Envelope.Frequencies);
            Assert.Equal(new[] { 0.5, 1, 1, 0.5 }, channel.Envelope.Powers);
            Assert.False(defs["Wideband"].IsFixedBandwidth);
        }

        [Fact]
        public void MenusAddEachTypeAsACheckedRowInTheGenerator()
        {
            var form = new MainForm();
            // Every waves menu entry except Multi-Channel... and Clear adds one row: a sine, a
            // noise wave, then one row per definition type.
            foreach (ToolStripItem item in Field<ToolStripMenuItem>(form, "wavesMenu").DropDownItems)
                if (item.Text != "Multi-Channel..." && item.Text != "Clear")
                    item.PerformClick();
            Assert.Equal(new[] { "Sine", "Noise", "Channel20MHz", "Wideband" }, form.Rows.Select(r => r.WaveParams.TypeString).ToArray());
            // IDs are handed out in order, starting from 0.
            Assert.Equal(new[] { 0, 1, 2, 3 }, form.Rows.Select(r => r.WaveParams.ID).ToArray());
            Assert.All(form.Rows, r => Assert.True(r.Checked));
            var data = Request(form.RequestData);
            Assert.Equal(65536, data.Length);
            // The default form runs 65536 samples at 2400 MHz, so the sine's centre divided by
            // 2400e6 / 65536 gives its bin, where it reads amplitude 1.
            Assert.Equal(1, Amplitude(data, (int)Math.Round(form.Rows.First().WaveParams.CenterFrequency / (2400e6 / 65536))), 4);
            Field<ToolStripMenuItem>(form, "clearMenuItem").PerformClick();
            Assert.Empty(form.Rows);
            // After Clear, a request returns 65536 zeros.
            Assert.Equal(new double[65536], Request(form.RequestData));
        }

        [Fact]
        public void EditingARowReplacesItsWaveUnderTheSameId()
        {
            var form = Window();
            // With 1 kHz bins, these four sines sit in bins 10, 20, 30 and 40.
            form.OpenWaves(WaveList(Sine(0, 10e3), Sine(1, 20e3), Sine(2, 30e3), Sine(3, 40e3)));
            var sigGen = Field<SigGen>(form, "sigGen");
            var dict = Field<System.Collections.Generic.Dictionary<WaveParams, WaveGen>>(sigGen, "waveGenDict");
            // Waits until every wave's slot position is Swapped before editing.
            Assert.True(PumpUntil(() => dict.Values.All(w => w.Position == SlotPosition.Swapped)));
            var row = form.Rows.First();
            var center = Field<FrequencyControl>(row, "centerFreqControl");
            // 0.05 MHz is 50 kHz, which is bin 50.
            center.Text = "0.05";
            Call(center, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            Assert.Equal(0, row.WaveParams.ID);
            Assert.Equal(50e3, row.WaveParams.CenterFrequency);
            var data = Request(form.RequestData);
            // Bin 10 is now empty and bin 50 holds the edited tone, so the old wave was replaced
            // rather than left beside the new one.
            Assert.Equal(new[] { 0.0, 1, 1, 1, 1 }, new[] { 10, 20, 30, 40, 50 }.Select(k => Math.Round(Amplitude(data, k), 6)).ToArray());
            // An unchecked row contributes nothing to the next request.
            row.Checked = false;
            data = Request(form.RequestData);
            Assert.Equal(0, Amplitude(data, 50), 6);
        }

        [Fact]
        public void SavedListOpensAgainAndTheSerialGeneratorTakesIt()
        {
            var form = Window();
            // A sine, a ParamFile wave of the Wideband type at 200 kHz, and a noise wave at 90 dB,
            // with IDs 4, 7 and 9.
            string path = WaveList(Sine(4, 10e3), new WaveParams(7, WaveType.ParamFile, 200e3, 100e3, 15, "Wideband"), new WaveParams(9, WaveType.Noise, 0, 0, 90, ""));
            form.OpenWaves(path);
            string saved = Path.GetTempFileName();
            form.SaveWaves(saved);
            // Saving writes back the same lines in the same order.
            Assert.Equal(File.ReadAllLines(path), File.ReadAllLines(saved));
            Field<ToolStripMenuItem>(form, "serialGeneratorMenuItem").PerformClick();
            var data = Request(form.RequestData);
            // After switching to the serial generator, the sine still reads amplitude 1 in bin 10
            // and the Wideband wave puts energy at bin 200.
            Assert.Equal(1, Amplitude(data, 10), 6);
            Assert.True(Amplitude(data, 200) > 0);
            Field<ToolStripMenuItem>(form, "sineMenuItem").PerformClick();
            // The next new wave takes ID 10, one past the highest loaded ID, 9.
            Assert.Equal(10, form.Rows.Last().WaveParams.ID);
        }

        [Fact]
        public void AResizeAddsTheCheckedWavesAgain()
        {
            var form = Window();
            form.OpenWaves(WaveList(Sine(0, 10e3)));
            // At 2048 samples and 1.024 MHz a bin is 500 Hz, so the 10 kHz sine moves to bin 20.
            Field<UpdownTextBox>(form, "numSamplesUpdown").Value = 1;
            var data = Request(form.RequestData);
            Assert.Equal(2048, data.Length);
            Assert.Equal(1, Amplitude(data, 20), 6);
        }

        [Fact]
        public void OutOfMemoryTellsTheUserAndTakesTheWavesOut()
        {
            var form = Window();
            form.Show();
            form.OpenWaves(WaveList(Sine(0, 10e3), Sine(1, 20e3)));
            // Two answers are armed for a box titled Out of Memory. The asserts below expect the
            // first to be used and the second never to be.
            var message = Answer("Out of Memory", DialogResult.OK);
            var again = Answer("Out of Memory", DialogResult.OK);
            // another slot's report, coming in while the message shows
            form.BeginInvoke((Action)(() => form.HandleOutOfMemory(1)));
            // The report for slot 0 shows the box, and the queued report for slot 1 runs while the
            // box is up.
            form.HandleOutOfMemory(0);
            Assert.NotNull(message());
            Assert.Null(again());
            // Every row ends up unchecked and the output is 1024 zeros.
            Assert.All(form.Rows, r => Assert.False(r.Checked));
            Assert.Equal(new double[1024], Request(form.RequestData));
        }
    }

    public class DialogTests
    {
        static AddMultiChannelDialog Dialog(string type, double center, double offset, int channels)
        {
            // New channels get IDs from 5 upward at 2400 MHz and 65536 samples. The offset control
            // sets the spacing between neighbouring channel centres.
            var dialog = new AddMultiChannelDialog(5, 2400e6, 65536, defs);
            dialog.Show();
            var combo = Field<ComboBox>(dialog, "waveformTypeCombo");
            combo.SelectedIndex = combo.Items.IndexOf(type);
            Field<FrequencyControl>(dialog, "centerFreqControl").DesiredFrequency = center;
            Field<FrequencyControl>(dialog, "offsetFreqControl").DesiredFrequency = offset;
            Field<NumericUpDown>(dialog, "numChannelsNumeric").Value = channels;
            return dialog;
        }

        static string Refusal(AddMultiChannelDialog dialog)
        {
            // The empty title arms an OK answer for the refusal box. The dialog must not close
            // with OK, and the box's text is returned.
            var message = Answer("", DialogResult.OK);
            Click(Field<Button>(dialog, "okButton"));
            Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
            dialog.Dispose();
            return message();
        }

        [Fact]
        public void MultiChannelDialogRefusesChannelsOutsideTheBandOrOverlapping()
        {
            // Eight channels spaced 120 MHz around 100 MHz put the outer centres at 100 ± 420 MHz,
            // which reaches below 0 Hz.
            Assert.Contains("too large", Refusal(Dialog("Wideband", 100e6, 120e6, 8)));
            // Channels spaced 50 MHz apart are refused as closer than the Wideband bandwidth.
            Assert.Contains("smaller than bandwidth", Refusal(Dialog("Wideband", 600e6, 50e6, 4)));
            // Ten channels spaced 25 MHz around 1100 MHz reach 1212.5 MHz, which is past 1200 MHz,
            // half of 2400 MHz.
            Assert.Contains("too large", Refusal(Dialog("Channel20MHz", 1100e6, 25e6, 10)));
        }

        [Fact]
        public void MultiChannelDialogMakesEvenlySpacedChannels()
        {
            var dialog = Dialog("Channel20MHz", 600e6, 25e6, 4);
            Click(Field<Button>(dialog, "okButton"));
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            Assert.Equal(new[] { 5, 6, 7, 8 }, dialog.Waves.Select(w => w.ID).ToArray());
            Assert.All(dialog.Waves, w => Assert.Equal("Channel20MHz", w.FileName));
            // Centres at 600 ± 12.5 and ± 37.5 MHz, each snapped to an odd bin by MakeCoherent.
            var expected = new[] { 562.5e6, 587.5e6, 612.5e6, 637.5e6 }.Select(f => FrequencyControl.MakeCoherent(65536, 2400e6, f, true));
            Assert.Equal(expected, dialog.Waves.Select(w => w.CenterFrequency));
            Assert.All(dialog.Waves, w => Assert.Equal(20e6, w.Bandwidth));
            dialog.Dispose();
        }

        [Fact]
        public void TemperatureCalculatorShowsCelsiusAndFahrenheit()
        {
            var dialog = new TemperatureCalcDialog();
            Field<NumericUpDown>(dialog, "voltageNumeric").Value = 1.965m;
            var result = Field<TextBox>(dialog, "textBox1");
            Assert.Equal("35", result.Text);
            var unit = Field<Label>(dialog, "celsiusFahrenheit");
            Click(unit);
            // Clicking the unit label switches to Fahrenheit: 35 × 9 / 5 + 32 = 95. A second click
            // switches back.
            Assert.Equal("95", result.Text);
            Assert.Contains("°F", Field<Label>(dialog, "calculationLabel").Text);
            Click(unit);
            Assert.Equal("35", result.Text);
        }
    }
}
