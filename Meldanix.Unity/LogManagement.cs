#pragma warning disable 1591

namespace Meldanix.Unity
{
    using System;

	using Meldanix.Unity.Services;

    /// <summary>
    /// This class represents document log manager for Unity API
    /// </summary>
    public sealed class LogManagement : UnityObject
    {
        /// <summary>
        /// Max size for the history message, measured in bytes of the current ANSI code page
        /// </summary>
        private const int MessageMaxlength = 200;

        internal LogManagement(Application app)
            : base(app)
        {
        }

        /// <summary>
        /// Create document history item for specified document
        /// </summary>
        public DocumentHistoryItem CreateDocumentHistoryItem(Document document, string message)
        {
            if (document == null) { throw ArgumentExceptions.ObjectNull("document"); }
            if (String.IsNullOrEmpty(message)) { throw ArgumentExceptions.StringNullOrEmpty("message", message); }

            // The limit is in bytes of the current culture's ANSI code page, not in characters:
            // 200 one-byte characters pass, while 101 characters that take two bytes each (202
            // bytes) are rejected.
            if (GetByteCount(message) > MessageMaxlength)
            {
                throw ArgumentExceptions.Custom("message", String.Format(
                    "Argument 'message' is over {0} characters in length. '{1}'", MessageMaxlength, message));
            }

            // The message is written against the document's ID only, so the service never sees the
            // rest of the Document object.
            return Application.CoreContext.LogServiceAccess.CreateDocumentHistoryItem(document.ID, message);
        }

        /// <summary>
        /// Create get history options
        /// </summary>
        /// <returns>Instance of GetHistoryOptions</returns>
        public GetHistoryOptions CreateGetHistoryOptions()
        {
            return new GetHistoryOptions();
        }

        /// <summary>
        /// Creates new GetWorkflowHistoryOptions object with default values. 
        /// Does not apply any loading or filtering options.
        /// </summary>
        /// <returns>New instance of GetWorkflowHistoryOptions</returns>
        public GetWorkflowHistoryOptions CreateGetWorkflowHistoryOptions()
        {
            return new GetWorkflowHistoryOptions();
        }

        /// <summary>
        /// Get document history
        /// This method retrieves all history items for specified document. For search by other parameters use overloaded method
        /// </summary>
        public DocumentHistory GetDocumentHistory(Document document)
        {
            if (document == null) { throw ArgumentExceptions.ObjectNull("document"); }

            // Passing null options asks the service for the full, unfiltered history; the public
            // overload with options refuses null, so this is the only way to send it.
            return GetDocumentHistoryLog(document, null);
        }

        /// <summary>
        /// Get document history
        /// This method retrieves all history items for specified document filtered by specified options
        /// </summary>
        public DocumentHistory GetDocumentHistory(Document document, GetHistoryOptions getHistoryOptions)
        {
            if (document == null) { throw ArgumentExceptions.ObjectNull("document"); }
            if (getHistoryOptions == null) { throw ArgumentExceptions.ObjectNull("getHistoryOptions"); }

            return GetDocumentHistoryLog(document, getHistoryOptions);
        }        

        /// <summary>
        /// Gets a list of all workflow history items linked to a document for a particular document.
        /// This call retrieves all workflow history for specified document.
        /// </summary>
        /// <param name="document">Document to get workflow history for</param>
        /// <returns>Document workflow history</returns>
        public DocumentWorkflowHistory GetDocumentWorkflowHistory(Document document)
        {
            if (document == null) { throw ArgumentExceptions.ObjectNull("document"); }
            // Null options here means no filtering, the same as GetDocumentHistory(Document).
            return GetWorkflowHistory(document, null);
        }

        /// <summary>
        /// Gets a list of all workflow history items linked to a document for a particular document.
        /// This call retrieves all workflow history for specified document filtered by specified options.
        /// </summary>
        /// <param name="document">Document to get workflow history for</param>
        /// <param name="getWorkflowHistoryOptions">Get history options</param>
        /// <returns>Document workflow history</returns>
        public DocumentWorkflowHistory GetDocumentWorkflowHistory(Document document, GetWorkflowHistoryOptions getWorkflowHistoryOptions)
        {
            if (document == null) { throw ArgumentExceptions.ObjectNull("document"); }
            if (getWorkflowHistoryOptions == null) { throw ArgumentExceptions.ObjectNull("getWorkflowHistoryOptions"); }

            return GetWorkflowHistory(document, getWorkflowHistoryOptions);
        }

        /// <summary>
        /// The result depends on the culture of the calling thread, so the same message can pass on
        /// one machine and fail on another.
        /// </summary>
        private static int GetByteCount(string value)
        {
            // useUserOverride is false, so user-customised regional settings don't change which
            // code page is used.
            var systemCulture = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.LCID, false);
            var encoding = System.Text.Encoding.GetEncoding(systemCulture.TextInfo.ANSICodePage);

            return encoding.GetByteCount(value);
        }

        /// <summary>
        /// Gets the log.
        /// </summary>
        /// <param name="doc">The document.</param>
        private DocumentHistory GetDocumentHistoryLog(Document doc, HistoryOptions options)
        {
            return Application.CoreContext.LogServiceAccess.GetDocumentHistory(doc.ID, options);
        }

        private DocumentWorkflowHistory GetWorkflowHistory(Document doc, HistoryOptions options)
        {
            return Application.CoreContext.LogServiceAccess.GetDocumentWorkflowHistory(doc.ID, options);
        }
    }
}

#pragma warning restore 1591
