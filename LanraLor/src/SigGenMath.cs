/*
 * Provides the numeric core of the signal generator: scaling to converter counts and dBFS, sine,
 * triangle and square synthesis, and band-limited random signals built in the frequency domain.
 * GenerateMaskedSignal maps the centre and bandwidth to FFT bin indices and can resample a
 * BSHEnvelope across those bins. It then draws a random magnitude per band bin and a random phase
 * per bin, inverse-transforms with KissFft and keeps the real parts. WaveParams describes one wave
 * immutably and is saved and loaded as a comma-space separated line.
 */
using MathNet.Numerics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Linear.LanraLor
{
    /// <summary>
    /// Paired arrays of envelope breakpoints. Frequencies must rise, because interpolation searches
    /// forward, and interpolateEnvelope rescales Frequencies in place to the range 0..1.
    /// </summary>
    public class BSHEnvelope
    {
        public double[] Frequencies;
        public double[] Powers;

        public BSHEnvelope(int nSamps)
        {
            Frequencies = new double[nSamps];
            Powers = new double[nSamps];
        }
    }

    public class WaveParams
    {
        public int ID { get; private set; }
        public WaveType Type { get; private set; }
        public double CenterFrequency { get; private set; }
        public double Bandwidth { get; private set; }
        public double Attenuation { get; private set; }
        public string FileName { get; private set; }

        public WaveParams(int id, WaveType type, double centerFrequency, double bandwidth, double attenuation, string filename)
        {
            ID = id;
            Type = type;
            CenterFrequency = centerFrequency;
            Bandwidth = bandwidth;
            Attenuation = attenuation;
            FileName = filename;
        }

        public string SaveToString()
        {
            // The R format keeps the doubles round-trippable. The fields are joined by
            // comma-space, which LoadFromString splits on, so a file name must not contain
            // comma-space if it is to load back.
            return String.Format("{0}, {1}, {2:R}, {3:R}, {4:R}, {5}",
                ID, Type, CenterFrequency, Bandwidth, Attenuation, FileName);
        }

        public static WaveParams LoadFromString(string loadString)
        {
            // Expects at least six fields in SaveToString order. Fewer fields throw on indexing,
            // and malformed numbers or enum names throw from Parse.
            var split = loadString.Split(new[] { ", " }, StringSplitOptions.None);

            var id = Int32.Parse(split[0]);
            var type = (WaveType)Enum.Parse(typeof(WaveType), split[1]);
            var centerFrequency = Double.Parse(split[2]);
            var bandwidth = Double.Parse(split[3]);
            var attenuation = Double.Parse(split[4]);
            var filename = split[5];

            return new WaveParams(id, type, centerFrequency, bandwidth, attenuation, filename);
        }

        public string TypeString
        {
            get
            {
                // Param-file waves are labelled by their file name and all other types by the enum
                // name.
                if (Type == WaveType.ParamFile)
                    return FileName;
                else
                    return Type.ToString();
            }
        }
    }

    public static class SigGenMath
    {
        /// <summary>
        /// Maps a requested frequency to the one actually used, given the sample count, sample rate
        /// and odd-bin flag.
        /// </summary>
        delegate double CoherentFunc(int numSamples, double sampleFreq, double freq, bool oddBin);

        // ================================================= SCALING ==============================================
        public static int ScaleToCounts(double[] data, int maxCount, int bitMask)
        {
            // Scales unit-range samples to signed counts with floor and clamps them to [-maxCount,
            // maxCount-1], returning how many were clamped. For example, with maxCount 32768 the
            // value 1.0 gives 32768, which is clamped to 32767 and counted.
            int numClip = 0;
            for (int i = 0; i < data.Length; ++i)
            {
                data[i] = (int)Math.Floor(data[i] * maxCount);
                if (data[i] > (maxCount - 1))
                {
                    data[i] = maxCount - 1;
                    ++numClip;
                }
                else if (data[i] < -maxCount)
                {
                    ++numClip;
                    data[i] = -maxCount;
                }
            }
            return numClip;
        }

        public static void DBFS(double[] fftMag, int maxCounts)
        {
            const double normFactor = 2.0;
            // The reference is dB20(maxCounts) minus dB20(2). Each magnitude is converted with
            // dB20 and then offset by that reference.
            var maxMag = Utils.Signal.dB20(maxCounts) - Utils.Signal.dB20(normFactor);
            for (int i = 0; i < fftMag.Length; ++i)
                fftMag[i] = Utils.Signal.dB20(fftMag[i]) - maxMag;
        }


        // ========================= SIGNAL GENERATION ============================================

        // Wave generation
        public static void GenerateSineWave(double[] data, double sampleFreq, double freq, double amplitude, Random rng)
        {
            const double twoPi = 2 * Math.PI;
            var normFreq = freq / sampleFreq;   // nomralized frequency in terms of fnyq
            // A random starting phase in [0, 2π) makes repeated calls at the same frequency start
            // at different phases.
            double randomOffset = twoPi * rng.NextDouble();

            for (int i = 0; i < data.Length; ++i)
            {
                // Most of this just computes the phase in terms of fnyq, but keeping it between 0 and 1 so we don't lose accuracy
                //  due to large i and freq values
                double z = normFreq * i;
                // For example, normFreq 0.3 at i 7 gives z 2.1, which is reduced to 0.1.
                z -= Math.Floor(z);

                data[i] = amplitude * Math.Sin(twoPi * z + randomOffset);
            }
        }

        public static void GenerateSineWave(double[] data, int numCycles, double amplitude)
        {
            int numSamples = data.Length;
            const double twoPi = 2 * Math.PI;
            // Puts exactly numCycles periods across the buffer with zero starting phase, so the
            // buffer repeats without a break when looped.
            var normFreq = (double)numCycles / numSamples;

            for (int i = 0; i < numSamples; ++i)
            {
                double z = normFreq * i;
                z -= Math.Floor(z);
                data[i] = amplitude * Math.Sin(twoPi * z);
            }
        }

        public static void GenerateTriangleWave(double[] data, int numCycles, double amplitude)
        {
            int numSamples = data.Length;
            for (int i = 0; i < numSamples; ++i)
            {
                // Each cycle is one unit of temp; the fractional part times 4 then folds above 2,
                // giving a ramp from -1 up to +1 and back.
                double temp = (i * (double)numCycles) / numSamples;
                temp = 4 * (temp - Math.Truncate(temp));
                if (temp > 2)
                    temp = 4 - temp;

                // For example, one cycle over 8 samples: i 0 gives temp 0 and -amplitude, i 2
                // gives 0, i 4 gives temp 2 and +amplitude, and i 6 gives temp 3, which folds to 1
                // and gives 0.
                data[i] = amplitude * (temp - 1);
            }
        }

        public static void GenerateSquareWave(double[] data, int numCycles, double amplitude)
        {
            int numSamples = data.Length;
            for (int i = 0; i < numSamples; ++i)
            {
                // numCycles square periods across the buffer, low in each first half.
                double temp = (i * (double)numCycles) / numSamples;
                temp -= Math.Truncate(temp);
                // Exactly half a cycle counts as low. For example, one cycle over 4 samples gives
                // -a, -a, -a, +a.
                if (temp > .5)
                    data[i] = amplitude;
                else data[i] = -amplitude;
            }
        }

        // Some functions relating to frequency / mask generation.
        private static Tuple<int, int> frequenciesToIndices(int nData, double sampleFreq, double centerFreq, double bandwidth)
        {
            // Convert the frequencies into indices, saturating.
            double binSize = sampleFreq / nData;
            // Rounds to the nearest bin, wraps modulo nData and folds bins above N/2 to their
            // mirror. With fs 1000 and N 1000, 750 Hz becomes bin 250 and 1100 Hz becomes bin 100.
            int centerBin = (int)Math.Round(centerFreq / binSize);
            centerBin = centerBin % nData;
            if (centerBin > nData / 2)
                centerBin = nData - centerBin;
            // The band spans centre ± halfWidth bins, both ends included; e.g. fs 1000, N 1000,
            // bandwidth 20 gives halfWidth 10 and bins 90..110 around centre 100.
            int halfWidth = (int)Math.Round(bandwidth / (2 * binSize));
            int indBegin = centerBin - halfWidth;
            int indEnd = centerBin + halfWidth;
            // A band reaching below DC or beyond bin N/2 throws instead of being trimmed.
            if (indBegin < 0 || indEnd > nData / 2)
                throw new ArgumentException("frequency and bandwidth out of range");

            return new Tuple<int, int>(indBegin, indEnd);
        }   // end frequenciesToIndices

        /// <summary>
        /// Searches forward from the current leftIndex for the last breakpoint at or before xe, so
        /// successive xe values must not decrease. Below x[0] it stays 0, and past the last
        /// breakpoint it becomes n-1.
        /// </summary>
        private static void getLeftIndex(double[] x, double xe, ref int leftIndex)
        {
            int n = x.Length;

            if (leftIndex == (n - 1))   // SPECIAL CASE
                return;

            for (int i = leftIndex; i < n; ++i)
            {
                if (xe < x[i])
                {
                    leftIndex = Math.Max(0, i - 1);
                    return;
                }
            }

            leftIndex = n - 1;
        }

        private static double interpItem(double[] x, double[] y, int leftIndex, double xe)
        {
            int n = x.Length;
            
            // At n-1 the last value is held instead of extrapolating. Below x[0] the first segment
            // is extended linearly.
            if (leftIndex == (n - 1))    // SPECIAL CASE
                return y[n - 1];
            
            var leftFrequency = x[leftIndex];
            var rightFrequency = x[leftIndex + 1];
            var leftPower = y[leftIndex];
            var rightPower = y[leftIndex + 1];

            // For example, x 0,1 with y 2,4 at xe 0.25 gives 2 + 2·0.25 = 2.5.
            return leftPower + (rightPower - leftPower) / (rightFrequency - leftFrequency) * (xe - leftFrequency);
        }

        public static double[] Interp1(double[] x, double[] y, double[] xi, double[] yi)
        {
            // Linear interpolation: x must ascend and xi must not decrease, because leftIndex
            // carries over from one point to the next. yi is filled and also returned.
            int leftIndex = 0;
            int n = xi.Length;
            for (int i = 0; i < n; ++i)
            {
                getLeftIndex(x, xi[i], ref leftIndex);
                yi[i] = interpItem(x, y, leftIndex, xi[i]);
            }

            return yi;
        }

        private static double[] interpolateEnvelope(BSHEnvelope envelope, int nSub, double[] interpPowers)
        {
            if (interpPowers.Length < nSub)
                throw new ArgumentException("interpPowers must be at least nSub long");

            // renormalize envelope x
            int nEnvelope = envelope.Frequencies.Length;
            // Maps the first breakpoint to 0 and the last to 1.
            double xMax = envelope.Frequencies[nEnvelope - 1];
            double xMin = envelope.Frequencies[0];
            for (int i = 0; i < nEnvelope; ++i)
            {
                envelope.Frequencies[i] = (envelope.Frequencies[i] - xMin) / (xMax - xMin);
            }

            // make phi
            double[] interpPhi = new double[nSub];
            for (int i = 0; i < nSub; ++i)
            {
                // The sample points are i/nSub, so the last falls at (nSub-1)/nSub, just short of
                // the final breakpoint.
                interpPhi[i] = (double)i / nSub;
            }

            // do interpolation
            return Interp1(envelope.Frequencies, envelope.Powers, interpPhi, interpPowers);
        }

        private static double[] makeBartSimpsonHead(int nSamps, double[] fftMag, int nBeg, int nEnd, double minMaxRatio, double power, double[] envelopePowers, Random rng)
        {
            if (fftMag.Length < (nSamps / 2 + 1))
                throw new ArgumentException("fftMag must be at least nSamps long");

            // available frequencies
            var n = nEnd - nBeg + 1;        // make the head
            const double twoSigSq = 2.0;
            // Powers are uniform between amin and amax, with amax = minMaxRatio·amin and amin +
            // amax = 2·power, so their mean is power. For example, power 0.01 and ratio 3 give
            // amin 0.005 and amax 0.015.
            var amin = twoSigSq * power / (minMaxRatio + 1);
            var amax = minMaxRatio * amin;
            var adif = amax - amin;

            var r = new double[n];
            for (int i = 0; i < n; ++i)
                r[i] = rng.NextDouble();

            for (int i = 0; i < n; ++i)
            {
                // Each bin gets a uniformly random power between amin and amax, and its amplitude
                // is that root scaled by the envelope value; a null envelope leaves the band flat.
                fftMag[i + nBeg] = Math.Sqrt(r[i] * adif + amin) * (envelopePowers == null ? 1 : envelopePowers[i]);
            }

            return fftMag;
        }

        private static double[] magPhaseToComplex(double[] mag, double[] phase, double[] complexData)
        {
            int len = mag.Length;

            if (complexData.Length < 2 * len)
                throw new ArgumentException("complexData must be at least 2 * length of mag");

            for (int i = 0; i < len; ++i)
            {
                // Writes each bin as an interleaved real and imaginary pair. This is the layout
                // passed to KissFft.Inverse and read back by ComplexToMag.
                complexData[2 * i] = mag[i] * Math.Cos(phase[i]);
                complexData[2 * i + 1] = mag[i] * Math.Sin(phase[i]);
            }

            return complexData;
        }

        public static void GenerateMaskedSignal(double[] data, double sampleFreq, double centerFreq, double bandwidth, 
            double power, double minMaxRatio, BSHEnvelope envelope, Random rng)
        {
            int nSamps = data.Length;
            var fIdx = frequenciesToIndices(nSamps, sampleFreq, centerFreq, bandwidth);
            int numFrequencies = fIdx.Item2 - fIdx.Item1 + 1;   // +1 because fIdx.Item2 is "inclusive"

            double[] interpPowers = null;
            if (envelope != null)
                interpPowers = interpolateEnvelope(envelope, numFrequencies, new double[numFrequencies]);

            var fftMag = makeBartSimpsonHead(nSamps, new double[nSamps], fIdx.Item1, fIdx.Item2,
                minMaxRatio, power, interpPowers, rng);

            // generate white noise in phase
            var tempArray = new double[nSamps];
            // Every bin gets a random phase, but only band bins have non-zero magnitude, so only
            // they contribute.
            for (int i = 0; i < nSamps; ++i)
                tempArray[i] = rng.NextDouble();

            var phi = new double[nSamps];
            for (int i = 0; i < nSamps; ++i)
                phi[i] = tempArray[i] * 2.0 * Math.PI;

            var toInverseFt = magPhaseToComplex(fftMag, phi, new double[2 * nSamps]);
            var inverseFt = new double[2 * nSamps];
            KissFft.Inverse(toInverseFt, inverseFt);

            // Only the real part of each output is kept. The band bins have no mirrored
            // negative-frequency partners, so the imaginary part is dropped.
            for (int i = 0; i < nSamps; ++i)
                data[i] = inverseFt[2 * i];
        }
        // end generateMaskedSignal

        // Other signal processing functions
        public static double[] ComplexToMag(double[] complexData)
        {
            // Returns the magnitude of each interleaved (re, im) pair; an odd trailing element is
            // ignored.
            int len = complexData.Length / 2;
            var mag = new double[len];

            for (int i = 0; i < len; ++i)
                mag[i] = Math.Sqrt(Utils.Signal.Sq(complexData[2 * i]) + Utils.Signal.Sq(complexData[2 * i + 1]));

            return mag;
        }

        public static WaveParams MakeDefaultWaveParams(double sampleFrequency, int numSamples, int id, WaveType type,
            Dictionary<string, WaveformTypeDefinition> defs, string file, 
            bool makeCoherent, bool forceOddBin)
        {
            double centerFreq = 0;
            double bandwidth = 0;
            double attenuation = 0;

            CoherentFunc cfun;
            // With makeCoherent set, each frequency goes through MakeCoherent. Otherwise the
            // lambda returns the requested frequency unchanged.
            if (makeCoherent)
                cfun = Utils.FrequencyControl.MakeCoherent;
            else
                cfun = (n, sf, f, o) => f;

            switch (type)
            {
                case WaveType.Sine:
                    // A sine starts at a quarter of the sample rate, capped at 400e6. For example,
                    // fs 1e9 gives 250e6 and fs 2e9 gives 400e6.
                    centerFreq = cfun(numSamples, sampleFrequency, Math.Min(400.0e6, sampleFrequency / 4.0), forceOddBin);
                    break;
                case WaveType.Noise:
                    // Noise gets 90 dB attenuation with zero centre frequency and bandwidth.
                    attenuation = 90.0;
                    break;
                case WaveType.ParamFile:
                    {
                        // A file key missing from defs throws KeyNotFoundException.
                        var waveDef = defs[file];

                        bandwidth = cfun(numSamples, sampleFrequency, waveDef.Bandwidth, false);
                        attenuation = waveDef.Attenuation;
                        // Before any coherence adjustment, the centre sits at twice the bandwidth,
                        // so a 10e6 band spans about 15e6 to 25e6.
                        centerFreq = cfun(numSamples, sampleFrequency, waveDef.Bandwidth * 2, false);
                    }
                    break;
                default:
                    throw new ApplicationException("Bug: unknown waveform type");
            }

            return new WaveParams(id, type, centerFreq, bandwidth, attenuation, file);
        }

        public static double GetMaxBandwidth(int numSamples, double sampleFrequency, double centerFrequency)
        {
            var fnyq = sampleFrequency / 2;
            var binWidth = Utils.FrequencyControl.GetBinWidth(numSamples, sampleFrequency);
            // Bandwidth is limited by whichever of DC or Nyquist lies nearer the centre frequency,
            // in whole bins rounded down so that the band never passes either.
            if (centerFrequency > fnyq / 2)
                return 2 * Math.Floor((fnyq - centerFrequency) / binWidth) * binWidth;
            else
                return 2 * Math.Floor(centerFrequency / binWidth) * binWidth;
        }
    }
}
