/*
 * Six slot states: None, Queued, Calculating, Calculated, Swapped and Summed.
 */
namespace Linear.LanraLor
{
    public enum SlotPosition
    {
        None,
        Queued,
        Calculating,
        Calculated,
        Swapped,
        Summed
    }
}
