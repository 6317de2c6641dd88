using System;
using System.Windows.Forms;

namespace Linear.LanraLor
{
    /// <summary>
    /// One wave of the main window: checked, it is in the generator; a changed value raises
    /// ValueChanged with the wave before and after.
    /// </summary>
    public partial class WaveParamsRow : UserControl
    {
        private WaveParams waveParams;
        private int numSamples;
        private double sampleFrequency;
        /// <summary>
        /// True while the row sets its own controls, so those changes raise no event.
        /// </summary>
        private bool isInternalChange = false;

        public event WaveParamsRowValueChangedEventHandler ValueChanged;

        public WaveParamsRow(WaveParams waveParams, bool isChecked, bool isFixedBandwidth, int numSamples, double sampleFrequency)
        {
            InitializeComponent();

            // Cleared again at the end of SetNumSamplesAndSampleFreq.
            isInternalChange = true;
            this.waveParams = waveParams;
            typeLabel.Text = waveParams.TypeString;
            inGeneratorCheck.Checked = isChecked;
            attenuationNumeric.Value = (decimal)waveParams.Attenuation;
            centerFreqControl.ReadOnly = waveParams.Type == WaveType.Noise;
            bandwidthFreqControl.ReadOnly = waveParams.Type != WaveType.ParamFile || isFixedBandwidth;
            SetNumSamplesAndSampleFreq(numSamples, sampleFrequency);
        }

        public WaveParams WaveParams
        {
            get { return waveParams; }
        }

        public bool Checked
        {
            get { return inGeneratorCheck.Checked; }
            set { inGeneratorCheck.Checked = value; }
        }

        /// <summary>
        /// Sets the frequency boxes up as AddMultiChannelDialog sets its own; values outside the
        /// new range are clamped into the row's wave without an event.
        /// </summary>
        public void SetNumSamplesAndSampleFreq(int numSamples, double sampleFrequency)
        {
            this.numSamples = numSamples;
            this.sampleFrequency = sampleFrequency;
            isInternalChange = true;
            foreach (var control in new[] { centerFreqControl, bandwidthFreqControl })
            {
                control.IsCoherent = false;
                control.ForceOddBin = false;
                control.NumSamples = numSamples;
                control.SampleFrequency = sampleFrequency;
            }
            centerFreqControl.MaxFrequency = sampleFrequency / 2;
            centerFreqControl.DesiredFrequency = waveParams.CenterFrequency;
            bandwidthFreqControl.MaxFrequency = SigGenMath.GetMaxBandwidth(numSamples, sampleFrequency, centerFreqControl.Value);
            bandwidthFreqControl.DesiredFrequency = waveParams.Bandwidth;
            waveParams = currentWaveParams();
            isInternalChange = false;
        }

        private WaveParams currentWaveParams()
        {
            return new WaveParams(waveParams.ID, waveParams.Type, centerFreqControl.Value,
                bandwidthFreqControl.Value, (double)attenuationNumeric.Value, waveParams.FileName);
        }

        private void value_Changed(object sender, EventArgs e)
        {
            if (isInternalChange)
                return;

            isInternalChange = true;
            bandwidthFreqControl.MaxFrequency = SigGenMath.GetMaxBandwidth(numSamples, sampleFrequency, centerFreqControl.Value);
            isInternalChange = false;

            var oldWaveParams = waveParams;
            var newWaveParams = currentWaveParams();
            bool wasChecked = sender == inGeneratorCheck ? !Checked : Checked;
            // A box raises its event on every commit, also when nothing changed; the generator
            // knows the wave by its WaveParams, which stays the same then.
            if (sender != inGeneratorCheck && oldWaveParams.SaveToString() == newWaveParams.SaveToString())
                return;
            waveParams = newWaveParams;

            if (ValueChanged != null)
                ValueChanged(this, new WaveParamsRowValueChangedEventArgs(oldWaveParams, waveParams, wasChecked, Checked));
        }
    }
}
