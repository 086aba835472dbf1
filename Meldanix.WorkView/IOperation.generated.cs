/*
 * Read-only operation step: type, property, parent and description IDs, a sequence, a test on a
 * data address with an operator, and a value.
 */
namespace Meldanix.WorkView
{
    public interface IOperation : ICoreObjectIndexedById
    {
        long Flags { get; }
        Meldanix.WorkView.OperationType OperationType { get; }
        long ParentId { get; }
        Meldanix.WorkView.OperationProperty Property { get; }
        long RmDescriptionId { get; }
        long Sequence { get; }
        string TestDataAddress { get; }
        Meldanix.WorkView.wvOperator TestOperator { get; }
        string Value { get; }
    }
}
