/*
 * Extends ISchedulerTaskMeta with a delete overload that takes an explicit DatabaseContext.
 */
using Meldanix.Data;

namespace Meldanix.Core.Scheduler.Interfaces;

public interface ISchedulerTaskMeta2 : ISchedulerTaskMeta
{
  void DeleteTaskConfiguration( Session session, DatabaseContext ctx, long taskId );
}
