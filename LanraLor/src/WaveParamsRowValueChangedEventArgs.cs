using System;

namespace Linear.LanraLor
{
    /// <summary>
    /// The row's wave before and after the change, and whether it was and is in the generator.
    /// </summary>
    public class WaveParamsRowValueChangedEventArgs : EventArgs
    {
        public WaveParams OldWaveParams { get; private set; }
        public WaveParams NewWaveParams { get; private set; }
        public bool WasChecked { get; private set; }
        public bool IsChecked { get; private set; }

        public WaveParamsRowValueChangedEventArgs(WaveParams oldWaveParams, WaveParams newWaveParams, bool wasChecked, bool isChecked)
        {
            OldWaveParams = oldWaveParams;
            NewWaveParams = newWaveParams;
            WasChecked = wasChecked;
            IsChecked = isChecked;
        }
    }
}
