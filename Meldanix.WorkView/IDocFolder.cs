using System.Collections.Generic;

namespace Meldanix.WorkView
{
    /// <summary>
    /// This class represents a DocFolder object.
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the WorkView Control Center (WVCC).
    /// 
    /// Also, contact your Data Designer for additional support.
    /// </summary>
    public interface IDocFolder : ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        /// <summary>
        /// The class ID.
        /// </summary>
        long ClassID { get; set; }

        /// <summary>
        /// Gets the IDocFolderDocType for this instance of IDocFolder.
        /// </summary>
        ICoreObjectList<IDocFolderDocType> DocFolderDocTypes { get; }

        /// <summary>
        /// True if documents are filled via script.
        /// </summary>
        bool FillViaScript { get; }

        /// <summary>
        /// Must be one of the valid options for Document Source Types.
        /// </summary>
        long Flags { get; set; }

        /// <summary>
        /// True if a document folder is using keyword only query. (The original behavior: Get the doc types from the keyword association)
        /// </summary>
        bool IsDocumentFolderOfTypeKeywordOnlyQuery { get; }

        /// <summary>
        /// The keymap ID.
        /// </summary>
        long KeyMapID { get; set; }

        /// <summary>
        /// The name of the DocFolder.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Returns a localized resource prompt from the DocFolder server data culture for the Name
        /// represented as rmPrompt enum.NAME
        /// 
        /// The localization may not be found under some conditions:
        ///  1. Default culture match used
        ///  2. The dbPlaceholder vehicle is not used
        ///  3. Application is running on a server connected without user localization
        /// </summary>
        string NameLocalized { get; }

        /// <summary>
        /// The Sequence number for the DocFolder.
        /// </summary>
        long SequenceID { get; set; }

        /// <summary>
        /// The source type from which the DocFolder obtains its documents.
        /// </summary>
        DocumentSourceType DocSourceType { get; }

        /// <summary>
        /// Retrieves the number of Object Documents for this wrapper of DocFolder.
        /// </summary>
        /// <param name="session">The session that creates the queries to obtain document number.</param>
        /// <param name="wvObject">The object that has the associated documents.</param>
        /// <returns>
        /// Returns the number of Object Documents for this wrapper of DocFolder.
        /// </returns>
        long GetDocumentCount(ISession session, IObject wvObject);

        /// <summary>
        /// Retrieves a dictionary with the key being the objectdocument's objectId the value being the name of the document.
        /// </summary>
        /// <param name="session">The session that creates queries for documents.</param>
        /// <param name="wvObject">The object that has the associated documents.</param>
        /// <returns>
        /// Returns a dictionary containing the document's object Id as the key and document name as the value.
        /// </returns>
        IDictionary<long, string> GetDocumentIdsAndNames(ISession session, IObject wvObject);

        /// <summary>
        /// Returns the list of object documents associated with this wrapper of DocFolder.
        /// </summary>
        /// <param name="session">The session of the request.</param>
        /// <param name="wvObject">The object that has the associated documents.</param>
        /// <returns>
        /// The list of object documents associated with this wrapper of DocFolder.
        /// </returns>
        ICoreObjectList<IObjectDocument> GetDocuments(ISession session, IObject wvObject);
    }
}
