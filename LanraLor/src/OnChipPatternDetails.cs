/*
 * Holds a fixed 64-sample short pattern. It can be filled with a sine, square or triangle of a
 * chosen cycle count and bit width, or read and written as 256 hex characters, four per sample,
 * through a string or a file. The waveform fillers scale to 16-bit full scale and then
 * arithmetic-shift right to keep only numBits. The file loader drops whitespace, rejects any other
 * non-hex character and needs exactly 256 hex digits before decoding.
 */
using System;
using System.Linq;
using System.Text;

namespace Linear.LanraLor
{
    class OnChipPatternDetails
    {
        private readonly short[] data = new short[NumPatternSamples];
        private const int NumPatternSamples = 64;
        private const int FullScale = (1 << 15) - 1;

        /// <summary>
        /// The 64 samples, as SendToOnChip takes them.
        /// </summary>
        public short[] Data
        {
            get { return data; }
        }

        public void SineWave(int numCycles, int numBits)
        {
            // With numBits 16 there is no shift. For example, numBits 12 shifts by 4, so full
            // scale 32767 becomes 2047 and -32767 becomes -2048.
            int shift = 16 - numBits;

            for (int i = 0; i < NumPatternSamples; ++i)
            {
                data[i] = (short)(FullScale * Math.Sin(2 * Math.PI * i / NumPatternSamples * numCycles));

                if (shift != 0)
                    data[i] >>= shift;
            }
        }

        public void SquareWave(int numCycles, int numBits)
        {
            int shift = 16 - numBits;

            for (int i = 0; i < NumPatternSamples; ++i)
            {
                var x = (double)i / NumPatternSamples * numCycles;
                var z = x - Math.Floor(x);
                // The first half of each cycle is +FullScale and the second half is -FullScale.
                data[i] = (short)(FullScale * (z < 0.5 ? 1 : -1));

                if (shift != 0)
                    data[i] >>= shift;
            }
        }

        public void TriangleWave(int numCycles, int numBits)
        {
            int shift = 16 - numBits;

            for (int i = 0; i < NumPatternSamples; ++i)
            {
                var x = (double)i / NumPatternSamples * numCycles;
                var z = x - Math.Floor(x);
                // The second half falls back from FullScale to 0; the cast truncates toward zero.
                data[i] = (short)(FullScale * (z < 0.5 ? (2 * z) : (2 - 2 * z)));

                if (shift != 0)
                    data[i] >>= shift;
            }
        }

        public void DecodeData(string dataStr)
        {
            for (int i = 0; i < NumPatternSamples; ++i)
                data[i] = Int16.Parse(dataStr.Substring(i * 4, 4), System.Globalization.NumberStyles.HexNumber);
        }

        public string EncodeData()
        {
            var sb = new StringBuilder(NumPatternSamples * 4);
            for(int i = 0; i < NumPatternSamples; ++i)
                sb.Append(data[i].ToString("X4"));

            return sb.ToString();
        }

        public void LoadPatternFile(string filename)
        {
            using (var sr = new System.IO.StreamReader(filename))
            {
                string fileContents = keepHexChars(sr.ReadToEnd());
                if (fileContents.Length == NumPatternSamples * 4)
                    DecodeData(fileContents);
                else
                    throw new ApplicationException("Not a valid data file");
            }
        }

        private string keepHexChars(string str)
        {
            var sb = new StringBuilder();

            for (int i = 0; i < str.Length; ++i)
            {
                char ch = str[i];

                // Whitespace is dropped so the hex may be laid out in lines or columns. Any other
                // non-hex character fails the load.
                if ("0123456789abcdefABCDEF".Contains(ch))
                    sb.Append(ch);
                else if (!char.IsWhiteSpace(ch))
                    throw new ApplicationException("Not a valid data file");
            }

            return sb.ToString();
        }
    }
}
