/*
 * Sums the current sine and param-file waves into one buffer on a BackgroundWorker and restarts
 * the pass whenever the wave list or sample settings change. Changes are made under the
 * dictionary's lock and mark the data stale. Any running pass is cancelled and waited out before a
 * new one starts, and the worker copies the list under the same lock. RequestData answers at once
 * if a result or error is ready. Otherwise it stores the callback, which the completion handler
 * later invokes with the buffer, or with null on error or cancellation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Linear.Utils;

namespace Linear.LanraLor
{
    public class SigGenSerial
    {
        private int numSamples;
        private double sampleFrequency;
        private double[] data;
        private double[] wave;
        private Dictionary<int, WaveParams> waveParamsDict = new Dictionary<int, WaveParams>();
        private Dictionary<string, WaveformTypeDefinition> waveDefs;
        private BackgroundWorker workerTask = new BackgroundWorker();
        /// <summary>
        /// Holds the error of the last finished pass, or an exception created for a cancelled pass.
        /// It is cleared by ReadAndClearError and on restart.
        /// </summary>
        private Exception calcError;
        /// <summary>
        /// True only after a pass completes without error and until the next change.
        /// </summary>
        private bool dataValid = false;
        private Random rng = new Random();
        /// <summary>
        /// A pending RequestData callback. While one is set, any change to the wave list is
        /// refused.
        /// </summary>
        private DataAvailableCallback dataCallback;
        private MainForm mainForm;

        public Exception ReadAndClearError()
        {
            Exception ret = calcError;
            calcError = null;
            return ret;
        }

        public SigGenSerial(MainForm mainForm, int numSamples, double sampleFrequency, Dictionary<string, WaveformTypeDefinition> waveDefs)
        {
            this.mainForm = mainForm;
            this.numSamples = numSamples;
            this.sampleFrequency = sampleFrequency;
            this.waveDefs = waveDefs;

            // The worker is wired once here; nothing runs until the first change restarts it.
            workerTask.WorkerReportsProgress = false;
            workerTask.WorkerSupportsCancellation = true;
            workerTask.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerTask_RunWorkerCompleted);
            workerTask.DoWork += new DoWorkEventHandler(workerTask_DoWork);
        }

        private void workerTask_DoWork(object sender, DoWorkEventArgs e)
        {
            // Buffers are reallocated only when the sample count has changed. Otherwise data is
            // zeroed for a fresh sum, and wave is fully overwritten by each generator.
            if ((data == null) || (data.Length != numSamples))
            {
                data = new double[numSamples];
                wave = new double[numSamples];
            }
            else
            {
                // sum by adding to existing wave.
                Array.Clear(data, 0, numSamples);
            }
            
            // Synchronized with other thread: the waves are copied under the lock that the GUI
            // thread takes to change them.
            List<WaveParams> waves;
            lock (waveParamsDict)
                waves = new List<WaveParams>(waveParamsDict.Values);
            foreach (var waveParams in waves)
            {
                // Cancellation is checked before and after each generator, so a pass stops within
                // one wave, leaving data partly summed and not marked valid.
                if (workerTask.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                switch (waveParams.Type)
                {
                    case WaveType.ParamFile:
                        var waveDef = waveDefs[waveParams.FileName];
                        // Param-file power uses FromDB while the sine amplitude uses FromDB20 of
                        // the same attenuation.
                        var power = Signal.FromDB(-waveParams.Attenuation);
                        var ripple = Signal.FromDB(waveDef.Ripple);
                        SigGenMath.GenerateMaskedSignal(wave, sampleFrequency, waveParams.CenterFrequency,
                            waveParams.Bandwidth, power, ripple, waveDef.Envelope, rng);
                        break;
                    case WaveType.Sine:
                        var amplitude = Signal.FromDB20(-waveParams.Attenuation);
                        SigGenMath.GenerateSineWave(wave, sampleFrequency, waveParams.CenterFrequency, amplitude, rng);
                        break;
                    default:
                        // Noise and any other types are skipped and add nothing to the sum.
                        continue;
                }

                if (workerTask.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                for (int i = 0; i < numSamples; ++i)
                    data[i] += wave[i];
            }
        }

        private void workerTask_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled pass is turned into an error so that a waiting caller receives null
            // instead of a partial sum.
            calcError = e.Error;
            if (calcError == null && e.Cancelled)
                calcError = new Exception("User Cancelled");

            if (calcError == null)
            {
                dataValid = true;
                if (dataCallback != null)    // This can happen if AddWave happens after RequestData
                {
                    dataCallback(data);
                    dataCallback = null;
                }
            }
            else
            {
                if (dataCallback != null)
                {
                    dataCallback(null);
                    dataCallback = null;
                }
            }
        }

        private void refuseWhileWaiting()
        {
            // Restarting while a caller waits would cancel the run and hand it null; this is
            // refused instead, before the wave list is changed.
            if (dataCallback != null)
                throw new Exception("Can't change waveforms while waiting for data!");
        }

        private void restartWorker()
        {
            refuseWhileWaiting();
            workerTask.CancelAsync();
            // CancelAsync only sets a flag. The loop pumps the message queue until the worker is
            // no longer busy, which lets its completion handler run on this thread.
            while (workerTask.IsBusy)
                Application.DoEvents();  // let events go through so our "cancelled" state gets set on the worker task

            // The run just ended was for the old list: its result or cancel is not reported.
            dataValid = false;
            calcError = null;
            workerTask.RunWorkerAsync();
        }

        public void AddWave(WaveParams waveParams)
        {
            refuseWhileWaiting();
            // Synchronized with other thread.
            dataValid = false;
            lock (waveParamsDict)
                waveParamsDict.Add(waveParams.ID, waveParams);
            restartWorker();
        }

        public void AddWaves(IList<WaveParams> waveParams)
        {
            refuseWhileWaiting();
            dataValid = false;
            lock (waveParamsDict)
                foreach (var waveParam in waveParams)
                    waveParamsDict.Add(waveParam.ID, waveParam);

            restartWorker();
        }

        public void RemoveWave(WaveParams waveParams)
        {
            refuseWhileWaiting();
            // Synchronized with other thread.
            dataValid = false;
            lock (waveParamsDict)
                waveParamsDict.Remove(waveParams.ID);
            restartWorker();
        }

        public void RemoveWaves(IList<WaveParams> waveParams)
        {
            refuseWhileWaiting();
            dataValid = false;
            lock (waveParamsDict)
                foreach (var waveParam in waveParams)
                    waveParamsDict.Remove(waveParam.ID);

            restartWorker();
        }

        public void Cancel()
        {
            // Empties the list and asks the worker to stop without waiting or restarting. A
            // waiting callback receives null only if the worker notices the request before
            // finishing.
            lock (waveParamsDict)
                waveParamsDict.Clear();
            dataValid = false;
            workerTask.CancelAsync();
        }

        public void RequestData(DataAvailableCallback dataFun)
        {
            // This MUST be called immediately after the waveform list is updated
            if (calcError != null)
                dataFun(null);
            else if (dataValid)
                dataFun(data);
            else
                dataCallback = dataFun;
        }

        public void SetNumSamplesAndSampleFreq(int numSamples, double sampleFrequency)
        {
            this.numSamples = numSamples;
            this.sampleFrequency = sampleFrequency;
            // When the count has changed, the next pass reallocates both buffers because the
            // worker's length check then fails.
            restartWorker();
        }
    }
}
