using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Common.Core.OnBaseStudio.Repository.Items
{
    /// <summary>
    /// Marks a repository item that is a document type.
    /// </summary>
    public interface IDocumentTypeRepositoryItem : IRepositoryItem
    {
    }
}
