/*
 * Value struct bundling DAC power, clock, data-enable, gain and temperature flags; as a struct it
 * is copied on assignment.
 */
namespace Linear.LanraLor
{
    /// <summary>
    /// Holds all the DAC register values
    /// </summary>
    public struct RegisterParams
    {
        public bool DacPoweredUp;
        public bool DevicePoweredUp;
        public int NumBits;
        public bool ClockPresent;
        public bool LvdsClockPresent;
        public bool DacDataEnabled;
        public byte GainAdjust;
        public bool LmxEnabled;
        public bool TempReadEnabled;
    }
}
