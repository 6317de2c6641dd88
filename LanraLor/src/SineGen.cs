/*
 * Generates a sine wave into a slot's buffer, only for sine-type WaveParams, with its amplitude
 * taken from the negated attenuation.
 */
using System;
using Linear.Utils;

namespace Linear.LanraLor
{
	class SineGen: WaveGen
	{
        public SineGen(WaveParams waveParams, int slot)
            : base(waveParams, slot)
		{
			if (waveParams.Type != WaveType.Sine)
				throw new ApplicationException("Bug: wrong type for WaveParams");
		}

        public override bool Generate(double[] data, double sampleFrequency, Random rng, RemoveFunction remFun)
        {
            double amplitude = Signal.FromDB20(-WaveParams.Attenuation);

            SigGenMath.GenerateSineWave(data, sampleFrequency, WaveParams.CenterFrequency, amplitude, rng);
            // False means the wave was not removed mid-calculation, so the slot sums it.
            return false;
        }
    }
}
