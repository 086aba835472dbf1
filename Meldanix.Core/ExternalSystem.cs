using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using Schema = FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Setting names used as keys for external system values, plus the separator for retrieval IDs.
    /// </summary>
    public static class MeditechSystemValues
    {
        public const string AccountNumberMaskLength = "Account Number Mask Length";
        public const string AllowMeditechIntegratedAuthentication = "Allow Meditech Integrated Authentication";
        public const string AttemptIntegratedAuthentication = "Attempt Integrated Authentication";
        public const string ChartPopURL = "ChartPop URL";
        public const string DefaultDocumentTypeName = "Default Document Type Name";
        public const string DefaultImageDocumentID = "Default Image Document ID";
        public const string DocPopURL = "DocPop URL";
        public const string ListenerAddress = "Listener Address";
        public const string ListenerPort = "Listener Port";
        public const string MRNMaskLength = "MRN Mask Length";
        public const string OperationTimeout = "Operation Timeout";
        public const string PatientWindowURL = "PatientWindow URL";
        public const string RetrievalPrefix = "Retrieval Prefix";
        public const string PrefixSequenceSeparator = "_";
        public const string AllowProxyUserLogin = "Allow Proxy User Login";
        public const string ProxyUserName = "Proxy User Name";
        public const string ExcludeExtSysIdFromRetrievalId = "Exclude External System ID from Retrieval ID";

        public const string UseDocumentDateForRelease = "Use Document Date for Release";

        /// <summary>
        ///  Takes in a retrieval ID of the format "<retrieval_prefix><separator><sequence>",
        ///  and combines it with the specified instance ID to form a retrieval ID with the format "<instance_id>_<retrieval_prefix><separator><sequence>".
        /// </summary>
        /// <param name="externalSystemInstanceID">The instance ID of the RDC/IRConnect service instance</param>
        /// <param name="retrievalID">The retrieval ID string, prefixed with the retrieval prefix value</param>
        public static string GetPrefixedRetrievalID(long externalSystemInstanceID, string retrievalID, bool excludeExtSysID = false)
        {
            // ensure valid ID - retrieval prefix must be a printable character code, sequence # must be a number
            string[] parts = retrievalID.Split(new string[] { PrefixSequenceSeparator }, StringSplitOptions.None);
            // Exactly one separator is allowed. For example "65_12" splits into a prefix and a
            // sequence, while "1_65_12" is rejected.
            if (parts.Length != 2)
            {
                throw new Exception("Invalid Retrieval ID: '" + retrievalID + "'");
            }

            int retrievalPrefixCode;
            // The prefix is the code of a printable ASCII character, 33 through 126, so space and
            // control codes are rejected.
            if (!Int32.TryParse(parts[0], out retrievalPrefixCode) 
                || retrievalPrefixCode < 33 
                || retrievalPrefixCode > 126)
            {
                throw new Exception("Invalid Retrieval Prefix: '" + parts[0]);
            }

            uint retrievalSequence;
            // The sequence must be an unsigned number of at least 1.
            if (!UInt32.TryParse(parts[1], out retrievalSequence) || retrievalSequence == 0)
            {
                throw new Exception("Invalid Retrieval Sequence '" + parts[1]);
            }
            if (excludeExtSysID)
            {
                return retrievalID;
            }
            else
            {
                // For example, instance 7 with "65_12" yields "7_65_12".
                return string.Format("{0}{1}{2}", externalSystemInstanceID, PrefixSequenceSeparator, retrievalID);
            }

        }
    }

    /// <summary>
    /// Represents an external system
    /// </summary>
    public class ExternalSystem :
        Meldanix.Data.Legacy.DataObjectContainer<Schema.externalsystem>,
        Meldanix.Data.Legacy.IDataIndexed,
        Meldanix.Data.Legacy.IDataIndexedById,
        Meldanix.Data.Legacy.IDataIndexedByName
    {
        #region member attributes
        private string _dataSourceName;
        ExternalSystemDocumentTypeList _documentTypes; // a lazy-loaded list of document types
        ExternalSystemValueList _values; // a lazy-loaded list of values
        private object _syncLock = new object();
        #endregion

        #region object methods
        /// <summary>
        /// Public constructor for the ExternalSystem class.
        /// </summary>
        [Obsolete("Do not use", true)]
        public ExternalSystem()
        {
        }

        /// <summary>
        /// internal constructor for the ExternalSystem class.  This constructor builds a new external system object from a schema data object.
        /// </summary>
        /// <param name="dsn">DataSourceName</param>
        /// <param name="es">The data object containing data for an External System</param>
        internal ExternalSystem(string dsn, Schema.externalsystem es)
        {
            _dataSourceName = dsn;
            this.dataObject = es;
        }

        public override string ToString()
        {
            return String.Format("{0} ({1})", this.ID, this.SystemType);
        }
        #endregion

        #region accessors

        #region public accessors
        /// <summary>
        /// Retrieves the Flags for this External System.
        /// </summary>
        public long Flags
        {
            get
            {
                return this.dataObject.extsystemflags;
            }
        }

        /// <summary>
        /// Retrieves the Invocation Type for this External System.
        /// </summary>
        public long InvocationType
        {
            get
            {
                return this.dataObject.invocationtype;
            }
        }

        /// <summary>
        /// Retrieves a loaded collection of document types for this extsysten.
        /// </summary>
        public ExternalSystemDocumentTypeList DocumentTypes
        {
            get
            {
                // Double-checked lazy load: the list is fetched once per instance, and later
                // changes to the data store are not seen.
                if (_documentTypes == null)
                {
                    lock (_syncLock)
                    {
                        if (_documentTypes == null)
                        {
                            ExternalSystemManager mgr = ExternalSystemManager.GetExternalSystemManager(_dataSourceName);
                            _documentTypes = mgr.GetDocumentTypes(this.dataObject.extsystemnum);
                        }
                    }
                }
                return _documentTypes;
            }
        }

        /// <summary>
        /// Retrieves a loaded collection of values for this extsysten.
        /// </summary>
        public ExternalSystemValueList Values
        {
            get
            {
                if (_values == null)
                {
                    lock (_syncLock)
                    {
                        if (_values == null)
                        {
                            ExternalSystemManager mgr = ExternalSystemManager.GetExternalSystemManager(_dataSourceName);
                            _values = mgr.GetValues(this.dataObject.extsystemnum);
                        }
                    }
                }
                return _values;
            }
        }
        /// <summary>
        /// Retrieves the unique identifier of this external system.
        /// </summary>
        public long ID
        {
            get { return this.dataObject.extsystemnum; }
        }

        /// <summary>
        /// Retrieves the name of this external system.
        /// </summary>
        public string Name
        {
            get { return this.dataObject.extsystemname; }
        }


        /// <summary>
        /// Retrieves the Unique Type of the External System, system types greater than the built-in types
        /// are generated dynamically when the External Systems DataObject is created.
        /// </summary>
        /// <value>ExternalSystemTypeID</value>
        public ExternalSystemType SystemType
        {
            get
            {
                // A stored type of 0 falls back to the system number, so such systems take their
                // type from their own id.
                if (this.dataObject.extsystemtype != 0)
                {
                    return (ExternalSystemType)this.dataObject.extsystemtype;
                }
                else
                {
                    return (ExternalSystemType)this.dataObject.extsystemnum;
                }
            }
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// A collection of External Systems.
    /// </summary>
    public class ExternalSystemList :
        Meldanix.Data.Legacy.DataObjectList<ExternalSystem>
    {
    }

    /// <summary>
    /// Serves as a mapping between HPF, doctype and extsystem
    /// </summary>
    public class ExternalSystemDocumentType : 
        Meldanix.Data.Legacy.DataObjectContainer<Schema.doctypexextsystem>,
        Meldanix.Data.Legacy.IDataIndexed,
        Meldanix.Data.Legacy.IDataIndexedById,
        Meldanix.Data.Legacy.IDataIndexedByName
    {
        private string _dataSourceName;
        DocumentType _documentType;
        ExternalSystemKeywordTypeList _keywordTypes; // lazy-loaded list
        private object _syncLock = new object();

        /// <summary>
        /// Public constructor for the ExternalSystemDocumentType class.
        /// </summary>
        [Obsolete("Do not use", true)]
        public ExternalSystemDocumentType()
        {
        }

        /// <summary>
        /// Constructor for the ExternalSystemDocumentType class.
        /// </summary>
        /// <param name="dsn">DataSourceName</param>
        /// <param name="dt">The Document Type</param>
        /// <param name="dtes">The data object containing the mapping</param>
        internal ExternalSystemDocumentType(string dsn, DocumentType dt, Schema.doctypexextsystem dtes)
        {
            _dataSourceName = dsn;
            _documentType = dt; // hydrated externally
            this.dataObject = dtes;
        }

        /// <summary>
        /// The document type (DocPop/LR facility available)
        /// </summary>
        public DocumentType DocumentType
        {
            get
            {
                return _documentType;
            }
        }

        /// <summary>
        /// The keyword types to validate to (Chartpop, Query)
        /// </summary>
        public ExternalSystemKeywordTypeList KeywordTypes
        {
            get
            {
                // Lazy-loaded once, keyed by both the external system and the document type of
                // this mapping.
                if (_keywordTypes == null)
                {
                    lock (_syncLock)
                    {
                        if (_keywordTypes == null)
                        {
                            ExternalSystemManager mgr = ExternalSystemManager.GetExternalSystemManager(_dataSourceName);
                            _keywordTypes =
                                mgr.GetKeywordTypes(this.dataObject.extsystemnum,
                                    this.dataObject.itemtypenum);
                        }
                    }
                }
                return _keywordTypes;
            }
        }

        /// <summary>
        /// Document Type name in the thrid-party module
        /// </summary>
        public string MappedName
        {
            get { return this.dataObject.extsysvalname; }
        }

        /// <summary>
        /// Flags for this item
        /// </summary>
        public long Flags
        {
            get { return this.dataObject.flags; }
        }

        /// <summary>
        /// The SystemID of the thrid-party module
        /// </summary>
        public long SystemID
        {
            get { return this.dataObject.extsystemnum; }
        }

        /// <summary>
        /// Id of doctype
        /// </summary>
        public long ID
        {
            // Throws if the mapping was built without a document type, since the value is not
            // null-checked.
            get { return _documentType.ID; }
        }

        /// <summary>
        /// Localized name of the doctype
        /// </summary>
        public string Name
        {
            get { return _documentType.NameLocalized; }
        }
    }

    /// <summary>
    /// List of ExternalSystemDocumentTypes
    /// </summary>
    public class ExternalSystemDocumentTypeList :
        Meldanix.Data.Legacy.DataObjectList<ExternalSystemDocumentType>
    {
        /// <summary>
        /// Finds a mapping in the collection based upon the mappedName
        /// </summary>
        /// <param name="mappedName"></param>
        /// <returns></returns>
        public ExternalSystemDocumentType FindMappedDocumentType(string mappedName)
        {
            foreach (ExternalSystemDocumentType def in this)
            {
                // Case-insensitive, first match wins. Returns null if nothing matches.
                if (string.Compare(def.MappedName, mappedName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    return def;
            }

            return null;
        }
    }

    /// <summary>
    /// Serves as a mapping between HPF, keytype, doctype and extsystem
    /// </summary>
    public class ExternalSystemKeywordType :
        Meldanix.Data.Legacy.DataObjectContainer<Schema.keytypexextsystem>,
        Meldanix.Data.Legacy.IDataIndexed,
        Meldanix.Data.Legacy.IDataIndexedById,
        Meldanix.Data.Legacy.IDataIndexedByName
    {
        private string _dataSourceName;
        KeywordType _keywordType;

        /// <summary>
        /// Public constructor for the ExternalSystemKeywordType class.
        /// </summary>
        [Obsolete("Do not use", true)]
        public ExternalSystemKeywordType()
        {
        }

        /// <summary>
        /// Constructor for the ExternalSystemKeywordType class.
        /// </summary>
        /// <param name="dsn">DataSourceName</param>
        /// <param name="kt">The Keyword Type</param>
        /// <param name="ktes">The data object containing the mapping</param>
        internal ExternalSystemKeywordType(string dsn, KeywordType kt, Schema.keytypexextsystem ktes)
        {
            _dataSourceName = dsn;
            this._keywordType = kt;
            this.dataObject = ktes;
        }

        /// <summary>
        /// Name of KeywordType on thrid-party system.
        /// </summary>
        public string MappedName
        {
            get { return this.dataObject.extsysvalname; }
        }

        /// <summary>
        /// The HPF object
        /// </summary>
        public KeywordType KeywordType
        {
            get { return this._keywordType; }
        }

        /// <summary>
        /// Id of Document Type that this is mapped to
        /// </summary>
        public long DocumentTypeID
        {
            get { return this.dataObject.itemtypenum; }
        }

        /// <summary>
        /// Flags for this object
        /// </summary>
        public long Flags
        {
            get { return this.dataObject.flags; }
        }

        /// <summary>
        /// Id of thrid-party module
        /// </summary>
        public long SystemID
        {
            get { return this.dataObject.extsystemnum; }
        }

        /// <summary>
        /// ID of keyword type
        /// </summary>
        public long ID
        {
            get { return this._keywordType.ID; }
        }

        /// <summary>
        /// Localized name of the keyword type
        /// </summary>
        public string Name
        {
            get { return this._keywordType.NameLocalized; }
        }
    }

    /// <summary>
    /// List of ExternalSystemKeywordType objects
    /// </summary>
    public class ExternalSystemKeywordTypeList :
        Meldanix.Data.Legacy.DataObjectList<ExternalSystemKeywordType>
    {
        /// <summary>
        /// Finds a Keyword mapping in the list based upon the Mapped Name
        /// </summary>
        /// <param name="mappedName"></param>
        /// <returns></returns>
        public ExternalSystemKeywordType FindMappedKeywordType(string mappedName)
        {
            foreach (ExternalSystemKeywordType def in this)
            {
                // Case-insensitive, first match wins. Returns null if nothing matches.
                if (string.Compare(def.MappedName, mappedName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    return def;
            }

            return null;
        }
    }
}
