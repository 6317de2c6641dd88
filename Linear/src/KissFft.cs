/*
 * Wraps the native kiss_fft library for complex and real FFTs on double arrays, caching one native
 * plan per transform size and direction in per-thread dictionaries. Complex data is interleaved
 * real/imaginary pairs, so an array of length 2N holds N samples. Each transform has an overload
 * that allocates the output and a buffer overload that checks the output size, fetches or creates
 * the plan, then calls the native routine. The Unfold methods expand the half spectrum from
 * ForwardReal into a full-length mirrored spectrum.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;

namespace Linear
{

    static public class KissFft
    {
        [DllImport("kiss_fft.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr kiss_fft_alloc(Int32 nfft, bool inverse_fft, IntPtr mem, IntPtr lenmem);

        [DllImport("kiss_fft.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void kiss_fft(IntPtr cfg, double[] fin, double[] fout);

        [DllImport("kiss_fft.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void kiss_fft_cleanup();

        [DllImport("kiss_fft.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr kiss_fftr_alloc(Int32 nfft, bool inverse_fft, IntPtr mem, IntPtr lenmem);

        [DllImport("kiss_fft.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void kiss_fftr(IntPtr cfg, double[] timedata, double[] freqdata);

        [DllImport("kiss_fft.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void kiss_fftri(IntPtr cfg, double[] freqdata, double[] timedata);

        /// <summary>
        /// Plans are keyed by sample count, positive for forward and negated for inverse, so both
        /// directions of one size can be cached together. ThreadLocal gives each thread its own
        /// dictionary, so no locking is needed and a plan made on one thread is not reused on
        /// another.
        /// </summary>
        static ThreadLocal<Dictionary<int, IntPtr>> complexConfigLocal = new ThreadLocal<Dictionary<int, IntPtr>>(() => { return new Dictionary<int, IntPtr>(); });
        static ThreadLocal<Dictionary<int, IntPtr>> realConfigLocal = new ThreadLocal<Dictionary<int, IntPtr>>(() => { return new Dictionary<int, IntPtr>(); });

        static public double[] Forward(double[] timeData)
        {
            // The output has the same length as the input, which is the full interleaved size.
            return Forward(timeData, new double[timeData.Length]);
        }

        static public double[] Forward(double[] timeData, double[] freqData)
        {
            // An odd length drops the last element, so length 9 gives 4 complex samples.
            int nSamples = timeData.Length / 2;

            if (freqData.Length < 2*nSamples) throw new System.ArgumentException("freqData buffer size too small");

            // A zero pointer from a failed allocation is cached too, so later calls with this size
            // on this thread keep throwing without retrying.
            if(!complexConfigLocal.Value.ContainsKey(nSamples))
            {
				IntPtr cfg = kiss_fft_alloc(nSamples, false, IntPtr.Zero, IntPtr.Zero);
                complexConfigLocal.Value.Add(nSamples, cfg);
            }

            var cfgPointer = complexConfigLocal.Value[nSamples];
            if (cfgPointer == IntPtr.Zero)
            {
                throw new System.OutOfMemoryException("FFT failed to allocate working buffer");
            }
            kiss_fft(cfgPointer, timeData, freqData);

            return freqData;
        }

        static public double[] Inverse(double[] freqData)
        {
            return Inverse(freqData, new double[freqData.Length]);
        }

        static public double[] Inverse(double[] freqData, double[] timeData)
        {
            int nSamples = freqData.Length / 2;

            if (timeData.Length < 2 * nSamples) throw new System.ArgumentException("timeData buffer size too small");

            // The negated size keeps inverse plans apart from forward plans of the same size.
            if (!complexConfigLocal.Value.ContainsKey(-nSamples))
            {
				IntPtr cfg = kiss_fft_alloc(nSamples, true, IntPtr.Zero, IntPtr.Zero);
                complexConfigLocal.Value.Add(-nSamples, cfg);
            }

            var cfgPointer = complexConfigLocal.Value[-nSamples];
            if (cfgPointer == IntPtr.Zero)
            {
                throw new System.OutOfMemoryException("FFT failed to allocate working buffer");
            }
            kiss_fft(cfgPointer, freqData, timeData);

            return timeData;
        }

        static public double[] ForwardReal(double[] timeData)
        {
            // N real samples give N/2+1 complex bins, which take N+2 doubles when interleaved; 8
            // samples give 10 doubles.
            return ForwardReal(timeData, new double[timeData.Length + 2]);
        }

        static public double[] ForwardReal(double[] timeData, double[] freqData)
        {
            int nSamples = timeData.Length;
            if (freqData.Length < nSamples + 2) throw new System.ArgumentException("freqData buffer size too small");

            if (!realConfigLocal.Value.ContainsKey(nSamples))
            {
				IntPtr cfg = kiss_fftr_alloc(nSamples, false, IntPtr.Zero, IntPtr.Zero);
                realConfigLocal.Value.Add(nSamples, cfg);
            }

            var cfgPointer = realConfigLocal.Value[nSamples];
            if (cfgPointer == IntPtr.Zero)
            {
                throw new System.OutOfMemoryException("FFT failed to allocate working buffer");
            }
            kiss_fftr(cfgPointer, timeData, freqData);

            return freqData;
        }

        static public double[] InverseReal(double[] freqData)
        {
            return InverseReal(freqData, new double[freqData.Length - 2]);
        }

        static public double[] InverseReal(double[] freqData, double[] timeData)
        {
            // This reverses the ForwardReal layout, so 10 doubles yield 8 time samples.
            int nSamples = freqData.Length - 2;

            if (timeData.Length < nSamples) throw new System.ArgumentException("timeData buffer size too small");

            if (!realConfigLocal.Value.ContainsKey(-nSamples))
            {
				IntPtr cfg = kiss_fftr_alloc(nSamples, true, IntPtr.Zero, IntPtr.Zero);
                realConfigLocal.Value.Add(-nSamples, cfg);
            }

            var cfgPointer = realConfigLocal.Value[-nSamples];
            if (cfgPointer == IntPtr.Zero)
            {
                throw new System.OutOfMemoryException("FFT failed to allocate working buffer");
            }
            kiss_fftri(cfgPointer, freqData, timeData);

            return timeData;
        }

		static public double[] UnfoldReal(double[] freqData)
		{
			return UnfoldReal(freqData, new double[2*(freqData.Length-1)]);
		}

        static public double[] UnfoldReal(double[] freqData, double[] newData)
        {
            // Takes one value per bin of a real spectrum, N/2+1 of them, and mirrors them out to N
            // values. Only an odd count is checked.
            int realLength = freqData.Length;
            if(realLength%2==0) throw new System.ArgumentException("Expected 2^n + 1 samples");
            realLength--;

            if (newData.Length < 2 * realLength) throw new System.ArgumentException("newData buffer size too small");

            // Values are mirrored about index realLength. With 5 inputs, realLength is 4, entries
            // 1, 2 and 3 are also written at 7, 6 and 5, and entries 0 and 4 appear once.
            for(int i=1; i<realLength; i++)
            {
                newData[i] = freqData[i];
                newData[2*realLength-i] = freqData[i];
            }
            newData[0] = freqData[0];
            newData[realLength] = freqData[realLength];

            return newData;
        }

		static public double[] UnfoldComplex(double[] freqData)
		{
            return UnfoldComplex(freqData, new double[2*freqData.Length]);
		}

        static public double[] UnfoldComplex(double[] freqData, double[] newData)
        {
            // ForwardReal output fits this check when N is a multiple of 4, because it then holds
            // an odd number of pairs. For example, 10 doubles pass the check and unfold into 16
            // doubles, which is 8 complex bins.
            int complexLength = freqData.Length;
            if (newData.Length < 2 * complexLength) throw new System.ArgumentException("newData buffer size too small");

            if((complexLength/2)%2==0) throw new System.ArgumentException("Expected 2^n + 1 samples");
            complexLength -= 2;

            // Pairs are mirrored about the middle pair as their conjugates, so the full spectrum of
            // a real signal is Hermitian. With complexLength=8, pair 2,3 is copied to 14,15 as 2,-3.
            for (int i=2; i<complexLength; i+=2)
            {
                newData[i] = freqData[i];
                newData[i+1] = freqData[i+1];
                newData[2 * complexLength - i] = freqData[i];
                newData[2 * complexLength - i + 1] = -freqData[i+1];
            }
            // Only the real parts of the first pair and the middle pair are written. Their
            // imaginary slots keep whatever newData held, which is zero in the allocating
            // overload.
            newData[0] = freqData[0];
            newData[complexLength] = freqData[complexLength];

            return newData;
        }

    }
}
