namespace Meldanix.Core.Records
{
    /// <summary>
    /// A retention plan as the client object model sees it.
    /// </summary>
    public interface IRetentionPlan
    {
    }
}
