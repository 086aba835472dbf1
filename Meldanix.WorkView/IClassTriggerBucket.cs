/*
 * One bucket of an IClassTrigger, linked to it by ClassTriggerID, with its own target and test.
 */
namespace Meldanix.WorkView
{
  public interface IClassTriggerBucket : ICoreObjectIndexedById
  {
    long ID { get; }

    string TargetAddress { get; }

    wvOperator TestOperator { get; }

    string TestValue { get; }

    long ClassTriggerID { get; }
  }
}
