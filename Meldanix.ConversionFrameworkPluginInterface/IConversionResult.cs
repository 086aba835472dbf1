using System.Collections.Generic;

namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Provides the ability to return results to the conversion framework as well as report errors.
    /// </summary>
    public interface IConversionResult
    {
        /// <summary>
        /// Gets the document object which represents conversion results for the source document type.
        /// </summary>
        IResultDocument Document { get; }

        /// <summary>
        /// Adds a new auxiliary document to be created in OnBase. The auxiliary (aux) document's type
        /// needn't be the same as the source document's type, but it could be (which is pointless).
        /// If the aux document's type is the same as the source document, use CreateAuxDocumentInParentDocType.
        /// </summary>
        /// <param name="documentTypeID"></param>
        /// <returns></returns>
        IAuxDocument CreateAuxDocument(long documentTypeID);

        /// <summary>
        /// Adds a new auxiliary document of the same type as the source document.
        /// This must be used rather than CreateAuxDocument when the aux document type ID equals
        /// the source document type ID.
        /// </summary>
        /// <returns></returns>
        IAuxDocument CreateAuxDocumentInParentDocType();

        /// <summary>
        /// Gets the list of objects used to create auxialary documents on returned.
        /// </summary>
        IReadOnlyList<IAuxDocument> AuxDocuments { get; }
    } // interface IConversionResult
} // namespace
