namespace Meldanix.Core.ERS.Messaging
{
    /// <summary>
    /// A message a generator makes and an ERS client posts; each client casts it back to the
    /// message type of its own generator.
    /// </summary>
    public interface IERSMessage
    {
    }
}
