/*
 * Event-handler delegate pairing a sender with row value-change arguments.
 */
namespace Linear.LanraLor
{
    public delegate void WaveParamsRowValueChangedEventHandler(
        object sender,
        WaveParamsRowValueChangedEventArgs args
        );
}
