namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Always records Warning: action 1, subaction 4.
    /// </summary>
    internal abstract class WarningPlatterManagementLogItem : PlatterManagementLogItem
    {
        internal override PlatterManagementLogEvent LogAction
        {
            // we don't care what the user sets here, because a WarningPlatterManagementLogItem only writes LogAction.Warning
            get { return PlatterManagementLogEvent.Warning; }
        }
    }
}
