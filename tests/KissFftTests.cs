/*
 * Checks the KissFft wrappers on interleaved real and imaginary arrays. A complex tone transformed
 * forward lands in a single bin. The inverse applies no 1/n scaling, so a round trip returns the
 * input multiplied by the length. The real-input pair, the mirroring of half spectra into full
 * ones, and each call's length checks are tested the same way.
 */
using System;
using System.Linq;
using Linear;
using Xunit;

namespace Tests
{
    public class KissFftTests
    {
        [Fact]
        public void ForwardGivesTheSpectrumOfAToneAndInverseUndoesIt()
        {
            // A complex exponential at bin 3 of 16: cosine in the even slots, sine in the odd
            // ones.
            int n = 16;
            var x = new double[2 * n];
            for (int i = 0; i < n; ++i)
            {
                x[2 * i] = Math.Cos(2 * Math.PI * 3 * i / n);
                x[2 * i + 1] = Math.Sin(2 * Math.PI * 3 * i / n);
            }
            var f = KissFft.Forward(x);
            for (int k = 0; k < n; ++k)
            {
                // The unit tone sums to n = 16 in bin 3 and cancels to zero in every other bin, so
                // the forward transform is unscaled.
                Assert.Equal(k == 3 ? n : 0, f[2 * k], 9);
                Assert.Equal(0, f[2 * k + 1], 9);
            }
            // Forward then inverse multiplies each value by n, here 16.
            var back = KissFft.Inverse(f);
            for (int i = 0; i < 2 * n; ++i)
                Assert.Equal(x[i] * n, back[i], 9);
        }

        [Fact]
        public void RealTransformRoundTrips()
        {
            var x = new double[] { 1, 2, 0, -1, 3, 0.5, -2, 4 };
            // Eight real samples give 10 doubles: five complex bins from DC to Nyquist.
            var f = KissFft.ForwardReal(x);
            Assert.Equal(10, f.Length);
            // Bin 0 is the plain sum: 1 + 2 + 0 - 1 + 3 + 0.5 - 2 + 4 = 7.5.
            Assert.Equal(7.5, f[0], 9);
            var back = KissFft.InverseReal(f);
            for (int i = 0; i < x.Length; ++i)
                Assert.Equal(x[i] * 8, back[i], 9);
        }

        [Fact]
        public void UnfoldMirrorsTheHalfSpectrum()
        {
            // Five real bins become eight: values 3, 2, 1 are copied back in reverse after the
            // last.
            Assert.Equal(new double[] { 0, 1, 2, 3, 4, 3, 2, 1 }, KissFft.UnfoldReal(new double[] { 0, 1, 2, 3, 4 }));
            var c = KissFft.UnfoldComplex(new double[] { 1, 9, 2, 3, 4, 5, 6, 7, 8, 9 });
            // The DC and Nyquist imaginary parts are zeroed, and bins 5 to 7 are conjugates of
            // bins 3 to 1. The result is twice the input length, so the last two complex slots
            // stay zero.
            Assert.Equal(new double[] { 1, 0, 2, 3, 4, 5, 6, 7, 8, 0, 6, -7, 4, -5, 2, -3, 0, 0, 0, 0 }, c);
            // The unfolded half spectrum of a real signal transforms back to that signal.
            var x = new double[] { 1, 2, 0, -1, 3, 0.5, -2, 4 };
            var full = KissFft.UnfoldComplex(KissFft.ForwardReal(x));
            // Only the first 16 doubles are the eight bins of the full spectrum.
            var back = KissFft.Inverse(full.Take(16).ToArray());
            for (int i = 0; i < x.Length; ++i)
            {
                Assert.Equal(x[i] * 8, back[2 * i], 9);
                Assert.Equal(0, back[2 * i + 1], 9);
            }
        }

        [Fact]
        public void BufferSizeAndOddLengthErrors()
        {
            // Output buffers of the wrong length are refused.
            Assert.Throws<ArgumentException>(() => KissFft.Forward(new double[8], new double[6]));
            Assert.Throws<ArgumentException>(() => KissFft.Inverse(new double[8], new double[6]));
            Assert.Throws<ArgumentException>(() => KissFft.ForwardReal(new double[8], new double[9]));
            Assert.Throws<ArgumentException>(() => KissFft.InverseReal(new double[10], new double[7]));
            // Even-length half spectra are refused too: four real values, or four complex bins in
            // eight doubles.
            Assert.Throws<ArgumentException>(() => KissFft.UnfoldReal(new double[4]));
            Assert.Throws<ArgumentException>(() => KissFft.UnfoldComplex(new double[8]));
            Assert.Throws<ArgumentException>(() => KissFft.UnfoldComplex(new double[10], new double[19]));
        }
    }
}
