using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// Meldanix defined interface for accessing a object that handles functionality for the Meldanix.DocumentType
    /// 
    /// Classes that wish to register themselves as the implementer of this interface will need to create a public
    /// constructor that takes either no arguments OR the name of a datasource as a single argument.
    /// </summary>
    public interface IDocumentTypeModule
    {
        /// <summary>
        /// Returns a DocumentType object that corresponds to the specified document type Id.
        /// </summary>
        /// <param name="docTypeId">The document type unique identifier to be retreived.</param>
        /// <returns>A DocumentType object.</returns>
        DocumentType GetDocumentType(long docTypeId, bool overrideSecurity);

        /// <summary>
        /// Returns a Meldanix.IDocumentType object that corresponds to the specified document type Id.
        /// </summary>
        /// <param name="docTypeId">The document type unique identifier to be retreived.</param>
        /// <returns>A Meldanix.IDocumentType object.</returns>
        IDocumentType GetIDocumentType(long docTypeId, bool overrideSecurity);
    }
}
