/*
 * Describes a trigger on a class that, for chosen object events, aggregates or calculates data
 * from a source and writes the result to a target address. A test made of an address, an operator,
 * a value and a filter can put a condition on it. Buckets can split it, each bucket with its own
 * target and test. Whether it must match particular extension classes is worked out per session.
 */
using Meldanix.WorkView.Internal;
using System.Collections.Generic;

namespace Meldanix.WorkView
{
  public interface IClassTrigger : ICoreObjectIndexedById, ICoreObjectIndexedByName
  {
    string DataSourceName { get; }

    AggregateType AggregateType { get; }

    /// <summary>
    /// Offered both as this sequence and as a List from GetAttributesCausingReCalculate;
    /// BucketTargetAddressAttributeIDs pairs with its Get method in the same way.
    /// </summary>
    IEnumerable<long> AttributesCausingRecalculate { get; }

    ICoreObjectList<IClassTriggerBucket> Buckets { get; }

    string BucketSelectorAddress { get; }

    IEnumerable<long> BucketTargetAddressAttributeIDs { get; }

    long ClassID { get; }

    string ConstraintDataAddress { get; }

    long ConstraintSetID { get; }

    string Description { get; }

    bool DirectlyAffectsLocalObjectData { get; }

    ObjectEventType EventTypes { get; }

    long Flags { get; }

    long ID { get; }

    bool IsBucketed { get; }

    bool IsCalculation { get; }

    bool IsDisabled { get; }

    bool IsForAttributeMaintenance { get; }

    bool IsLiveUpdateEnabled { get; }

    IEquationManifest Manifest { get; }

    string Name { get; }

    long SourceClassID { get; }

    long SourceFilterID { get; }

    string SourceSpec { get; }

    string TargetAddress { get; }

    long TargetAddressAttributeID { get; }

    string TestDataAddress { get; }

    long TestFilterID { get; }

    wvOperator TestOperator { get; }

    long TestType { get; }

    string TestValue { get; }

    long TriggerAttributeID { get; }

    bool AllowUserEdits { get; }

    bool UseCondition { get; }

    bool ShouldMatchConfiguredClassExactly { get; }

    List<long> GetAttributesCausingReCalculate();

    List<long> GetBucketTargetAddressAttributeIDs();

    bool GetReferencesTextTypeAttributes(ISession session);

    long GetTargetAddressAttributeID();

    /// <summary>
    /// Resolves the target for one given class and bucket, unlike the form that takes no
    /// parameters.
    /// </summary>
    long GetTargetAddressAttributeID(
      IClass wvclass,
      IClassTriggerBucket bucket);

    bool ShouldExecuteForEvent(ObjectEventType eventType);

    bool GetNeedToMatchSpecificExtensionClasses(ISession session);

    List<long> GetApplicableExtensionClasses(ISession session);
  }
}
