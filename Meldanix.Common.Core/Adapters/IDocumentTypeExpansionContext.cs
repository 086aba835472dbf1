/*
 * Declares an empty interface with no members to implement.
 */
namespace Meldanix.Common.Core.Adapters
{
    public interface IDocumentTypeExpansionContext
    {
    }
}
