using System;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Services
{
  public interface ITaskManagerService
  {
    /// <summary>
    /// True if a loaded task type has this ID as its own or as a related ID.
    /// </summary>
    bool IsTaskTypeIDSupported(Guid taskTypeID);

    /// <summary>
    /// Looks up a service by task type ID. The overload taking a Type goes the other way, from a
    /// configuration type to its task type ID.
    /// </summary>
    bool TryGetTaskTypeService(Guid taskTypeID, out ITaskTypeService service);

    bool TryGetTaskTypeService(Type taskConfiguration, out Guid taskTypeID);

    bool TryGetServiceForTaskType<Tservice>(Guid id, out Tservice service)
      where Tservice : class;

    /// <summary>
    /// Maps a task type ID to its primary task type ID.
    /// </summary>
    Guid GetPrimaryTaskTypeID(Guid id);
  }
}
