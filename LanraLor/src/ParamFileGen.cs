/*
 * Generates band-limited random noise from a waveform type definition. It converts the wave's
 * attenuation and the definition's ripple from decibels into linear ratios. It then passes them,
 * with the centre frequency, bandwidth and envelope, to SigGenMath.GenerateMaskedSignal.
 * MaskElement is a plain frequency and attenuation pair.
 */
using System;
using System.Collections.Generic;

namespace Linear.LanraLor
{
    public class MaskElement
    {
        public double frequency;
        public double attenuation;
    }

    class ParamFileGen : WaveGen
    {
        private static System.Threading.ThreadLocal<Dictionary<string, WaveformTypeDefinition>> waveDefs =
            new System.Threading.ThreadLocal<Dictionary<string, WaveformTypeDefinition>>();

        private WaveformTypeDefinition waveType;
        private WaveParams waveParams;

        public ParamFileGen(WaveParams waveParams, int slot, WaveformTypeDefinition waveType)
            : base(waveParams, slot)
        {
            if (waveParams.Type != WaveType.ParamFile)
                throw new ApplicationException("Bug: wrong type for WaveParams");

            this.waveType = waveType;
            this.waveParams = waveParams;
        }

        public override bool Generate(double[] data, double sampleFrequency, Random rng, RemoveFunction remFun)
        {
            // Attenuation is a power ratio here (FromDB), as for noise, while sine uses FromDB20
            // for amplitude; 30 dB gives a power of 0.001.
            double power = Utils.Signal.FromDB(-WaveParams.Attenuation);
            // Ripple becomes the max-to-min ratio of the random per-bin powers in the band.
            double ripple = Utils.Signal.FromDB(waveType.Ripple);

            SigGenMath.GenerateMaskedSignal(data, sampleFrequency, waveParams.CenterFrequency,
                waveParams.Bandwidth, power, ripple, waveType.Envelope, rng);

            // Always reports no removal; remFun is never consulted.
            return false;
        }
    }
}
