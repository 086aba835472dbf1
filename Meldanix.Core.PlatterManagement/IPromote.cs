namespace Meldanix.Core.PlatterManagement;

/// <summary>
/// Interface defining functionality of the promote functionality of the PlatterManagement module
/// </summary>
public interface IPromote
{
    /// <summary>
    /// Promotes all platters from a given diskgroup
    /// </summary>
    /// <param name="diskgroupId">Diskgroup ID to promote</param>
    void PromoteDiskgroup(long diskgroupId);
}
