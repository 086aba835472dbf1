/*
 * Builds and parses underscore-delimited keys from a session ID, document ID, revision, file type
 * and display type. GetUniqueKey requires the first four to be set and appends a random integer.
 * The string constructor reads back the five leading fields and fills empty ones with defaults.
 */
using System;
using System.Text;

using Meldanix.Logging;

using Microsoft.Extensions.Logging;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// A class that is used to generate a key to be stored in the grid image cache
    /// </summary>
    internal class UniqueDocumentKey
    {
        #region private variables
        /// <summary>
        /// Nullable so that GetUniqueKey can tell unset values from real ones; display type is the
        /// one value it does not check.
        /// </summary>
        private string _sessionId = null;
        private long? _docId      = null;
        private long? _revisionId = null;
        private long? _fileTypeId = null;
        private long? _displayTypeId = null;
        #endregion
        
        #region POSITION constants
        /// <summary>
        /// Indexes into the split key, in the same order that GetUniqueKey writes the fields.
        /// </summary>
        private const int SESSION_POS = 0;
        private const int DOCID_POS   = 1;
        private const int REVID_POS   = 2;
        private const int FILETYPEID_POS = 3;
        private const int DISPTYPE_POS   = 4;
        #endregion

        #region public Properties
        public string SessionId
        {
            get { return _sessionId; }
            set { _sessionId = value; }
        }

        public long? DocId
        {
            get { return _docId; }
            set { _docId = value; }
        }

        public long? RevisionId
        {
            get { return _revisionId; }
            set { _revisionId = value; }
        }

        public long? FileTypeId
        {
            get { return _fileTypeId; }
            set { _fileTypeId = value; }
        }

        public long? DisplayTypeId
        {
            get { return _displayTypeId; }
            set { _displayTypeId = value; }
        }
        #endregion

        #region Constructors and Overrides
        public UniqueDocumentKey()
        {
        }

        /// <summary>
        /// The file type arrives as an int but is stored widened in a long? field.
        /// </summary>
        public UniqueDocumentKey(string sessionId, long docId, long revisionId, int fileTypeId, long displayTypeId)
        {
            _sessionId = sessionId;
            _docId = docId;
            _revisionId = revisionId;
            _fileTypeId = fileTypeId;
            _displayTypeId = displayTypeId;
        }

        public UniqueDocumentKey(string key)
        {
            // Splits on every underscore, so a session ID containing '_' shifts every later field.
            // A key with fewer than five parts makes the index reads below throw
            // IndexOutOfRangeException.
            string[] delimitedKey = key.Split('_');

            // Empty fields take defaults: session "", document 0, the rest -1. For example,
            // "abc__3__" yields document 0, revision 3, file type -1 and display type -1.
            _sessionId = (delimitedKey[SESSION_POS].Length > 0) ? System.Convert.ToString(delimitedKey[SESSION_POS]) : "";
            _docId = (delimitedKey[DOCID_POS].Length   > 0) ? System.Convert.ToInt64(delimitedKey[DOCID_POS])   : 0;
            _revisionId = (delimitedKey[REVID_POS].Length   > 0) ? System.Convert.ToInt64(delimitedKey[REVID_POS])   : -1;
            _fileTypeId = (delimitedKey[FILETYPEID_POS].Length > 0) ? System.Convert.ToInt64(delimitedKey[FILETYPEID_POS]) : -1;
            _displayTypeId = (delimitedKey[DISPTYPE_POS].Length > 0) ? System.Convert.ToInt64(delimitedKey[DISPTYPE_POS]) : -1; // Redaction Display Type
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Builds the unique key from the set values; errors are written to the log.
        /// </summary>
        public string GetUniqueKey()
        {
            // Returned even on failure, so when required values are missing the caller gets an
            // empty string instead of an exception.
            StringBuilder key = new StringBuilder(256);

            try
            {
                // make sure parameters have been set
                if (_sessionId == null ||
                    !_docId.HasValue ||
                    !_revisionId.HasValue ||
                    !_fileTypeId.HasValue)
                {
                    // Thrown only so that the catch below logs it.
                    throw new Exception("Could not create unique key. Ensure that SessionID, DocId, RevisionId, and FileTypeId have been set");
                }

                // generate the unique key for the parameters provided
                var r = new Random();
                // The random suffix usually makes keys with identical fields differ, e.g.
                // "s1_10_2_4_7_12345".
                int rInt = r.Next();

                // A null display type formats as an empty field, e.g. "s1_10_2_4__815", which the
                // string constructor reads back as -1.
                key.AppendFormat("{0}_{1}_{2}_{3}_{4}_{5}",
                                    _sessionId,
                                    _docId,
                                    _revisionId,
                                    _fileTypeId,
                                    _displayTypeId,
                                    System.Convert.ToString(rInt)
                                );
            }
            catch (Exception ex)
            {
                // After logging, the still-empty builder is returned.
                ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
            }

            return key.ToString();
        }
        #endregion
    }
}
