/*
 * A configured workflow task, indexed by ID and by name, and comparable for equality with other
 * tasks.
 */
using System;

namespace Meldanix.Workflow.Tasks;

public interface ITask : ICoreObjectIndexedById, ICoreObjectIndexedByName, IEquatable<ITask>
{
  long ID { get; }
  string Name { get; }
  TaskType TaskType { get; }
  bool IsDisabled { get; }
  bool Breakpoint { get; }
  long LifeCycleID { get; }
  string DataSourceName { get; }
  bool LogExecution { get; }
}
