/*
 * Writes workflow transaction log entries, each returning a long, and exposes the audit logger
 * used alongside them.
 */
using Meldanix.Logging.Audit;

namespace Meldanix.Workflow.Services
{
  public interface ITransactionLogService
  {
    IAuditLogger AuditLogger { get; }

    long CreateEntry(
      ISession session,
      long lifeCycleID,
      long queueID,
      IWorkItem item,
      ObjectType objectType,
      long objectID,
      string objectName,
      long param1,
      long param2,
      uint flags,
      string message = null,
      bool translateMessage = false);

    /// <summary>
    /// Takes the item's ID, class ID and type as separate values instead of an IWorkItem, and an
    /// explicit logDate. Its flags are a long rather than the uint that CreateEntry takes.
    /// </summary>
    long CreateEntryWithSpecDate(
      ISession session,
      long lifeCycleID,
      long queueID,
      long itemID,
      long classid,
      WorkItemType wfcontenttype,
      System.DateTime logDate,
      ObjectType objectType,
      long objectID,
      string objectName,
      long param1,
      long param2,
      long flags,
      string message,
      bool translateMessage);
  }
}
