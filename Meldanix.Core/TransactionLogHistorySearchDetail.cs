using System;
using Meldanix.Types;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    /// <summary>
    /// Class used to define the parameters for a Transaction log history search
    /// </summary>
    public class TransactionLogHistorySearchDetail
    {
        /// <summary>
        /// Flags to determine what was filled out in the detail object so we don't have to rely on !=null
        /// to interpret a sparse filled out structure. This allows for ranges and null fields.
        /// </summary>
        [Flags]
        internal enum DetailCriteria : long
        {
            /// <summary>
            /// Reading these flags is how the search knows which fields were filled in, so a zero
            /// or MinValue field is only ignored when its flag is clear.
            /// </summary>
            Uninitialized = 0,
            FromDate = 0x0001,
            ToDate = 0x0002,
            User = 0x0004,
            Document = 0x0008,
            Folder = 0x0010
        };

        /// <summary>
        /// Constructors and setters only ever OR bits in or clear a single bit. Document and Folder
        /// are set together only by the user constructor.
        /// </summary>
        private DetailCriteria _criteria;

        // Search by UserName requires the user ID be present.
        private System.Int64 _userId;

        // For a document only transaction log
        private Document _searchDocument;
        private DocumentFilters _documentFilters;

        // For a folder only transaction log
        private Folder _searchFolder;
        private FolderFilters _folderFilters;

        /// <summary>
        /// MinValue means no lower bound. FromDate clears its flag when given MinValue.
        /// </summary>
        private System.DateTime _fromdate = System.DateTime.MinValue;
        /// <summary>
        /// The default is MinValue, but ToDate's setter treats MaxValue as unset. The ToDate flag
        /// stays off until the setter is called.
        /// </summary>
        private System.DateTime _todate = System.DateTime.MinValue;

        /// <summary>
        /// Constructor you can specify search for a document or a folder.
        /// </summary>
        /// <remarks>You cannot search the Transaction Log by both Folder and Document</remarks>
        /// <param name="doc">Document to search the log for.</param>
        public TransactionLogHistorySearchDetail(Document doc)
        {
            Guard.VerifyArgumentNotNull(doc, "doc");

            // Only the Document flag is set, so allowInsert never accepts folder rows for this
            // search.
            this._criteria = FlagUtility.SetFlag(this._criteria, DetailCriteria.Document, true);
            this._searchDocument = doc;
        }

        /// <summary>
        /// Constructor you can specify search for a document or a folder.
        /// </summary>
        /// <remarks>You cannot search the Transaction Log by both Folder and Document</remarks>
        /// <param name="folder">Folder to search the log for.</param>
        public TransactionLogHistorySearchDetail(Folder folder)
        {
            Guard.VerifyArgumentNotNull(folder, "folder");

            // Only the Folder flag is set, so document rows are all rejected for this search.
            this._criteria = FlagUtility.SetFlag(this._criteria, DetailCriteria.Folder, true);
            this._searchFolder = folder;
        }

        /// <summary>
        /// Constructor to setup initial search criteria for user searches.
        /// </summary>
        /// <param name="user">User to search the transaction log for.</param>
        public TransactionLogHistorySearchDetail(User user)
        {
            Guard.VerifyArgumentNotNull(user, "user");

            this._userId = user.ID;
            this._criteria = FlagUtility.SetFlag(this._criteria, DetailCriteria.User, true);

            //And we allow all search types. (document and folder)
            this._criteria = FlagUtility.SetFlag(this._criteria, DetailCriteria.Document, true);
            this._criteria = FlagUtility.SetFlag(this._criteria, DetailCriteria.Folder, true);
        }

        /// <summary>
        /// Date when to start searching the transaction log.
        /// </summary>
        /// <remarks>If not set the search range is open ended.</remarks>
        public System.DateTime FromDate
        {
            get { return this._fromdate; }
            set 
            { 
                this._criteria = FlagUtility.SetFlag(this._criteria, DetailCriteria.FromDate, (value != System.DateTime.MinValue));
                // The time is truncated to midnight, so 15 March 14:30 becomes 15 March 00:00 and
                // the whole first day is included.
                this._fromdate = new System.DateTime(value.Year, value.Month, value.Day, 00, 00, 00);
            }
        }

        /// <summary>
        /// Date when to end searching the transaction log.
        /// </summary>
        /// <remarks>If not set the search range is open ended.</remarks>
        public System.DateTime ToDate
        {
            get { return this._todate; }
            set
            {
                // Passing MaxValue clears the flag but still stores 23:59:59.997 on the last day,
                // which is representable.
                this._criteria = FlagUtility.SetFlag(this._criteria, DetailCriteria.ToDate, (value != System.DateTime.MaxValue));
                //appends some milliseconds (less than the increment the agent process stores based on testing)
                this._todate = new System.DateTime(value.Year, value.Month, value.Day, 23, 59, 59).AddMilliseconds(997);
            }
        }

        /// <summary>
        /// For a user search you specify the UserId that you'll be searching the transaction log for.
        /// </summary>
        /// <remarks>Only valid if this is a user search. If this is not a user search this value will be ignored.</remarks>
        public System.Int64 UserId
        {
            get { return this._userId; }
            set
            {
                // A value of zero clears the User flag, so user ID 0 cannot be searched for.
                this._criteria = FlagUtility.SetFlag(this._criteria, DetailCriteria.User, (value != 0));
                this._userId = value;
            }
        }
            
        /// <summary>
        /// Document used to search against if this is a document search.
        /// </summary>
        public Document SearchDocument
        {
            get { return this._searchDocument; }
        }

        /// <summary>
        /// Folder used to search against if this is a folder search.
        /// </summary>
        public Folder SearchFolder
        {
            get { return this._searchFolder; }
        }

        /// <summary>
        /// Flags to track the currently populated search criteria.
        /// </summary>
        internal DetailCriteria Criteria
        {
            get { return this._criteria; }
        }

        /// <summary>
        /// Enum to determine what kind of document transactions you wish to filter by.
        /// </summary>
        /// <remarks>You can filter by more than one add a combination so this flag must be bit aligned.</remarks>
        [Flags]
        public enum DocumentFilters : long
        {
            /// <summary>
            /// Each value is a distinct bit so filters can be combined with OR. New members need an
            /// unused bit, the next being 0x100000.
            /// </summary>
            None = 0x0000,
            Print = 0x0001,
            Mail = 0x0002,
            Export = 0x0004,
            ModifyKeywords = 0x0008,
            AddPage = 0x0010,
            RemovePage = 0x0020,
            DeleteKeyword = 0x0040,
            AddKeyword = 0x0080,
            Reindex = 0x0100,
            VerityAndFullText = 0x0200,
            RotationSaved = 0x0400,
            View = 0x0800,
            Notes = 0x1000,
            Redaction = 0x2000,
            SendToFromDoc = 0x4000,
            DocumentRetention = 0x8000,
            Signatures = 0x10000,
            EdmStatus = 0x20000,
            CreateDocument = 0x40000,
            CreatedFromExisting = 0x80000,
        };

        /// <summary>
        /// Filters to apply if this is a docuemtn transaction search.
        /// </summary>
        public DocumentFilters DocumentFilter
        {
            get { return this._documentFilters; }
            set { this._documentFilters = value; }
        }

        /// <summary>
        /// Enum to determine what type of folder transactions you want to filter by.
        /// </summary>
        /// <remarks>You can filter by more than one so combinations are fine so field must be bit aligned.</remarks>
        [Flags]
        public enum FolderFilters : long
        {
            /// <summary>
            /// These are distinct bits, so the next new member would be 0x0040.
            /// </summary>
            None = 0x0000,
            View = 0x0001,
            Delete = 0x0002,
            AddRemoveItems = 0x0004,
            ViewKeywords = 0x0008,
            ModifyKeywords = 0x0010,
            Other = 0x0020,
        };

        /// <summary>
        /// Filters to apply if this is a folder transaction search.
        /// </summary>
        public FolderFilters FolderFilter
        {
            get { return this._folderFilters; }
            set { this._folderFilters = value; }
        }
    }
}
