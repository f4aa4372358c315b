namespace DerbyDay.Library
{
    /// <summary>
    /// What changed, and so what the observer window must show again.
    /// </summary>
    public enum DerbyObserverRefreshType
    {
        Race,
        HeatStart,
        HeatComplete,
        Winner
    }
}
