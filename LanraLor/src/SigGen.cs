using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Linear.LanraLor
{
    /// <summary>
    /// SigGen is the main object of this class library and the interface to the library.
    /// </summary>
    /// <remarks>
    ///     Processing:
    ///         AddWave() is called by the GUI for each signal to be generated. It calls the NewWave method of the current
    ///         WaveGenSlot, which creates a WaveGen object that holds the WaveGenSlot number and the WaveParams and adds
    ///         it to the slot's queue. The slots are assigned round-robin. Each WaveGenSlot has its own queue, and there
    ///         is a single processing thread associated with each queue.
    ///         The processing thread calls addWave(), which loops processing each WaveGen in the queue.
    ///         It calls WaveGen.Generate(), which returns the wave in the ``calcBufferIn'' buffer. If Generate() returns
    ///         true, the wave was removed while it was calculated. Otherwise swapBuffers() swaps calcBufferIn and
    ///         calcBufferOut, and the wave is summed into the sum buffer and added to summedQueue when the next wave is
    ///         processed. removeWave() is called between these steps to handle waves that are to be removed.
    ///         The loop continues until the queue is empty.
    /// 
    ///     Double Buffering:
    ///         Each WaveGenSlot has two calculation buffers. While one holds the previously calculated wave, the next
    ///         wave is generated into the other one. The processing consists of generating a wave and summing with
    ///         the sum of the previous waves.
    /// 
    ///     Thread Synchronization:
    ///         The design used is called the Monitor Object Pattern. Each WaveGenSlot has a lock object that is used
    ///         as a monitor object. It is used in lock statements and in Monitor.Pulse and Monitor.Wait method calls.
    ///         The Wait method releases the lock on the object so that other threads can lock it and call Monitor.Pulse
    ///         on the same object. Monitor.Wait only returns when the code calls Monitor.Pulse on the same object.
    ///         The condition may not be met when it returns, so one must check the condition and call Monitor.Wait
    ///         again if neccessary.
    /// 
    ///         Where are synchronization objects used?
    ///             The NewWave and DeleteWave methods of WaveGenSlot write to the adding and deleting queue. 
    /// 
    /// 
    /// </remarks>
    public class SigGen
    {
        /// <summary>
        /// There are several processing threads, and the SigGen can be in one of three states. In the Run state, a wave was added or deleted
        /// in this last tick, so one or more threads may have to restart processing. In the stopping state, a request for data has
        /// come in, so one or more of the threads need to stop processing so that the latest data can be returned. In the stopped state,
        /// nothing has changed since the last time data was returned.
        /// </summary>
        enum RunState { Running, Stopping, Stopped }

        /// <summary>
        /// Null until startSlots runs. AddWave and RemoveWave call startSlots first whenever the
        /// state is Stopped.
        /// </summary>
        private WaveGenSlot currentSlot;
        private const int NumSlots = 4;
        int currentSlotNum = 0;
        /// <summary>
        /// Starts Stopped so the first AddWave or RemoveWave starts the slot threads.
        /// </summary>
        private RunState runState = RunState.Stopped;
        private WaveGenSlot[] slots = new WaveGenSlot[NumSlots];
        private Thread[] threads = new Thread[NumSlots];
        /// <summary>
        /// Maps each wave's parameters to its current generator, which records the slot it was
        /// queued on. Adding the same WaveParams twice makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<WaveParams, WaveGen> waveGenDict = new Dictionary<WaveParams,WaveGen>();

        private DataAvailableCallback dataFun;
        int numSamples;
        double sampleFrequency;

        private System.Windows.Forms.Timer timer;

        int index = 0;

        public SigGen(MainForm mainForm, int numSamples, double sampleFrequency, Dictionary<string, WaveformTypeDefinition> waveDefs)
        {
            // A Windows Forms timer ticks on the UI thread, so timer_Tick changes runState on the
            // same thread as the GUI calls and needs no lock.
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += new EventHandler(timer_Tick);
            
            this.numSamples = numSamples;
            this.sampleFrequency = sampleFrequency;
            for (int i = 0; i < NumSlots; ++i)
                slots[i] = new WaveGenSlot(mainForm, index, this, i, waveDefs);

            ++index;
        }

        /// <summary>
        /// Called by the GUI when the CheckBox is checked.
        /// </summary>
        /// <param name="waveParams">Defines the parameters of the wave to be added.</param>
        public void AddWave(WaveParams waveParams)
        {
            // While stopping, each slot has a stop marker queued, and a wave queued behind it
            // would not be processed before the thread exits.
            if (runState == RunState.Stopping)
                throw new ApplicationException("Bug, should not be able to change signal while stopping");
            else if (runState == RunState.Stopped)
                startSlots();

            // Locked against ResetWave, which a slot thread calls.
            lock (waveGenDict)
                waveGenDict.Add(waveParams, currentSlot.NewWave(waveParams));

            // Spreads waves round-robin. With four slots the fifth wave goes back to slot 0.
            rotateSlot();
        }

        /// <summary>
        /// Called from a slot thread when it re-queues an already summed wave, so a later
        /// RemoveWave deletes the new generator rather than the old one. A wave that RemoveWave
        /// took out meanwhile has its new generator deleted instead.
        /// </summary>
        public void ResetWave(WaveParams waveParams, WaveGen waveGen)
        {
            lock (waveGenDict)
            {
                if (waveGenDict.ContainsKey(waveParams))
                    waveGenDict[waveParams] = waveGen;
                else
                    slots[waveGen.Slot].DeleteWave(waveGen);
            }
        }

        public void Cancel()
        {
            Debug.WriteLine("SigGen: Cancel Started");

            // Disabled first so a pending tick cannot sum buffers while the slots are cleared.
            timer.Enabled = false;

            foreach (WaveGenSlot s in slots)
                s.Cancel();

            waveGenDict.Clear();

            runState = RunState.Stopped;

            Debug.WriteLine("SigGen: Cancel Finished");
        }

        /// <summary>
        /// Called by the GUI when the CheckBox is unchecked.
        /// </summary>
        /// <param name="waveParams">Defines the parameters of the wave to be removed.</param>
        public void RemoveWave(WaveParams waveParams)
        {
            if (runState == RunState.Stopping)
                throw new ApplicationException("Bug, should not be able to change signal while stopping");
            else if (runState == RunState.Stopped)
                startSlots();

            // Parameters that were never added are ignored.
            lock (waveGenDict)
            {
                if (waveGenDict.ContainsKey(waveParams))
                {
                    var waveGen = waveGenDict[waveParams];
                    var slot = slots[waveGen.Slot];
                    slot.DeleteWave(waveGen);

                    waveGenDict.Remove(waveParams);
                }
            }
        }

        /// <summary>
        /// When the data acqusition hardware is ready for data to be sent to its RAM, the GUI calls this method
        /// to get a data buffer. After the summed read data is ready, it is passed back to the GUI via the dataFun delagate.
        /// </summary>
        /// <param name="dataFun">Called with the summed data when all the WaveGenSlot threads have finished.</param>
        public void RequestData(DataAvailableCallback dataFun)
        {
            if (runState == RunState.Stopping)
                throw new ApplicationException("Bug, should not be able to request data while stopping");

            this.dataFun = dataFun;

            double[] emptyData = new double[numSamples];

            // With no waves the callback gets all zeros at once, and runState is left as it is.
            if (waveGenDict.Count == 0)
                dataFun(emptyData);
            else if (runState == RunState.Running)
            {
                // Each slot sums what it has and exits after the stop marker. The timer polls
                // until every thread has ended.
                runState = RunState.Stopping;
                for (int i = 0; i < NumSlots; ++i)
                    threads[i] = slots[i].Finish();
                timer.Enabled = true;
            }
            else
                sumDataAndCallback();
        }

        public void SetNumSamplesAndSampleFreq(int numSamples, double sampleFrequency)
        {
            this.numSamples = numSamples;
            this.sampleFrequency = sampleFrequency;
            // Restarting reallocates every slot buffer at the new length and queues the waves again.
            startSlots();
        }

        private void rotateSlot()
        {
            currentSlotNum = (currentSlotNum + 1) % NumSlots;
            currentSlot = slots[currentSlotNum];
        }

        private void startSlots()
        {
            foreach (WaveGenSlot slot in slots)
                slot.Start(numSamples, sampleFrequency);

            // Slot assignment restarts at slot 0 after every restart.
            currentSlotNum = 0;
            currentSlot = slots[0];
            runState = RunState.Running;

            // The slots start empty, so the waves still held are queued again.
            foreach (var waveParams in new List<WaveParams>(waveGenDict.Keys))
            {
                waveGenDict[waveParams] = currentSlot.NewWave(waveParams);
                rotateSlot();
            }
        }

        private void sumDataAndCallback()
        {
            double[] sumOfData = new double[numSamples];

            // Slots with nothing summed return null and are skipped. GetData throws if the slot
            // thread is still running.
            foreach (WaveGenSlot slot in slots)
            {
                var data = slot.GetData();
                if (data != null)
                {
                    for (int i = 0; i < numSamples; ++i)
                        sumOfData[i] += data[i];
                }
            }

            dataFun(sumOfData);
        }

        void timer_Tick(object sender, EventArgs e)
        {
            foreach (var thread in threads)
            {
                // Still running, so try again on the next tick, 50 ms later.
                if (thread.IsAlive)
                    return;
            }

            timer.Enabled = false;
            // Set before the callback so the callback may add or remove waves without hitting the
            // Stopping check.
            runState = RunState.Stopped;
            sumDataAndCallback();
        }
    }

}
