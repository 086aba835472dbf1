/*
 * Base for platter management entries that carry a message: a non-empty CustomMessage is saved as
 * the text, otherwise the subclass's FormatMessage result is used.
 */
namespace Meldanix.Core.Audit
{
    public abstract class PlatterManagementLogItem : PlatterManagementLogAuditEntry
    {
        protected override void OnBeforeSave()
        {
            DataObject.messagetext = FormatMessage();

            if (CustomMessage.Length == 0)
            {
                DataObject.messagetext = FormatMessage();
            }
            else
            {
                DataObject.messagetext = CustomMessage;
            }

            base.OnBeforeSave();
        }

        protected abstract string FormatMessage();
    }
}
