/*
 * Base for security entries whose message text comes straight from the subclass's FormatMessage,
 * set before the shared save steps run.
 */
namespace Meldanix.Core.Audit
{
    public abstract class StandardSecurityLogItem : SecurityLogAuditEntry
    {
        protected override void OnBeforeSave()
        {
            DataObject.messagetext = FormatMessage();
            base.OnBeforeSave();
        }
        protected abstract string FormatMessage();
    }
}
