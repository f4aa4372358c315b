namespace DerbyDay.Library
{
    /// <summary>
    /// The Cub Scout den a car's scout belongs to.
    /// </summary>
    public enum ScoutDen
    {
        Tiger,
        Wolf,
        Bear,
        Webelos,
        ArrowOfLight
    }
}
