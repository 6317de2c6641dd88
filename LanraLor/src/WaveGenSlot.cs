/*
 * Runs one background thread that generates queued waves and adds them into a running sum for this
 * slot. Callers on other threads add generators with NewWave, request removal with DeleteWave and
 * ask the thread to stop with Finish; all three only queue work under locker and pulse it, and the
 * thread drains the queues. Each wave is generated into calcBufferIn, swapped into calcBufferOut,
 * and summed into sumBuffer only when the next wave or the stop marker arrives. GetData is valid
 * only after the thread returned by Finish has ended.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Linear.LanraLor
{
    public class WaveGenSlot
    {
        Thread thread;
        private readonly int slotNumber;
        double sampleFrequency;
        int numSamples;
        /// <summary>
        /// Target of each Generate call. swapBuffers exchanges it with calcBufferOut by reference.
        /// </summary>
        double[] calcBufferIn;
        double[] calcBufferOut;
        /// <summary>
        /// True when calcBufferOut holds no wave waiting to be summed, as after Start, after a stop
        /// marker, or after its Swapped wave is removed.
        /// </summary>
        bool calcBufferEmpty;
        double[] sumBuffer;
        /// <summary>
        /// True when sumBuffer holds no valid sum, so the next summed wave is copied over it
        /// instead of added, which spares zeroing the buffer.
        /// </summary>
        bool sumBufferEmpty;
        
        Dictionary<string, WaveformTypeDefinition> waveDefs;

        SigGen sigGen;
        MainForm mainForm;
        int index;

        WaveGen makeWaveGen(WaveParams waveParams)
        {
            switch (waveParams.Type)
            {
                case WaveType.Sine:
                    return new SineGen(waveParams, slotNumber);
                case WaveType.Noise:
                    return new NoiseGen(waveParams, slotNumber);
                case WaveType.ParamFile:
                    // The dictionary indexer throws if no definition is registered under the
                    // wave's FileName.
                    return new ParamFileGen(waveParams, slotNumber, waveDefs[waveParams.FileName]);
                default:
                    throw new ApplicationException("Bug: invalid WaveParams Type");
            }
        }

        /// <summary>
        /// Each thread gets its own Random seeded from a fresh Guid's hash, so slot threads never
        /// share an instance.
        /// </summary>
        ThreadLocal<Random> rng = new ThreadLocal<Random>(
            () => { return new Random(Guid.NewGuid().GetHashCode()); });

        /// <summary>
        /// The wave whose samples sit in calcBufferOut; it is summed on the next pass unless
        /// calcBufferEmpty is set.
        /// </summary>
        WaveGen previous = null;
        /// <summary>
        /// Guards addQueue and remQueue and is the monitor the thread waits on. summedQueue and the
        /// buffers are used by the slot thread, and by Cancel, Start and GetData only once that
        /// thread has ended.
        /// </summary>
        object locker = new object();
        WaveGenQueue addQueue = new WaveGenQueue();
        WaveGenQueue remQueue = new WaveGenQueue();
        /// <summary>
        /// Waves already added into sumBuffer, kept so they can be generated again if the sum is
        /// discarded.
        /// </summary>
        WaveGenQueue summedQueue = new WaveGenQueue();

        public WaveGenSlot(MainForm mainForm, int index, SigGen sigGen, int slotNumber, Dictionary<string, WaveformTypeDefinition> waveDefs)
        {
            this.slotNumber = slotNumber;
            this.waveDefs = waveDefs;
            this.sigGen = sigGen;
            this.mainForm = mainForm;
            this.index = index;
        }

        public WaveGen NewWave(WaveParams waveParams)
        {
            // The generator is built outside the lock. Returning it lets SigGen map the params to
            // this exact object for a later DeleteWave.
            var waveGen = makeWaveGen(waveParams);
            lock (locker)
            {
                Debug.WriteLine("Slot " + slotNumber + ": Adding wave " + waveGen.ID);
                addQueue.Enqueue(waveGen);
                // Wakes ProcessThread if it is blocked in Monitor.Wait.
                Monitor.Pulse(locker);
            }

            return waveGen;
        }

        public void DeleteWave(WaveGen waveGen)
        {
            lock (locker)
            {
                Debug.WriteLine("Slot " + slotNumber + ": Removing wave " + waveGen.ID);
                // The wave is only queued here; the slot thread decides in removeWave what removal
                // means, based on the wave's Position.
                remQueue.Enqueue(waveGen);
                Monitor.Pulse(locker);
            }
        }

        public void Cancel()
        {
            if (thread != null)
            {
                // Join waits for the aborted thread to end before the queues and flags are reset,
                // so it cannot touch them afterwards.
                thread.Abort();
                thread.Join();
            }

            remQueue.Clear();
            addQueue.Clear();
            summedQueue.Clear();
            calcBufferEmpty = true;
            sumBufferEmpty = true;
        }

        public void Start(int numSamples, double sampleFrequency)
        {
            // Stops any earlier thread first, so it cannot write into buffers that are about to be
            // replaced.
            Cancel();

            try
            {
                this.sampleFrequency = sampleFrequency;
                this.numSamples = numSamples;

                calcBufferEmpty = true;
                calcBufferIn = new double[numSamples];
                calcBufferOut = new double[numSamples];
                sumBufferEmpty = true;
                sumBuffer = new double[numSamples];
                summedQueue.Clear();

                Debug.WriteLine("Slot " + slotNumber + ": Thread started");
                thread = new Thread(new ThreadStart(ProcessThread));
                thread.Name = "Slot " + slotNumber;
                thread.Start();
            }
            catch (OutOfMemoryException)
            {
                // BeginInvoke posts the report to the form's thread. No new thread is started when
                // a buffer allocation fails.
                mainForm.BeginInvoke((Action)(() => { mainForm.HandleOutOfMemory(index); }));
            }
        }

        public Thread Finish()
        {
            lock (locker)
            {
                // use null for the wave gen to signal the thread to stop
                addQueue.Enqueue(null);
                Monitor.Pulse(locker);
            }

            // The caller polls this thread's IsAlive. Waves queued before the marker are still
            // generated and summed before the thread ends.
            return thread;
        }

        public double[] GetData()
        {
            // sumBuffer is read without a lock, so the thread must have ended first.
            if (thread.IsAlive)
                throw new ApplicationException("Must call Finish and Join the returned thread before calling GetData");

            if (sumBufferEmpty)
                return null;

            // Returns the slot's own array rather than a copy.
            return sumBuffer;
        }

        public void ProcessThread()
        {
            Debug.WriteLine("Slot " + slotNumber + ": Thread started");
            for (;;)
            {
                lock (locker)
                {
                    // The condition is rechecked because the queues may already have been drained
                    // by the time Wait returns.
                    while ((addQueue.Count == 0) && (remQueue.Count == 0))
                        Monitor.Wait(locker);
                }

                // The lock is released before addWave so callers can queue more work during
                // generation. False ends the thread.
                if (!addWave())
                {
                    Debug.WriteLine("Slot " + slotNumber + ": Thread finished");
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true once addQueue is empty, after which the thread waits again. Returns false
        /// on the null marker or an allocation failure. Example with A, B, then the marker: A is
        /// swapped out; B is generated while A is summed; the marker sums B, leaving sumBuffer = A
        /// + B.
        /// </summary>
        bool addWave()
        {
            for (;;)
            {
                WaveGen waveGen = null;
                bool fromQueue = false;

                lock (locker)
                {
                    if (addQueue.Count > 0)
                    {
                        fromQueue = true;
                        waveGen = addQueue.Dequeue();
                    }
                }

                string wg = "NONE";
                if (fromQueue)
                {
                    if (waveGen == null)
                        wg = "NULL";
                    else
                        wg = waveGen.ID.ToString();

                    Debug.WriteLine("Slot " + slotNumber + ": Processing wave " + wg);

                    // True here when this wave was deleted while still queued, so it is skipped
                    // without being generated.
                    if (removeWave(waveGen))
                    {
                        Debug.WriteLine("Slot " + slotNumber + ": CANCELED Processing wave " + wg);
                        continue;
                    }

                    // Waves that a removal queued again go before the stop marker.
                    lock (locker)
                    {
                        // Example: the queue is empty when the marker is taken, and removing
                        // summed A re-queues B, giving [B]. The marker is then appended, making
                        // [B, marker].
                        if (waveGen == null && addQueue.Count > 0)
                        {
                            addQueue.Enqueue(null);
                            continue;
                        }
                    }
                }
                else
                {
                    // With nothing to add, pending removals are still applied. The last wave stays
                    // unsummed in calcBufferOut until the next wave or marker arrives.
                    removeWave(null);
                    return true;
                }

                if (waveGen != null)
                {
                    // Setting Position before Generate lets removeWave recognize a deletion that
                    // arrives mid-calculation.
                    waveGen.Position = SlotPosition.Calculating;

                    Debug.WriteLine("Slot " + slotNumber + ": Calculating wave " + wg);
                    try
                    {
                        // Generate receives removeWave so it can apply removals while running.
                        // True drops this wave and leaves calcBufferOut and previous untouched.
                        if (waveGen.Generate(calcBufferIn, sampleFrequency, rng.Value, removeWave))
                        {
                            Debug.WriteLine("Slot " + slotNumber + ": CANCELED Calculating wave " + wg);
                            continue;
                        }
                    }
                    catch (OutOfMemoryException)
                    {
                        mainForm.BeginInvoke((Action)(() => { mainForm.HandleOutOfMemory(index); }));
                        // Returning false ends this slot's thread.
                        return false;
                    }
                    waveGen.Position = SlotPosition.Calculated;
                    Debug.WriteLine("Slot " + slotNumber + ": Calculated wave " + wg);

                    // Catches a deletion between generation and the swap; the samples just
                    // generated into calcBufferIn are discarded.
                    if (removeWave(waveGen))
                        continue;
                }

                // Nothing is pending in calcBufferOut, so there is nothing to sum; the swap below
                // fills it.
                if (calcBufferEmpty)
                {
                    calcBufferEmpty = false;
                }
                else
                {
                    previous.Position = SlotPosition.Summed;
                    Debug.WriteLine("Slot " + slotNumber + ": Summing wave " + previous.ID);
                    
                    summedQueue.Add(previous);
                    if (sumBufferEmpty)
                    {
                        calcBufferOut.CopyTo(sumBuffer, 0);
                        sumBufferEmpty = false;
                    }
                    else
                    {
                        for (int i = 0; i < numSamples; ++i)
                            sumBuffer[i] += calcBufferOut[i];
                    }
                    Debug.WriteLine("Slot " + slotNumber + ": Summed wave " + previous.ID);
                }

                if (waveGen == null)
                {
                    // The pending wave was just summed, so calcBufferOut is marked empty before
                    // the thread stops.
                    calcBufferEmpty = true;
                    return false;
                }

                Debug.WriteLine("Slot " + slotNumber + ": Swapping wave " + wg);
                // The new wave moves to calcBufferOut and becomes previous, freeing calcBufferIn
                // for the next Generate.
                swapBuffers();
                waveGen.Position = SlotPosition.Swapped;
                Debug.WriteLine("Slot " + slotNumber + ": Swapped wave " + wg);

                previous = waveGen;
            }
        }

        /// <summary>
        /// Drains remQueue and returns true if currGen itself was removed (the generator, not its
        /// ID: a replaced wave keeps the ID of the one it replaces). A summed wave cannot be
        /// subtracted, so the sum is discarded and every other summed wave is queued again.
        /// </summary>
        bool removeWave(WaveGen currGen)
        {
            bool rv = false;

            for (;;)
            {
                WaveGen waveGen = null;
                lock (locker)
                {
                    if (remQueue.Count == 0)
                        break;

                    waveGen = remQueue.Dequeue();
                }

                switch (waveGen.Position)
                {
                    case SlotPosition.Queued:
                        lock (locker)
                        {
                            Debug.WriteLine("Slot " + slotNumber + "Remove: Removed queued wave " + waveGen.ID);
                            // The wave is still waiting in addQueue. rv is true only for the wave
                            // the caller has just dequeued.
                            addQueue.Remove(waveGen);
                        }
                        rv |= waveGen == currGen;
                        break;
                    case SlotPosition.Calculating:
                        Debug.WriteLine("Slot " + slotNumber + "Remove: Removed calculating wave " + waveGen.ID);
                        // Set regardless of which wave was given, telling the caller to drop the
                        // wave it is generating.
                        rv = true;
                        break;
                    case SlotPosition.Calculated:
                        Debug.WriteLine("Slot " + slotNumber + "Remove: Removed calculated wave " + waveGen.ID);
                        rv = true;
                        break;
                    case SlotPosition.Swapped:
                        Debug.WriteLine("Slot " + slotNumber + "Remove: Removed swapped wave " + waveGen.ID);
                        // Its samples sit unsummed in calcBufferOut; this flag makes the next pass
                        // skip summing them.
                        calcBufferEmpty = true;
                        rv |= waveGen == currGen;
                        break;
                    case SlotPosition.Summed:
                        Debug.WriteLine("Slot " + slotNumber + "Remove: Removed summed wave " + waveGen.ID);

                        // readd all the current WaveGens in the summed queue except for the
                        // one being removed
                        foreach (var w in summedQueue)
                        {
                            // IDs are compared, so every summed generator sharing the removed
                            // wave's ID is dropped rather than queued again.
                            if (w.ID != waveGen.ID)
                                sigGen.ResetWave(w.WaveParams, NewWave(w.WaveParams));
                        }

                        summedQueue.Clear();
                        rv |= waveGen == currGen;
                        // Example: A and B are summed and C is Swapped; removing A empties the sum
                        // and queues B again. C is copied in on the next pass, giving B + C once B
                        // is summed.
                        sumBufferEmpty = true;
                        break;
                    default:
                        throw new ApplicationException("Bug: Bad WaveGen SlotPosition");
                }
            }

            return rv;
        }

        void swapBuffers()
        {
            // Only references are exchanged; no samples are copied.
            double[] temp = calcBufferIn;
            calcBufferIn = calcBufferOut;
            calcBufferOut = temp;
        }
    }
}
