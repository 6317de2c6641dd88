namespace Linear.LanraLor
{
    /// <summary>
    /// Parameters for a waveform type (uwb, noise, etc)
    /// </summary>
    public struct WaveformTypeDefinition
    {
        /// <summary>
        /// Each value has a matching IsFixed flag saying whether it can be changed.
        /// </summary>
        public double Bandwidth;
        public bool IsFixedBandwidth;
        public double FrequencyOffset;
        public bool IsFixedFrequencyOffset;
        /// <summary>
        /// Envelope shape applied to this waveform type.
        /// </summary>
        public BSHEnvelope Envelope;
        public string Name;
        public double Ripple;
        public int NumSymbols;
        public double Attenuation;
    }
}
