using System.Collections.Generic;

namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Describes a result document with potentially many alternative renditions.
    /// </summary>
    public interface IResultDocument
    {
        /// <summary>Obtains the first revision added to the document. Guaranteed to be non-null.</summary>
        IResultRevision FirstRevision { get; }

        /// <summary>Get the readonly list of all revisions added to this result document.</summary>
        IReadOnlyList<IResultRevision> Revisions { get; }

        /// <summary>Gets the specified revision if it already exists for this document, or creates a new one.</summary>
        IResultRevision GetOrCreateRevision(long revisionID);
    }
} // namespace
