using System;
using Meldanix.Common.Core.Keywords;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.PDF;
using Meldanix.Rendering.Common;
using Meldanix.Core.Security;
using Meldanix.Core.Workflow.Common;
using Meldanix.Core.Workflow.Common.Enumerations;
using System.ComponentModel;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// 'Base' class for allowing the Logging of Documents, Folders, etc.
    /// Creates a 'uniform' interface for the LogService to call.
    /// This approach prevents us from exposing this interface to the client APIs.
    /// </summary>
    [Serializable]
    public static class LogTransactionItem
    {
        #region Other Constants

        /// <summary>
        /// A constant which identifies a folder object.
        /// </summary>
        internal const long FOLDER_ACTION = 2;

        #endregion

        #region Document 'Visible' LogEntries (i.e. showed up in client)

        #region N

        /// <summary>
        /// Encapuslates the ability to store a 'Document Created' audit log entry into the database.
        /// </summary>
        internal class DocumentCreated : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentCreated; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>
            ///  A message mentioning the document name is returned(Eg: "Created Document 'objname'")
            /// </returns>
            protected override sealed string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCMAKE", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Page(s) Copied' audit log entry into the database.
        /// </summary>
        public class DocumentPageCopied : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentPageCopied; } }

            /// <summary>
            /// Methhod to create a message for the Audit Log.
            /// </summary>
            /// <returns>A message denoting the Doc ID, Doc Name, and batch number in format 'object1 name:object2 name #object2 id'.</returns>
            protected override sealed string FormatMessage()
            {
                // A batch ID of 0 is treated as "no batch", and then the shorter message without
                // the batch number is used.
                if (OriginalDocumentBatchID != 0)
                {
                    return Strings.GetString("STR_RC_MAKEFROMEXIST1", ServerLogLocale,
                    _document.ID, _document.Name, OriginalDocumentID, OriginalDocumentBatchID);
                }
                else
                {
                    return Strings.GetString("STR_RC_LOGX_MAKEFROMEXIST2", ServerLogLocale,
                    _document.ID, _document.Name, OriginalDocumentID);
                }
            }

            /// <summary>
            /// Property to set and gets the Original Document ID.
            /// </summary>
            public long OriginalDocumentID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }

            /// <summary>
            /// Property to set and gets the Original Document Batch ID.
            /// </summary>
            public long OriginalDocumentBatchID
            {
                get { return IntegerParam; }
                set { IntegerParam = value; }
            }
        }

        #endregion

        #region D

        /// <summary>
        /// Encapuslates the ability to store a 'Document Deleted' audit log entry into the database.
        /// </summary>
        internal class DocumentDeleted : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentDeleted; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>
            ///  A message mentioning the document name is returned(Eg: "Deleted Document 'objname'")
            /// </returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCDELETE", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Deleted Unindexed' audit log entry into the database.
        /// </summary>
        internal class DocumentDeletedUnindexed : UndoableIndexingActionDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentDeletedUnindexed; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>
            ///  A message mentioning the document name is returned(Eg: "Deleted Document 'objname' from unindexed file")
            /// </returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCDELETEUNINDEXED", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        #endregion

        #region U

        /// <summary>
        /// Encapuslates the ability to store a 'Document Undeleted' audit log entry into the database.
        /// </summary>
        internal class DocumentUndeleted : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentUndeleted; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>
            ///  A message mentioning the document name is returned(Eg: "Undeleted Document 'objname'")
            /// </returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUNDELETE", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        #endregion

        #region S

        /// <summary>
        /// Encapsulates the ability to store a 'Search Results Report' audit log entry into the database
        /// </summary>
        internal class SearchResultsReport : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>SearchResultsReport ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.SearchResultsReport; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>
            ///  A message mentioning the document ID.
            /// </returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_SEARCHRESULTSREPORT", ServerLogLocale,
                    _document.ID);
            }
        }

        #endregion

        #region D

        /// <summary>
        /// Encapsulates the ability to store a 'Document Destroyed By RIM' audit log entry into the database
        /// </summary>
        internal class DocumentDestroyedByRIM : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>DocumentDestroyedByRIM ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentDestroyedByRIM; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>
            ///  A message mentioning the document that was destroyed.
            /// </returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCDESTROYBYRIM", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }
        #endregion

        #region U

        /// <summary>
        /// Encapsulates the ability to store a 'Upload to DocuSign' audit log entry into the database
        /// </summary>
        public class UploadToDocuSign : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>UploadToDocuSign ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.UploadToDocuSign; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>
            ///  A message mentioning the document name is returned(Eg: "Uploaded Document to DocuSign 'objname'")
            /// </returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_UPLOADTODOCUSIGN", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Upload to CIC' audit log entry into the database
        /// </summary>
        public class UploadToCIC : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>UploadToCIC ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.UploadToCIC; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>
            ///  A message mentioning the document uploaded to CIC.
            /// </returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_UPLOADTOCIC", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }
        #endregion

        #region R
        /// <summary>
        /// Encapsulates the ability to store a 'Returned From CIC' audit log entry into the database
        /// </summary>
        public class ReturnedFromCIC : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.ReturnedFromCIC ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.ReturnedFromCIC; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>
            ///  A message mentioning the document returned from CIC.
            /// </returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOG_RETURNEDFROMCIC", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Returned From DocuSign' audit log entry into the database
        /// </summary>
        public class ReturnedFromDocuSign : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.ReturnedFromDocuSign ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.ReturnedFromDocuSign; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>
            ///  A message mentioning the document returned from DocuSign.
            /// </returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_RETURNEDFROMDOCUSIGN", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        #endregion

        #region U

        /// <summary>
        /// Encapsulates the ability to store a 'UnityScript Document Logging' audit log entry into the database.
        /// </summary>
        public class UnityScriptDocumentLog : StandardDocumentLogItem
        {
            /// <summary>
            /// Returns the Transaction Number of an audit Log Entry
            /// </summary>
            /// <value>The ID.</value>
            public long ID { get { return DataObject.transactionnum; } }

            /// <summary>
            /// Returns the User Number of an audit Log Entry
            /// </summary>
            /// <value>The User ID.</value>
            public long UserID { get { return DataObject.usernum; } }

            /// <summary>
            /// Returns the Audit Log Entry's log date.
            /// </summary>
            /// <value>The Log Date.</value>
            public DateTime LogDate { get { return DataObject.logdate; } }

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>UnityScriptDocumentLogging ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.UnityScriptDocumentLogging; } }

            /// <summary>
            /// Gets the localized name of this log action.
            /// </summary>
            /// <value>The log name.</value>
            public string LogActionName
            {
                get
                {
                    // Uses the calling thread's culture, unlike the messages that are stored with
                    // ServerLogLocale.
                    return Strings.GetString("STR_RC_UNITYSCRIPTDOCUMENTLOG", System.Threading.Thread.CurrentThread.CurrentCulture);
                }
            }

            /// <summary>
            /// Virtual method for creating a message.
            /// </summary>
            /// <returns>A string denoting a UnityScript.</returns>
            protected sealed override string FormatMessage()
            {
                return CustomMessage;
            }
        }
        #endregion

        #region S

        /// <summary>
        /// Method for logging sent messages.
        /// </summary>
        public class SentToDocumentSeparation : StandardDocumentLogItem
        {
            #region Properties

            /// <summary>
            /// Returns the Transaction Number of an audit Log Entry
            /// </summary>
            /// <value>The ID.</value>
            public long ID
            {
                get { return DataObject.transactionnum; }
            }

            /// <summary>
            /// Returns the User Number of an audit Log Entry
            /// </summary>
            /// <value>The User ID.</value>
            public long UserID
            {
                get { return DataObject.usernum; }
            }

            /// <summary>
            /// Returns the Audit Log Entry's log date.
            /// </summary>
            /// <value>The Log Date.</value>
            public DateTime LogDate
            {
                get { return DataObject.logdate; }
            }
            #endregion

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'.
            /// </summary>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.SentToDocumentSeparation; }
            }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the documents sent and the document seperator.</returns>
            protected override string FormatMessage()
            {
                // The flags mark which arguments may be shortened: the ID (false) is kept and the
                // name (true) may be shortened.
                return FormatWAbbrev(Strings.GetString("STR_RC_LOGX_DOCSENTTODOCSEP"), _document.ID, false,
                                    _document.Name, true);
            }
        }

        #endregion

        #endregion

        #region Document 'Encoding' LogEntries (did *not* show up in client)


        /// <summary>
        /// Encapsulates the ability to store a 'Document Encoding Changed' audit log entry into the database.
        /// </summary>
        internal class DocumentEncodingChanged : StandardDocumentLogItem
        {
            #region Accessor (Overrides)
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the original encoding and the updated encoding.</returns>
            protected override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_TEXTENCODINGSAVED", OriginalEncoding, UpdatedEncoding);
            }
            #region original encoding
            /// <summary>
            /// Gets and sets this extra info for the original encoding.
            /// </summary>
            /// <value>The original encoding of the document.</value>
            public long OriginalEncoding
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }
            #endregion
            #region updated encoding
            /// <summary>
            /// Gets and sets this extra info for the updated encoding.
            /// </summary>
            /// <value>The encoding the document has been changed to.</value>
            public long UpdatedEncoding
            {
                get { return ExtraInfo2; }
                set { ExtraInfo2 = value; }
            }
            #endregion
            #region TransactionLogEvent
            /// <summary>
            /// Gets a constant that determines the type of log message based on constant values.
            /// </summary>
            /// <value>The log action for this message (the encoding has changed).</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModTextEncodingSaved; } }
            #endregion
            #endregion
        }

        #endregion


        #region Folder 'Visible' LogEntries (*did* show up in client)

        #region F
        /// <summary>
        /// Encapuslates the ability to store a 'Folder Created' audit log entry into the database.
        /// </summary>
        internal class FolderCreated : StandardFolderLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>FolderCreated TransactionLogEvent ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.FolderCreated; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the name of the created folder.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_FOLDERCREATE", ServerLogLocale, _folder.Name);
            }
        }
        /// <summary>
        /// Encapsulates the ability to store a 'Folder Viewed' audit log entry into the database.
        /// </summary>
        public class FolderViewed : StandardFolderLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>FolderViewed TransactionLogEvent ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.FolderViewed; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the name of the viewed folder.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_FOLDERVIEW", ServerLogLocale, _folder.Name);
            }
        }
        /// <summary>
        /// Encapsulates the ability to store a 'Folder Keywords Viewed' audit log entry into the database.
        /// </summary>
        public class FolderKeywordsViewed : StandardFolderLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>FldModKeywordView ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.FolderKeywordsViewed; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the folder keywords viewed.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_FOLDERVIEWKEYWORDS", ServerLogLocale, _folder.ID, _folder.Name);
            }
        }
        #endregion

        #region F

        /// <summary>
        /// Encapuslates the ability to store a 'Folder Deleted' audit log entry into the database.
        /// </summary>
        internal class FolderDeleted : StandardFolderLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>FolderDeleted TransactionLogEvent ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.FolderDeleted; } }

            /// <summary>
            ///  Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns> The folder name and deleted folder message.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_FOLDERDELETED", ServerLogLocale, _folder.Name);
            }
        }
        #endregion

        #region I

        /// <summary>
        /// Encapsulates the ability to store FolderAddedItem log entries.
        /// </summary>
        internal class FolderAddedItem : StandardFolderLogItem
        {
            #region Public

            #region Log Action

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.ItemsAddedToFolder ID.</value>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.FolderAddedItem; }
            }

            #endregion
            #endregion

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting an item added to a folder.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_ADDITEMSTOFOLDER", ServerLogLocale,
                    DocumentID, DocumentName, _folder.ID, _folder.Name);
            }

            #region Object
            /// <summary>
            /// This Document object's ID and Name will be stored in the Log entry.
            /// </summary>
            /// <value>Sets the Document for the FolderAddedItem Log.</value>
            internal Document Document
            {
                set
                {
                    // Copies the ID and name at assignment time, so later changes to the document
                    // do not affect the entry; a null value throws here.
                    DocumentID = value.ID;
                    DocumentName = value.Name;
                }
            }
            #endregion

            #region Private
            private long DocumentID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }

            private string DocumentName
            {
                get { return StringParam; }
                set { StringParam = value; }
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the functionality neccessary to Log a folder's removal of an internal document.
        /// </summary>
        internal class FolderRemovedDocument : StandardFolderLogItem
        {
            #region Constants
            private const long DOCUMENT_REMOVED = 0;
            #endregion

            #region LogAction

            /// <summary>
            /// Retrieves the actual log action used to store this type of log entry
            /// </summary>
            /// <remarks>
            /// There is a seperate log action for removing an Internal Document as opposed to a child folder
            /// </remarks>
            /// <returns>LogAction TransactionLogEvent.</returns>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.FolderRemovedItem; }
            }
            #endregion

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting a item removed from a folder.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_REMOVEITEMSFROMFOLDER", ServerLogLocale,
                    DocumentID, DocumentName, _folder.ID, _folder.Name);
            }

            #region Object

            /// <summary>
            /// This Document object's ID and Name will be stored in the Log entry.
            /// </summary>
            /// <value>Sets a document for a FolderRemoveDocument Log.</value>
            internal Document Document
            {
                set
                {
                    DocumentID = value.ID;
                    DocumentName = value.Name;

                    // Document and child-folder removals share one log action, FolderRemovedItem,
                    // so ExtraInfo2 tells them apart: 0 means a document was removed and 1 means a
                    // folder.
                    ExtraInfo2 = DOCUMENT_REMOVED;
                }
            }
            #endregion

            #region Private
            private long DocumentID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }

            private string DocumentName
            {
                get { return StringParam; }
                set { StringParam = value; }
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the functionality neccessary to Log a folder's removal of a child.
        /// </summary>
        internal class FolderRemovedFolder : StandardFolderLogItem
        {
            #region Constants
            private const long FOLDER_REMOVED = 1;
            #endregion

            #region LogAction

            /// <summary>
            /// Retrieves the actual log action used to store this type of log entry
            /// </summary>
            /// <remarks>
            /// There is a seperate log action for removing a child folder as opposed to an internal Document
            /// </remarks>
            /// <returns>TransactionLogEvent.</returns>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.FolderRemovedItem; }
            }
            #endregion

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting a child removed from a folder.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_REMOVEITEMSFROMFOLDER", ServerLogLocale,
                    ChildFolderID, ChildFolderName, _folder.ID, _folder.Name);
            }

            #region Object

            /// <summary>
            /// This Folder object's ID and Name will be stored in the Log entry.
            /// </summary>
            /// <value>Sets a child folder for a FolderRemovedFolder Log.</value>
            internal Folder ChildFolder
            {
                set
                {
                    ChildFolderID = value.ID;
                    ChildFolderName = value.Name;

                    // Marks this FolderRemovedItem entry as a child-folder removal (1), as opposed
                    // to a document removal (0).
                    ExtraInfo2 = FOLDER_REMOVED;
                }
            }
            #endregion

            #region Private
            private long ChildFolderID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }

            private string ChildFolderName
            {
                get { return StringParam; }
                set { StringParam = value; }
            }
            #endregion
        }

        #endregion

        #region F
        /// <summary>
        /// Encapsulates the ability to store a 'FolderManagedAddedDocument' audit log entry into the database.
        /// </summary>
        public class FolderManagedAddedDocument : StandardFolderLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ItemsAddedToFolderMgd ID.</value>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.FolderManagedAddedDocument; }
            }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting a document added to a folder.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_ADDITEMSTOFOLDER", ServerLogLocale,
                    DocumentID, DocumentName, _folder.ID, _folder.Name);
            }

            /// <summary>
            /// This passed in document object's ID and name will be stored in the Log entry.
            /// </summary>
            /// <value>Sets the Document for the FolderManagedAddedDocument.</value>
            public Document Document
            {
                set
                {
                    DocumentID = value.ID;
                    DocumentName = value.Name;
                }
            }

            #region Private

            private long DocumentID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }

            private string DocumentName
            {
                get { return StringParam; }
                set { StringParam = value; }
            }

            #endregion
        }
        /// <summary>
        /// Encapsulates the ability to store a 'FolderViewChildren' audit log entry into the database.
        /// </summary>
        public class FolderViewChildren : StandardFolderLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>FolderViewChildren ID.</value>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.FolderViewChildren; }
            }

            /// <summary>
            /// Creates a Stored message to be attached to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the child(s) of the viewed folder.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_FOLDERVIEWCHILDREN", ServerLogLocale, _folder.Name);
            }
        }
        #endregion

        #region K

        /// <summary>
        /// Encapsulates the ability to store a 'FolderKeywordUpdateFailed' audit log entry into the database.
        /// </summary>
        internal class FolderKeywordUpdateFailed : StandardFolderLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>FldKwUpdateFailed ID.</value>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.FolderKeywordUpdateFailed; }
            }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the failed child folder type id and the parent folder id.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOG_FOLDKWUPDATEFAIL", ServerLogLocale,
                    FailedChildFolderTypeID, _folder.ID, _folder.Name);
            }
            #region Failed Child Folder Type ID
            /// <summary>
            /// Get or set the failed Folder Type ID.
            /// </summary>
            /// <value>The Failed Child Folder Type ID.</value>
            public long FailedChildFolderTypeID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }
            #endregion

            #region OnBeforeSave
            /// <summary>
            /// Raises the before save event. Ensures the keyword type ID and Folder are not null and saves the
            /// failed child folder type ID into the number field.
            /// </summary>
            protected override void OnBeforeSave()
            {
                // Both values are checked before anything is written, so an incomplete entry
                // throws instead of being saved.
                Guard.VerifyArgumentNotZero(FailedChildFolderTypeID, "Folder Type ID has not been set on Logging object.");
                Guard.VerifyArgumentNotNull(_folder, "Parent Folder ID has not been set on Logging object.");

                // The failed folder type ID is copied into the num column as well as ExtraInfo1,
                // and this must happen before the base save runs.
                DataObject.num = FailedChildFolderTypeID;
                base.OnBeforeSave();
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Folder Purged' audit log entry into the database.
        /// </summary>
        internal class FolderPurge : StandardFolderLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>FolderPurge ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.FolderPurge; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the folder name.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_FOLDPURGE", ServerLogLocale, _folder.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Folder Keyword Deleted' audit log entry into the database.
        /// </summary>
        internal class FolderKeywordDeleted : StandardFolderLogItem
        {
            private string _keywordValue = string.Empty;

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>FldModKeywordDelete Id.</value>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.FolderKeywordDeleted; }
            }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message detailing the removed KW and folder.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_FOLDERDKEYWORDDELETE", ServerLogLocale,
                    KeywordTypeName, KeywordValue, _folder.ID, _folder.Name);
            }
            #region Public

            #region Keyword Value
            /// <summary>
            /// Gets and sets the Folder Keyword Deleted's Value.
            /// </summary>
            /// <value>The keyword value.</value>
            public string KeywordValue
            {
                get { return _keywordValue; }
                set { _keywordValue = value; }
            }
            #endregion

            #region Keyword Type
            /// <summary>
            /// Keyword Type Object associated with the Keyword Added Audit Log Entry
            /// </summary>
            /// <value>The set keyword type.</value>
            public KeywordType KeywordType
            {
                set
                {
                    KeywordTypeID = value.ID;
                    KeywordTypeName = value.Name;
                }
            }
            #endregion

            #endregion

            #region Private

            #region Keyword Type
            private long KeywordTypeID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }

            private string KeywordTypeName
            {
                get { return StringParam; }
                set { StringParam = value; }
            }
            #endregion

            #endregion
        }
        /// <summary>
        /// Encapsulates the ability to store a 'Folder Keyword Added' audit log entry into the database.
        /// </summary>
        internal class FolderKeywordAdded : StandardFolderLogItem
        {
            private string _keywordValue = string.Empty;

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>FldModKeywordAdded Id.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.FolderKeywordAdded; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the added keyword.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_FOLDERKEYWORDADD", ServerLogLocale,
                    KeywordTypeName, KeywordValue, _folder.ID, _folder.Name);
            }

            #region Public

            #region Keyword Value
            /// <summary>
            /// Gets and sets the Folder Keyword Added's Value.
            /// </summary>
            /// <value>The keyword value.</value>
            public string KeywordValue
            {
                get { return _keywordValue; }
                set { _keywordValue = value; }
            }
            #endregion

            #region Keyword Type
            /// <summary>
            /// Keyword Type Object associated with the Keyword Added Audit Log Entry
            /// </summary>
            /// <value>The set keyword type.</value>
            public KeywordType KeywordType
            {
                set
                {
                    KeywordTypeID = value.ID;
                    KeywordTypeName = value.Name;
                }
            }
            #endregion

            #endregion

            #region Private

            #region Keyword Type
            private long KeywordTypeID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }

            private string KeywordTypeName
            {
                get { return StringParam; }
                set { StringParam = value; }
            }
            #endregion

            #endregion
        }

        #endregion

        #region M

        /// <summary>
        /// Encapsulates the ability to store a 'Folder Modified Date' audit log entry into the database
        /// </summary>
        internal class FolderModifiedDate : StandardFolderLogItem
        {
            private DateTime _oldFolderModifiedDate;

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.FolderModifiedDate ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.FolderModifiedDate; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message detailing the old and new modified date.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_FOLDERMODIFYDATE", ServerLogLocale,
                    _folder.ID, _folder.Name,
                    DateTimeFormatUtility.ToString(OldFolderModifiedDate, DateTimeFormat.LogFormat),
                    DateTimeFormatUtility.ToString(_folder.FolderModifiedDate, DateTimeFormat.LogFormat));
            }
            #region Public
            /// <summary>
            /// Gets and sets the Folder Modified Date LogItem's oldFolderModifiedDate field.
            /// </summary>
            public DateTime OldFolderModifiedDate
            {
                get { return _oldFolderModifiedDate; }
                set { _oldFolderModifiedDate = value; }
            }
            #endregion
        }

        #endregion

        #region S

        /// <summary>
        /// Encapsulates the ability to store a 'Folder Sealed' audit log entry into the database
        /// </summary>
        internal class FolderSealed : StandardFolderLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.FolderSealed ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.FolderSealed; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting that a folder has been sealed.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_FOLDERSEALED", ServerLogLocale, _folder.ID, _folder.Name);
            }
        }

        #endregion

        #region U

        /// <summary>
        /// Encapsulates the ability to store a 'Folder Unsealed' audit log entry into the database
        /// </summary>
        internal class FolderUnsealed : StandardFolderLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.FolderUnsealed ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.FolderUnsealed; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting that a folder has been unsealed.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_FOLDERUNSEALED", ServerLogLocale, _folder.ID, _folder.Name);
            }

        }

        #endregion

        #region F

        public class FolderContentsKeywordsModified : StandardFolderLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.FolderDocumentsModifiedKeywords ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.FolderContentsKeywordsModified; } }

            /// <summary>
            ///  Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns> A message dentoting if the keywords or the folders were changed.</returns>
            protected sealed override string FormatMessage()
            {
                if (TargetTypes == FolderContentsKeywordsTarget.ChildDocuments)
                {
                    return Strings.GetString("STR_RC_LOGX_MODFOLDERDOCKW", ServerLogLocale, _folder.Name);
                }
                else if (TargetTypes == FolderContentsKeywordsTarget.ChildFolders)
                {
                    return Strings.GetString("STR_RC_LOGX_MODCHILDFOLDERKW", ServerLogLocale, _folder.Name);
                }
                else if (TargetTypes == FolderContentsKeywordsTarget.FolderAndChildDocuments)
                {
                    return Strings.GetString("STR_RC_LOGX_MODFOLDERCHILDDOCKW", ServerLogLocale, _folder.Name);
                }
                // Fallback wording for any target value other than the three handled above.
                return Strings.GetString("STR_RC_MODIFIEDFOLDERCONTENTSKW", ServerLogLocale);
            }

            /// <summary>
            /// Gets or sets the target document type(s) to be modified on the folder.
            /// </summary>
            public FolderContentsKeywordsTarget TargetTypes
            {
                // The target enum is round-tripped through ExtraInfo1 as a long.
                get { return (FolderContentsKeywordsTarget)ExtraInfo1; }
                set { ExtraInfo1 = System.Convert.ToInt64(value); }
            }
        }

        #endregion

        #endregion

        #region UnityScript

        /// <summary>
        /// Encapsulates the ability to store an 'UnityScript Folder Logging' audit log entry into the database.
        /// </summary>
        public class UnityScriptFolderLog : StandardFolderLogItem
        {
            #region Properties

            /// <summary>
            /// Returns the Transaction Number of an audit Log Entry
            /// </summary>
            /// <value>The ID.</value>
            public long ID
            {
                get { return DataObject.transactionnum; }
            }
            #endregion

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.UnityScriptFolderLogEntry ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.UnityScriptFolderLogging; } }

            /// <summary>
            /// Virtual method for creating a message.
            /// </summary>
            /// <returns>A string denoting a UnityScript.</returns>
            protected sealed override string FormatMessage()
            {
                return CustomMessage;
            }
        }
        #endregion

        /// <summary>
        /// Method for creating logging of orphan deletion.
        /// </summary>
        public class FolderDeleteOrphan : StandardFolderLogItem
        {
            #region Accessors
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.FolderDeleteOrphan; } }

            #endregion

            #region Public Methods
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the folder name.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_FOLDERDELETEORPHAN", ServerLogLocale, _folder.ID, _folder.NameLocalized);
            }
            #endregion

            /// <summary>
            /// Method to validate and set information before saving.
            /// </summary>
            protected override void OnBeforeSave()
            {
                Guard.VerifyArgumentNotNull(_folder, "Folder ID has not been set on Logging object.");

                // Records the folder type in ExtraInfo1 before the base save; _folder is checked
                // first because it is dereferenced here.
                ExtraInfo1 = _folder.FolderTypeID;

                base.OnBeforeSave();
            }
        }


        #region Document Note LogEntries (did *not* show up in client)
        #region DocumentNoteCreater
        /// <summary>
        /// Encapsulates the ability to store a 'Document Note Created' audit log entry into the database
        /// </summary>
        internal class DocumentNoteCreated : StandardNoteLogItem
        {
            #region accessors

            private long NoteID { get { return ExtraInfo1; } }
            private long NoteTypeID { get { return ExtraInfo2; } }

            #region LogAction
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocumentNoteCreated ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentNoteCreated; } }
            #endregion
            #endregion

            #region Public

            #region FormatMessage
            /// <summary>
            /// Produce a simple formatted message for the audit log.
            /// </summary>
            /// <returns>A formatted string with note and doc id and types.</returns>
            protected sealed override string FormatMessage()
            {
                // When no live note is attached, the ID and type stored in ExtraInfo1 and
                // ExtraInfo2 are used instead, so the message can still be built from a saved
                // entry. The fallback lookup goes through the note types of the session's data
                // source.
                long noteID = (_note != null) ? _note.ID : NoteID;
                string noteTypeName = (_note != null) ? _note.NoteType.Name : NoteType.GetNoteTypes(Session.DataSourceName).Find(NoteTypeID).Name;

                return Strings.GetString("STR_RC_LOGX_NOTECREATED", ServerLogLocale,
                    noteID, noteTypeName,
                    _document.ID, _document.Name);
            }
            #endregion

            #endregion
        }

        #endregion
        #region DocumentNoteViewed
        /// <summary>
        /// Encapsulates the ability to store 'Document Note Viewed', 'Document Content Accessed', and 'Document Mod View'
        /// audit log entries into the database.
        /// </summary>
        public class DocumentAllNotesViewed : TransactionLogAuditEntry
        {
            #region accessors
            /// <summary>
            /// Retrieves the actual log action used to store this type of log entry
            /// </summary>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.DocumentAllNotesViewed; }
            }

            /// <summary>
            /// Set the document for the log object.
            /// </summary>
            public Document Document
            {
                set { _document = value; }
            }

            protected Document _document;
            #endregion

            protected string FormatMessage()
            {
                return Strings.GetString("STR_UC_LOG_ALLNOTES", ServerLogLocale,
                    _document.ID, _document.Name);
            }

            /// <summary>
            /// Method calls the Validation for the transaction log fields and persists the data.
            /// </summary>
            protected override void OnBeforeSave()
            {
                // This type derives from TransactionLogAuditEntry directly, so it fills the
                // number, item, revision and message columns itself. Document must be set first.
                Guard.VerifyArgumentNotNull(_document, "Document not set on Logging object.");

                DataObject.num = _document.ID;
                DataObject.itemnum = _document.ID;
                DataObject.docrevnum = _document.LatestRevisionID;
                // The message is built only after the guard, because FormatMessage dereferences
                // _document.
                DataObject.tmessage = FormatMessage();

                base.OnBeforeSave();
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Note Viewed' audit log entry into the database
        /// </summary>
        public class DocumentNoteViewed : StandardNoteLogItem
        {
            #region LogAction
            /// <summary>
            /// Retrieves the actual log action used to store this type of log entry
            /// </summary>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.DocumentNoteViewed; }
            }
            #endregion

            #region FormatMessage

            /// <summary>
            /// Produce a simple formatted message for the audit log.
            /// </summary>
            /// <returns>A formatted string with note and doc id and types.</returns>
            protected sealed override string FormatMessage()
            {
                // Prefers the attached note; otherwise it falls back to NoteID and NoteTypeID,
                // which callers can set directly on this public type.
                long noteID = (_note != null) ? _note.ID : NoteID;
                string noteTypeName = (_note != null) ? _note.NoteType.Name : NoteType.GetNoteTypes(Session.DataSourceName).Find(NoteTypeID).Name;

                return Strings.GetString("STR_RC_LOGX_NOTEVIEWED", ServerLogLocale,
                    noteID, noteTypeName,
                    _document.ID, _document.Name);
            }
            #endregion

            #region Object Wrappers

            /// <summary>
            /// Get or set the Note ID.
            /// </summary>
            public long NoteID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }

            /// <summary>
            /// Get or set the Note Type ID.
            /// </summary>
            public long NoteTypeID
            {
                get { return ExtraInfo2; }
                set { ExtraInfo2 = value; }
            }
            #endregion
        }

        #endregion
        #region DocumentNoteDeleted
        /// <summary>
        /// Encapsulates the ability to store a 'Document Note Deleted' audit log entry into the database
        /// </summary>
        internal class DocumentNoteDeleted : StandardNoteLogItem
        {
            #region accessors

            private long NoteID { get { return ExtraInfo1; } }
            private long NoteTypeID { get { return ExtraInfo2; } }

            #region LogAction
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocumentNoteDeleted ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentNoteDeleted; } }
            #endregion
            #endregion

            #region Public

            #region FormatMessage
            /// <summary>
            /// Produce a simple formatted message for the audit log.
            /// </summary>
            /// <returns>A formatted string with note and doc id and types.</returns>
            protected sealed override string FormatMessage()
            {
                // Falls back to the stored note ID and type, read from ExtraInfo1 and ExtraInfo2,
                // when _note is null.
                long noteID = (_note != null) ? _note.ID : NoteID;
                string noteTypeName = (_note != null) ? _note.NoteType.Name : NoteType.GetNoteTypes(Session.DataSourceName).Find(NoteTypeID).Name;

                return Strings.GetString("STR_RC_LOGX_NOTEDELETE", ServerLogLocale,
                    noteID, noteTypeName,
                    _document.ID, _document.Name);
            }
            #endregion

            #endregion
        }

        #endregion
        #region DocumentNoteChanged
        /// <summary>
        /// Encapsulates the ability to store a 'Document Note Changed' audit log entry into the database
        /// </summary>
        internal class DocumentNoteChanged : StandardNoteLogItem
        {
            #region accessors

            private long NoteID { get { return ExtraInfo1; } }
            private long NoteTypeID { get { return ExtraInfo2; } }

            #region LogAction
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocumentNoteChanged ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentNoteChanged; } }
            #endregion
            #endregion

            #region Public

            #region FormatMessage
            /// <summary>
            /// Produce a simple formatted message for the audit log.
            /// </summary>
            /// <returns>A formatted string with note and doc id and types.</returns>
            protected sealed override string FormatMessage()
            {
                // Falls back to the stored note ID and type, read from ExtraInfo1 and ExtraInfo2,
                // when _note is null.
                long noteID = (_note != null) ? _note.ID : NoteID;
                string noteTypeName = (_note != null) ? _note.NoteType.Name : NoteType.GetNoteTypes(Session.DataSourceName).Find(NoteTypeID).Name;

                return Strings.GetString("STR_RC_LOGX_NOTEMODIFIED", ServerLogLocale,
                    noteID, noteTypeName,
                    _document.ID, _document.Name);
            }
            #endregion

            #endregion
        }

        #endregion
        #region DocumentNoteUnityRetrieved
        /// <summary>
        /// Encapsulates the ability to store a 'Document Note Unity Retrieved' audit log entry into the database
        /// </summary>
        public class DocumentNoteUnityRetrieved : StandardNoteLogItem
        {
            #region accessors

            private long NoteID { get { return ExtraInfo1; } }
            private long NoteTypeID { get { return ExtraInfo2; } }

            #region LogAction
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocumentNoteUnityRetrieved ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentNoteUnityRetrieved; } }
            #endregion
            #endregion

            #region Public

            #region FormatMessage
            /// <summary>
            /// Produce a simple formatted message for the audit log.
            /// </summary>
            /// <returns>A formatted string with note and doc id and types.</returns>
            protected sealed override string FormatMessage()
            {
                // Falls back to the stored note ID and type, read from ExtraInfo1 and ExtraInfo2,
                // when _note is null.
                long noteID = (_note != null) ? _note.ID : NoteID;
                string noteTypeName = (_note != null) ? _note.NoteType.Name : NoteType.GetNoteTypes(Session.DataSourceName).Find(NoteTypeID).Name;

                return Strings.GetString("STR_RC_LOGX_NOTEUNITYRETRIEVED", ServerLogLocale,
                    noteID, noteTypeName,
                    _document.ID, _document.Name);
            }
            #endregion

            #endregion
        }

        #endregion
        #region UnityScriptNote
        /// <summary>
        /// Encapsulates the ability to store an 'UnityScript Note Logging' audit log entry into the database.
        /// </summary>
        public class UnityScriptNoteLog : StandardNoteLogItem
        {
            #region Public

            /// <summary>
            /// Returns the Transaction Number of an audit Log Entry
            /// </summary>
            /// <value>The ID.</value>
            public long ID
            {
                get { return DataObject.transactionnum; }
            }
            #endregion

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>UnityScriptNoteLogging ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.UnityScriptNoteLogging; } }

            /// <summary>
            /// Virtual method for creating a message.
            /// </summary>
            /// <returns>A string denoting a UnityScript.</returns>
            protected sealed override string FormatMessage()
            {
                return CustomMessage;
            }
        }
        #endregion
        #endregion

        #region Document LogEntries (*not* shown in client)
        #region D

        /// <summary>
        /// Encapsulates the ability to store a 'Document Viewed' audit log entry into the database
        /// </summary>
        public class DocModViewed : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModViewed Type ID</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModViewed; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document name is returned(Eg: "Document 'objname' was viewed')</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTVIEWED", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Content Accessed' audit log entry into the database
        /// (For example: this entry is *not* entered when a Document is Viewed in the normal viewer - OnBase client)
        ///  (But it *is* entered into the database whenever a Document is accessed via a call to IManagedDocument.GetContent())
        /// </summary>
        public class DocumentContentAccessed : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>DocContentAccess ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocContentAccessed; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message detailing the accessed document content.</value>
            protected override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_ACCESSEDDOCCONTENT",
                    ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Process AddedToCase' audit log entry into the database
        /// </summary>
        public class DocumentProcessAddedToCaseForMobileOnBase : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>DocumentProcessAddedToCaseForBriefcase Type ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessAddedToCaseForBriefcase; } }

            /// <summary>
            /// Id of the case doc belongs to.
            /// </summary>
            private long caseId;

            /// <summary>
            /// Sets or gets the Case ID
            /// </summary>
            /// <value>Gets or sets the case id.</value>
            public long CaseId
            {
                set { this.caseId = value; }
                get { return this.caseId; }
            }

            #region accessors
            #region FormatMessage
            /// <summary>
            /// Produce a simple formatted message for the audit log.
            /// </summary>
            /// <returns>A formatted string with the doc id, doc name and case id.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTADDTOCASEFORBRIEFCASE",
                    ServerLogLocale, _document.ID, _document.Name, CaseId);
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'DocumentProcessRemovedFromCaseForMobileOnBase' audit log entry into the database
        /// </summary>
        public class DocumentProcessRemovedFromCaseForMobileOnBase : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>DocumentProcessRemovedFromCaseForBriefcase Type ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessRemovedFromCaseForBriefcase; } }

            /// <summary>
            /// Id of the case doc belongs to.
            /// </summary>
            private long caseId;

            /// <summary>
            /// Sets or gets the Case ID
            /// </summary>
            /// <value>Gets or sets the case id.</value>
            public long CaseId
            {
                set { this.caseId = value; }
                get { return this.caseId; }
            }

            #region accessors
            #region FormatMessage
            /// <summary>
            /// Produce a simple formatted message for the audit log.
            /// </summary>
            /// <returns>A formatted string with the doc id, doc name and case id.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTREMOVEFROMCASEFORBRIEFCASE",
                    ServerLogLocale, _document.ID, _document.Name, CaseId);
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Mod Thumbnail Viewer Document Viewed' audit log entry into the database
        /// </summary>
        public class DocModThumbnailViewerDocumentViewed : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModThumbnailViewerDocumentViewed ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModThumbnailViewerDocumentViewed; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document name is returned(Eg: "Document 'objname' was viewed in the thumbnail viewer.')</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_THUMBNAILVIEWERDOCUMENTVIEWED", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Printed' audit log entry into the database
        /// </summary>
        public class DocModPrinted : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModPrinted ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModPrinted; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document name, print name, and possibly the page count is returned.</value>
            protected sealed override string FormatMessage()
            {
                // A page count of 0 means the whole document was printed, so the all-pages wording
                // is used.
                if (PageCount == 0)
                {
                    return Strings.GetString("STR_RC_LOGX_PRINTDOCUMENT_ALLPAGES", ServerLogLocale,
                    _document.ID, PrintName);
                }
                return Strings.GetString("STR_RC_LOGX_PRINTDOCUMENT_PAGECOUNT", ServerLogLocale,
                    _document.ID, PrintName, PageCount);
            }

            #region Public

            /// <summary>
            /// Get or set the page count for the doc.
            /// </summary>
            public long PageCount
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }

            /// <summary>
            /// Get or set the print name.
            /// </summary>
            public string PrintName
            {
                get { return StringParam; }
                set { StringParam = value; }
            }

            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Mailed' audit log entry into the database
        /// </summary>
        public class DocModMailed : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModMailed ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModMailed; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document name and recipient is returned.</value>
            protected sealed override string FormatMessage()
            {
                // Recipient 0 means an external address. Any other ID is resolved through the
                // cached user list of the session's data source, and its display name is shown.
                if (RecipientID == 0)
                {
                    return Strings.GetString("STR_RC_LOGX_MAILEDDOCUMENT_EXTERNAL", ServerLogLocale,
                    _document.ID);
                }
                else
                {
                    UserInfo recipientInfo = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(RecipientID);
                    return Strings.GetString("STR_RC_LOGX_MAILEDDOCUMENT_WITHRECIPIENT", ServerLogLocale,
                        _document.ID, recipientInfo.DisplayName);
                }
            }

            #region Public

            /// <summary>
            /// Get or set the Recipient ID.
            /// </summary>
            public long RecipientID
            {
                get { return IntegerParam; }
                set { IntegerParam = value; }
            }

            #endregion
        }

        public class DocModMailedAsLink : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent' - DocModMailedAsLink
            /// </summary>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.DocModMailedAsLink; }
            }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document is returned.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTMAILED_ASLINK", ServerLogLocale, _document.ID);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'DocModScannedMorePages' audit log entry into the database
        /// </summary>
        public class DocModScannedMorePages : StandardDocumentLogItem
        {
            public long PageID { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModScannedMorePages ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModScannedMorePages; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document mod scanned more pages.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_SCANNED_MORE_PAGES", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Rendition Deleted' audit log entry into the database.
        /// </summary>
        internal class DocModRenditionDeleted : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModRenditionDeleted ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModRenditionDeleted; } }
            /// <summary>
            /// Gets and sets the file type ID for the rendition.
            /// </summary>
            public long FileTypeID { get; set; }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the rendition was deleted.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_RENDITIONDELETED", ServerLogLocale,
                    _document.ID, _document.Name, FileTypeID);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modification Reindexed' audit log entry into the database.
        /// </summary>
        public class DocModReindexed : UndoableIndexingActionDocumentLogItem
        {
            #region Accessors
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModReindexed ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModReindexed; } }

            #region PreviousDocumentType
            /// <summary>
            /// Gets and sets the previous document type.
            /// </summary>
            /// <value>The previous document type.</value>
            public DocumentType PreviousDocumentType { get; set; }
            #endregion
            #endregion
            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document reindex document type.</value>
            protected sealed override string FormatMessage()
            {
                // PreviousDocumentType must be set, because its name appears in the message
                // alongside the current type.
                Guard.VerifyArgumentNotNull(PreviousDocumentType, "Previous Document Type not set on Logging object.");
                return Strings.GetString("STR_RC_LOGX_REINDEXDOCUMENTDOCTYPE", ServerLogLocale,
                    _document.ID, _document.DocumentType.Name, PreviousDocumentType.Name);
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Check Out' audit log entry into the database
        /// </summary>
        internal class DocModCheckedOut : StandardDocumentLogItem
        {
            #region accessors
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModCheckedOut; } }

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_CHECKEDOUT_DOCUMENT", ServerLogLocale, _document.ID, _document.Name);
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Check In' audit log entry into the database
        /// </summary>
        internal class DocModCheckedIn : StandardDocumentLogItem
        {
            #region accessors
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModCheckedIn; } }
            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_CHECKEDIN_DOCUMENT", ServerLogLocale, _document.ID, _document.Name);
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Undo Check Out' audit log entry into the database
        /// </summary>
        internal class DocModUndoCheckOut : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModUndoCheckOut ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModUndoCheckOut; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the document checkout was cancelled.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_CANCELLEDCHECKOUT_DOCUMENT", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Revision Created' audit log entry into the database.
        /// </summary>
        internal class DocModRevisionCreated : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModRevisionCreated ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModRevisionCreated; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A method denoting the creation of a revision.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_REVISIONADDED", ServerLogLocale,
                _document.ID, _document.Name);
            }
        }
        /// <summary>
        /// Encapsulates the ability to store a 'Rendition Created' audit log entry into the database.
        /// </summary>
        internal class DocModRenditionCreated : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModRenditionCreated ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModRenditionCreated; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the creation of a rendition.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_RENDITIONADDED", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Mod Burn Redaction Bitmaps' audit log entry into the database
        /// </summary>
        public class DocModBurnRedactionBitmaps : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModBurnRedactionBitmaps ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModBurnRedactionBitmaps; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document mod burned redaction bitmaps.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_BURNREDACTIONBITMAPS", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Mod Bar Code Page Appended' audit log entry into the database
        /// </summary>
        public class DocModBarCodePageAppended : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModBarCodePageAppended ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModBarCodePageAppended; } }
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message document the bar code page has been appended.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_BARCODEPAGEAPPEND", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Mod Bar Code Document Appended' audit log entry into the database
        /// </summary>
        public class DocModBarCodeDocumentAppended : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value> ActionType.DocModBarCodeDocumentAppended Id. </value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModBarCodeDocumentAppended; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message denoting the barcode document appended.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_BARCODEDOCUMENTAPPEND", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Mod Drop Page Into' audit log entry into the database
        /// </summary>
        public class DocModDropPageInto : StandardDocumentLogItem
        {
            #region LogAction

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>DocModDropPageInto Type ID</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModDropPageInto; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document mod drop page into.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DROPPAGEINTO", ServerLogLocale, AddedPage, TargetDocumentAutoName);
            }

            #endregion

            #region Public

            #region added page member

            /// <summary>
            /// Get or set the added page member.
            /// </summary>
            public long AddedPage
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }

            #endregion

            #region Target autoname member

            /// <summary>
            /// Get or set the TargetDocumentAutoName member.
            /// </summary>
            public string TargetDocumentAutoName
            {
                set { StringParam = value; }
                get { return StringParam; }
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Mod Drag Page From' audit log entry into the database
        /// </summary>
        public class DocModDragPageFrom : UndoableIndexingActionDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'.
            /// </summary>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.DocModDragPageFrom; }
            }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the deleted page of the document.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTPAGEDELETED", ServerLogLocale,
                    DeletedPage, _document.ID, _document.Name);
            }

            #region Public

            #region DeletedPage

            /// <summary>
            /// Gets and sets the DeletedPage for the Audit Entry.
            /// </summary>
            public long DeletedPage
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Mod Rotation Saved' audit log entry into the database
        /// </summary>
        public class DocModRotationSaved : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModRotationSaved ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModRotationSaved; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning that a page, or document rotation was saved.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTPAGEROTATED", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Mod Page Rotated' audit log entry into the database
        /// </summary>
        public class DocModPageRotated : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModPageRotated ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModPageRotated; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document page rotated, and what rotation was made.</value>
            protected sealed override string FormatMessage()
            {
                // _revisionID is zero-based and is shown one-based, so revision 0 appears as 1. It
                // must have a value, or .Value throws.
                return Strings.GetString("STR_RC_LOGX_DOCPAGEROTATED", ServerLogLocale,
                    PageID, Rotation.ToString(), _revisionID.Value + 1, _document.ID, _document.NameLocalized);
            }

            #region Public

            /// <summary>
            /// Get or set the modified page ID.
            /// </summary>
            public long PageID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }
            /// <summary>
            /// Gets and sets the rotation for this page
            /// </summary>
            /// <remarks>The page rotation gets stored in the database as a long. The actual enum for this cast to is PageRotation.</remarks>
            public PageRotation Rotation
            {
                // Stored as a long in ExtraInfo2 and cast back, so only values defined in
                // PageRotation round-trip to a named value.
                get { return (PageRotation)ExtraInfo2; }
                set { ExtraInfo2 = (long)value; }
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'DocModPageFlipped' audit log entry into the database
        /// </summary>
        public class DocModPageFlipped : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModPageFlipped Id.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModPageFlipped; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message denotoing that the page of the document was flipped.</value>
            protected sealed override string FormatMessage()
            {
                // _revisionID is zero-based and is shown one-based, and it must have a value, or
                // .Value throws.
                return Strings.GetString("STR_RC_LOGX_DOCPAGEFLIPPED", ServerLogLocale,
                    PageID, Flip.ToString(), _revisionID.Value + 1, _document.ID, _document.NameLocalized);
            }

            #region Public

            /// <summary>
            /// Get or set the modified page ID.
            /// </summary>
            public long PageID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }
            /// <summary>
            /// Gets and sets the flip for this page
            /// </summary>
            /// <remarks>The page flip gets stored in the database as a long. The actual enum for this cast to is PageFlip.</remarks>
            public PageFlip Flip
            {
                get { return (PageFlip)ExtraInfo2; }
                set { ExtraInfo2 = (long)value; }
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Mod Added Page' audit log entry into the database
        /// </summary>
        public class DocModAddedPage : UndoableIndexingActionDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModAddedPage Id.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModAddedPage; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the source document name and page, denoting that the page was added to the document.</value>
            protected sealed override string FormatMessage()
            {
                // The source document must have been assigned through SourceDocument, or these
                // guards throw when the message is formatted.
                Guard.VerifyArgumentNotZero(SourceDocID, "Source document not set on Logging object.");
                Guard.VerifyArgumentNotNull(SourceDocName, "Source document not set on Logging object.");

                // The page-level wording is used only when both page numbers are given; if either
                // is null, the shorter message that names only the source document is used.
                if (SourcePageNumber != null && DestinationPageNumber != null)
                {
                    return Strings.GetString("STR_RC_LOGX_DOCUMENTADDPAGE2", ServerLogLocale,
                        DestinationPageNumber, SourcePageNumber, SourceDocID, SourceDocName, SourceDocBatchID);
                }
                return Strings.GetString("STR_RC_LOGX_DOCUMENTADDPAGE", ServerLogLocale,
                    SourceDocID, SourceDocName, SourceDocBatchID);
            }

            #region Object Accessors

            /// <summary>
            /// Gets or sets the pagenumber in a destination document where a page has been added.
            /// </summary>
            public long? DestinationPageNumber { get; set; }
            /// <summary>
            /// Gets or sets the pagenumber in a source document from where teh page has been taken.
            /// </summary>
            public long? SourcePageNumber { get; set; }

            /// <summary>
            /// Sets the ID and Name of the source document for addition to the Log Entry.
            /// </summary>
            public Document SourceDocument
            {
                set
                {
                    SourceDocID = value.ID;
                    SourceDocName = value.Name;
                    SourceDocBatchID = value.BatchID;
                }
            }

            /// <summary>
            /// Gets or sets the source document ID.
            /// </summary>
            protected long SourceDocID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }
            /// <summary>
            /// Gets or sets the source document name.
            /// </summary>
            protected string SourceDocName { get; set; }

            /// <summary>
            /// Gets or sets the source document batch id;
            /// </summary>
            protected long SourceDocBatchID { get; set; }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'DocModAddedPageFromPageData' audit log entry into the database
        /// </summary>
        public class DocModAddedPageFromPageData : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModAddedPageFromPageData Id.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModAddedPageFromPageData; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document name that a page from page data was added.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTADDPAGEFROMPAGEDATA", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }


        /// <summary>
        /// Encapsulates the ability to store a 'Document Mod Added Signature' audit log entry into the database.
        /// </summary>
        public class DocModAddedSignature : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'.
            /// </summary>
            /// <value>DocModAddedSignature Type ID</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModDocumentPhysicallySigned; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <value>A message mentioning the source document name and source document as being physically signed.</value>
            protected sealed override string FormatMessage()
            {
                // SourceDocument must be set before the message is formatted.
                Guard.VerifyArgumentNotZero(SourceDocID, "Source document not set on Logging object.");
                Guard.VerifyArgumentNotNull(SourceDocName, "Source document not set on Logging object.");

                return Strings.GetString("STR_RC_LOGX_DOCUMENTPHSYICALLYSIGNED", ServerLogLocale, SourceDocID, SourceDocName);
            }

            #region Object Accessors

            /// <summary>
            /// Sets the ID and Name of the source document for addition to the Log Entry.
            /// </summary>
            public Document SourceDocument
            {
                set
                {
                    SourceDocID = value.ID;
                    SourceDocName = value.Name;
                }
            }

            /// <summary>
            /// Gets or sets the source document ID.
            /// </summary>
            protected long SourceDocID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }
            /// <summary>
            /// Gets or sets the source document name.
            /// </summary>
            protected string SourceDocName { get; set; }

            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'DocModModifiedInCoauth' audit log entry into the database
        /// </summary>
        public class DocModModifiedInCoauth : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModModifiedInCoauth ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModModifiedInCoauth; } }

            public long UserID
            {
                set
                {
                    DataObject.usernum = value;
                }
            }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>A message denoting that the document has been modified on the Coauthoring client.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOG_MODINCOAUTHSESSION", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Mod Changed Document Date' audit log entry into the database
        /// </summary>
        internal class DocModChangedDocumentDate : StandardDocumentLogItem
        {
            private DateTime _oldDocuemntDate;

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModChangedDocumentDate ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModChangedDocumentDate; } }

            #region FormatMessage
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTDATEMODIFIED", ServerLogLocale,
                    _document.ID, _document.Name,
                    DateTimeFormatUtility.ToString(OldDocumentDate, DateTimeFormat.LogFormat),
                    DateTimeFormatUtility.ToString(_document.DocumentDate, DateTimeFormat.LogFormat));
            }
            #endregion

            #region OldDocumentDate

            /// <summary>
            /// Gets and sets the OldDocumentDate for the Audit Entry.
            /// </summary>
            public DateTime OldDocumentDate
            {
                get { return _oldDocuemntDate; }
                set { _oldDocuemntDate = value; }
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Mod Mark Up Layer Added' audit log entry into the database
        /// </summary>
        internal class DocModMarkUpLayerAdded : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModMarkUpLayerAdded ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModMarkUpLayerAdded; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document mark up layer that was added.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_MARKUPLAYERADDED", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Mod Mark Up Layer Modified' audit log entry into the database
        /// </summary>
        internal class DocModMarkUpLayerModified : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModMarkUpLayerModified ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModMarkUpLayerModified; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message document mark up layer that was modified.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_MARKUPLAYERMODIFIED", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modification Overwrite Page' audit log entry into the database.
        /// </summary>
        internal class DocModOverwrite : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModOverwrite ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModOverwrite; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting a page was overwritten.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTOVERWRITE", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }

        internal class DocModAppendImportedImage : StandardDocumentLogItem
        {
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModAppendImportedImage; } }

            protected override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_APPENDIMPORTEDIMAGE", ServerLogLocale, PageNumber, _document.Name);
            }

            public long PageNumber { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }
        }

        /// <summary>
        /// Encapsulates the ability to store and audit log entry that is logged from the 
        /// DocMod Append Imported Image method on the avalon client for a scan operation.
        /// </summary>
        internal class DocModAppendImportedImageScan : DocModAppendImportedImage
        {
            #region Accessors
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>
            /// ActionType.DocModAppendImportedImage - Scan ID.
            /// </value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModAppendImportedImageScan; } }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store and audit log entry that is logged from the 
        /// DocMod Append Imported Image method on the avalon client for a sweep operation.
        /// </summary>
        internal class DocModAppendImportedImageSweep : DocModAppendImportedImage
        {
            #region Accessors
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModAppendImportedImage - Sweep ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModAppendImportedImageSweep; } }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified Field' audit log entry into the database
        /// </summary>
        public class DocModFieldModified : StandardDocumentLogItem
        {
            private string _extraStrRcConstant = string.Empty;
            private string _fieldValue = string.Empty;


            #region LogAction
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModFieldModified ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModFieldModified; } }
            #endregion

            #region FormatMessage
            /// <summary>
            ///  Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns> A message detailing the document and opperation performed.</returns>
            protected sealed override string FormatMessage()
            {
                string sPartial = string.Empty;

                // The template for the detail part is chosen by whichever setter ran last. Setting
                // XmlPath selects the XML-node wording, and setting FieldName or FieldValue
                // selects the field wording.
                if (string.Compare(_extraStrRcConstant, "STR_RC_LOGX_FIELDMODIFIED_XMLNODES") == 0)
                {
                    sPartial = Strings.GetString(_extraStrRcConstant, ServerLogLocale, XmlPath);
                }
                else if (string.Compare(_extraStrRcConstant, "STR_RC_LOGX_FIELDMODIFIED_FIELDUPDATED") == 0)
                {
                    sPartial = Strings.GetString(_extraStrRcConstant, ServerLogLocale, FieldName, FieldValue);
                }
                else
                {
                    // Reached when none of XmlPath, FieldName or FieldValue was set, so there is
                    // no detail part to put in the message.
                    throw new System.ArgumentException("Invalid Field Text on Logging Object.");
                }

                return Strings.GetString("STR_RC_LOGX_FIELDMODIFIED", ServerLogLocale,
                _document.ID, _document.Name, sPartial);

            }
            #endregion

            #region XmlPath
            /// <summary>
            /// Gets or sets the Xml Path for the modified node.
            /// </summary>
            /// <value>The XML Path of the logging object.</value>
            public string XmlPath
            {
                // XmlPath and FieldName share StringParam, so setting one overwrites the other.
                // Only one of the two kinds of detail can be logged per entry.
                get { return StringParam; }
                set
                {
                    _extraStrRcConstant = "STR_RC_LOGX_FIELDMODIFIED_XMLNODES";
                    StringParam = value;
                }
            }
            #endregion

            #region FieldName
            /// <summary>
            /// Gets or sets the field name for the logging object. 
            /// </summary>
            /// <value>The fieldname of the Logging Object modified.</value>
            public string FieldName
            {
                get { return StringParam; }
                set
                {
                    _extraStrRcConstant = "STR_RC_LOGX_FIELDMODIFIED_FIELDUPDATED";
                    StringParam = value;
                }
            }
            #endregion

            #region Field Value
            /// <summary>
            /// Gets or sets the field value of the logging entry.
            /// </summary>
            /// <value>The modified field's value.</value>
            public string FieldValue
            {
                get { return _fieldValue; }
                set
                {
                    // Setting the value alone also switches to the field wording, so FieldName
                    // must be set as well or the name slot shows whatever StringParam already
                    // holds.
                    _extraStrRcConstant = "STR_RC_LOGX_FIELDMODIFIED_FIELDUPDATED";
                    _fieldValue = value;
                }
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified Field UnityRetrieved' audit log entry into the database
        /// </summary>
        public class DocModUnityRetrieved : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModUnityRetrieved ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModUnityRetrieved; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document was unity retrieved.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTUNITYRETRIEVED", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// To log the events when pages are moved from one document to another.
        /// </summary>
        internal class DocModMovedPage : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModMovedPage ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModMovedPage; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the page stored in the entry, with new page mnumber and old page number is returned.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTPAGEMOVED", ServerLogLocale,
                    OldPageNumber, NewPageNumber, _document.ID, _document.Name);
            }

            #region OldPageNumber

            /// <summary>
            /// Gets and sets the OldPageNumber for the Audit Entry.
            /// </summary>
            public long OldPageNumber
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }
            #endregion

            #region NewPageNumber

            /// <summary>
            /// Gets and sets the NewPageNumber for the Audit Entry.
            /// </summary>
            public long NewPageNumber
            {
                get { return ExtraInfo2; }
                set { ExtraInfo2 = value; }
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Mod Thumbnail Printed' audit log entry into the database
        /// </summary>
        public class DocModThumbnailPrinted : StandardDocumentLogItem
        {
            private string _printName;

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModThumbnailPrinted ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModThumbnailPrinted; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning document thumbnails have been printed.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_PRINTEDDOCUMENTTHUMBNAIL", ServerLogLocale, _document.ID, _document.Name, PrintName);
            }

            /// <summary>
            /// Gets or sets the print name for the printer, and localizes it if empty.
            /// </summary>
            public string PrintName
            {
                get
                {
                    // An empty or null name is replaced once with the localized default-printer
                    // text and kept for later reads.
                    if (string.IsNullOrEmpty(_printName))
                    {
                        _printName = Strings.GetString("STR_RC_DEFAULTPRINTER");
                    }

                    return _printName;
                }
                set { _printName = value; }
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Mod Reordered Pages' audit log entry into the database
        /// </summary>
        public class DocModReorderedPages : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModReorderedPages ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModReorderedPages; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning document pages have been reordered.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTPAGESREORDERED", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'DocModRescannedPage' audit log entry into the database
        /// </summary>
        public sealed class DocModRescannedPage : StandardDocumentLogItem
        {
            /// <summary>
            /// Gets or sets a value indicating the page id of the scanned page.
            /// </summary>
            /// <value>
            /// The page id of the scanned page.
            /// </value>
            public long PageID { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }

            /// <summary>
            /// Gets or sets a value indicating the scan queue id of the scanned page.
            /// </summary>
            /// <value>
            /// The scan queue id of the scanned page.
            /// </value>
            public long ScanQueueID { get { return ExtraInfo2; } set { ExtraInfo2 = value; } }

            #region LogAction
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.LogTypeDocModRescannedPage ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModRescannedPage; } }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message mentioning the page has been rescanned.</returns>
            protected override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_PAGERESCAN", ServerLogLocale, PageID, _document.ID, _document.Name);
            }
            #endregion
        }

        /// <summary>
        /// Used to log document geolocation additions.
        /// </summary>
        public class DocModGeolocationAdded : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModGeolocationAdded; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>A string telling the client that the geolocation for the doc has been added.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_GEOLOCATIONADDED", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Base class for indexing action log items that keep the previous document type.
        /// </summary>
        public abstract class DocModIndexedActionLogItem : UndoableIndexingActionDocumentLogItem
        {
            #region Accessors

            /// <summary>
            /// Get or set the previous document type.
            /// </summary>
            public DocumentType PreviousDocumentType
            {
                get { return _previousDocumentType; }
                set { _previousDocumentType = value; }
            }

            /// <summary>
            /// Object to be set on the log entry.
            /// </summary>
            public Document Document
            {
                set
                {
                    _document = value;
                    // The current document type ID is saved in ExtraInfo2 when Document is
                    // assigned. A null document or type stores 0 instead of throwing.
                    ExtraInfo2 = _document?.DocumentType?.ID ?? default(long);
                }
            }

            protected DocumentType _previousDocumentType;

            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified Indexed' audit log entry into the database
        /// </summary>
        public sealed class DocModIndexedFromIndexQueue : DocModIndexedActionLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModIndexedFromIndexQueue ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModIndexedFromIndexQueue; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the documents indexed from the index queue.</value>
            protected override string FormatMessage()
            {
                // This message passes no ServerLogLocale, unlike most entries here, so the
                // overload without a locale is used.
                return Strings.GetString("STR_RC_LOGX_DOCMODINDEX", _document.ID, _document.DocumentType.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified Indexed from Secondary Index Queue' audit log entry into the database
        /// </summary>
        public sealed class DocModIndexedFromSecondaryIndexQueue : DocModIndexedActionLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModIndexedFromSecondaryIndexQueue ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModIndexedFromSecondaryIndexQueue; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the documents indexed from the secondary index queue.</value>
            protected override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCMODSECONDARYINDEX", _document.ID, _document.DocumentType.Name);
            }

        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified Reindexed from ReIndex Queue' audit log entry into the database.
        /// </summary>
        public sealed class DocModIndexedFromReIndexQueue : DocModIndexedActionLogItem
        {
            #region Accessors
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>
            /// ActionType.DocModIndexedFromReIndexQueue ID.
            /// </value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModIndexedFromReIndexQueue; } }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document reindex document type.</value>
            protected override string FormatMessage()
            {
                // The reindex message needs both the new type and the previous type, so the
                // previous type must be set first.
                Guard.VerifyArgumentNotNull(_previousDocumentType, "Previous Document Type not set on Logging object.");
                return Strings.GetString("STR_RC_LOGX_DOCMODREINDEX", _document.ID, _document.DocumentType.Name, _previousDocumentType.Name);
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified Reindexed from QA-ReIndex Queue' audit log entry into the database.
        /// </summary>
        public sealed class DocModIndexedFromQaReIndexQueue : DocModIndexedActionLogItem
        {
            #region Accessors
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>
            /// ActionType.DocModIndexedFromQaReIndexQueue ID.
            /// </value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModIndexedFromQaReIndexQueue; } }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <value>A message mentioning the document was reindexed from the QA-ReIndex Queue.</value>
            protected override string FormatMessage()
            {
                // The QA reindex message needs both the new type and the previous type, so the
                // previous type must be set first.
                Guard.VerifyArgumentNotNull(_previousDocumentType, "Previous Document Type not set on Logging object.");
                return Strings.GetString("STR_RC_LOGX_DOCMODQAREINDEX", _document.ID, _document.DocumentType.Name, _previousDocumentType.Name);
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified Page Marked Page Rescan' audit log entry into the database
        /// </summary>
        public sealed class DocModMarkedPageRescan : UndoableIndexingActionDocumentLogItem
        {
            /// <summary>
            /// Gets or sets a value indicating the page id of the scanned page.
            /// </summary>
            /// <value>
            /// The page id of the scanned page.
            /// </value>
            public long PageID { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }

            /// <summary>
            /// Gets or sets a value indicating the scan queue id of the scanned page.
            /// </summary>
            /// <value>
            /// The scan queue id of the scanned page.
            /// </value>
            public long ScanQueueID { get { return ExtraInfo2; } set { ExtraInfo2 = value; } }

            #region LogAction
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModMarkedPageRescan ID.</value>
            public override TransactionLogEvent LogAction
            {
                get
                {
                    return TransactionLogEvent.DocModMarkedPageRescan;
                }
            }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document page marked for rescan.</value>
            protected override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_PAGEMARKRESCAN", ServerLogLocale, PageID, _document.ID, _document.Name);
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified Page UnMarked Page Rescan' audit log entry into the database
        /// </summary>
        public sealed class DocModUnMarkedPageRescan : UndoableIndexingActionDocumentLogItem
        {
            /// <summary>
            /// Gets or sets a value indicating the page id of the scanned page.
            /// </summary>
            /// <value>
            /// The page id of the scanned page.
            /// </value>
            public long PageID { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }

            #region LogAction
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.UnMarkedPageRescan ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModUnMarkedPageRescan; } }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document page unmarked for rescan.</value>
            protected override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_UNMARK_PAGERESCAN", ServerLogLocale, PageID, _document.ID, _document.Name);
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified Marked Document Rescan' audit log entry into the database
        /// </summary>
        public sealed class DocModMarkedDocumentRescan : UndoableIndexingActionDocumentLogItem
        {
            /// <summary>
            /// Gets or sets a value indicating the scan queue id of the scanned page.
            /// </summary>
            /// <value>
            /// The scan queue id of the scanned page.
            /// </value>
            public long ScanQueueID { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }

            #region LogAction
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModMarkedDocRescan ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModMarkedDocRescan; } }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message mentioning the document was marked for rescan.</returns>
            protected override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCMARKRESCAN", ServerLogLocale, _document.ID, _document.Name);
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified Marked For Manager Review' audit log entry into the database
        /// </summary>
        public sealed class DocModMarkedForManagerReview : UndoableIndexingActionDocumentLogItem
        {
            /// <summary>
            /// Gets or sets a value indicating the scan queue id of the scanned page.
            /// </summary>
            /// <value>
            /// The scan queue id of the scanned page.
            /// </value>
            public long ScanQueueID { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }

            #region LogAction
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModMarkedForManagerReview ID.</value>
            public override TransactionLogEvent LogAction
            {
                get
                {
                    return TransactionLogEvent.DocModMarkedForManagerReview;
                }
            }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message mentioning the document was marked for manager review.</returns>
            protected override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCMARKEDFORMANAGER", ServerLogLocale, _document.ID, _document.Name);
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified Marked For QA Review' audit log entry into the database
        /// </summary>
        public sealed class DocModMarkedForQAReview : UndoableIndexingActionDocumentLogItem
        {
            /// <summary>
            /// Gets or sets a value indicating the scan queue id of the scanned page.
            /// </summary>
            /// <value>
            /// The scan queue id of the scanned page.
            /// </value>
            public long ScanQueueID { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }

            #region LogAction
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModMarkedForQaReview ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModMarkedForQaReview; } }
            #endregion

            #region FormatMessage

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message mentioning the document was marked for QA Review.</returns>
            protected override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCMARKEDFORQAREVIEW", ServerLogLocale, _document.ID, _document.Name);
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified Marked For QA ReIndex' audit log entry into the database
        /// </summary>
        public sealed class DocModMarkedForQaReIndex : UndoableIndexingActionDocumentLogItem
        {
            /// <summary>
            /// Gets or sets a value indicating the scan queue id of the scanned page.
            /// </summary>
            /// <value>
            /// The scan queue id of the scanned page.
            /// </value>
            public long ScanQueueID { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }

            #region LogAction
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModMarkedForQaReIndex ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModMarkedForQaReIndex; } }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document was marked for QA ReIndex</value>
            protected override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCMARKEDQAREINDEX", ServerLogLocale, _document.ID, _document.Name);
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified Marked For Additional Pages' audit log entry into the database.
        /// </summary>
        public sealed class DocModMarkedForAdditionalPages : UndoableIndexingActionDocumentLogItem
        {
            #region Accessors
            /// <summary>
            /// Gets or sets Page ID.
            /// </summary>
            public long PageID { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }
            /// <summary>
            /// Gets or sets a value indicating whether [marked before].
            /// </summary>
            public bool MarkedBefore { get { return System.Convert.ToBoolean(ExtraInfo2); } set { ExtraInfo2 = System.Convert.ToInt64(value); } }

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModMarkedForAdditionalPages ID.</value>
            public override TransactionLogEvent LogAction
            {
                get
                {
                    return TransactionLogEvent.DocModMarkedForAdditionalPages;
                }
            }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>A message mentioning the document was marked for additional pages.</returns>
            protected override string FormatMessage()
            {
                // Picks the "before" wording when pages are to go before the given page ID.
                if (MarkedBefore)
                {
                    return Strings.GetString("STR_RC_LOGX_MARKEDFORADDITIONALPAGES_BEFORE", ServerLogLocale, PageID, _document.ID, _document.Name);
                }
                else
                {
                    return Strings.GetString("STR_RC_LOGX_MARKEDFORADDITIONALPAGES", ServerLogLocale, PageID, _document.ID, _document.Name);
                }
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified UnMarked For Additional Pages Before' audit log entry into the database
        /// </summary>
        public sealed class DocModUnMarkedForAdditionalPagesBefore : UndoableIndexingActionDocumentLogItem
        {
            #region PageID
            /// <summary>
            /// Gets or sets Page ID.
            /// </summary>
            public long PageID { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }
            #endregion

            #region LogAction
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModUnMarkedForAdditionalPagesBefore ID.</value>
            public override TransactionLogEvent LogAction
            {
                get
                {
                    return TransactionLogEvent.DocModUnMarkedForAdditionalPagesBefore;
                }
            }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document was unmarked for additional pages before.</value>
            protected override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_UNMARK_ADDITIONALPAGES_BEFORE", ServerLogLocale, PageID, _document.ID, _document.Name);
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified UnMarked For Additional Pages After' audit log entry into the database.
        /// </summary>
        public sealed class DocModUnMarkedForAdditionalPagesAfter : UndoableIndexingActionDocumentLogItem
        {
            #region Accesors
            /// <summary>
            /// Gets or sets Page ID.
            /// </summary>
            public long PageID { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModUnMarkedForAdditionalPagesAfter ID.</value>
            public override TransactionLogEvent LogAction
            {
                get
                {
                    return TransactionLogEvent.DocModUnMarkedForAdditionalPagesAfter;
                }
            }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document was unmarked for additional pages afterwards.</value>
            protected override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_UNMARK_ADDITIONALPAGES_AFTER", ServerLogLocale, PageID, _document.ID, _document.Name);
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified Document Received Manager OK' audit log entry into the database
        /// </summary>
        public sealed class DocModDocumentReceivedManagerOK : UndoableIndexingActionDocumentLogItem
        {
            #region Accessors
            /// <summary>
            /// Gets or sets a value indicating the scan queue id of the scanned page.
            /// </summary>
            /// <value>
            /// The scan queue id of the scanned page.
            /// </value>
            public long ScanQueueID { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }
            /// <summary>
            /// Gets or sets a value indicating the document type id of the scanned page.
            /// </summary>
            /// <value>
            /// The document type id of the scanned page.
            /// </value>
            public long DocumentTypeID { get { return ExtraInfo2; } set { ExtraInfo2 = value; } }

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModDocumentReceivedManagerOK ID.</value>
            public override TransactionLogEvent LogAction
            {
                get
                {
                    return TransactionLogEvent.DocModDocumentReceivedManagerOK;
                }
            }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document as being received in the manager ok.</value>
            protected override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCRECEIVEDMANAGEROK", ServerLogLocale, _document.ID, _document.Name);
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Modified Document QA Review OK' audit log entry into the database
        /// </summary>
        public sealed class DocModDocumentReceivedQaReviewOK : UndoableIndexingActionDocumentLogItem
        {
            #region Accesors
            /// <summary>
            /// Gets or sets a value indicating the scan queue id.
            /// </summary>
            public long ScanQueueID { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }
            /// <summary>
            /// Gets or sets the document type id.
            /// </summary>
            public long DocumentTypeID { get { return ExtraInfo2; } set { ExtraInfo2 = value; } }

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModDocumentReceivedQaReviewOK ID.</value>
            public override TransactionLogEvent LogAction
            {
                get
                {
                    return TransactionLogEvent.DocModDocumentReceivedQaReviewOK;
                }
            }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message mentioning the document has been received as okay.</returns>
            protected override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCRECEIVEDQAREVIEWOK", ServerLogLocale, _document.ID, _document.Name);
            }
            #endregion
        }
        #endregion

        #region K

        /// <summary>
        /// Encapsulates the ability to store a 'Document Keywords Viewed' audit log entry into the database
        /// </summary>
        public class DocumentKeywordsViewed : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModKeywordView ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentKeywordsViewed; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message detailing the document's keywords viewed.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTVIEWKEYWORDS", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Keyword Deleted' audit log entry into the database
        /// </summary>
        internal class DocumentKeywordDeleted : StandardDocumentLogItem
        {
            private string _keywordValue = string.Empty;

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModKeywordDelete ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentKeywordDeleted; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message detailing the removed KW and document.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTDELETEKEYWORD", ServerLogLocale,
                    KeywordTypeName, KeywordValue, _document.Name);
            }
            #region Public

            #region Keyword Value
            /// <summary>
            /// Gets and sets the Document Keyword Deleted's Value.
            /// </summary>
            /// <value>Keyword value of the logging object.</value>
            public string KeywordValue
            {
                get { return _keywordValue; }
                set { _keywordValue = value; }
            }
            #endregion

            #region Keyword Type
            /// <summary>
            /// Keyword Type Object associated with the Keyword Deleted Audit Log Entry
            /// </summary>
            /// <value>Keyword type of the logging object.</value>
            public KeywordType KeywordType
            {
                set
                {
                    KeywordTypeID = value.ID;
                    KeywordTypeName = value.Name;
                }
            }
            #endregion

            #endregion

            #region Private

            #region Keyword Type
            private long KeywordTypeID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }

            private string KeywordTypeName
            {
                get { return StringParam; }
                set { StringParam = value; }
            }
            #endregion

            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Keyword Added' audit log entry into the database
        /// </summary>
        internal class DocumentKeywordAdded : StandardDocumentLogItem
        {
            private string _keywordValue = string.Empty;

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocModKeywordAdded ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentKeywordAdded; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the added keyword.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTADDEDKEYWORD", ServerLogLocale,
                    KeywordTypeName, KeywordValue, _document.Name);
            }

            #region Public

            #region Keyword Value
            /// <summary>
            /// Gets and sets the Document Keyword Added Audit Log Entry's Value.
            /// </summary>
            /// <value>Keyword value of the loggin object.</value>
            public string KeywordValue
            {
                get { return _keywordValue; }
                set { _keywordValue = value; }
            }
            #endregion

            #region Keyword Type
            /// <summary>
            /// Keyword Type Object associated with the Document Keyword Added Audit Log Entry
            /// </summary>
            /// <value>Keyword type of the logging object.</value>
            public KeywordType KeywordType
            {
                set
                {
                    KeywordTypeID = value.ID;
                    KeywordTypeName = value.Name;
                }
            }
            #endregion

            #endregion

            #region Private

            #region Keyword Type
            private long KeywordTypeID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }

            private string KeywordTypeName
            {
                get { return StringParam; }
                set { StringParam = value; }
            }
            #endregion

            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Keyword Unity Retrieved' audit log entry into the database
        /// </summary>
        public class DocumentKeywordUnityRetrieved : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocumentKeywordUnityRetrieved ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentKeywordUnityRetrieved; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message denoting document key words unity retrieved on the document.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTKEYWORD_UNITYRETRIEVED", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Keyword Security Masked Viewed' audit log entry into the database.
        /// </summary>
        public class DocumentKeywordSecurityMaskedViewed : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocKWSecurityMaskView ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentKeywordSecurityMaskedViewed; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message containing the keyword type and document whose masked values were viewed.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_KEYWORD_SECURITY_MASK_VIEWED", this.KeywordTypeID, this._document.ID, this._document.Name);
            }

            /// <summary>
            /// Gets or sets the ID of the keyword type.
            /// </summary>
            public long KeywordTypeID
            {
                get { return this.ExtraInfo1; }
                set { this.ExtraInfo1 = value; }
            }

        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Keywords DocumentType Change Requested' audit log entry into the database.
        /// (This TransactionLogEvent is logged on the server side - when keywords are being associated with a document type
        /// while indexing - to indicate that a document type change is supposedly being requested.  Additional logging on the
        /// client side contains the actual disposition when the user has finished interacting with the indexing changes.)
        /// </summary>
        public class DocumentKeywordsDocumentTypeChangeRequested : StandardDocumentLogItem
        {
            #region Member Variables

            private string _DestinationDocTypeName;
            private string _PreviousDocTypeName;

            #endregion


            #region Properties

            /// <summary>
            /// Gets or sets the destination document type name for the eventual document type change.
            /// </summary>
            public string DestinationDocTypeName
            {
                get { return _DestinationDocTypeName; }
                set { _DestinationDocTypeName = value; }
            }

            /// <summary>
            /// Gets or sets the current document type name for the document.  This value is stored
            /// if/when the keyword association stage causes the document to be unindexed, and the
            /// logging resulting from that unindexing needs to record the existing document type name.
            /// </summary>
            public string PreviousDocTypeName
            {
                get { return _PreviousDocTypeName; }
                set { _PreviousDocTypeName = value; }
            }

            /// <summary>
            /// Gets the log action type of this item.
            /// </summary>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.DocumentKeywordsDocumentTypeChangeRequested; }
            }


            #endregion


            #region FormatMessage

            /// <summary>
            /// Formats the message to include essential DocumentType and other debugging info.
            /// </summary>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_KEYWORDS_DOCUMENT_TYPE_CHANGE_REQUESTED", ServerLogLocale,
                    this._document.ID, this.DestinationDocTypeName, this.PreviousDocTypeName);
            }
            #endregion
        }
        #endregion

        #region R

        internal class DocumentProcessRedactionCreated : StandardDocumentLogItem
        {

            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessRedactionCreated; } }

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_REDACTEDDOCUMENT", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Process Exported' audit log entry into the database
        /// </summary>
        public class DocumentProcessExported : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessExported; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message denoting that the document has been exported.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_EXPORTEDDOCUMENT", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Process Cut And Paste' audit log entry into the database
        /// </summary>
        public class DocumentProcessCutAndPaste : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessCutAndPaste; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message denoting that the document has been cut and pasted.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_CUTANDPASTE", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the functionality necessary to log an "add signature on client" event.
        /// </summary>
        internal class DocumentProcessSignatureAdded : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DigitalSignatureAdded ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessSignatureAdded; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting a digital signature has been added to the document.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_ADDDIGITALSIG", ServerLogLocale, _document.ID, _document.Name);
            }
        }
        /// <summary>
        /// Encapsulates the ability to store a 'Document Process Addeed To Index Server' audit log entry into the database
        /// ( For example, this is how index.Net fulltext indexing shows up in the audit log )
        /// </summary>
        public class DocumentProcessAddedToIndexServer : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value> DocProcSentToIndex Type ID</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessAddedToIndexServer; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the Document ID Number and Document Name.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTFULLTEXT", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Process Added To Verity' audit log entry into the database.
        /// (For example this is how Verity fulltext indexing shows up in the audit log)
        /// </summary>
        internal class DocumentProcessAddedToVerity : StandardDocumentLogItem
        {
            #region Accessors
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocProcSentToVerity ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessAddedToVerity; } }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document was added to verity.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENT_ADDTOVERITY", ServerLogLocale, _document.ID, _document.Name);
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Process Removed From Verity' audit log entry into the database
        /// ( For example, this is how Verity fulltext indexing shows up in the audit log )
        /// </summary>
        internal class DocumentProcessRemovedFromVerity : StandardDocumentLogItem
        {
            #region Accessors
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocProcRemovedFromVerity ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessRemovedFromVerity; } }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Produce a simple formatted message for the audit log.
            /// </summary>
            /// <returns>A message mentioning the document was removed from verity.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENT_REMOVEFROMVERITY", ServerLogLocale, _document.ID, _document.Name);
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Process Added To Briefcase' audit log entry into the database
        /// </summary>
        public class DocumentProcessAddedReferenceToBriefcase : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value> ActionType.DocProcAddedReferenceToBriefcase Type ID</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessAddedReferenceToBriefcase; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document was added as a reference</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENT_ADDEDASREFERENCE", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Process Added To Workspace' audit log entry into the database
        /// ( For example, when a Document is added to a Workspace, this is how it shows up in the audit log )
        /// </summary>
        public class DocumentProcessAddedToWorkspace : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocProcAddedToWorkspace ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessAddedToWorkspace; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document was added to the workspace.</value>
            protected sealed override string FormatMessage()
            {
                // Both workspace fields must be set before formatting, because they appear in the
                // message and, through ExtraInfo1 and StringParam, in the stored row.
                Guard.VerifyArgumentNotZero(WorkspaceID, "Workspace ID not set on Logging object.");
                Guard.StringIsNotNullOrEmpty(WorkspaceName, "Workspace Name is not set on Logging object.");

                // Arguments go in template order as (value, abbreviable) pairs: the document name
                // and workspace name may be shortened, and the IDs are kept intact.
                return formatWAbbrev(Strings.GetString("STR_RC_LOGDOCADDEDTOWORKSPACE", ServerLogLocale),
                    _document.Name, true, _document.ID, false, WorkspaceName, true, WorkspaceID, false);
            }

            private string formatWAbbrev(string format, params object[] args)
            {
                // Remaps each placeholder {n} in the localized template to {2n}, because args
                // interleaves every value with its abbreviation flag. For example "{0} added to
                // {1}" becomes "{0} added to {2}", which reads _document.Name and then
                // _document.ID, skipping the flag in slot 1.
                format = getFormatString(format);
                string s = string.Format(format, args);
                // Builds the message once at full length, and if it fits within 200 characters no
                // abbreviation happens at all. The args array holds pairs of (value,
                // canBeAbbreviated), so the template has already been rewritten to read only the
                // even slots.
                int excessLength = s.Length - 200;  // Max audit log message length is 200.
                if (excessLength > 0)
                {
                    // Get exess string length for each string that can be abbreviated.
                    int totalAbbrevableLength = 0;
                    int totalAbbrevableArgCount = 0;
                    // Sums the lengths of the values flagged as abbreviable, which are the names
                    // here; IDs are passed with false and are never shortened. Stepping by 2 means
                    // args must have an even length, and every odd slot must be a boxed bool, or
                    // the cast throws.
                    for (int i = 0; i < args.Length; i += 2)
                    {
                        if ((bool) args[i + 1])
                        {
                            totalAbbrevableLength += args[i].ToString().Length;
                            totalAbbrevableArgCount++;
                        }
                    }

                    // Remove strings that are too small to abbreviate.
                    int averageShortenLength = (totalAbbrevableLength - excessLength) / totalAbbrevableArgCount;
                    // Values already no longer than the even share are taken out of the pool so
                    // that their unused allowance goes to the longer values. For example, with 60
                    // characters of excess spread over names of 20 and 100 characters, the share
                    // is (120-60)/2 = 30. The 20-character name is kept whole, and the share is
                    // then recomputed as (100-60)/1 = 40.
                    for (int i = 0; i < args.Length; i += 2)
                    {
                        if ((bool) args[i + 1])
                        {
                            string stringToCheck = args[i].ToString();
                            if (stringToCheck.Length <= averageShortenLength)
                            {
                                args[i + 1] = false;
                                totalAbbrevableLength -= stringToCheck.Length;
                                totalAbbrevableArgCount--;
                            }

                        }
                    }

                    // Recalculate average and abbreviate.
                    averageShortenLength = (totalAbbrevableLength - excessLength) / totalAbbrevableArgCount;
                    for (int i = 0; i < args.Length; i += 2)
                    {
                        if ((bool) args[i + 1])
                        {
                            string stringToAbbrev = args[i].ToString();
                            if (stringToAbbrev.Length > averageShortenLength)
                            {
                                // When the share is 3 or less there is no room for the ellipsis,
                                // so the value is left at full length here and only the
                                // 200-character cap below can still shorten it.
                                if(averageShortenLength - 3 > 0)    // Reserved for "..." if needed.
                                {
                                    stringToAbbrev = stringToAbbrev.Substring(0, averageShortenLength - 3) + "...";
                                }
                                
                                // This caps any single value at 200 characters, the whole message
                                // limit. The final message can still exceed 200 characters,
                                // because the fixed template text and the non-abbreviable values
                                // are never counted against the allowance.
                                if(stringToAbbrev.Length > 200)     // Not possible to abbreviate; truncate it.
                                {
                                    stringToAbbrev = stringToAbbrev.Substring(0, 200);
                                }

                                args[i] = stringToAbbrev;
                            }

                        }
                    }
                    // Formats again with the shortened values. The odd-slot flags that were
                    // changed to false during the check pass are not read by the remapped
                    // template, so they do not affect the output.
                    s = string.Format(format, args);
                }

                return s;
            }

            private string getFormatString(string format)
            {
                try
                {
                    StringBuilder sb = new StringBuilder(format.Length);
                    for (int i = 0; i < format.Length;)
                    {
                        char c = format[i];
                        if ('{' == c)
                        {
                            // Assumes every '{' has a matching '}' with only a plain integer
                            // between them. An escaped "{{", a format such as "{0:N}", or a
                            // missing '}' makes Substring or Convert.ToInt64 throw, and that is
                            // reported below as a FormatException.
                            int closing = format.IndexOf('}', i + 1);
                            long indexNumber = System.Convert.ToInt64(format.Substring(i + 1, closing - i - 1));
                            sb.Append('{');
                            sb.Append(indexNumber * 2);
                            sb.Append('}');
                            i = closing + 1;
                        }
                        else
                        {
                            sb.Append(c);
                            i++;
                        }
                    }
                    return sb.ToString();

                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
                    throw new FormatException("Invalid format string.", ex);
                }
            }
            /// <summary>
            /// Get the workspace name stored in the log entry.
            /// </summary>
            public string WorkspaceName
            {
                get { return StringParam; }
                set { StringParam = value; }
            }
            /// <summary>
            /// ge the workspace ID stored in the log entry.
            /// </summary>
            public long WorkspaceID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'DocumentProcessRemovedFromWorkspace' audit log entry into the database
        /// ( For example, when a Document is removed from a Workspace, this is how it shows up in the audit log )
        /// </summary>
        public class DocumentProcessRemovedFromWorkspace : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocumentProcessRemovedFromWorkspace ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessRemovedFromWorkspace; } }


            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document was removed from the workspace.</value>
            protected sealed override string FormatMessage()
            {
                Guard.VerifyArgumentNotZero(WorkspaceID, "Workspace ID not set on Logging object.");
                Guard.StringIsNotNullOrEmpty(WorkspaceName, "Workspace Name is not set on Logging object.");

                // Arguments go in template order as (value, abbreviable) pairs: the document name
                // and workspace name may be shortened, and the IDs are kept intact.
                return formatWAbbrev(Strings.GetString("STR_RC_LOGDOCREMOVEDFROMWORKSPACE", ServerLogLocale),
                    _document.Name, true, _document.ID, false, WorkspaceName, true, WorkspaceID, false);
            }

            /// <summary>
            /// Same pairing and 200-character shortening scheme as in
            /// DocumentProcessAddedToWorkspace; the odd slots of args must be bools.
            /// </summary>
            private string formatWAbbrev(string format, params object[] args)
            {
                format = getFormatString(format);
                string s = string.Format(format, args);
                int excessLength = s.Length - 200;  // Max audit log message length is 200.
                if (excessLength > 0)
                {
                    // Get exess string length for each string that can be abbreviated.
                    int totalAbbrevableLength = 0;
                    int totalAbbrevableArgCount = 0;
                    for (int i = 0; i < args.Length; i += 2)
                    {
                        if ((bool) args[i + 1])
                        {
                            totalAbbrevableLength += args[i].ToString().Length;
                            totalAbbrevableArgCount++;
                        }
                    }

                    // Remove strings that are too small to abbreviate.
                    int averageShortenLength = (totalAbbrevableLength - excessLength) / totalAbbrevableArgCount;
                    for (int i = 0; i < args.Length; i += 2)
                    {
                        if ((bool) args[i + 1])
                        {
                            string stringToCheck = args[i].ToString();
                            if (stringToCheck.Length <= averageShortenLength)
                            {
                                args[i + 1] = false;
                                totalAbbrevableLength -= stringToCheck.Length;
                                totalAbbrevableArgCount--;
                            }

                        }
                    }

                    // Recalculate average and abbreviate.
                    averageShortenLength = (totalAbbrevableLength - excessLength) / totalAbbrevableArgCount;
                    for (int i = 0; i < args.Length; i += 2)
                    {
                        if ((bool) args[i + 1])
                        {
                            string stringToAbbrev = args[i].ToString();
                            if (stringToAbbrev.Length > averageShortenLength)
                            {
                                if(averageShortenLength - 3 > 0)    // Reserved for "..." if needed.
                                {
                                    stringToAbbrev = stringToAbbrev.Substring(0, averageShortenLength - 3) + "...";
                                }
                                
                                if(stringToAbbrev.Length > 200)     // Not possible to abbreviate; truncate it.
                                {
                                    stringToAbbrev = stringToAbbrev.Substring(0, 200);
                                }

                                args[i] = stringToAbbrev;
                            }

                        }
                    }
                    s = string.Format(format, args);
                }

                return s;
            }

            /// <summary>
            /// Doubles each placeholder index to skip the flag slots, as in
            /// DocumentProcessAddedToWorkspace.
            /// </summary>
            private string getFormatString(string format)
            {
                try
                {
                    StringBuilder sb = new StringBuilder(format.Length);
                    for (int i = 0; i < format.Length;)
                    {
                        char c = format[i];
                        if ('{' == c)
                        {
                            int closing = format.IndexOf('}', i + 1);
                            long indexNumber = System.Convert.ToInt64(format.Substring(i + 1, closing - i - 1));
                            sb.Append('{');
                            sb.Append(indexNumber * 2);
                            sb.Append('}');
                            i = closing + 1;
                        }
                        else
                        {
                            sb.Append(c);
                            i++;
                        }
                    }
                    return sb.ToString();

                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
                    throw new FormatException("Invalid format string.", ex);
                }
            }
            /// <summary>
            /// Get the workspace name stored in the log entry.
            /// </summary>
            public string WorkspaceName
            {
                get { return StringParam; }
                set { StringParam = value; }
            }
            /// <summary>
            /// Get the workspace ID stored in the log entry.
            /// </summary>
            public long WorkspaceID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Created Post' audit log entry into the database.
        /// </summary>
        public class DocumentProcessCreatedPost : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'.
            /// </summary>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.DocumentProcessCreatedPost; }
            }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting a post has been created against the document.</returns>
            protected sealed override string FormatMessage()
            {
                // Both post fields must be set before formatting, because the subject is a
                // shortenable part of the message and the ID is stored in ExtraInfo1.
                Guard.VerifyArgumentNotZero(PostID, "Post ID not set on Logging object.");
                Guard.StringIsNotNullOrEmpty(PostSubject, "Post Subject is not set on Logging object.");

                // Arguments go in template order as (value, abbreviable) pairs: the post subject
                // and document name may be shortened, and the IDs are kept intact.
                return formatWAbbrev(Strings.GetString("STR_RC_LOGX_POSTEDSUBJECTTODOCUMENT", ServerLogLocale),
                    PostSubject, true, PostID, false, _document.Name, true, _document.ID, false);
            }

            /// <summary>
            /// Same pairing and 200-character shortening scheme as in
            /// DocumentProcessAddedToWorkspace; the odd slots of args must be bools.
            /// </summary>
            private string formatWAbbrev(string format, params object[] args)
            {
                format = getFormatString(format);
                string s = string.Format(format, args);
                int excessLength = s.Length - 200;  // Max audit log message length is 200.
                if (excessLength > 0)
                {
                    // Get exess string length for each string that can be abbreviated.
                    int totalAbbrevableLength = 0;
                    int totalAbbrevableArgCount = 0;
                    for (int i = 0; i < args.Length; i += 2)
                    {
                        if ((bool) args[i + 1])
                        {
                            totalAbbrevableLength += args[i].ToString().Length;
                            totalAbbrevableArgCount++;
                        }
                    }

                    // Remove strings that are too small to abbreviate.
                    int averageShortenLength = (totalAbbrevableLength - excessLength) / totalAbbrevableArgCount;
                    for (int i = 0; i < args.Length; i += 2)
                    {
                        if ((bool) args[i + 1])
                        {
                            string stringToCheck = args[i].ToString();
                            if (stringToCheck.Length <= averageShortenLength)
                            {
                                args[i + 1] = false;
                                totalAbbrevableLength -= stringToCheck.Length;
                                totalAbbrevableArgCount--;
                            }

                        }
                    }

                    // Recalculate average and abbreviate.
                    averageShortenLength = (totalAbbrevableLength - excessLength) / totalAbbrevableArgCount;
                    for (int i = 0; i < args.Length; i += 2)
                    {
                        if ((bool) args[i + 1])
                        {
                            string stringToAbbrev = args[i].ToString();
                            if (stringToAbbrev.Length > averageShortenLength)
                            {
                                if(averageShortenLength - 3 > 0)    // Reserved for "..." if needed.
                                {
                                    stringToAbbrev = stringToAbbrev.Substring(0, averageShortenLength - 3) + "...";
                                }
                                
                                if(stringToAbbrev.Length > 200)     // Not possible to abbreviate; truncate it.
                                {
                                    stringToAbbrev = stringToAbbrev.Substring(0, 200);
                                }

                                args[i] = stringToAbbrev;
                            }

                        }
                    }
                    s = string.Format(format, args);
                }

                return s;
            }

            /// <summary>
            /// Doubles each placeholder index to skip the flag slots, as in
            /// DocumentProcessAddedToWorkspace.
            /// </summary>
            private string getFormatString(string format)
            {
                try
                {
                    StringBuilder sb = new StringBuilder(format.Length);
                    for (int i = 0; i < format.Length;)
                    {
                        char c = format[i];
                        if ('{' == c)
                        {
                            int closing = format.IndexOf('}', i + 1);
                            long indexNumber = System.Convert.ToInt64(format.Substring(i + 1, closing - i - 1));
                            sb.Append('{');
                            sb.Append(indexNumber * 2);
                            sb.Append('}');
                            i = closing + 1;
                        }
                        else
                        {
                            sb.Append(c);
                            i++;
                        }
                    }
                    return sb.ToString();
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
                    throw new FormatException("Invalid format string.", ex);
                }
            }

            /// <summary>
            /// Gets or sets the post subject.
            /// </summary>
            public string PostSubject
            {
                get { return StringParam; }
                set { StringParam = value; }
            }
            /// <summary>
            /// Gets or sets the Post ID.
            /// </summary>
            public long PostID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Pages Copied New' audit log entry into the database.
        /// </summary>
        public class DocumentProcessPagesCopiedNew : StandardDocumentLogItem
        {
            private string _newDocAutoName;

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>OneDocPagesClipboardPaste.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessPagesCopiedNew; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting pages have been copied to a new document.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_PAGESCOPIEDNEW", ServerLogLocale,
                    PageRangeString, NewDocumentID, NewDocumentAutoName);
            }

            #region Public

            #region PageRanges
            /// <summary>
            /// Sets the page ranges used in this log entry.
            /// </summary>
            public PageRangeSet PageRanges
            {
                // Page ranges are stored one-based as text in StringParam, so the message shows
                // page numbers as users see them.
                set { StringParam = value.ToStringAsOneBased(); }
            }
            #endregion

            #region PageRangeString
            private string PageRangeString
            {
                get { return StringParam; }
            }
            #endregion
            #region NewDocumentID
            /// <summary>
            /// Gets and sets the new document ID for the Audit Entry.
            /// </summary>
            public long NewDocumentID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }
            #endregion
            #region NewDocumentAutoName
            /// <summary>
            /// Gets and sets the new document autoname ID for the Audit Entry.
            /// </summary>
            public string NewDocumentAutoName
            {
                get { return _newDocAutoName; }
                set { _newDocAutoName = value; }
            }

            #endregion
            #endregion
        }
        #endregion

        #region D

        /// <summary>
        /// Encapsulates the ability to store a 'Document Process Removed From Document Retention' audit log entry into the database.</summary>
        internal class DocumentProcessRemovedFromDocumentRetention : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.DocumentProcessRemovedFromDocumentRetention; }
            }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>A message mentioning the document was removed from the retention.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTREMOVEDFROMRETENTION", ServerLogLocale, _document.ID);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document DocumentProcessAddToDocumentRetention' audit log entry into the database.</summary>
        internal class DocumentProcessAddToDocumentRetention : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocumentAddedBacktoRetention ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessAddToDocumentRetention; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>A message mentioning the document is back in retention.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTADDEDBACKTORETENTION", ServerLogLocale, _document.ID);
            }
        }

        #endregion

        #region V

        /// <summary>
        /// Encapsulates the functionality neccessary to Log a document's signature verification.
        /// </summary>
        internal class DocumentProcessSignatureVerified : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.VerifyDigitalSignature ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessVerifyDigitalSig; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>A message mentioning the doc is a valid digital signature using the appropriate result</returns>
            protected sealed override string FormatMessage()
            {
                if (VerificationResult == DigitalSignatureUtility.SigningResult.OK)
                {
                    return Strings.GetString("STR_RC_LOGX_VERDIGSIG_TRUE", ServerLogLocale,
                        _document.ID, _document.Name);
                }
                return Strings.GetString("STR_RC_LOGX_VERDIGSIG_FALSE", ServerLogLocale,
                    _document.ID, _document.Name);
            }

            #region VerificationResult

            /// <summary>
            /// Method that sets the result of the verification of the signature.
            /// </summary>
            /// <value>Returns the result stored in the extra info 1 field.</value>
            internal DigitalSignatureUtility.SigningResult VerificationResult
            {
                get { return (DigitalSignatureUtility.SigningResult)ExtraInfo1; }
                set
                {
                    // NoSignature is rejected; only an actual verification outcome is logged. Any
                    // result other than OK uses the "false" wording.
                    if (value == DigitalSignatureUtility.SigningResult.NoSignature)
                    {
                        throw new ArgumentException("Invalid value for VerificationResult on Logging Object.");
                    }
                    ExtraInfo1 = (long)value;
                }
            }
            #endregion
        }
        #endregion

        #region D

        /// <summary>
        /// An audit log for when a document is viewed from a data miner.
        /// </summary>
        public class DocumentProcessDataMineView : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>DataMineView Id.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessDataMineView; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message detailing the data mine view.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DATAMINEVIEW", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapulates the ability to store a 'Document Process Data Mine Print' audit log entry into the database
        /// </summary>
        public class DocumentProcessDataMinePrint : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DataMinePrint Id.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessDataMinePrint; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the data mine print.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DATAMINEPRINT", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Process Data Mine Extract' audit log entry into the database
        /// </summary>
        public class DocumentProcessDataMineExtract : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DataMineExtract Id.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessDataMineExtract; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the data mine extract.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DATAMINEEXTRACT", ServerLogLocale,
                    _document.ID, _document.Name);
            }
        }
        #endregion

        #region R

        /// <summary>
        /// Encapsulates the ability to store a 'Document Process Retention Admin Delete' audit log entry into the database
        /// </summary>
        internal class DocumentProcessRetentionAdminDelete : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'.
            /// </summary>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.DocumentProcessRetentionAdminDelete; }
            }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>A message denoting that the retention has deleted this document.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_DOCRETDELETE", ServerLogLocale, _document.ID);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Process ReIndexed' audit log entry into the client
        /// </summary>
        public class DocumentProcessDocRetentionAdminReindex : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.AdminReIndex ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessRetentionAdminReindex; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document has been reindexed or moved by the administrator.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_DOCRETREINDEX", ServerLogLocale, _document.ID);
            }
        }
        #endregion

        #region A

        /// <summary>
        /// Encapsulates the ability to store a 'Add Document to Envelope' audit log entry into the database
        /// </summary>
        public class DocumentProcessAddedToEnvelope : StandardDocumentLogItem
        {
            #region LogAction

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocumentProcessAddedToEnvelope ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessAddedToEnvelope; } }

            #endregion

            #region Public

            /// <summary>
            /// Envelope this document has been added to.
            /// </summary>
            public Envelope Envelope
            {
                set
                {
                    EnvelopeID = value.ID;
                    EnvelopeName = value.Name;
                }
            }

            /// <summary>
            /// Get or set the envelope ID.
            /// </summary>
            public long EnvelopeID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }

            /// <summary>
            /// Get or set the envelope name.
            /// </summary>
            public string EnvelopeName
            {
                get { return StringParam; }
                set { StringParam = value; }
            }

            #endregion

            #region FormatMessage

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting a document added to an envelope.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOC_ADDED_ENVELOPE", ServerLogLocale,
                    _document.Name, _document.ID, EnvelopeName, EnvelopeID);
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Delete Document from Envelope' audit log entry into the database
        /// </summary>
        public class DocumentProcessRemovedFromEnvelope : StandardDocumentLogItem
        {
            #region LogAction

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocumentProcessRemovedFromEnvelope ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessRemovedFromEnvelope; } }

            #endregion

            #region Public

            /// <summary>
            /// Envelope this document has been removed from.
            /// </summary>
            public Envelope Envelope
            {
                set
                {
                    EnvelopeID = value.ID;
                    EnvelopeName = value.Name;
                }
            }

            /// <summary>
            /// Get or set the envelope ID.
            /// </summary>
            public long EnvelopeID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }

            /// <summary>
            /// Get or set the envelope name.
            /// </summary>
            public string EnvelopeName
            {
                get { return StringParam; }
                set { StringParam = value; }
            }

            #endregion

            #region FormatMessage

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting that a document has been removed from an envelope.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOC_REMOVED_ENVELOPE", ServerLogLocale,
                    _document.Name, _document.ID, EnvelopeName, EnvelopeID);
            }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'All documents removed from Envelope' audit log entry into the database
        /// </summary>
        public class DocumentProcessAllDocsRemovedFromEnvelope : StandardDocumentLogItem
        {
            #region LogAction

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocumentProcessAllDocsRemovedFromEnvelope ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessAllDocsRemovedFromEnvelope; } }

            #endregion

            #region Public

            /// <summary>
            /// Envelope this document has been removed from.
            /// </summary>
            public Envelope Envelope
            {
                set
                {
                    EnvelopeID = value.ID;
                    EnvelopeName = value.Name;
                }
            }

            /// <summary>
            /// Get or set the envelope ID.
            /// </summary>
            public long EnvelopeID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }

            /// <summary>
            /// Get or set the envelope name.
            /// </summary>
            public string EnvelopeName
            {
                get { return StringParam; }
                set { StringParam = value; }
            }

            #endregion

            #region FormatMessage

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting a document has been removed from an envelope.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOC_REMOVED_ENVELOPE", ServerLogLocale,
                    _document.Name, _document.ID, EnvelopeName, EnvelopeID);
            }
            #endregion
        }
        #endregion

        #region M

        /// <summary>
        /// Encapsulates the ability to store a 'Document Process Message Broker Published' audit log entry into the database
        /// </summary>
        public class DocumentProcessMessageBrokerPublished : StandardDocumentLogItem
        {
            #region Public Properties

            /// <summary>
            /// Gets or sets the MsgID field for this log entry.
            /// <remarks>
            /// Mapped under-the-covers to the ExtraInfo1 field.
            /// </remarks>
            /// </summary>
            public long MsgID { get; set; }

            /// <summary>
            /// Gets or sets the MsgType Name field for this log entry.
            /// </summary>
            public string MsgTypeName { get; set; }

            /// <summary>
            /// Gets or sets the ObjectID field for this log entry.
            /// <remarks>
            /// Mapped under-the-covers to the number field and the Item number field.
            /// </remarks>
            /// </summary>
            public long ObjectID { get; set; }

            #endregion

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocProcMsgBrokerProc ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessMessageBrokerPublished; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>The formated message.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_DOC_PUBLISHED_TO_MSGBROKER", ServerLogLocale,
                    ObjectID, MsgID, MsgTypeName);
            }

            /// <summary>
            /// Raises the before save event.
            /// </summary>
            protected override void OnBeforeSave()
            {
                // Message-broker entries key the row on ObjectID rather than on the attached
                // document's ID. MsgID is written straight to extrainfo1 because it is an
                // auto-property and is not stored in ExtraInfo1.
                DataObject.num = ObjectID;
                DataObject.itemnum = ObjectID;
                DataObject.extrainfo1 = MsgID;
                // A non-empty CustomMessage replaces the localized text. CustomMessage must not be
                // null here, or reading Length throws.
                if (CustomMessage.Length == 0)
                {
                    DataObject.tmessage = FormatMessage();
                }
                else
                {
                    DataObject.tmessage = CustomMessage;
                }

                // Calls CallOnBerforeSave instead of base.OnBeforeSave, so these entries bypass
                // the base class's own field filling; the fields set above are all this row gets.
                CallOnBerforeSave();
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Process Message Broker Processed' audit log entry into the database
        /// </summary>
        public class DocumentProcessMessageBrokerResponseCompleted : StandardDocumentLogItem
        {
            #region Public Properties

            /// <summary>
            /// Gets or sets the MsgID field for this log entry.
            /// <remarks>
            /// Mapped under-the-covers to the ExtraInfo1 field.
            /// </remarks>
            /// </summary>
            public long MsgID { get; set; }

            /// <summary>
            /// Gets or sets the MsgType Name field for this log entry.
            /// </summary>
            public string MsgTypeName { get; set; }

            /// <summary>
            /// Gets or sets the ObjectID field for this log entry.
            /// <remarks>
            /// Mapped under-the-covers to the number field and the Item number field.
            /// </remarks>
            /// </summary>
            public long ObjectID { get; set; }

            #endregion

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocProcMsgBrokerResp ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessMessageBrokerResponseCompleted; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>The formated message.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_DOC_PROCESSED_FROM_MSGBROKER", ServerLogLocale,
                    ObjectID, MsgID, MsgTypeName);
            }

            /// <summary>
            /// Raises the before save event.
            /// </summary>
            protected override void OnBeforeSave()
            {
                // Keys the row on ObjectID and writes MsgID to extrainfo1 directly; the same rules
                // apply as for DocumentProcessMessageBrokerPublished.
                DataObject.num = ObjectID;
                DataObject.itemnum = ObjectID;
                DataObject.extrainfo1 = MsgID;
                if (CustomMessage.Length == 0)
                {
                    DataObject.tmessage = FormatMessage();
                }
                else
                {
                    DataObject.tmessage = CustomMessage;
                }

                CallOnBerforeSave();
            }
        }


        /// <summary>
        /// Encapsulates the ability to store a 'Document Process Message Broker Data Error' audit log entry into the database
        /// </summary>
        public class DocumentProcessMessageBrokerDataError : StandardDocumentLogItem
        {
            #region Public Properties

            /// <summary>
            /// Gets or sets the MsgID field for this log entry.
            /// <remarks>
            /// Mapped under-the-covers to the ExtraInfo1 field.
            /// </remarks>
            /// </summary>
            public long MsgID { get; set; }

            /// <summary>
            /// Gets or sets the MsgType Name field for this log entry.
            /// </summary>
            public string MsgTypeName { get; set; }

            /// <summary>
            /// Gets or sets the ObjectID field for this log entry.
            /// <remarks>
            /// Mapped under-the-covers to the number field and the Item number field.
            /// </remarks>
            /// </summary>
            public long ObjectID { get; set; }

            #endregion

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocProcMsgBrokerDataError ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessMessageBrokerDataError; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>The formated message.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_DOC_DATAERROR_MSGBROKER", ServerLogLocale,
                    ObjectID, MsgID, MsgTypeName);
            }

            /// <summary>
            /// Raises the before save event.
            /// </summary>
            protected override void OnBeforeSave()
            {
                // Keys the row on ObjectID and writes MsgID to extrainfo1 directly; the same rules
                // apply as for DocumentProcessMessageBrokerPublished.
                DataObject.num = ObjectID;
                DataObject.itemnum = ObjectID;
                DataObject.extrainfo1 = MsgID;
                if (CustomMessage.Length == 0)
                {
                    DataObject.tmessage = FormatMessage();
                }
                else
                {
                    DataObject.tmessage = CustomMessage;
                }

                CallOnBerforeSave();
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Process Message Broker System Error' audit log entry into the database
        /// </summary>
        public class DocumentProcessMessageBrokerSystemError : StandardDocumentLogItem
        {
            #region Public Properties

            /// <summary>
            /// Gets or sets the MsgID field for this log entry.
            /// <remarks>
            /// Mapped under-the-covers to the ExtraInfo1 field.
            /// </remarks>
            /// </summary>
            public long MsgID { get; set; }

            /// <summary>
            /// Gets or sets the MsgType Name field for this log entry.
            /// </summary>
            public string MsgTypeName { get; set; }

            /// <summary>
            /// Gets or sets the ObjectID field for this log entry.
            /// <remarks>
            /// Mapped under-the-covers to the number field and the Item number field.
            /// </remarks>
            /// </summary>
            public long ObjectID { get; set; }

            #endregion

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocProcMsgBrokerSysError ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessMessageBrokerSystemError; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>The formated message.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_DOC_SYSERROR_MSGBROKER", ServerLogLocale,
                    ObjectID, MsgID, MsgTypeName);
            }

            /// <summary>
            /// Raises the before save event.
            /// </summary>
            protected override void OnBeforeSave()
            {
                // Keys the row on ObjectID and writes MsgID to extrainfo1 directly; the same rules
                // apply as for DocumentProcessMessageBrokerPublished.
                DataObject.num = ObjectID;
                DataObject.itemnum = ObjectID;
                DataObject.extrainfo1 = MsgID;
                if (CustomMessage.Length == 0)
                {
                    DataObject.tmessage = FormatMessage();
                }
                else
                {
                    DataObject.tmessage = CustomMessage;
                }

                CallOnBerforeSave();
            }
        }
        #endregion

        #region C

        /// <summary>
        /// Encapsulates the ability to store a 'Document Process Export To Certified Records' audit log entry into the database
        /// </summary>
        public class DocumentProcessExportToCertifiedRecords : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessExportToCertifiedRecords; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the Doc has been exported to certified records</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_EXPORTTOCERTIFIEDRECORDS", ServerLogLocale, _document.ID, _document.Name);
            }
        }


        /// <summary>
        /// Encapsulates the ability to store a 'DocumentProcessGenerateCSVFile' audit log entry into the database
        /// </summary>
        public class DocumentProcessGenerateCSVFile : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessGenerateCSVFile; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the Doc has been exported as CSV</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCSENTTOCSV_NEW", ServerLogLocale, _document.ID, _document.Name);
            }
        }

        #endregion

        public class DocumentProcessS3FileRepaired : StandardDocumentLogItem
        {
            public string UserName { get; set; }

            public long FileObjectNum { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }

            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.DocumentProcessS3FileRepaired; }
            }

            /// <param name="userName">
            ///     The name of the user that repaired the file.
            /// </param>
            /// <param name="fileObjectNum">
            ///     The file object num of the repaired file.
            /// </param>
            public DocumentProcessS3FileRepaired(string userName, long fileObjectNum)
            {
                UserName = userName;
                FileObjectNum = fileObjectNum;
            }

            protected sealed override string FormatMessage()
            {
                string logEntry = Strings.GetString(
                    "STR_RC_LOGX_S3_FILE_REPAIRED",
                    ServerLogLocale,
                    FileObjectNum,
                    UserName);

                return logEntry;
            }
        }

        #region P
        public abstract class PhysicalRecordsLogItem : StandardDocumentLogItem
        {
            public String UniqueID { get; set; }
            public String RepositoryID { get; set; }
            public String RepositoryName { get; set; }

            protected override string FormatMessage()
            {
                // Shared prefix for the physical-record entries; it ends with a space so that each
                // subclass's wording can be appended directly.
                return Strings.GetString("STR_RC_LOGX_PRM", ServerLogLocale, _document.ID, UniqueID) + " ";
            }
        }

        public class PhysicalRecordsRequested : LogTransactionItem.PhysicalRecordsLogItem
        {
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.PhysicalRecordsRequested; } }

            protected sealed override string FormatMessage()
            {
                return base.FormatMessage() + Strings.GetString("STR_RC_LOGX_PRM_REQUESTED", ServerLogLocale, RepositoryID);
            }
        }

        public class PhysicalRecordsRepositoryChange : LogTransactionItem.PhysicalRecordsLogItem
        {
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.PhysicalRecordsRepositoryChange; } }

            protected sealed override string FormatMessage()
            {
                return base.FormatMessage() + Strings.GetString("STR_RC_LOGX_PRM_REPOCHANGED", ServerLogLocale, RepositoryID, RepositoryName);
            }

            protected override void OnBeforeSave()
            {
                // RepositoryID is a string and must parse as a whole number, or Convert.ToInt64
                // throws before the save; a null value becomes 0.
                ExtraInfo1 = System.Convert.ToInt64(RepositoryID);
                base.OnBeforeSave();
            }
        }

        public class PhysicalRecordsLocationChange : LogTransactionItem.PhysicalRecordsLogItem
        {
            public String NewLocationValue { get; set; }
            public String OldLocationValue { get; set; }
            public String LocationDescription { get; set; }

            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.PhysicalRecordsLocationChange; } }

            protected sealed override string FormatMessage()
            {
                return base.FormatMessage() + Strings.GetString("STR_RC_LOGX_PRM_LOCATIONCHANGED", ServerLogLocale,
                    LocationDescription, OldLocationValue, NewLocationValue, LocationDescription);
            }
        }
        public class PhysicalRecordsCheckIn : LogTransactionItem.PhysicalRecordsLogItem
        {
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.PhysicalRecordsCheckIn; } }

            protected sealed override string FormatMessage()
            {
                return base.FormatMessage() + Strings.GetString("STR_RC_LOGX_PRM_CHECKIN", ServerLogLocale, RepositoryID, RepositoryName);
            }

            protected override void OnBeforeSave()
            {
                // RepositoryID must parse as a whole number; a null value stores 0.
                ExtraInfo1 = System.Convert.ToInt64(RepositoryID);
                base.OnBeforeSave();
            }
        }

        public class PhysicalRecordsCheckOut : LogTransactionItem.PhysicalRecordsLogItem
        {
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.PhysicalRecordsCheckOut; } }

            protected sealed override string FormatMessage()
            {
                return base.FormatMessage() + Strings.GetString("STR_RC_LOGX_PRM_CHECKOUT", ServerLogLocale, RepositoryID, RepositoryName);
            }

            protected override void OnBeforeSave()
            {
                // RepositoryID must parse as a whole number; a null value stores 0.
                ExtraInfo1 = System.Convert.ToInt64(RepositoryID);
                base.OnBeforeSave();
            }
        }
        #endregion

        #region R

        /// <summary>
        /// Encapsulates the ability to store an 'Add Document Retention Exclusion' audit log entry into the database
        /// </summary>
        internal class AddDocumentRetentionExclusion : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocumentRemovedFromRetention ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessRemovedFromDocumentRetention; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>A message mentioning the document is removed from retention.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_DOCRETREMOVE", ServerLogLocale, _document.ID);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Remove Document Retention Exclusion' audit log entry into the database
        /// </summary>
        internal class RemoveDocumentRetentionExclusion : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ActionType.DocumentAddedBacktoRetention ID.</value>
            public override TransactionLogEvent LogAction
            {
                get { return TransactionLogEvent.DocumentProcessAddToDocumentRetention; }
            }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>A message mentioning the document is added back to retention.</returns>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_DOCRETADD", ServerLogLocale, _document.ID);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'DocumentDocRetentionStatusUpdated' audit log entry into the database.
        /// </summary>
        public class UpdateDocRetentionStatus : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessUpdateRetentionStatus; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <returns>A message denoting that the retention status of the document has been updated.</returns>
            protected sealed override string FormatMessage()
            {
                // Only the Value, Keyword and Property types include the increment text. Any
                // update type not listed here throws.
                switch (UpdateType)
                {
                    case DocumentRetentionUpdateType.NoChange:
                        return Strings.GetString("STR_RC_LOGX_RETENTIONUPDATEDNOCHANGE", _document.ID, _document.Name);

                    case DocumentRetentionUpdateType.DocumentType:
                        return Strings.GetString("STR_RC_LOGX_INCREMENTDOCRETBYDOCTYPE", _document.ID, _document.Name);

                    case DocumentRetentionUpdateType.Value:
                        return string.Format(Strings.GetString("STR_RC_LOGX_INCREMENTDOCRETBYVALUE"), RetentionIncrementString, _document.ID, _document.Name);

                    case DocumentRetentionUpdateType.Keyword:
                        return string.Format(Strings.GetString("STR_RC_LOGX_INCREMENTDOCRETBYKEYWORD"), RetentionIncrementString, _document.ID, _document.Name);

                    case DocumentRetentionUpdateType.Property:
                        return string.Format(Strings.GetString("STR_RC_LOGX_INCREMENTDOCRETBYPROPERTY"), RetentionIncrementString, _document.ID, _document.Name);
                }

                throw new ArgumentException("Invalid value for retention UpdateType on Logging Object.");
            }

            /// <summary>
            /// Gets or sets the update type.
            /// </summary>
            public DocumentRetentionUpdateType UpdateType
            {
                get { return (DocumentRetentionUpdateType)ExtraInfo1; }
                set { ExtraInfo1 = (long)value; }
            }
            /// <summary>
            /// Gets or sets the retention increment.
            /// </summary>
            public long RetentionIncrement { get; set; }
            /// <summary>
            /// Gets or sets the retention time unit.
            /// </summary>
            public DocumentRetentionTimeUnit RetentionTimeUnit { get; set; }

            #region RetentionIncrementString

            private string RetentionIncrementString
            {
                get
                {
                    // An increment of exactly 1 uses the singular wording; any other count,
                    // including 0, uses the plural form with the number. A time unit other than
                    // year, month or day throws.
                    if (RetentionTimeUnit == DocumentRetentionTimeUnit.Year)
                    {
                        return RetentionIncrement != 1 ? Strings.GetString("STR_RC_RETENTION_NUMBEROFYEARS", RetentionIncrement) : Strings.GetString("STR_RC_RETENTION_ONEYEAR");
                    }
                    if (RetentionTimeUnit == DocumentRetentionTimeUnit.Month)
                    {
                        return RetentionIncrement != 1 ? Strings.GetString("STR_RC_RETENTION_NUMBEROFMONTHS", RetentionIncrement) : Strings.GetString("STR_RC_RETENTION_ONEMONTH");
                    }
                    if (RetentionTimeUnit == DocumentRetentionTimeUnit.Day)
                    {
                        return RetentionIncrement != 1 ? Strings.GetString("STR_RC_RETENTION_NUMBEROFDAYS", RetentionIncrement) : Strings.GetString("STR_RC_RETENTION_ONEDAY");
                    }

                    throw new ArgumentException("Invalid value for RetentionTimeUnit on Logging Object.");
                }
            }

            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Marked for Purge' audit log entry into the database.
        /// </summary>
        public class MarkForPurging : StandardDocumentLogItem
        {
            #region LogAction
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocumentProcessRetentionMarkedForPurge; } }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_MARKEDFORPURGE_DOCRETENTION", _document.ID, _document.Name);
            }
            #endregion
        }

        #endregion

        #region D

        public class DocModMarkupLayerModifiedbySessionOwner : StandardDocumentLogItem
        {
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.DocModMarkUpLayerModified; } }

            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOG_MODIFIEDMARKUPLAYER", ServerLogLocale, _document.ID, _document.Name) + "  " + Message;
            }

            public string Message { get; set; }
        }


        #endregion

        #region IHE
        /// <summary>
        /// Encapsulates the ability to store a IHE endpoint log entry into the database
        /// </summary>
        public abstract class IHELogItem : StandardDocumentLogItem
        {
            #region accessors

            public long CommunityID { get { return ExtraInfo2; } set { ExtraInfo2 = value; } }
            public string CommunityName { get; set; }
            public string DocumentEntryUniqueId { get; set; }

            public long DocumentEntryID { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Registered With XDS Registry' audit log entry into the database
        /// </summary>
        public class IHEXDSDocumentRegistration_ITI42 : IHELogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value> IHEXDSDocRegister Type ID</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.IHEXDSDocumentRegistration_ITI42; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the non base doc registered with the XDS registry.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTREGISTERED_WITH_XDSREGISTRY_2", ServerLogLocale, DocumentEntryUniqueId, CommunityName);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'Document Retrieved By XDS Document Consumer' audit log entry into the database
        /// </summary>
        public class IHEXDSDocumentRetrieval_ITI43 : IHELogItem
        {
            #region PublicMembers
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>Type ID</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.IHEXDSDocumentRetrieval_ITI43; } }
            #endregion

            #region FormatMessage
            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the document retrieved by using the XDS document consumer.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_DOCUMENTRETRIEVED_BY_XDSDOCUMENTCONSUMER_2", ServerLogLocale, DocumentEntryUniqueId, CommunityName);
            }
            #endregion
        }

        #region xdr
        public class IHEXDRDocumentOutbound_ITI41 : IHELogItem
        {
            #region accessors

            public string EndpointDisplayName { get; set; }

            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>IHEXDRDocumentOutbound_ITI41 Type ID</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.IHEXDRDocumentOutbound_ITI41; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the non base doc sent through the XDR endpoint.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_XDR_DOCUMENTOUTBOUND", ServerLogLocale, DocumentEntryUniqueId, EndpointDisplayName, CommunityName);
            }

            #endregion
        }

        public class IHEXDRDocumentInbound_ITI41 : IHELogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>IHEXDRDocumentInbound_ITI41 Type ID</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.IHEXDRDocumentInbound_ITI41; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the non base doc recieved through the XDR endpoint.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOGX_XDR_DOCUMENTINBOUND", ServerLogLocale, DocumentEntryUniqueId, CommunityName);
            }
        }
        #endregion
        #endregion

        #region FHIR
        /// <summary>
        /// Encapsulates the ability to store a FHIR log entry into the database
        /// </summary>
        [CLSCompliant(false)]
        public abstract class FHIRLogItem : StandardDocumentLogItem
        {
            #region FHIROperationStatus
            public enum FHIROperationStatus : long
            {
                Unknown = 10,
                Success = 11,
                Failed = 12,
                InternalError = 13,
            }
            #endregion

            #region accessors

            public long ResourceType { get { return ExtraInfo1; } set { ExtraInfo1 = value; } }
            public long OperationStatus { get { return ExtraInfo2; } set { ExtraInfo2 = value; } }

            public string FHIRResourceId { get; set; }
            public string FHIRResourceType { get; set; }
            #endregion
        }

        /// <summary>
        /// Encapsulates the ability to store a 'FHIR Create' audit log entry into the database
        /// </summary>
        [CLSCompliant(false)]
        public class FHIRCreate : FHIRLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>FHIRCREATE Type ID</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.FHIRCREATE; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the type and id of the created resource.</value>
            protected sealed override string FormatMessage()
            {
                // Only an explicit Failed status uses the failure wording; Unknown and Success
                // both use the normal wording.
                if (this.OperationStatus == (long) FHIROperationStatus.Failed)
                {
                    return Strings.GetString("STR_RC_LOG_FHIR_CREATEFAILED", this.FHIRResourceType, this.FHIRResourceId);
                }

                return Strings.GetString("STR_RC_LOG_FHIR_CREATE", this.FHIRResourceType, this.FHIRResourceId);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'FHIR Read' audit log entry into the database
        /// </summary>
        [CLSCompliant(false)]
        public class FHIRRead : FHIRLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>FHIRREAD Type ID</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.FHIRREAD; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>A message mentioning the type and id of the read resource.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOG_FHIR_READ", this.FHIRResourceType, this.FHIRResourceId);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'FHIR Update' audit log entry into the database
        /// </summary>
        [CLSCompliant(false)]
        public class FHIRUpdate : FHIRLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>FHIRUPDATE Type ID</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.FHIRUPDATE; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>The formated message.</value>
            protected sealed override string FormatMessage()
            {
                if (this.OperationStatus == (long) FHIROperationStatus.Failed)
                {
                    return Strings.GetString("STR_RC_LOG_FHIR_UPDATEFAILED", this.FHIRResourceType, this.FHIRResourceId);
                }

                return Strings.GetString("STR_RC_LOG_FHIR_UPDATE", this.FHIRResourceType, this.FHIRResourceId);
            }
        }

        /// <summary>
        /// Encapsulates the ability to store a 'FHIR Delete' audit log entry into the database
        /// </summary>
        [CLSCompliant(false)]
        public class FHIRDelete : FHIRLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>FHIRDELETE Type ID</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.FHIRDELETE; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry
            /// </summary>
            /// <value>The formated message.</value>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_RC_LOG_FHIR_DELETED", this.FHIRResourceType, this.FHIRResourceId);
            }
        }
        #endregion

        /// <summary>
        /// Encapsulates the ability to store an Epic FHIR log entry into the database.
        /// </summary>
        public abstract class EpicFhirNotificationLogItem : StandardDocumentLogItem
        {
            public long ClientTemplateID
            {
                get { return ExtraInfo1; }
                set { ExtraInfo1 = value; }
            }

            public OperationResult Result
            {
                // Stored through an int cast, so only values within int range round-trip. An
                // unknown or None result produces an empty message.
                get { return (OperationResult)(int)ExtraInfo2; }
                set { ExtraInfo2 = (int)value; }
            }

            protected sealed override string FormatMessage()
            {
                if (Result is OperationResult.EndpointUnreachable)
                {
                    return CreateEndpointUnreachableMessage();
                }
                else if (Result is OperationResult.Failure)
                {
                    return CreateFailureMessage();
                }
                else if (Result is OperationResult.Success)
                {
                    return CreateSuccessMessage();
                }

                return string.Empty;
            }

            protected abstract string CreateFailureMessage();
            protected abstract string CreateEndpointUnreachableMessage();
            protected abstract string CreateSuccessMessage();

            public enum OperationResult
            {
                None = 0,
                Success = 1,
                Failure = 2,
                EndpointUnreachable = 3,
            }
        }

        public sealed class EpicFhirCreateNotification : EpicFhirNotificationLogItem
        {
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.EpicFhirCreate; } }

            protected override string CreateEndpointUnreachableMessage()
            {
                return Strings.GetString("STR_LOGX_FHIR_NOTIFY_CREATE_SERVER_UNAVAILABLE");
            }

            protected override string CreateFailureMessage()
            {
                return Strings.GetString("STR_LOGX_FHIR_NOTIFY_CREATE_ERROR_REJECTED");
            }

            protected override string CreateSuccessMessage()
            {
                return Strings.GetString("STR_LOGX_FHIR_NOTIFY_CREATE_SUCCESS");
            }
        }

        public sealed class EpicFhirUpdateNotification : EpicFhirNotificationLogItem
        {
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.EpicFhirUpdate; } }

            protected override string CreateEndpointUnreachableMessage()
            {
                return Strings.GetString("STR_LOGX_FHIR_NOTIFY_UPDATE_SERVER_UNAVAILABLE");
            }

            protected override string CreateFailureMessage()
            {
                return Strings.GetString("STR_LOGX_FHIR_NOTIFY_UPDATE_ERROR_REJECTED");
            }

            protected override string CreateSuccessMessage()
            {
                return Strings.GetString("STR_LOGX_FHIR_NOTIFY_UPDATE_SUCCESS");
            }
        }

        #region SE
        /// <summary>
        /// Encapsulates the ability to store a 'Scan Step EIS Export' audit log entry into the database.
        /// </summary>
        internal sealed class ScanStepEISExport : StandardDocumentLogItem
        {
            /// <summary>
            /// A Constant identifying the equivalent 'TransactionLogEvent'
            /// </summary>
            /// <value>ScanStepEISExport TransactionLogEvent ID.</value>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.ScanStepEISExport; } }

            /// <summary>
            /// Creates a Stored message to be appended to the audit log entry.
            /// </summary>
            /// <returns>A message denoting the pages exported to Enterprise Integrator.</returns>
            protected override string FormatMessage()
            {
                // A non-blank custom message takes priority over the default text.
                if (!string.IsNullOrWhiteSpace(CustomMessage))
                {
                    return CustomMessage;
                }
                else
                {
                    return Strings.GetString("STR_EIS_SPACE_OPERATIONS");
                }
            }
        }
        #endregion

        #region P

        /// <summary>
        /// Audit entry for physician acknowledgement linked to a document.
        /// </summary>
        public class PhysicianAcknowledgmentLinked : StandardDocumentLogItem
        {
            /// <summary>
            /// Gets the operations performed for this log entry.
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.PhysicianAcknowledgmentLinked; } }

            /// <summary>
            /// Creates a formatted message for this log entry.
            /// </summary>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_TLOGX_PHYSACK_LINKED", ServerLogLocale, _document.ID, PhysicianID);
            }

            /// <summary>
            /// Physician ID to be stored in the Log entry.
            /// </summary>
            public long PhysicianID { get; set; }
        }

        /// <summary>
        /// Audit entry for physician acknowledgement unlinked from a document.
        /// </summary>
        public class PhysicianAcknowledgmentUnlinked : StandardDocumentLogItem
        {
            /// <summary>
            /// Gets the operations performed for this log entry.
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.PhysicianAcknowledgmentUnlinked; } }

            /// <summary>
            /// Creates a formatted message for this log entry.
            /// </summary>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_TLOGX_PHYSACK_UNLINKED", ServerLogLocale, _document.ID, PhysicianID);
            }

            /// <summary>
            /// Physician ID to be stored in the Log entry.
            /// </summary>
            public long PhysicianID { get; set; }
        }

        /// <summary>
        /// Audit entry for a physician acknowledgement that had been reset.
        /// </summary>
        public class PhysicianAcknowledgmentReset : StandardDocumentLogItem
        {
            /// <summary>
            /// Gets the operations performed for this log entry.
            /// </summary>
            public override TransactionLogEvent LogAction { get { return TransactionLogEvent.PhysicianAcknowledgmentReset; } }

            /// <summary>
            /// Creates a formatted message for this log entry.
            /// </summary>
            protected sealed override string FormatMessage()
            {
                return Strings.GetString("STR_TLOGX_PHYSACK_RESET", ServerLogLocale, _document.ID, PhysicianID);
            }

            /// <summary>
            /// Physician ID to be stored in the Log entry.
            /// </summary>
            public long PhysicianID { get; set; }
        }

        #endregion
        #endregion
    }
}
