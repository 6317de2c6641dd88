/*
 * Checks the signal math behind the generators directly: sine and noise levels, band-limited noise
 * shaped by an envelope, scaling to counts with clipping, the dBFS conversion, and square,
 * triangle and sine shapes. It also covers linear interpolation, default wave parameters per type,
 * the widest band a centre frequency allows, and a WaveParams save-and-load round trip. Tone
 * levels are read with SigGenTests.Amplitude.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Linear.LanraLor;
using Linear.Utils;
using Xunit;
using static Tests.SigGenTests;

namespace Tests
{
    public class SigGenMathTests
    {
        [Fact]
        public void GeneratorsGiveTheirAmplitudeAndPower()
        {
            var rng = new Random(1);
            var data = new double[1024];
            // 6.0206 dB is 20·log10(2), so the sine's amplitude is 10^(-6.0206/20) ≈ 0.5 in bin
            // 100, and its peak sample is about 0.5.
            new SineGen(Sine(0, 100, 6.0206), 0).Generate(data, 1024, rng, null);
            Assert.Equal(0.5, Amplitude(data, 100), 4);
            Assert.Equal(0.5, data.Max(), 2);

            var noise = new NoiseGen(new WaveParams(1, WaveType.Noise, 0, 0, 90, ""), 0);
            // Generate returns false here when the callback answers false and true when it answers
            // true.
            Assert.False(noise.Generate(data, 1024, rng, w => false));
            // 90 dB of attenuation gives a mean power of 10^(-90/10) = 1e-9.
            Assert.Equal(1e-9, data.Sum(x => x * x) / data.Length, 15);
            Assert.True(noise.Generate(data, 1024, rng, w => true));
        }

        [Fact]
        public void MaskedSignalPutsItsPowerInsideTheBand()
        {
            var data = new double[4096];
            // A two-point envelope from 0 to 1 with both powers 1 is flat across the band.
            var envelope = new BSHEnvelope(2);
            envelope.Frequencies[1] = 1;
            envelope.Powers[0] = envelope.Powers[1] = 1;
            // Two hertz a bin: centre bin 500 and 50 bins each side.
            SigGenMath.GenerateMaskedSignal(data, 8192, 1000, 200, 0.25, 1, envelope, new Random(2));
            for (int bin = 1; bin < 2048; ++bin)
                Assert.Equal(bin >= 450 && bin <= 550 ? 0.5 : 0, Amplitude(data, bin), 9);
            // Centre bin 50 with 50 bins on each side reaches down to bin 0: DC carries power and
            // bin 101 is empty.
            SigGenMath.GenerateMaskedSignal(data, 8192, 100, 200, 0.25, 1, envelope, new Random(2));
            Assert.NotEqual(0, Amplitude(data, 0), 9);
            Assert.Equal(0, Amplitude(data, 101), 9);
            // With no envelope the band is flat.
            SigGenMath.GenerateMaskedSignal(data, 8192, 1000, 200, 0.25, 1, null, new Random(2));
            Assert.Equal(new[] { 0.5, 0.5, 0 }, new[] { 450, 550, 551 }.Select(bin => Math.Round(Amplitude(data, bin), 9)));
            // Centre bin 20 with 50 bins on each side would reach below DC, so the call is
            // refused.
            Assert.Throws<ArgumentException>(() => SigGenMath.GenerateMaskedSignal(data, 8192, 40, 200, 1, 1, envelope, new Random()));
            // Bins 1950 to 2050 pass the Nyquist bin, 2048.
            Assert.Throws<ArgumentException>(() => SigGenMath.GenerateMaskedSignal(data, 8192, 4000, 200, 1, 1, envelope, new Random()));
        }

        [Fact]
        public void ScaleToCountsClipsAndCountsTheClippedSamples()
        {
            var data = new[] { 0.5, -0.5, 1.0, -1.0, 1.5, -1.5, 0.99999 };
            // With 32768 counts full scale, 1.0 becomes 32768, which is over 32767 and is clipped.
            // 1.5 and -1.5 clip as well, giving a count of 3. -1.0 fits exactly at -32768, and
            // 0.99999 ends at 32767 without being counted.
            Assert.Equal(3, SigGenMath.ScaleToCounts(data, 32768, 0xFFFF));
            Assert.Equal(new double[] { 16384, -16384, 32767, -32768, 32767, -32768, 32767 }, data);
        }

        [Fact]
        public void FullScaleToneReadsZeroDBFS()
        {
            var mag = new[] { 32768 / 2.0, 32768 / 20.0 };
            // A magnitude of half full scale reads 0 dBFS, so one tenth of that reads
            // 20·log10(0.1) = -20. The conversion is done in place.
            SigGenMath.DBFS(mag, 32768);
            Assert.Equal(0, mag[0], 9);
            Assert.Equal(-20, mag[1], 9);
        }

        [Fact]
        public void TriangleAndSquareShapes()
        {
            var data = new double[8];
            SigGenMath.GenerateSquareWave(data, 1, 2);
            // One cycle over eight samples at amplitude 2.
            Assert.Equal(new double[] { -2, -2, -2, -2, -2, 2, 2, 2 }, data);
            SigGenMath.GenerateTriangleWave(data, 1, 1);
            // One cycle over eight samples: from -1 up to 1 at the half-cycle, then back down.
            Assert.Equal(new double[] { -1, -0.5, 0, 0.5, 1, 0.5, 0, -0.5 }, data);
            // Past sample 524288, sample times cycles no longer fits in an int.
            var big = new double[1 << 20];
            SigGenMath.GenerateTriangleWave(big, 4096, 1);
            // 4096 cycles over 2^20 samples is 256 samples a cycle. A quarter cycle in reads 0 and
            // a half cycle reads the peak 1, even past the int limit.
            Assert.Equal(new double[] { 0, 1 }, new[] { big[(1 << 19) + 64], big[(1 << 19) + 128] });
            SigGenMath.GenerateSineWave(data, 2, 1);
            // Two cycles over eight samples is four samples a cycle: 0, 1, 0, -1.
            Assert.Equal(new double[] { 0, 1, 0, -1, 0, 1, 0, -1 }, data.Select(x => Math.Round(x, 9)));
        }

        [Fact]
        public void Interp1IsLinearAndHoldsTheLastValue()
        {
            var x = new double[] { 0, 1, 3 };
            var y = new double[] { 0, 10, 30 };
            var xi = new double[] { -1, 0.5, 2, 3, 5 };
            // Below the first x the line through the first two points is extended, so -1 gives
            // -10; past the last x the last y is held, so 5 gives 30.
            Assert.Equal(new double[] { -10, 5, 20, 30, 30 }, SigGenMath.Interp1(x, y, xi, new double[5]));
        }

        [Fact]
        public void DefaultWaveParamsPerType()
        {
            var defs = new Dictionary<string, WaveformTypeDefinition> { { "W", new WaveformTypeDefinition { Bandwidth = 100e6, Attenuation = 12 } } };
            var sine = SigGenMath.MakeDefaultWaveParams(2400e6, 65536, 3, WaveType.Sine, defs, null, true, true);
            // With both flags true the default sine centre is snapped by MakeCoherent; with both
            // false it stays at 400 MHz.
            Assert.Equal(FrequencyControl.MakeCoherent(65536, 2400e6, 400e6, true), sine.CenterFrequency);
            Assert.Equal(3, sine.ID);
            Assert.Equal(400e6, SigGenMath.MakeDefaultWaveParams(2400e6, 65536, 0, WaveType.Sine, defs, null, false, false).CenterFrequency);
            Assert.Equal(250e6, SigGenMath.MakeDefaultWaveParams(1000e6, 65536, 0, WaveType.Sine, defs, null, false, false).CenterFrequency);
            Assert.Equal(90, SigGenMath.MakeDefaultWaveParams(2400e6, 65536, 0, WaveType.Noise, defs, null, true, true).Attenuation);
            // A ParamFile default takes bandwidth and attenuation from its named definition.
            var band = SigGenMath.MakeDefaultWaveParams(2400e6, 65536, 0, WaveType.ParamFile, defs, "W", false, false);
            Assert.Equal(new[] { 200e6, 100e6, 12 }, new[] { band.CenterFrequency, band.Bandwidth, band.Attenuation });
            Assert.Equal("W", band.TypeString);
        }

        [Fact]
        public void MaxBandwidthIsSetByTheNearerOfZeroAndNyquist()
        {
            const double bin = 2400e6 / 65536;
            // 100 MHz is 2730.67 bins from DC, 1000 MHz 5461.33 bins from Nyquist.
            Assert.Equal(2 * 2730 * bin, SigGenMath.GetMaxBandwidth(65536, 2400e6, 100e6));
            Assert.Equal(2 * 5461 * bin, SigGenMath.GetMaxBandwidth(65536, 2400e6, 1000e6));
            // The limits near DC and near Nyquist, also half a bin off one, are bands that the
            // generator accepts.
            var envelope = new BSHEnvelope(2);
            envelope.Frequencies[1] = 1;
            foreach (var distance in new[] { 10.04e6, 274.5 * bin })
                foreach (var centre in new[] { distance, 1200e6 - distance })
                    SigGenMath.GenerateMaskedSignal(new double[65536], 2400e6, centre, SigGenMath.GetMaxBandwidth(65536, 2400e6, centre), 1, 1, envelope, new Random(1));
        }

        [Fact]
        public void WaveParamsSaveAndLoadBack()
        {
            var w = new WaveParams(12, WaveType.ParamFile, 1.0 / 3 * 1e9, 20e6, 7.25, "Wideband");
            var back = WaveParams.LoadFromString(w.SaveToString());
            // One third of 1e9 has no short decimal form, and the centre must still come back
            // exactly equal.
            Assert.Equal(new object[] { 12, WaveType.ParamFile, w.CenterFrequency, 20e6, 7.25, "Wideband" },
                new object[] { back.ID, back.Type, back.CenterFrequency, back.Bandwidth, back.Attenuation, back.FileName });
        }
    }
}
