namespace Linear.LanraLor
{
    /// <summary>
    /// Represents the method that determines whether a background operation
    /// has been canceled.
    /// </summary>
    public delegate bool CheckCancelledCallback();
}
