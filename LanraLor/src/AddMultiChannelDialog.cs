/*
 * Collects settings for a block of evenly spaced channels and turns them into one WaveParams per
 * channel. The constructor fills the read-only sample fields, primes the three frequency controls
 * and lists the waveform definitions after the built-in Sine entry. Picking a type loads that
 * type's defaults without overwriting values the user has already edited, which the *Set flags and
 * isInternalChange track together. OK checks the layout against zero frequency, the channel
 * spacing and the Nyquist limit. Only when all three checks pass does it fill Waves and set
 * DialogResult to OK for the caller to read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Linear.Utils;


namespace Linear.LanraLor
{
    public class AddMultiChannelDialog : Form
    {
        /// <summary>
        /// First channel ID; channel i gets startID + i.
        /// </summary>
        private int startID = 0;
        private double sampleFrequency = 0;
        private int numSamples = 0;
        /// <summary>
        /// Waveform definitions; a non-Sine selection is looked up here by the name shown in the
        /// type combo.
        /// </summary>
        private Dictionary<string, WaveformTypeDefinition> waveDefs = null;

        /// <summary>
        /// Result array with one entry per channel, meant to be read by the caller after
        /// DialogResult is OK.
        /// </summary>
        public WaveParams[] Waves;        
        
        /// <summary>
        /// These flags record that the user, not the code, changed a field, so a later waveform
        /// type change keeps the user's value.
        /// </summary>
        private bool attenuationSet = false;
        private bool bandwidthSet = false;
        private bool centerFrequencySet = false;        
        private bool frequencyOffsetSet = false;
        /// <summary>
        /// Channel spacing default. It is replaced by the selected definition's FrequencyOffset
        /// whenever a non-Sine type is picked, and it keeps that value after switching back to
        /// Sine.
        /// </summary>
        private double freqOffset = 50e6;

        /// <summary>
        /// Both this and forceOddBin are set to false in the constructor before any control reads
        /// them.
        /// </summary>
        private bool isCoherent = true;
        private bool forceOddBin = true;
        /// <summary>
        /// True while the form is setting values in the UI; prevents change events from occuring (e.g. change bandwdith overriden flag)
        /// </summary>
        private bool isInternalChange = false;

        // parameter tags to get values from dialog
        private WaveType waveType = WaveType.Sine;
        /// <summary>
        /// Null for Sine; otherwise the selected definition's name, passed into each WaveParams.
        /// </summary>
        private string file = null;

        
        private TextBox numSamplesText;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox sampleFrequencyText;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox waveformTypeCombo;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown attenuationNumeric;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown numChannelsNumeric;
        private System.Windows.Forms.Button okButton;

        private FrequencyControl centerFreqControl;
        private FrequencyControl bandwidthFreqControl;
        private FrequencyControl offsetFreqControl;        
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public AddMultiChannelDialog(int startID, double sampleFrequency, int numSamples, Dictionary<string, WaveformTypeDefinition> waveDefs)
        {            
            // Must run first, because it creates the controls configured below and attaches the
            // center and offset ValueChanged handlers.
            InitializeComponent();            
            
            isInternalChange = true;    // true while the constructor initializes the controls

            this.startID = startID;
            this.numSamples = numSamples;
            this.sampleFrequency = sampleFrequency;
            this.waveDefs = waveDefs;

            isCoherent = false;
            forceOddBin = false;

            // control initialization (dependent on current header)
            numSamplesText.Text = numSamples.ToString();
            sampleFrequencyText.Text = Signal.Hz(sampleFrequency);

            // If these assignments raise ValueChanged, isInternalChange keeps them from counting
            // as user edits.
            centerFreqControl.IsCoherent = isCoherent;
            // waveType is still Sine at this point, so this reduces to forceOddBin, which is
            // false.
            centerFreqControl.ForceOddBin = forceOddBin && waveType != WaveType.ParamFile;
            centerFreqControl.NumSamples = numSamples;
            centerFreqControl.SampleFrequency = sampleFrequency;
            centerFreqControl.DesiredFrequency = 600e6;

            bandwidthFreqControl.IsCoherent = isCoherent;
            bandwidthFreqControl.ForceOddBin = false;
            bandwidthFreqControl.NumSamples = numSamples;
            bandwidthFreqControl.SampleFrequency = sampleFrequency;
            bandwidthFreqControl.DesiredFrequency = 0;

            offsetFreqControl.IsCoherent = isCoherent;
            offsetFreqControl.ForceOddBin = false;
            offsetFreqControl.NumSamples = numSamples;
            offsetFreqControl.SampleFrequency = sampleFrequency;
            offsetFreqControl.DesiredFrequency = freqOffset;

            // Definitions are appended after the "Sine" item added in InitializeComponent, so
            // index 0 is Sine and every other index is a definition.
            foreach (KeyValuePair<string, WaveformTypeDefinition> defEntry in waveDefs)
            {
                waveformTypeCombo.Items.Add(defEntry.Value.Name);
            }

            isInternalChange = false;
        }

        /// <summary>
        /// Runs only after the Load handler attaches it. It enables OK because a type is now
        /// chosen, then applies defaults from MakeDefaultWaveParams to fields the user has not
        /// edited.
        /// </summary>
        private void waveformTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            okButton.Enabled = true;

            waveType = WaveType.Sine;
            file = null;

            bool fixedBandwidth = true;
            bool fixedOffset = false;

            int index = waveformTypeCombo.SelectedIndex;
            if (index != 0)
            {
                waveType = WaveType.ParamFile;
                file = waveformTypeCombo.SelectedItem as string;
                // The displayed name is used as the dictionary key, so each definition's Name must
                // equal its key or this lookup throws KeyNotFoundException.
                fixedBandwidth = waveDefs[file].IsFixedBandwidth;
                freqOffset = waveDefs[file].FrequencyOffset;
                fixedOffset = waveDefs[file].IsFixedFrequencyOffset;
                centerFreqControl.ForceOddBin = false;
            }
            else
            {
                waveType = WaveType.Sine;
                file = null;
                fixedBandwidth = true;
                fixedOffset = false; 
                centerFreqControl.ForceOddBin = forceOddBin;
            }

            // Supplies the default attenuation and bandwidth for the selected type, used below.
            WaveParams defWave = SigGenMath.MakeDefaultWaveParams(sampleFrequency, numSamples, 0, waveType, waveDefs, file, false, false);
            
            // Guards the programmatic assignments below so the value-changed handlers do not set
            // the user flags.
            isInternalChange = true;

            // set current attenuation if not yet set
            if (!attenuationSet)
            {
                attenuationNumeric.Value = (decimal)defWave.Attenuation;
            }

            // set current center frequency if not yet set
            if (!centerFrequencySet)
            {
                centerFreqControl.DesiredFrequency = 600e6;
            }

            // set defaulst from the selected waveform
            if (fixedBandwidth)                                
            {                
                // Fixed-bandwidth types always take the definition's bandwidth and lock the field,
                // even if the user edited it earlier.
                bandwidthFreqControl.DesiredFrequency = defWave.Bandwidth;                
                bandwidthFreqControl.ReadOnly = true;
            }
            else
            {                                
                bandwidthFreqControl.ReadOnly = false;
                if (!bandwidthSet)
                {   // only set the defaults if it hasn't yet been set by the user
                    bandwidthFreqControl.DesiredFrequency = defWave.Bandwidth;                  
                    // The cap depends on the current center frequency;
                    // centerFreqControl_ValueChanged recomputes it whenever the center moves.
                    bandwidthFreqControl.MaxFrequency = SigGenMath.GetMaxBandwidth(numSamples, sampleFrequency, centerFreqControl.Value);
                }
            }

            // Same rule as bandwidth: a fixed offset is forced and locked, while a free one is
            // only defaulted if untouched.
            if (fixedOffset)
            {
                offsetFreqControl.DesiredFrequency = freqOffset;
                offsetFreqControl.ReadOnly = true;
            }
            else
            {
                offsetFreqControl.ReadOnly = false;                
                if (!frequencyOffsetSet)
                {
                    offsetFreqControl.DesiredFrequency = freqOffset;
                }
            }

            isInternalChange = false;
        }

        /// <summary>
        /// Ok button pressed event handler
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // The read-only boxes were filled from the constructor arguments, so int.Parse and
            // Signal.Hz recover those values.
            int n = int.Parse(numSamplesText.Text);
            double sampleFreq = Signal.Hz(sampleFrequencyText.Text);
            double atten = (double)attenuationNumeric.Value;            
            double centerFreq = centerFreqControl.Value;
            double bandwidth = bandwidthFreqControl.Value;
            int numChannels = (int)numChannelsNumeric.Value;
            double channelOffset = offsetFreqControl.Value;            

            // spread channels evenly about the center frequency
            double channelStart = centerFreq - channelOffset * (numChannels - 1) / 2;
            // The first channel after coherent adjustment, used for the lower-edge check. For
            // example, with center 600 MHz, spacing 50 MHz and 8 channels, channelStart = 600 -
            // 50*7/2 = 425 MHz, and the channels sit near 425, 475, … 775 MHz.
            double actualFreq = FrequencyControl.MakeCoherent(n, sampleFreq, channelStart, true);

            // check that the first channel does not extend below zero frequency
            if (actualFreq - bandwidth / 2 < 0)
            {
                MessageBox.Show("Channel frequency offset is too large for the number of channels and center frequency");
            }
            else if (channelOffset < bandwidth)
            {
                // A spacing narrower than the bandwidth would make neighbouring channels overlap.
                MessageBox.Show("Channel frequency offset is smaller than bandwidth");
            }
            else
            {
                // Waves is filled before the Nyquist check, so on that failure it holds the
                // rejected channels while the dialog stays open.
                Waves = new WaveParams[numChannels];

                // create waveform params for all channels
                for (int i = 0; i < numChannels; i++)
                {
                    // Each frequency is made coherent from its own ideal position, channelStart +
                    // i * spacing, so rounding does not accumulate across channels.
                    double freq = FrequencyControl.MakeCoherent(n, sampleFreq, channelStart + i * channelOffset, true);
                    Waves[i] = new WaveParams(startID + i, waveType, freq, bandwidth, atten, file);
                }

                // check that last channel fits within nyquist band
                if (Waves[numChannels - 1].CenterFrequency + bandwidth / 2 > sampleFreq / 2)
                {
                    MessageBox.Show("Channel frequency offset is too large for the number of channels and center frequency");
                }
                else                
                    this.DialogResult = DialogResult.OK;
            }
        }
       
        #region UI Interaction        
        /// <summary>
        /// Every center change, including internal ones, updates the bandwidth maximum; only user
        /// edits set the flag.
        /// </summary>
        private void centerFreqControl_ValueChanged(object sender, EventArgs e)
        {
            bandwidthFreqControl.MaxFrequency = SigGenMath.GetMaxBandwidth(numSamples, sampleFrequency, centerFreqControl.Value);

            if (!isInternalChange)            
                centerFrequencySet = true;            
        }

        private void attenuationNumeric_ValueChanged(object sender, EventArgs e)
        {
            if (!isInternalChange)            
                attenuationSet = true;            
        }

        private void bandwidthControl_ValueChanged(object sender, EventArgs e)
        {
            if (!isInternalChange)
                bandwidthSet = true;
        }

        private void offsetFreqControl_ValueChanged(object sender, EventArgs e)
        {
            if (!isInternalChange)
                frequencyOffsetSet = true;
        }
        #endregion
               

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The combo starts with the single Sine item and OK starts disabled until a type is
        /// selected. The frequency control values set here are replaced by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddMultiChannelDialog));
            this.numSamplesText = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.sampleFrequencyText = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.waveformTypeCombo = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.attenuationNumeric = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.numChannelsNumeric = new System.Windows.Forms.NumericUpDown();
            this.okButton = new System.Windows.Forms.Button();
            this.offsetFreqControl = new Linear.Utils.FrequencyControl();
            this.bandwidthFreqControl = new Linear.Utils.FrequencyControl();
            this.centerFreqControl = new Linear.Utils.FrequencyControl();
            ((System.ComponentModel.ISupportInitialize)(this.attenuationNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numChannelsNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // numSamplesText
            // 
            this.numSamplesText.Location = new System.Drawing.Point(12, 25);
            this.numSamplesText.Name = "numSamplesText";
            this.numSamplesText.ReadOnly = true;
            this.numSamplesText.Size = new System.Drawing.Size(138, 20);
            this.numSamplesText.TabIndex = 0;
            this.numSamplesText.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Number of Samples";
            // 
            // sampleFrequencyText
            // 
            this.sampleFrequencyText.Location = new System.Drawing.Point(164, 25);
            this.sampleFrequencyText.Name = "sampleFrequencyText";
            this.sampleFrequencyText.ReadOnly = true;
            this.sampleFrequencyText.Size = new System.Drawing.Size(133, 20);
            this.sampleFrequencyText.TabIndex = 0;
            this.sampleFrequencyText.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(164, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(126, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Sample Frequency (MHz)";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(31, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Type";
            // 
            // waveformTypeCombo
            // 
            this.waveformTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.waveformTypeCombo.FormattingEnabled = true;
            this.waveformTypeCombo.Items.AddRange(new object[] {
            "Sine"});
            this.waveformTypeCombo.Location = new System.Drawing.Point(12, 65);
            this.waveformTypeCombo.Name = "waveformTypeCombo";
            this.waveformTypeCombo.Size = new System.Drawing.Size(138, 21);
            this.waveformTypeCombo.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(164, 49);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(91, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Attenuation (dBfs)";
            // 
            // attenuationNumeric
            // 
            this.attenuationNumeric.DecimalPlaces = 4;
            this.attenuationNumeric.Location = new System.Drawing.Point(164, 65);
            this.attenuationNumeric.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.attenuationNumeric.Name = "attenuationNumeric";
            this.attenuationNumeric.Size = new System.Drawing.Size(133, 20);
            this.attenuationNumeric.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 92);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(122, 13);
            this.label7.TabIndex = 10;
            this.label7.Text = "Center Frequency (MHz)";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(164, 92);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(88, 13);
            this.label8.TabIndex = 11;
            this.label8.Text = "Bandwidth (MHz)";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 135);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(103, 13);
            this.label9.TabIndex = 13;
            this.label9.Text = "Number of Channels";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(164, 134);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(119, 13);
            this.label10.TabIndex = 14;
            this.label10.Text = "Channel Spacing (MHz)";
            // 
            // numChannelsNumeric
            // 
            this.numChannelsNumeric.Location = new System.Drawing.Point(13, 151);
            this.numChannelsNumeric.Maximum = new decimal(new int[] {
            512,
            0,
            0,
            0});
            this.numChannelsNumeric.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numChannelsNumeric.Name = "numChannelsNumeric";
            this.numChannelsNumeric.Size = new System.Drawing.Size(137, 20);
            this.numChannelsNumeric.TabIndex = 4;
            this.numChannelsNumeric.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            // 
            // okButton
            // 
            this.okButton.Enabled = false;
            this.okButton.Location = new System.Drawing.Point(219, 194);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // offsetFreqControl
            // 
            this.offsetFreqControl.DesiredFrequency = 6042480.46875;
            this.offsetFreqControl.ForceOddBin = true;
            this.offsetFreqControl.IsCoherent = true;
            this.offsetFreqControl.Location = new System.Drawing.Point(164, 150);
            this.offsetFreqControl.MaxFrequency = 1199230957.03125;
            this.offsetFreqControl.Name = "offsetFreqControl";
            this.offsetFreqControl.NumSamples = 65536;
            this.offsetFreqControl.SampleFrequency = 2400000000D;
            this.offsetFreqControl.Size = new System.Drawing.Size(133, 20);
            this.offsetFreqControl.TabIndex = 5;
            this.offsetFreqControl.Text = "6.042480469";
            this.offsetFreqControl.ValueChanged += new System.EventHandler(this.offsetFreqControl_ValueChanged);
            // 
            // bandwidthFreqControl
            // 
            this.bandwidthFreqControl.DesiredFrequency = 5017089.84375;
            this.bandwidthFreqControl.ForceOddBin = true;
            this.bandwidthFreqControl.IsCoherent = true;
            this.bandwidthFreqControl.Location = new System.Drawing.Point(164, 108);
            this.bandwidthFreqControl.MaxFrequency = 1199230957.03125;
            this.bandwidthFreqControl.Name = "bandwidthFreqControl";
            this.bandwidthFreqControl.NumSamples = 65536;
            this.bandwidthFreqControl.SampleFrequency = 2400000000D;
            this.bandwidthFreqControl.Size = new System.Drawing.Size(133, 20);
            this.bandwidthFreqControl.TabIndex = 3;
            this.bandwidthFreqControl.Text = "5.017089844";
            // 
            // centerFreqControl
            // 
            this.centerFreqControl.DesiredFrequency = 600036621.09375;
            this.centerFreqControl.ForceOddBin = true;
            this.centerFreqControl.IsCoherent = true;
            this.centerFreqControl.Location = new System.Drawing.Point(13, 108);
            this.centerFreqControl.MaxFrequency = 1199230957.03125;
            this.centerFreqControl.Name = "centerFreqControl";
            this.centerFreqControl.NumSamples = 65536;
            this.centerFreqControl.SampleFrequency = 2400000000D;
            this.centerFreqControl.Size = new System.Drawing.Size(137, 20);
            this.centerFreqControl.TabIndex = 2;
            this.centerFreqControl.Text = "600.036621094";
            this.centerFreqControl.ValueChanged += new System.EventHandler(this.centerFreqControl_ValueChanged);
            // 
            // AddMultiChannelDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(309, 229);
            this.Controls.Add(this.offsetFreqControl);
            this.Controls.Add(this.bandwidthFreqControl);
            this.Controls.Add(this.centerFreqControl);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.numChannelsNumeric);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.attenuationNumeric);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.waveformTypeCombo);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.sampleFrequencyText);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numSamplesText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AddMultiChannelDialog";
            this.Text = "Add Multi-Channel Waveform";
            this.Load += new System.EventHandler(this.AddMultiChannelDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.attenuationNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numChannelsNumeric)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Attached only after the constructor has finished, so populating the combo and setting
        /// initial values there cannot trigger the defaults logic or set user flags.
        /// </summary>
        private void AddMultiChannelDialog_Load(object sender, EventArgs e)
        {
            this.waveformTypeCombo.SelectedIndexChanged += new EventHandler(waveformTypeCombo_SelectedIndexChanged);
            this.attenuationNumeric.ValueChanged += new EventHandler(attenuationNumeric_ValueChanged);
            this.bandwidthFreqControl.ValueChanged += new EventHandler(bandwidthControl_ValueChanged);
            this.offsetFreqControl.ValueChanged += new EventHandler(offsetFreqControl_ValueChanged);
        }
    }
}
