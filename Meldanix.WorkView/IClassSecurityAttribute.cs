/*
 * A security token of a class, with its data address, operator and sequence.
 */
namespace Meldanix.WorkView
{
  public interface IClassSecurityAttribute : ICoreObjectIndexedById
  {
    long ClassID { get; }

    string DataAddress { get; }

    long Flags { get; }

    long Operator { get; }

    long SequenceID { get; }

    string TokenName { get; }
  }
}
