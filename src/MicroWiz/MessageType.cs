namespace DerbyDay.MicroWiz
{
    /// <summary>
    /// The kind of a logged port message.
    /// </summary>
    public enum MessageType
    {
        Normal,
        Incoming,
        Outgoing,
        Error
    }
}
