using System;
using System.Globalization;

namespace Linear.Utils {
    /// <summary>
    /// Decibel conversions and the MHz text of frequency boxes.
    /// </summary>
    public static class Signal {
        const double MHz = 1E6;

        /// <summary>Amplitude ratio of a level in dB (20 dB per decade).</summary>
        public static double FromDB20(double dB) {
            return Math.Pow(10, dB / 20);
        }

        /// <summary>Power ratio of a level in dB (10 dB per decade).</summary>
        public static double FromDB(double dB) {
            return Math.Pow(10, dB / 10);
        }

        /// <summary>Level in dB of an amplitude ratio.</summary>
        public static double dB20(double value) {
            return 20 * Math.Log10(value);
        }

        public static double Sq(double value) {
            return value * value;
        }

        /// <summary>A frequency in Hz as the MHz text of a frequency box.</summary>
        public static string Hz(double hz) {
            return (hz / MHz).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The MHz text of a frequency box read back in Hz.</summary>
        public static double Hz(string mhzText) {
            return double.Parse(mhzText, NumberStyles.Float, CultureInfo.InvariantCulture) * MHz;
        }
    }
}
