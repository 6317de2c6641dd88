/*
 * Shares helpers with the other test classes through using static. defs holds the shipped wave
 * definitions, loaded once; Sine builds a tone; Amplitude reads one FFT bin; Request turns a
 * callback-style data request into a returned array by pumping until the callback fires. The tests
 * here drive SigGen and SigGenSerial directly. They cover adding and removing waves in each slot
 * position, cancelling, resizing, and how the serial generator handles noise and calls made while
 * a request is outstanding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Linear;
using Linear.LanraLor;
using Linear.Utils;
using Xunit;
using static Tests.Helpers;

namespace Tests
{
    /// <summary>
    /// The generators as the main window joins them: N samples at fs = N Hz, so bin k is k Hz and
    /// a sine of attenuation a dB shows amplitude 10^(-a/20) in its bin.
    /// </summary>
    public class SigGenTests
    {
        const int N = 1024;
        /// <summary>
        /// Read once, from the MainForm.WaveDefsFolder folder beside the test binaries.
        /// </summary>
        internal static readonly Dictionary<string, WaveformTypeDefinition> defs =
            MainForm.ReadWaveDefinitions(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, MainForm.WaveDefsFolder));

        public static WaveParams Sine(int id, double bin, double attenuation = 0)
        {
            // The bin argument is the centre in Hz. It equals the bin number only where the rate
            // in Hz equals the sample count.
            return new WaveParams(id, WaveType.Sine, bin, 0, attenuation, "");
        }

        /// <summary>Amplitude of the tone in the bin.</summary>
        public static double Amplitude(double[] data, int bin)
        {
            var complex = new double[2 * data.Length];
            // The real samples fill the real slots of an interleaved complex buffer.
            for (int i = 0; i < data.Length; ++i)
                complex[2 * i] = data[i];
            var f = KissFft.Forward(complex);
            // The forward FFT is unscaled, so an on-bin tone of amplitude A has magnitude A·n/2,
            // and 2·|X|/n recovers A. For n = 1024 and A = 1, |X| = 512 and the result is 1.
            return 2 * Math.Sqrt(Signal.Sq(f[2 * bin]) + Signal.Sq(f[2 * bin + 1])) / data.Length;
        }

        public static double[] Request(Action<DataAvailableCallback> request)
        {
            double[] result = null;
            // The data may arrive later through the callback, so the helper waits for it with
            // PumpUntil.
            request(data => result = data);
            Assert.True(PumpUntil(() => result != null));
            return result;
        }

        static void AssertTones(double[] data, params int[] bins)
        {
            // Bins 1 to 99 must read 1 when listed and 0 otherwise, within 1e-6; bin 0 is not
            // checked.
            for (int bin = 1; bin < 100; ++bin)
            {
                double amplitude = Amplitude(data, bin);
                Assert.True(Math.Abs((bins.Contains(bin) ? 1 : 0) - amplitude) < 1e-6, "bin " + bin + ": " + amplitude);
            }
        }

        static SigGen Make(int n = N)
        {
            return new SigGen(new MainForm(), n, n, defs);
        }

        static SlotPosition Position(SigGen sigGen, WaveParams waveParams)
        {
            // Reads a wave's slot position from the private waveGenDict.
            return Field<Dictionary<WaveParams, WaveGen>>(sigGen, "waveGenDict")[waveParams].Position;
        }

        [Fact]
        public void WavesInEverySlotAreSummedAndKeptAfterARequest()
        {
            var sigGen = Make();
            for (int i = 1; i <= 5; ++i)
                sigGen.AddWave(Sine(i, 10 * i));
            AssertTones(Request(sigGen.RequestData), 10, 20, 30, 40, 50);
            // A wave added after a request joins the earlier five, which are kept.
            sigGen.AddWave(Sine(6, 60));
            AssertTones(Request(sigGen.RequestData), 10, 20, 30, 40, 50, 60);
        }

        [Fact]
        public void RemovingASummedWaveQueuesTheOthersAgain()
        {
            var sigGen = Make();
            var waves = Enumerable.Range(0, 9).Select(i => Sine(i, 10 + i)).ToArray();
            foreach (var w in waves)
                sigGen.AddWave(w);
            // Slot 0 holds waves 0, 4 and 8: 0 and 4 are summed once 8 is calculated.
            Assert.True(PumpUntil(() => Position(sigGen, waves[0]) == SlotPosition.Summed && Position(sigGen, waves[8]) == SlotPosition.Swapped));
            sigGen.RemoveWave(waves[0]);
            // Bin 10 must now read zero while bins 11 to 18 remain.
            AssertTones(Request(sigGen.RequestData), 11, 12, 13, 14, 15, 16, 17, 18);
        }

        [Fact]
        public void QueuedAndCalculatingWavesAreRemoved()
        {
            // At 2^22 samples the noise calculation runs long enough to be seen in the Calculating
            // position.
            int n = 1 << 22;
            var sigGen = Make(n);
            var noise = new WaveParams(0, WaveType.Noise, 0, 0, 0, "");
            sigGen.AddWave(noise);
            for (int i = 1; i <= 3; ++i)
                sigGen.AddWave(Sine(i, 10 * i));
            var queued = Sine(4, 40);
            sigGen.AddWave(queued);
            Assert.True(PumpUntil(() => Position(sigGen, noise) == SlotPosition.Calculating));
            // The fifth wave waits as Queued meanwhile.
            Assert.Equal(SlotPosition.Queued, Position(sigGen, queued));
            sigGen.RemoveWave(queued);
            sigGen.RemoveWave(noise);
            var data = Request(sigGen.RequestData);
            Assert.Equal(0, Amplitude(data, 40), 6);
            // Three unit sines alone have a mean square of 1.5.
            Assert.Equal(1.5, data.Sum(x => x * x) / n, 6);
        }

        [Fact]
        public void CancelLeavesZerosAndAResizeChangesTheLength()
        {
            var sigGen = Make();
            Assert.Equal(new double[N], Request(sigGen.RequestData));
            sigGen.AddWave(Sine(1, 10));
            // Cancelling after an add still leaves N zeros.
            sigGen.Cancel();
            Assert.Equal(new double[N], Request(sigGen.RequestData));
            sigGen.SetNumSamplesAndSampleFreq(2 * N, 2 * N);
            sigGen.AddWave(Sine(1, 10));
            var data = Request(sigGen.RequestData);
            Assert.Equal(2 * N, data.Length);
            // With the rate doubled along with the count, bins stay 1 Hz wide and the tone stays
            // in bin 10.
            AssertTones(data, 10);
        }

        [Fact]
        public void SerialGeneratorSumsSinesAndLeavesNoiseOut()
        {
            var serial = new SigGenSerial(new MainForm(), N, N, defs);
            serial.AddWaves(new[] { Sine(1, 10), Sine(2, 20), new WaveParams(3, WaveType.Noise, 0, 0, 0, "") });
            // AssertTones requires zeros in every other checked bin, so the noise wave contributes
            // nothing.
            AssertTones(Request(serial.RequestData), 10, 20);
            serial.RemoveWaves(new[] { Sine(2, 20) });
            double[] data = null;
            serial.RequestData(d => data = d);
            // AddWave throws while a request is still outstanding.
            Assert.Throws<Exception>(() => serial.AddWave(Sine(4, 40)));
            Assert.True(PumpUntil(() => data != null));
            // The pending request still completes, holding only the remaining bin-10 tone.
            AssertTones(data, 10);
            // A new sample count makes the last result stale.
            serial.SetNumSamplesAndSampleFreq(2 * N, 2 * N);
            // The next request returns 2N samples.
            Assert.Equal(2 * N, Request(serial.RequestData).Length);
        }
    }
}
