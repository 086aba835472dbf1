namespace Meldanix.Core.Records
{
    /// <summary>
    /// The retention status of a managed folder as the client object model sees it.
    /// </summary>
    public interface IRetentionStatus
    {
    }
}
