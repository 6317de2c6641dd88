using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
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

        private Dictionary<string, WaveformTypeDefinition> waveDefs;
        private SigGen sigGen;
        private SigGenSerial sigGenSerial;
        /// <summary>
        /// The sample counts the header steps through: powers of two until a DAC gives its Sizes.
        /// </summary>
        private int[] sizes = Enumerable.Range(10, 15).Select(i => 1 << i).ToArray();
        private int nextID = 0;
        /// <summary>
        /// Bits of a sample: 16 until a DAC gives its own.
        /// </summary>
        private int numBits = 16;
        /// <summary>
        /// True while the window changes rows itself, so their events do not reach the generator.
        /// </summary>
        private bool isInternalChange = false;

        public MainForm()
        {
            InitializeComponent();

            waveDefs = ReadWaveDefinitions(Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), WaveDefsFolder));
            int index = wavesMenu.DropDownItems.IndexOf(multiChannelMenuItem);
            foreach (var name in waveDefs.Keys)
                wavesMenu.DropDownItems.Insert(index++, new ToolStripMenuItem(name, null, (s, e) => addWave(WaveType.ParamFile, name)));

            numSamplesUpdown.Maximum = sizes.Length - 1;
            numSamplesUpdown.Value = Array.IndexOf(sizes, 65536);
            numSamplesUpdown.UpdateCallback = i => sizes[i].ToString();

            sigGen = new SigGen(this, NumSamples, SampleFrequency, waveDefs);
            sigGenSerial = new SigGenSerial(this, NumSamples, SampleFrequency, waveDefs);

            // Wired once the header holds its defaults.
            numSamplesUpdown.ValueChanged += new UpdownTextBox.ValueChangedEventHandler(header_ValueChanged);
            sampleFrequencyNumeric.ValueChanged += new EventHandler(header_ValueChanged);
        }

        public int NumSamples
        {
            get { return sizes[numSamplesUpdown.Value]; }
        }

        public double SampleFrequency
        {
            get { return (double)sampleFrequencyNumeric.Value * 1e6; }
        }

        public IEnumerable<WaveParamsRow> Rows
        {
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
            foreach (var file in Directory.GetFiles(folder, "*.txt").OrderBy(f => f))
            {
                var def = new WaveformTypeDefinition { Name = Path.GetFileNameWithoutExtension(file) };
                var points = new List<double[]>();
                foreach (var line in File.ReadAllLines(file))
                {
                    var pair = line.Split('=');
                    if (line.TrimStart().StartsWith("#") || pair.Length != 2)
                        continue;
                    string value = pair[1].Trim();
                    switch (pair[0].Trim())
                    {
                        case "Bandwidth": def.Bandwidth = number(value); break;
                        case "IsFixedBandwidth": def.IsFixedBandwidth = bool.Parse(value); break;
                        case "FrequencyOffset": def.FrequencyOffset = number(value); break;
                        case "IsFixedFrequencyOffset": def.IsFixedFrequencyOffset = bool.Parse(value); break;
                        case "Ripple": def.Ripple = number(value); break;
                        case "Attenuation": def.Attenuation = number(value); break;
                        case "Point": points.Add(value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(number).ToArray()); break;
                        default: throw new FormatException(file + ": unknown line \"" + line + "\"");
                    }
                }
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
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Tells the user, cancels the generator and unchecks the waves.
        /// </summary>
        public void HandleOutOfMemory(int index)
        {
            MessageBox.Show(this, "Out of memory: the waves were taken out of the generator. Choose fewer samples.", "Out of Memory");
            cancelGenerator();
            isInternalChange = true;
            foreach (var row in Rows)
                row.Checked = false;
            isInternalChange = false;
        }

        #region Generator

        private void addWaves(IList<WaveParams> waves)
        {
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
            sigGen.Cancel();
            sigGenSerial.Cancel();
        }

        /// <summary>
        /// Starts the chosen generator anew at the header's size and adds the checked waves again.
        /// </summary>
        private void restartGenerator()
        {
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
            if (!isSerial)
            {
                sigGen.RequestData(dataFun);
                return;
            }
            sigGenSerial.RequestData(data =>
            {
                if (data != null)
                    dataFun(data);
                else
                {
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
            var counts = (double[])data.Clone();
            SigGenMath.ScaleToCounts(counts, 1 << (numBits - 1), (1 << numBits) - 1);
            return counts;
        }

        /// <summary>
        /// The spectrum of the data over all N bins in dBFS, where a full-scale tone reads 0.
        /// </summary>
        public double[] Spectrum(double[] data)
        {
            var counts = toCounts(data);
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
            get { return new Point(Right, Top); }
        }

        private void timePlotMenuItem_Click(object sender, EventArgs e)
        {
            change(() => RequestData(data => TimePlot.Plot(toCounts(data), SampleFrequency, plotLocation, "Time Plot")));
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
                bool isFixed = waveParams.Type == WaveType.ParamFile && waveDefs.ContainsKey(waveParams.FileName)
                    && waveDefs[waveParams.FileName].IsFixedBandwidth;
                var row = new WaveParamsRow(waveParams, true, isFixed, NumSamples, SampleFrequency);
                row.ValueChanged += new WaveParamsRowValueChangedEventHandler(row_ValueChanged);
                rowsPanel.Controls.Add(row);
                nextID = Math.Max(nextID, waveParams.ID + 1);
            }
            change(() => addWaves(Rows.Skip(rowsPanel.Controls.Count - waves.Count).Select(r => r.WaveParams).ToList()));
        }

        private void addWave(WaveType type, string file)
        {
            addRows(new[] { SigGenMath.MakeDefaultWaveParams(SampleFrequency, NumSamples, nextID, type, waveDefs, file, true, true) });
        }

        private void row_ValueChanged(object sender, WaveParamsRowValueChangedEventArgs args)
        {
            if (isInternalChange)
                return;
            change(() =>
            {
                if (args.WasChecked)
                    removeWaves(new[] { args.OldWaveParams });
                if (args.IsChecked)
                    addWaves(new[] { args.NewWaveParams });
            });
        }

        private void clearRows()
        {
            rowsPanel.Controls.Clear();
            restartGenerator();
        }

        public void SaveWaves(string path)
        {
            File.WriteAllLines(path, Rows.Select(r => r.WaveParams.SaveToString()));
        }

        public void OpenWaves(string path)
        {
            var waves = File.ReadAllLines(path).Where(l => l.Trim().Length > 0).Select(WaveParams.LoadFromString).ToList();
            clearRows();
            addRows(waves);
        }
        #endregion

        #region UI Interaction

        private void header_ValueChanged(object sender, EventArgs e)
        {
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
            Prompt.PromptInstallDrivers(Devices.Dc2085, Path.Combine(Path.GetTempPath(), "LanraLor", "Drivers"));
        }
        #endregion
    }
}
