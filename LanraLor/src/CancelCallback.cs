namespace Linear.LanraLor
{
    /// <summary>
    /// Represents the method to call when an operation is cancelled.
    /// </summary>
    public delegate void CancelCallback();
}
