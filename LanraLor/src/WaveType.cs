/*
 * Three waveform kinds; Sine is the enum's default value.
 */
namespace Linear.LanraLor
{
    public enum WaveType
    {
        Sine,
        Noise,
        ParamFile
    }
}
