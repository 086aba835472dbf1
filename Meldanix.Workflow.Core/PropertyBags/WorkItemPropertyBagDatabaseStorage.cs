/*
 * Database-backed storage for a work item's persistent property bag. Loading and saving come from
 * the PropertyBagDatabaseStorage base over workitempersistprops, which is given the session, the
 * row identifier and the data access provider. This class adds the life cycle ID and the work
 * item.
 */
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.PropertyBags
{
  internal class WorkItemPropertyBagDatabaseStorage : PropertyBagDatabaseStorage<workitempersistprops>, IPropertyBagStorageWorkItemPersistent
  {
    readonly ISession _session;
    readonly IWorkItem _workItem;
    readonly long _lifeCycleId;

    public WorkItemPropertyBagDatabaseStorage(ISession session,
                                              long lifeCycleId,
                                              IWorkItem workItem,
                                              IPropertyBagDatabaseStorageRowIdentifier scope,
                                              IPropertyBagDataAccessProvider propertyBagDataAccessProvider)
      : base(session, scope, propertyBagDataAccessProvider)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      // lifeCycleId must be greater than zero, matching the check in the row identifier.
      Guard.VerifyArgumentGreaterThanZero(lifeCycleId, nameof(lifeCycleId));
      Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
      Guard.VerifyArgumentNotNull(scope, nameof(scope));
      Guard.VerifyArgumentNotNull(propertyBagDataAccessProvider, nameof(propertyBagDataAccessProvider));
      _session = session;
      _lifeCycleId = lifeCycleId;
      _workItem = workItem;
    }

    public long LifeCycleID
    {
      get
      {
        return _lifeCycleId;
      }
    }

    public IWorkItem WorkItem
    {
      get
      {
        return _workItem;
      }
    }
  }
}
