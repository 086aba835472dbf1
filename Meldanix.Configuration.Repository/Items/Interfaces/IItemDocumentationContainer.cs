/*
 * Gives access to an item's IItemDocumentation object.
 */
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IItemDocumentationContainer
    {
        IItemDocumentation DocumentationItem { get; }
    }
}
