namespace Meldanix.Core.Records
{
    /// <summary>
    /// A records management event as the client object model sees it.
    /// </summary>
    public interface IRimEvent
    {
    }
}
