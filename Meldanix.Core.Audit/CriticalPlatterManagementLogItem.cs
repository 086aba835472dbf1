namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Always records Critical: action 1, subaction 1.
    /// </summary>
    internal abstract class CriticalPlatterManagementLogItem : PlatterManagementLogItem
    {
        internal override PlatterManagementLogEvent LogAction
        {
            // we don't care what the user sets here, because a CriticalPlatterManagementLogItem only writes LogAction.Critical
            get { return PlatterManagementLogEvent.Critical; }
        }
    }
}
