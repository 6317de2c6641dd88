using System;
using System.Collections.Generic;

namespace Linear.LanraLor
{
	/// <summary>
	/// WaveGen is the class that calculates the wave based on an instance of WaveParams.
	/// There should be a derived class for each type of generator
	/// </summary>
	public abstract class WaveGen
	{
        private WaveParams waveParams;

		public WaveGen(WaveParams waveParams, int slot)
		{
            this.waveParams = waveParams;
            Slot = slot;
            // New generators start Queued. removeWave relies on this to pull a wave still waiting
            // in addQueue.
            Position = SlotPosition.Queued;
		}

        public int ID
        {
            get { return waveParams.ID; }
        }

        public int Slot
        {
            get;
            private set;
        }

        public SlotPosition Position
        {
            get;
            set;
        }

        public WaveParams WaveParams
        {
            get { return waveParams; }
        }
        /// <summary>
        /// Fills data, which is numSamples long. Returns true when the wave was removed during
        /// calculation, and the caller then discards the buffer without summing it.
        /// </summary>
        public abstract bool Generate(double[] data, double sampleFrequency, Random rng, RemoveFunction remFun);
    }

    /// <summary>
    /// A List so removeWave can take a wave out of the middle. Dequeue on an empty queue throws, so
    /// callers check Count first.
    /// </summary>
    class WaveGenQueue : List<WaveGen>
    {
        public void Enqueue(WaveGen waveGen)
        {
            Add(waveGen);
        }

        public WaveGen Dequeue()
        {
            WaveGen waveGen = this[0];
            RemoveAt(0);
            return waveGen;
        }
    }

}
