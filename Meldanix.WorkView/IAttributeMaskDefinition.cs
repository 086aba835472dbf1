/*
 * One definition in IAttributeMask.Definitions, with its match text and placeholder.
 */
namespace Meldanix.WorkView
{
  public interface IAttributeMaskDefinition :
    ICoreObjectIndexed,
    ICoreObjectIndexedById,
    ICoreObjectIndexedByName
  {
    string Description { get; }

    long Flags { get; }

    string Match { get; }

    string Placeholder { get; }
  }
}
