namespace Meldanix.Collaboration.KnowledgeTransfer
{
    using Meldanix;
    
    /// <summary>
    /// Reading group contains document types that automatically identify forms entering the ONBase system.
    /// </summary>
    public interface IReadingGroup : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName, INameLocalized
    {
        /// <summary>
        /// Gets a list of all document types from a reading group as <see cref="IDocumentType"/> objects.
        /// </summary>
        ///
        /// <param name="session">
        /// The document associated session.
        /// </param>
        ///
        /// <returns>
        /// Returns a collection of <see cref="IDocumentType"/> objects having all the document types.
        /// An empty collection will be returned when all document types are assigned to the reading group.
        /// </returns>
        ICoreObjectList<IDocumentType> GetDocumentTypes(ISession session);
    }
}
