/*
 * An ID with its IDType, plus flags for the None, All and Any cases.
 */
namespace Meldanix.Workflow.Tasks
{
  public interface IItemID
  {
    long ID { get; }

    IDType IDType { get; }

    bool IsNone { get; }

    bool IsAll { get; }

    bool IsAny { get; }
  }
}
