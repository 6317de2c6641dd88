/*
 * Fills the buffer with standard normal samples drawn through the given Random. It returns true
 * without scaling if the remove callback asks for that. Otherwise it rescales the samples so their
 * mean square matches the linear power of the negated attenuation.
 */
using MathNet.Numerics.Distributions;
using System;

namespace Linear.LanraLor
{
    class NoiseGen : WaveGen
    {
        public NoiseGen(WaveParams waveParams, int slot)
            : base(waveParams, slot)
        {
            if (waveParams.Type != WaveType.Noise)
                throw new ApplicationException("Bug: wrong type for WaveParams");
        }

        public override bool Generate(double[] data, double sampleFrequency, Random rng, RemoveFunction remFun)
        {
            int n = data.Length;
            var normDist = new Normal(rng);

            double meanSquared = 0.0;
            for (int i = 0; i < n; ++i)
            {
                data[i] = normDist.Sample();
                meanSquared += data[i] * data[i];
            }

            // The callback runs only after generation. When it returns true, the raw noise is left
            // in data and no scaling is done.
            if (remFun(this))
                return true;

            meanSquared /= n;

            double pAttenuated = Utils.Signal.FromDB(-WaveParams.Attenuation);
            double scale = Math.Sqrt(pAttenuated / meanSquared);

            for (int i = 0; i < n; ++i)
                data[i] *= scale;

            return false;
        }
    }
}
