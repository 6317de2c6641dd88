using System;

namespace Linear.LanraLor
{
    /// <summary>
    /// Represents method that will be called to notify of connection completion
    /// </summary>
    /// <param name="dac">The connected DAC</param>
    /// <param name="error">The error if any error occured</param>
    public delegate void ConnectFinishedCallback(IDAC dac, Exception error);

    /// <summary>
    /// Represents the method that will be called to provide connection progress updates
    /// </summary>
    public delegate void ConnectProgressCallback(int progress);
}
