/*
 * Builds the main window of a signal generator. Wave definitions are read from text files into
 * menu items, each added wave becomes a WaveParamsRow, and the checked rows are mirrored into one
 * of two generators, picked by the serial menu item. Editing a row swaps its old WaveParams for
 * the new one in the generator. A header change rescales every row and restarts the generator with
 * the checked waves. Generator data is scaled to DAC counts for time and spectrum plots, or sent
 * to a DAC found on a background thread. The shared isInternalChange flag is set around every
 * change the window makes to its own controls, so their events reach neither the generator nor the
 * DAC.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Linear.FTSyncFifoDeviceNet;
using PromptInstallDrivers;

namespace Linear.LanraLor
{
    /// <summary>
    /// The main window: the header (number of samples, sample frequency), one row a wave, and the
    /// generator (SigGen, or SigGenSerial when chosen) that holds the checked waves.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Folder beside the program with one wave definition file a type.
        /// </summary>
        public const string WaveDefsFolder = "WaveDefs";

        /// <summary>
        /// Keyed by definition file name without extension; addRows looks a ParamFile wave's
        /// FileName up here to decide whether its bandwidth is fixed.
        /// </summary>
        private Dictionary<string, WaveformTypeDefinition> waveDefs;
        /// <summary>
        /// Both generators live for the whole window; isSerial picks which one gets waves and data
        /// requests.
        /// </summary>
        private SigGen sigGen;
        private SigGenSerial sigGenSerial;
        /// <summary>
        /// The sample counts the header steps through: powers of two until a DAC gives its Sizes.
        /// </summary>
        private int[] sizes = Enumerable.Range(10, 15).Select(i => 1 << i).ToArray();
        /// <summary>
        /// Kept one above the largest wave ID added so far, so a new default wave never reuses a
        /// loaded ID.
        /// </summary>
        private int nextID = 0;
        /// <summary>
        /// Bits of a sample: 16 until a DAC gives its own.
        /// </summary>
        private int numBits = 16;
        /// <summary>
        /// Null until a connect succeeds, and set back to null as each new connect begins.
        /// </summary>
        private IDAC dac;
        /// <summary>
        /// Written on the UI thread by the cancel button and polled by the connect thread, hence
        /// volatile.
        /// </summary>
        private volatile bool connectCancelled;
        /// <summary>
        /// The on-chip pattern loaded from a file, null until one is.
        /// </summary>
        private OnChipPatternDetails filePattern;
        /// <summary>
        /// The largest buffer sent in one transfer; a larger one is streamed in pieces this size.
        /// </summary>
        private const int TransferSize = 1 << 16;
        /// <summary>
        /// True while the window changes rows or the header itself, so their events do not reach the
        /// generator.
        /// </summary>
        private bool isInternalChange = false;

        public MainForm()
        {
            InitializeComponent();

            // The folder sits beside the assembly, not the working directory; if it is missing,
            // Directory.GetFiles throws and the window is never built.
            waveDefs = ReadWaveDefinitions(Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), WaveDefsFolder));
            int index = wavesMenu.DropDownItems.IndexOf(multiChannelMenuItem);
            foreach (var name in waveDefs.Keys)
                wavesMenu.DropDownItems.Insert(index++, new ToolStripMenuItem(name, null, (s, e) => addWave(WaveType.ParamFile, name)));

            // Sizes holds 15 powers of two, 1024 up to 16777216, so the up-down runs over indexes
            // 0 to 14.
            numSamplesUpdown.Maximum = sizes.Length - 1;
            // 65536 is 1 << 16, found at index 6.
            numSamplesUpdown.Value = Array.IndexOf(sizes, 65536);
            numSamplesUpdown.UpdateCallback = i => sizes[i].ToString();

            // Both generators must exist before the header events are wired below, because
            // header_ValueChanged restarts them.
            sigGen = new SigGen(this, NumSamples, SampleFrequency, waveDefs);
            sigGenSerial = new SigGenSerial(this, NumSamples, SampleFrequency, waveDefs);

            // Wired once the header holds its defaults.
            numSamplesUpdown.ValueChanged += new UpdownTextBox.ValueChangedEventHandler(header_ValueChanged);
            sampleFrequencyNumeric.ValueChanged += new EventHandler(header_ValueChanged);
        }

        public int NumSamples
        {
            // The up-down holds an index into sizes, not a count: at index 6 this returns 65536.
            get { return sizes[numSamplesUpdown.Value]; }
        }

        public double SampleFrequency
        {
            // The box value is scaled by a million, so 250 gives 2.5e8.
            get { return (double)sampleFrequencyNumeric.Value * 1e6; }
        }

        public IEnumerable<WaveParamsRow> Rows
        {
            // The rows come in the order they were added, which the Skip in addRows relies on.
            get { return rowsPanel.Controls.Cast<WaveParamsRow>(); }
        }

        private bool isSerial
        {
            get { return serialGeneratorMenuItem.Checked; }
        }

        /// <summary>
        /// Reads every wave definition file of the folder: "Name = value" lines, and a "Point = x
        /// y" line for each point of the envelope. The file name is the key and the Name.
        /// </summary>
        public static Dictionary<string, WaveformTypeDefinition> ReadWaveDefinitions(string folder)
        {
            var defs = new Dictionary<string, WaveformTypeDefinition>();
            // Sorting the paths fixes the order in which files are read.
            foreach (var file in Directory.GetFiles(folder, "*.txt").OrderBy(f => f))
            {
                var def = new WaveformTypeDefinition { Name = Path.GetFileNameWithoutExtension(file) };
                var points = new List<double[]>();
                foreach (var line in File.ReadAllLines(file))
                {
                    // A blank line or one with no '=' or several '=' splits into a count other
                    // than 2 and is skipped rather than rejected.
                    var pair = line.Split('=');
                    // The comment test comes first, so a line starting with # is skipped even when
                    // it holds one '='.
                    if (line.TrimStart().StartsWith("#") || pair.Length != 2)
                        continue;
                    string value = pair[1].Trim();
                    switch (pair[0].Trim())
                    {
                        case "Bandwidth": def.Bandwidth = number(value); break;
                        // bool.Parse accepts only True or False, in any case, and throws
                        // FormatException otherwise, ending the whole read.
                        case "IsFixedBandwidth": def.IsFixedBandwidth = bool.Parse(value); break;
                        case "FrequencyOffset": def.FrequencyOffset = number(value); break;
                        case "IsFixedFrequencyOffset": def.IsFixedFrequencyOffset = bool.Parse(value); break;
                        case "Ripple": def.Ripple = number(value); break;
                        case "Attenuation": def.Attenuation = number(value); break;
                        // A Point value splits on any whitespace; only its first two numbers are
                        // used below, so "Point = 1e6 -3" gives frequency 1e6 and power -3.
                        case "Point": points.Add(value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(number).ToArray()); break;
                        // An unknown key aborts the read of every file, not just this one.
                        default: throw new FormatException(file + ": unknown line \"" + line + "\"");
                    }
                }
                // Point lines are gathered first because the envelope's size must be known before
                // its arrays are filled; a file with none gets an empty envelope.
                def.Envelope = new BSHEnvelope(points.Count);
                for (int i = 0; i < points.Count; ++i)
                {
                    def.Envelope.Frequencies[i] = points[i][0];
                    def.Envelope.Powers[i] = points[i][1];
                }
                defs.Add(def.Name, def);
            }
            return defs;
        }

        private static double number(string text)
        {
            // Invariant culture, so "1.5" parses the same on any locale.
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Tells the user, cancels the generator and unchecks the waves, once:
        /// the other slots' reports, coming in while the message shows, find no wave checked.
        /// </summary>
        public void HandleOutOfMemory(int index)
        {
            // The first report unchecks every row, so a later report finds none checked and
            // returns here without a second message.
            if (!Rows.Any(r => r.Checked))
                return;
            cancelGenerator();
            // Without the flag, each unchecked row would reach row_ValueChanged and try to remove
            // its wave from the generator just cancelled.
            isInternalChange = true;
            foreach (var row in Rows)
                row.Checked = false;
            isInternalChange = false;
            MessageBox.Show(this, "Out of memory: the waves were taken out of the generator. Choose fewer samples.", "Out of Memory");
        }

        #region Generator

        private void addWaves(IList<WaveParams> waves)
        {
            // The serial generator takes the whole list in one call; the other takes waves one at
            // a time.
            if (isSerial)
                sigGenSerial.AddWaves(waves);
            else
                foreach (var waveParams in waves)
                    sigGen.AddWave(waveParams);
        }

        private void removeWaves(IList<WaveParams> waves)
        {
            if (isSerial)
                sigGenSerial.RemoveWaves(waves);
            else
                foreach (var waveParams in waves)
                    sigGen.RemoveWave(waveParams);
        }

        private void cancelGenerator()
        {
            // Both are cancelled whichever is chosen, so switching generators leaves the old one
            // idle.
            sigGen.Cancel();
            sigGenSerial.Cancel();
        }

        /// <summary>
        /// Starts the chosen generator anew at the header's size and adds the checked waves again.
        /// </summary>
        private void restartGenerator()
        {
            // The cancel comes before the resize, and the waves are re-added only after it;
            // unchecked rows are never added.
            cancelGenerator();
            if (isSerial)
                sigGenSerial.SetNumSamplesAndSampleFreq(NumSamples, SampleFrequency);
            else
                sigGen.SetNumSamplesAndSampleFreq(NumSamples, SampleFrequency);
            addWaves(Rows.Where(r => r.Checked).Select(r => r.WaveParams).ToList());
        }

        /// <summary>
        /// Asks the generator for the summed waves; dataFun gets them unless the serial generator
        /// reports an error, which is shown instead.
        /// </summary>
        public void RequestData(DataAvailableCallback dataFun)
        {
            // With the other generator, dataFun is handed on unwrapped.
            if (!isSerial)
            {
                sigGen.RequestData(dataFun);
                return;
            }
            // With the serial generator, null data stands for a failure, which is then read from
            // the generator.
            sigGenSerial.RequestData(data =>
            {
                if (data != null)
                    dataFun(data);
                else
                {
                    // Reading also clears the error, so the next request does not show it again.
                    var error = sigGenSerial.ReadAndClearError();
                    MessageBox.Show(this, error != null ? error.Message : "No data", "Generator");
                }
            });
        }

        /// <summary>
        /// Runs a change of the generator, showing what it refuses.
        /// </summary>
        private void change(Action action)
        {
            try
            {
                // Only exceptions thrown while action runs on this call are caught and shown; the
                // window stays open.
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Generator");
            }
        }
        #endregion

        #region Plots

        /// <summary>
        /// The data in counts of numBits bits; the generator's buffer is left as it is.
        /// </summary>
        private double[] toCounts(double[] data)
        {
            // The clone keeps the generator's own buffer unscaled for later requests.
            var counts = (double[])data.Clone();
            // With 16 bits the two values passed are 32768 and 65535; with 14 bits, 8192 and
            // 16383.
            SigGenMath.ScaleToCounts(counts, 1 << (numBits - 1), (1 << numBits) - 1);
            return counts;
        }

        /// <summary>
        /// The spectrum of the data over all N bins in dBFS, where a full-scale tone reads 0.
        /// </summary>
        public double[] Spectrum(double[] data)
        {
            var counts = toCounts(data);
            // Real and imaginary parts are interleaved, so each count goes to an even slot and
            // every odd slot stays zero.
            var complexData = new double[2 * counts.Length];
            for (int i = 0; i < counts.Length; ++i)
                complexData[2 * i] = counts[i];
            var mag = SigGenMath.ComplexToMag(KissFft.Forward(complexData));
            for (int i = 0; i < mag.Length; ++i)
                mag[i] /= mag.Length;
            SigGenMath.DBFS(mag, 1 << (numBits - 1));
            return mag;
        }

        private Point plotLocation
        {
            // The form's top-right corner, so a plot opens beside the window rather than over it.
            get { return new Point(Right, Top); }
        }

        private void timePlotMenuItem_Click(object sender, EventArgs e)
        {
            change(() => RequestData(data => TimePlot.Plot(toCounts(data), SampleFrequency, plotLocation, "Time Plot", dualPortCheck.Checked)));
        }

        private void spectrumMenuItem_Click(object sender, EventArgs e)
        {
            change(() => RequestData(data => FreqPlot.Plot(Spectrum(data), SampleFrequency, plotLocation, "Spectrum")));
        }
        #endregion

        #region Waves

        private void addRows(IList<WaveParams> waves)
        {
            foreach (var waveParams in waves)
            {
                // The ContainsKey test keeps a wave whose definition file is gone from throwing,
                // and leaves its bandwidth editable.
                bool isFixed = waveParams.Type == WaveType.ParamFile && waveDefs.ContainsKey(waveParams.FileName)
                    && waveDefs[waveParams.FileName].IsFixedBandwidth;
                // Every row is created checked, so each wave added here also goes into the
                // generator.
                var row = new WaveParamsRow(waveParams, true, isFixed, NumSamples, SampleFrequency);
                row.ValueChanged += new WaveParamsRowValueChangedEventHandler(row_ValueChanged);
                rowsPanel.Controls.Add(row);
                // Loading waves with IDs 3 and 7 leaves nextID at 8 or more.
                nextID = Math.Max(nextID, waveParams.ID + 1);
            }
            // The new rows are the last waves.Count controls: with 2 rows present and 3 added, the
            // first 2 are skipped.
            change(() => addWaves(Rows.Skip(rowsPanel.Controls.Count - waves.Count).Select(r => r.WaveParams).ToList()));
        }

        private void addWave(WaveType type, string file)
        {
            // addRows raises nextID past the ID used here.
            addRows(new[] { SigGenMath.MakeDefaultWaveParams(SampleFrequency, NumSamples, nextID, type, waveDefs, file, true, true) });
        }

        private void row_ValueChanged(object sender, WaveParamsRowValueChangedEventArgs args)
        {
            // Row changes made by the window itself, such as unchecking on out of memory, are
            // ignored.
            if (isInternalChange)
                return;
            change(() =>
            {
                // Editing a checked row removes its old wave and adds the new one; checking only
                // adds, unchecking only removes, and editing an unchecked row does nothing.
                if (args.WasChecked)
                    removeWaves(new[] { args.OldWaveParams });
                if (args.IsChecked)
                    addWaves(new[] { args.NewWaveParams });
            });
        }

        private void clearRows()
        {
            // With no rows left, the restart re-adds no waves and only resets the generator.
            rowsPanel.Controls.Clear();
            restartGenerator();
        }

        public void SaveWaves(string path)
        {
            // Every row is written, checked or not; when loaded back, addRows makes them all
            // checked.
            File.WriteAllLines(path, Rows.Select(r => r.WaveParams.SaveToString()));
        }

        public void OpenWaves(string path)
        {
            // The whole file is parsed before the rows are cleared, so a line that fails to load
            // leaves the current rows in place.
            var waves = File.ReadAllLines(path).Where(l => l.Trim().Length > 0).Select(WaveParams.LoadFromString).ToList();
            clearRows();
            addRows(waves);
        }
        #endregion

        #region DAC

        /// <summary>
        /// Steps the header through the given sample counts, keeping the count nearest below the
        /// current one.
        /// </summary>
        private void setSizes(int[] newSizes)
        {
            // Found before sizes is replaced, because NumSamples reads the old table. With new
            // sizes 4096, 8192 and 32768 and 16384 current, the index is 1; when every new size is
            // larger, FindLastIndex gives -1 and the index becomes 0.
            int index = Math.Max(0, Array.FindLastIndex(newSizes, n => n <= NumSamples));
            sizes = newSizes;
            // A lowered Maximum or a new Value raises the header's event; the restart is done once
            // below.
            isInternalChange = true;
            numSamplesUpdown.Maximum = sizes.Length - 1;
            numSamplesUpdown.Value = index;
            numSamplesUpdown.UpdateCallback = i => sizes[i].ToString();
            isInternalChange = false;
            // Called by hand once the flag is clear, so the rows are rescaled and the generator
            // restarted exactly once.
            header_ValueChanged(this, EventArgs.Empty);
        }

        private void connectButton_Click(object sender, EventArgs e)
        {
            // Any previous DAC is disposed before a new search starts, so its controls are
            // disabled until connectFinished.
            if (dac != null)
                dac.Dispose();
            dac = null;
            dacControlsPanel.Enabled = false;
            connectButton.Enabled = false;
            cancelConnectButton.Enabled = true;
            connectProgress.Value = 0;
            dacNameLabel.Text = "Connecting...";
            // Reset before the thread starts, so a cancel from an earlier attempt does not stop
            // this one.
            connectCancelled = false;
            // Background thread, so it does not keep the program alive on exit; progress and the
            // result come back through BeginInvoke to run on the UI thread.
            new Thread(() => DAC.Connect(
                progress => BeginInvoke((Action)(() => connectProgress.Value = progress)),
                () => connectCancelled,
                (connected, error) => BeginInvoke((Action)(() => connectFinished(connected, error)))))
            { IsBackground = true }.Start();
        }

        private void cancelConnectButton_Click(object sender, EventArgs e)
        {
            connectCancelled = true;
        }

        /// <summary>
        /// Takes the connected DAC, or shows why there is none and offers the driver when no board
        /// was found.
        /// </summary>
        private void connectFinished(IDAC connected, Exception error)
        {
            connectButton.Enabled = true;
            cancelConnectButton.Enabled = false;
            if (error != null)
            {
                dacNameLabel.Text = error is NoDeviceException ? "No board found" : error.Message;
                // No board found opens the driver installer prompt.
                if (error is NoDeviceException)
                    installDriversMenuItem_Click(this, EventArgs.Empty);
                return;
            }
            dac = connected;
            dacNameLabel.Text = dac.Name;
            dacControlsPanel.Enabled = true;
            // The registers are read before setSizes, so numBits is the DAC's own when the
            // generator restarts.
            showRegisters();
            setSizes(dac.Sizes);
        }

        private void showRegisters()
        {
            var registers = DAC.GetRegisterParams(dac.ReadAll());
            // The flag stops the controls set below from writing the same values back through
            // writeDac.
            isInternalChange = true;
            devicePowerCheck.Checked = registers.DevicePoweredUp;
            dacPowerCheck.Checked = registers.DacPoweredUp;
            dataEnableCheck.Checked = registers.DacDataEnabled;
            tempReadCheck.Checked = registers.TempReadEnabled;
            gainUpdown.Value = registers.GainAdjust;
            isInternalChange = false;
            Func<bool, string> onOff = on => on ? "on" : "off";
            registerStatusLabel.Text = string.Format("Clock {0}, LVDS clock {1}, LMX {2}, {3} bits",
                onOff(registers.ClockPresent), onOff(registers.LvdsClockPresent), onOff(registers.LmxEnabled), registers.NumBits);
            // numBits sets the count range for toCounts and Spectrum, and the amplitude of the
            // built-in on-chip patterns.
            numBits = registers.NumBits;
        }

        /// <summary>
        /// Writes through the DAC and shows its registers as read back.
        /// </summary>
        private void writeDac(Action write)
        {
            // Register displays set by showRegisters return here without writing.
            if (isInternalChange)
                return;
            try
            {
                write();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "DAC");
            }
            // Registers are read back even after a failed write, so the controls show the DAC's
            // actual state.
            showRegisters();
        }

        private void devicePowerCheck_CheckedChanged(object sender, EventArgs e)
        {
            writeDac(() => dac.PowerUpDevice(devicePowerCheck.Checked));
        }

        private void dacPowerCheck_CheckedChanged(object sender, EventArgs e)
        {
            writeDac(() => dac.PowerUpDac(dacPowerCheck.Checked));
        }

        private void dataEnableCheck_CheckedChanged(object sender, EventArgs e)
        {
            writeDac(() => dac.EnableData(dataEnableCheck.Checked));
        }

        private void tempReadCheck_CheckedChanged(object sender, EventArgs e)
        {
            writeDac(() => dac.EnableTemperatureRead(tempReadCheck.Checked));
        }

        private void gainUpdown_ValueChanged(object sender, EventArgs e)
        {
            writeDac(() => dac.AdjustGain((byte)gainUpdown.Value));
        }

        /// <summary>
        /// Sends the data in counts of the DAC's bits when its FPGA is ready, streamed when it is
        /// larger than one transfer, and shows the FPGA's status.
        /// </summary>
        public FpgaStatus SendToDac(double[] data)
        {
            // Scaled to counts with the DAC's bits, then each count is cast to a short sample.
            var samples = toCounts(data).Select(c => (short)c).ToArray();
            // Both sends check GetFpgaStatus first and hand it back instead of sending.
            FpgaStatus status;
            // Up to 65536 samples go in one call.
            if (samples.Length <= TransferSize)
                status = dac.SendToFPGA(samples, dualPortCheck.Checked);
            else
            {
                // The start call gets the total length; when it reports anything but OK, nothing
                // is streamed and that status is shown.
                status = dac.StartSendToFPGA(samples.Length, dualPortCheck.Checked);
                if (status == FpgaStatus.OK)
                {
                    for (int i = 0; i < samples.Length; i += TransferSize)
                    {
                        // 100000 samples go as 65536 and then 34464; 262144 go as four full
                        // chunks.
                        var chunk = new short[Math.Min(TransferSize, samples.Length - i)];
                        Array.Copy(samples, i, chunk, 0, chunk.Length);
                        dac.MiddleSendToFPGA(chunk);
                    }
                    dac.FinishSendToFPGA();
                }
            }
            fpgaStatusLabel.Text = "FPGA: " + status;
            return status;
        }

        private void sendButton_Click(object sender, EventArgs e)
        {
            // Sending through writeDac shows any DAC error and refreshes the registers afterwards.
            change(() => RequestData(data => writeDac(() => SendToDac(data))));
        }

        private void loadPatternButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                var pattern = new OnChipPatternDetails();
                try
                {
                    // filePattern changes only when the load succeeds; a failed load keeps the
                    // earlier pattern.
                    pattern.LoadPatternFile(dialog.FileName);
                    filePattern = pattern;
                    onChipCombo.SelectedIndex = onChipCombo.Items.IndexOf("File");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "On-Chip Pattern");
                }
            }
        }

        private void sendOnChipButton_Click(object sender, EventArgs e)
        {
            var pattern = filePattern;
            // Any choice but File builds a fresh pattern from the cycle count and the DAC's bits;
            // a text other than Sine or Square gives a triangle.
            if (onChipCombo.Text != "File")
            {
                pattern = new OnChipPatternDetails();
                int cycles = (int)cyclesNumeric.Value;
                if (onChipCombo.Text == "Sine")
                    pattern.SineWave(cycles, numBits);
                else if (onChipCombo.Text == "Square")
                    pattern.SquareWave(cycles, numBits);
                else
                    pattern.TriangleWave(cycles, numBits);
            }
            // Null only when File is chosen and no pattern has loaded yet.
            if (pattern == null)
                MessageBox.Show(this, "Load a pattern file first.", "On-Chip Pattern");
            else
                writeDac(() => dac.SendToOnChip(pattern.Data));
        }
        #endregion

        #region UI Interaction

        private void header_ValueChanged(object sender, EventArgs e)
        {
            if (isInternalChange)
                return;
            // The rows are rescaled first, because the restart re-adds their WaveParams, already
            // clamped to the new range.
            foreach (var row in Rows)
                row.SetNumSamplesAndSampleFreq(NumSamples, SampleFrequency);
            change(restartGenerator);
        }

        private void sineMenuItem_Click(object sender, EventArgs e)
        {
            addWave(WaveType.Sine, null);
        }

        private void noiseMenuItem_Click(object sender, EventArgs e)
        {
            addWave(WaveType.Noise, null);
        }

        private void multiChannelMenuItem_Click(object sender, EventArgs e)
        {
            using (var dialog = new AddMultiChannelDialog(nextID, SampleFrequency, NumSamples, waveDefs))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    addRows(dialog.Waves);
            }
        }

        private void clearMenuItem_Click(object sender, EventArgs e)
        {
            change(clearRows);
        }

        private void serialGeneratorMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // The restart cancels both generators and re-adds the checked waves to whichever one
            // is now chosen.
            change(restartGenerator);
        }

        private void openMenuItem_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = waveListFilter })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    change(() => OpenWaves(dialog.FileName));
            }
        }

        private void saveMenuItem_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = waveListFilter })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    SaveWaves(dialog.FileName);
            }
        }

        private const string waveListFilter = "Wave lists (*.txt)|*.txt|All files (*.*)|*.*";

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void temperatureMenuItem_Click(object sender, EventArgs e)
        {
            new TemperatureCalcDialog().Show(this);
        }

        private void installDriversMenuItem_Click(object sender, EventArgs e)
        {
            // The driver files go to a LanraLor folder under the user's temp path.
            Prompt.PromptInstallDrivers(Devices.Dc2085, Path.Combine(Path.GetTempPath(), "LanraLor", "Drivers"));
        }
        #endregion
    }
}
