namespace DerbyDay.MicroWiz
{
    /// <summary>
    /// How data is sent to and read from the port.
    /// </summary>
    public enum TransmissionType
    {
        Text,
        Hex
    }
}
