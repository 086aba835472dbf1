using Meldanix.WorkView.Fake;

namespace Meldanix.WorkView
{
    /// <summary>
    /// Represents an object that provides Object Document entities for use in the system.
    /// </summary>
    public interface IDocumentSource
    {
        /// <summary>
        /// Which kind of source this is. A folder's DocSourceType is matched against this value
        /// when documents are collected.
        /// </summary>
        DocumentSourceType DocumentSource { get; }

        /// <summary>
        /// Counts documents without loading them. It takes the same inputs as
        /// GetObjectDocumentsForFolder, so both calls should agree for the same folder and object.
        /// The logging helper records document access.
        /// </summary>
        long GetDocumentCountForFolder(ISession session, IDocFolder folder, IObject wvObject, ISessionDiagnosticsHelper loggingHelper);

        /// <summary>
        /// Returns the list of ObjectDocuments for the Source.
        /// </summary>
        /// <param name="session">The session associated with the Source.</param>
        /// <param name="folder">The folder associated with the Source.</param>
        /// <param name="wvObject">The object applied to filter the objects.</param>
        /// <param name="loggingHelper">The logging helper understands the SessionLoggingType.DocumentAccess setting.</param>
        /// <returns>The list of object documents associated with the document source.</returns>
        ICoreObjectList<IObjectDocument> GetObjectDocumentsForFolder(ISession session, IDocFolder folder, IObject wvObject, ISessionDiagnosticsHelper loggingHelper);

        /// <summary>
        /// Builds the location from what the document source object is.  The normal execution would be to create a string for
        /// the OVP url to the object document.
        /// </summary>
        /// <param name="session">The session context where the string should be valid.  OVP sessions are preferred.</param>
        /// <param name="forWeb">Indicates true if the launch program should be web based.</param>
        /// <returns>The string that will be used for the document to be launched.</returns>
        string GetDocumentOpenString(ISession session, bool forWeb = true);
    }
}
