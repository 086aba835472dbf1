namespace Meldanix.Core.Records
{
    /// <summary>
    /// A records management event set as the client object model sees it.
    /// </summary>
    public interface IRimEventSet
    {
    }
}
