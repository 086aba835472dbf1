/*
 * Builds the key that selects a work item's persistent property row. The key is four Int64 values:
 * life cycle ID, class ID, work item ID and work item type. They are fixed at construction and
 * exposed as an array alongside matching parameter descriptors.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.PropertyBags.RowIdentifiers
{
  internal class WorkItemPersistentPropertyBagDatabaseStorageRowIdentifier : IPropertyBagDatabaseStorageRowIdentifier
  {
    readonly long _lifeCycleID;
    readonly IWorkItem _workItem;
    readonly object[] _list;
    readonly ParameterInfo[] _parameterInfoList;

    public WorkItemPersistentPropertyBagDatabaseStorageRowIdentifier(long lifeCycleID, IWorkItem workItem)
    {
      Guard.VerifyArgumentGreaterThanZero(lifeCycleID, nameof(lifeCycleID));
      Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
      _lifeCycleID = lifeCycleID;
      _workItem = workItem;

      // based on workItem.UniqueWorkItemIDRequiresClassID, we will store 0 or the classId
      long classId = 0;
      // The class ID is stored only when the work item's unique ID needs it, and 0 otherwise. For
      // example, ClassID 7 with the flag false gives the key (lifeCycle, 0, ID, type).
      if (workItem.UniqueWorkItemIDRequiresClassID)
      {
        classId = workItem.ClassID;
      }

      // Each position pairs with the same position in _parameterInfoList. ToArray returns this
      // array itself.
      _list = new object[]
      {
        _lifeCycleID,
        classId,
        _workItem.ID,
        (long)_workItem.WorkItemType,
      };

      // There is one Int64 descriptor per key value, each created with 0 as its second argument.
      _parameterInfoList = new ParameterInfo[]
      {
        new ParameterInfo(DataType.Int64, 0),
        new ParameterInfo(DataType.Int64, 0),
        new ParameterInfo(DataType.Int64, 0),
        new ParameterInfo(DataType.Int64, 0),
      };
    }

    public IWorkItem WorkItem
    {
      get
      {
        return _workItem;
      }
    }

    public long LifeCycleID
    {
      get
      {
        return _lifeCycleID;
      }
    }

    public object[] ToArray()
    {
      return _list;
    }

    public IEnumerable<object> ToParameterInfo()
    {
      // Cast<object> yields the descriptors as objects, lazily, when enumerated.
      return _parameterInfoList.Cast<object>();
    }
  }
}
