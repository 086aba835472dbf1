using Meldanix.Data;
using Meldanix.Workflow.Scheduler;
using System;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface corresponding to SchedulerTimer, which represents a custom scheduler timer object in the Workflow Unity Client.
  /// </summary>
  public interface ISchedulerTimer : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName {
    /// <see cref="SchedulerTimer.Execute(Session)"/>
    long Execute(ISession session, IProgress<UnitySchedulerTimerProgressInfo> progress);
  }
}
