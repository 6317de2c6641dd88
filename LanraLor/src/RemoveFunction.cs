/*
 * Delegate taking one WaveGen and returning a bool.
 */
namespace Linear.LanraLor
{
    public delegate bool RemoveFunction(WaveGen currWave);
}
