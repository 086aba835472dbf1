namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Always records Failure: action 1, subaction 2.
    /// </summary>
    internal abstract class FailurePlatterManagementLogItem : PlatterManagementLogItem
    {
        internal override PlatterManagementLogEvent LogAction
        {
            // we don't care what the user sets here, because a FailurePlatterManagementLogItem only writes LogAction.Failure
            get { return PlatterManagementLogEvent.Failure; }
        }
    }
}
