namespace Linear.LanraLor
{
    /// <summary>
    /// Represents the method that will be called to notify that data is available for plotting
    /// </summary>
    public delegate void DataAvailableCallback(double[] data);
}
