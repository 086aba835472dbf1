/*
 * Reads and writes document-tracking data: checklists (folder types and their required items),
 * messages, per-document exceptions and exclusions, display keys, folder tracking details,
 * notifications, document statuses and overrides. Every query is a static parameterized query
 * built once, and each method runs one of them with its arguments passed in the same order as the
 * query's Value placeholders. Result rows are then mapped to typed data objects. Lookups that
 * expect a single row return null when nothing matches. Inserts go straight to the context, while
 * updates build their query on each call from the object being saved.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Every member goes through the one DatabaseContext given at construction, so instances hold
    /// no other state and all queries share that context.
    /// </summary>
    public class DocTrackContext : IDocTrackContext
    {
        private const int INSTITUTION         = 0;
        private const int ROWCOUNT            = 1;      
        private const int FOLDERNUM           = 0;
        private const int EXCLUSIONCODE       = 0;
        private const int ACTIVE              = 0;
        private const long MESSAGETYPE        = 0;
        private const int ITEMNUM             = 0;

        /// <summary>
        /// Set once by the constructor and used by every method; the Create factories are the
        /// public way to obtain one.
        /// </summary>
        private DatabaseContext _context;

        // Queries
        private static IQuery _docTrackChecklistQuery                             = Select.From<doctracfoldertypes>().Where.Column(doctracfoldertypes.Columns.FOLDERTYPENUM).Equals.Value.EndQuery;
        /// <summary>
        /// Fetches every checklist whose DOCTRACFOLDER matches the given value, where
        /// _docTrackChecklistQuery matches on FOLDERTYPENUM instead.
        /// </summary>
        private static IQuery _docTrackChecklistQueryAllOfType                    = Select.From<doctracfoldertypes>().Where.Column(doctracfoldertypes.Columns.DOCTRACFOLDER).Equals.Value.EndQuery;
        /// <summary>
        /// Returns the checklists whose parent is the given folder type, ordered by SEQNUM so
        /// callers get them in display sequence.
        /// </summary>
        private static IQuery _childChecklistQuery                                = Select.From<doctracfoldertypes>().Where.Column(doctracfoldertypes.Columns.PARENTFOLDTYPENUM).Equals.Value.OrderAscendingBy.Column(doctracfoldertypes.Columns.SEQNUM).EndQuery;
        private static IQuery _docTrackChecklistItemQueryForInstitution           = Select.From<doctracdocs>().Where.Column(doctracdocs.Columns.FOLDERTYPENUM).Equals.Value.And.Column(doctracdocs.Columns.INSTITUTION).Equals.Value.EndQuery;       
        /// <summary>
        /// Matches items of the folder type for the given institution or for institution 0, so both
        /// rows can come back. Example: folder type 5 and institution 3 returns rows with
        /// INSTITUTION 3 and rows with INSTITUTION 0, and the caller must choose between them.
        /// </summary>
        private static IQuery _docTrackChecklistItemDefaultOrInstitutionQuery     = Select.From<doctracdocs>().Where.Column(doctracdocs.Columns.FOLDERTYPENUM).Equals.Value.And.BeginScope.Column(doctracdocs.Columns.INSTITUTION).Equals.Value.Or.Column(doctracdocs.Columns.INSTITUTION).Equals.ConstantValue(0).EndScope.EndQuery;
        /// <summary>
        /// The inner join drops any checklist item that has no dynfoldinfoseq row for the same
        /// folder type and item type. The survivors are ordered by the sequence table's SEQNUM, not
        /// by anything in doctracdocs.
        /// </summary>
        private static IQuery _docTrackChecklistSortedItemQuery                   = Select.From<doctracdocs>().InnerJoin<dynfoldinfoseq>().On.Column(doctracdocs.Columns.FOLDERTYPENUM).Equals.Column(dynfoldinfoseq.Columns.FOLDERTYPENUM).And.Column(doctracdocs.Columns.ITEMTYPENUM).Equals.Column(dynfoldinfoseq.Columns.ITEMTYPENUM).Where.Column(doctracdocs.Columns.FOLDERTYPENUM).Equals.Value.And.Column(doctracdocs.Columns.INSTITUTION).Equals.Value.OrderAscendingBy.Column(dynfoldinfoseq.Columns.SEQNUM).EndQuery;
        /// <summary>
        /// Keyed on folder type, item type and institution, with MAXROWCOUNT(1) capping the result
        /// at one row.
        /// </summary>
        private static IQuery _docTrackChecklistItemQuery                         = Select.From<doctracdocs>().Where.Column(doctracdocs.Columns.FOLDERTYPENUM).Equals.Value.And.Column(doctracdocs.Columns.ITEMTYPENUM).Equals.Value.And.Column(doctracdocs.Columns.INSTITUTION).Equals.Value.And.MAXROWCOUNT(1).EndQuery;      
        private static IQuery _docTrackMessageListBypassSecurityQuery             = Select.From<doctracmessages>().Where.Column(doctracmessages.Columns.DOCTRACMESSAGETYPE).Equals.Value.EndQuery;
        /// <summary>
        /// Grants reach a user only through group membership: message to group grant, then group to
        /// user. Distinct keeps a message a user gets through two groups from appearing twice. The
        /// Value arguments must follow placeholder order: user, message type, institution.
        /// </summary>
        private static IQuery _docTrackMessageListForUserQuery                    = Select.Distinct.From<doctracmessages>().InnerJoin<usergxdoctrackmessage>().On.Column(doctracmessages.Columns.DOCTRACMESSAGENUM).Equals.Column(usergxdoctrackmessage.Columns.DOCTRACMESSAGENUM).InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergxdoctrackmessage.Columns.USERGROUPNUM).Where.Column(userxusergroup.Columns.USERNUM).Equals.Value.And.Column(doctracmessages.Columns.DOCTRACMESSAGETYPE).Equals.Value.And.Column(doctracmessages.Columns.INSTITUTION).Equals.Value.EndQuery;
        private static IQuery _docTrackMessageBypassSecurityQuery                 = Select.From<doctracmessages>().Where.Column(doctracmessages.Columns.DOCTRACMESSAGENUM).Equals.Value.EndQuery;
        /// <summary>
        /// Uses the same group-grant path as the list query but filters by message number. A
        /// message the user holds no grant for returns no row.
        /// </summary>
        private static IQuery _docTrackMessageForUserQuery                        = Select.Distinct.From<doctracmessages>().InnerJoin<usergxdoctrackmessage>().On.Column(doctracmessages.Columns.DOCTRACMESSAGENUM).Equals.Column(usergxdoctrackmessage.Columns.DOCTRACMESSAGENUM).InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergxdoctrackmessage.Columns.USERGROUPNUM).Where.Column(userxusergroup.Columns.USERNUM).Equals.Value.And.Column(doctracmessages.Columns.DOCTRACMESSAGENUM).Equals.Value.EndQuery;
        private static IQuery _docTrackKeyTypeQuery                               = Select.From<doctrackeytypes>().Where.Column(doctrackeytypes.Columns.DOCTRACKEY).Equals.Value.EndQuery;      
        private static IQuery _docTrackDisplayKeysQuery                           = Select.From<doctracdisplaykeys>().Where.Column(doctracdisplaykeys.Columns.FOLDERTYPENUM).Equals.Value.OrderAscendingBy.Column(doctracdisplaykeys.Columns.SEQNUM).EndQuery;
        private static IQuery _docTrackAllDisplayKeysQuery                        = Select.From<doctracdisplaykeys>().OrderAscendingBy.Column(doctracdisplaykeys.Columns.SEQNUM).EndQuery;
        /// <summary>
        /// Returns exceptions for the item in the given folder plus global ones stored with
        /// FOLDERNUM 0. Rows with a non-zero EXCLUSIONCODE are left out. Example: folderID 42
        /// yields rows for folder 42 and folder 0, while folderID 0 yields only folder-0 rows.
        /// Results are ordered by severity, highest first, then by message title.
        /// </summary>
        private static IQuery _docTrackDocExceptionQuery                          = Select.Columns(doctracmessages.Columns.All, doctracdocexception.Columns.All).From<doctracdocexception>().InnerJoin<doctracmessages>().On.Column(doctracdocexception.Columns.EXCEPTIONCODE).Equals.Column(doctracmessages.Columns.DOCTRACMESSAGENUM).Where.Column(doctracdocexception.Columns.ITEMNUM).Equals.Value.And.BeginScope.Column(doctracdocexception.Columns.FOLDERNUM).Equals.Value.Or.Column(doctracdocexception.Columns.FOLDERNUM).Equals.ConstantValue(0).EndScope.And.Column(doctracdocexception.Columns.EXCLUSIONCODE).Equals.ConstantValue(0).OrderDescendingBy.Column(doctracmessages.Columns.SEVERITY).OrderAscendingBy.Column(doctracmessages.Columns.DOCTRACMESSAGETITLE).EndQuery;    
        /// <summary>
        /// Applies the same item, folder-or-global and zero-exclusion filters as
        /// _docTrackDocExceptionQuery, limited to one severity and with no ordering.
        /// </summary>
        private static IQuery _docTrackDocExceptionSeverityQuery                  = Select.Columns(doctracmessages.Columns.All, doctracdocexception.Columns.All).From<doctracdocexception>().InnerJoin<doctracmessages>().On.Column(doctracdocexception.Columns.EXCEPTIONCODE).Equals.Column(doctracmessages.Columns.DOCTRACMESSAGENUM).Where.Column(doctracdocexception.Columns.ITEMNUM).Equals.Value.And.BeginScope.Column(doctracdocexception.Columns.FOLDERNUM).Equals.Value.Or.Column(doctracdocexception.Columns.FOLDERNUM).Equals.ConstantValue(0).EndScope.And.Column(doctracmessages.Columns.SEVERITY).Equals.Value.And.Column(doctracdocexception.Columns.EXCLUSIONCODE).Equals.ConstantValue(0).EndQuery;
        /// <summary>
        /// Covers only global exceptions (FOLDERNUM 0) for one institution. The join to
        /// doctrackstatus keeps items that have at least one status row, and Distinct collapses the
        /// duplicates produced when an item has several.
        /// </summary>
        private static IQuery _docTrackExceptionsGlobal                           = Select.Distinct.Columns(doctracdocexception.Columns.All, doctracmessages.Columns.All).From<doctracdocexception>().InnerJoin<doctracmessages>().On.Column(doctracdocexception.Columns.EXCEPTIONCODE).Equals.Column(doctracmessages.Columns.DOCTRACMESSAGENUM).InnerJoin<doctrackstatus>().On.Column(doctracdocexception.Columns.ITEMNUM).Equals.Column(doctrackstatus.Columns.ITEMNUM).Where.Column(doctracdocexception.Columns.FOLDERNUM).Equals.ConstantValue(0).And.Column(doctracdocexception.Columns.INSTITUTION).Equals.Value.And.Column(doctracdocexception.Columns.EXCLUSIONCODE).Equals.ConstantValue(0).EndQuery;
        /// <summary>
        /// Joins each folder-level exception's folder (alias childf) to its parent (alias parentf),
        /// then to the parent's doctrackdetails. Exceptions are kept only when that parent's ACTIVE
        /// is non-zero. Global rows are excluded by FOLDERNUM != 0.
        /// </summary>
        private static IQuery _docTrackExceptionsFolder                           = Select.Columns(doctracmessages.Columns.All, doctracdocexception.Columns.All).From<doctracdocexception>().InnerJoin<doctracmessages>().On.Column(doctracdocexception.Columns.EXCEPTIONCODE).Equals.Column(doctracmessages.Columns.DOCTRACMESSAGENUM).InnerJoin<folder>("childf").On.Column(doctracdocexception.Columns.FOLDERNUM).Equals.Column("childf", folder.Columns.FOLDERNUM).InnerJoin<folder>("parentf").On.Column("parentf", folder.Columns.FOLDERNUM).Equals.Column("childf", FenteLor.folder.Columns.PARENTFOLDERNUM).InnerJoin<doctrackdetails>().On.Column("parentf", folder.Columns.FOLDERNUM).Equals.Column(doctrackdetails.Columns.FOLDERNUM).Where.Column(doctracdocexception.Columns.FOLDERNUM).NotEquals.ConstantValue(0).And.Column(doctracdocexception.Columns.INSTITUTION).Equals.Value.And.Column(doctracdocexception.Columns.EXCLUSIONCODE).Equals.ConstantValue(0).And.Column(doctrackdetails.Columns.ACTIVE).NotEquals.ConstantValue(0).EndQuery;
        /// <summary>
        /// Returns the item's rows whose EXCLUSIONCODE is non-zero, the complement of the zero
        /// filter used by the exception queries, across all folders.
        /// </summary>
        private static IQuery _docTrackDocExclusionQuery                          = Select.From<doctracdocexception>().Where.Column(doctracdocexception.Columns.ITEMNUM).Equals.Value.And.Column(doctracdocexception.Columns.EXCLUSIONCODE).NotEquals.ConstantValue(0).EndQuery;
        /// <summary>
        /// The folder scope also matches FOLDERNUM 0. Deleting a code for item 7 in folder 42
        /// therefore also removes a global row for item 7 with the same code.
        /// </summary>
        private static IModifierQuery<doctracdocexception> _deleteExceptionQuery  = Delete<doctracdocexception>.Where.Column(doctracdocexception.Columns.ITEMNUM).Equals.Value.And.BeginScope.Column(doctracdocexception.Columns.FOLDERNUM).Equals.Value.Or.Column(doctracdocexception.Columns.FOLDERNUM).Equals.ConstantValue(0).EndScope.And.Column(doctracdocexception.Columns.EXCEPTIONCODE).Equals.Value.EndQuery;        
        private static IQuery _docTrackDetailQuery                                = Select.From<doctrackdetails>().Where.Column(doctrackdetails.Columns.FOLDERNUM).Equals.Value.EndQuery;
        /// <summary>
        /// Takes four values in order: active flag, institution, and two compliance statuses. A
        /// folder matches when its status equals either of the last two.
        /// </summary>
        private static IQuery _docTrackNoncompliantFoldersQuery                   = Select.From<folder>().InnerJoin<doctrackdetails>().On.Column(folder.Columns.FOLDERNUM).Equals.Column(doctrackdetails.Columns.FOLDERNUM).Where.Column(doctrackdetails.Columns.ACTIVE).Equals.Value.And.Column(doctrackdetails.Columns.INSTITUTION).Equals.Value.And.BeginScope.Column(doctrackdetails.Columns.COMPLIANCESTATUS).Equals.Value.Or.Column(doctrackdetails.Columns.COMPLIANCESTATUS).Equals.Value.EndScope.EndQuery;     
        private static IQuery _notificationFromDocTrackNotificationQuery          = Select.From<notificationlist>().Where.Column(notificationlist.Columns.NOTILISTNUM).Equals.Value.EndQuery;
        private static IQuery _docTrackNotificationQuery                          = Select.From<doctracknotification>().Where.Column(doctracknotification.Columns.FOLDERTYPENUM).Equals.Value.And.Column(doctracknotification.Columns.MESSAGETYPE).Equals.Value.And.Column(doctracknotification.Columns.INSTITUTION).Equals.Value.EndQuery;
        /// <summary>
        /// Fragment notifications are rows for the folder type and institution whose MESSAGETYPE is
        /// anything but 0. The constant is written 0L to match the long column.
        /// </summary>
        private static IQuery _docTrackNotificationFragmentQuery                  = Select.From<doctracknotification>().Where.Column(doctracknotification.Columns.FOLDERTYPENUM).Equals.Value.And.Column(doctracknotification.Columns.INSTITUTION).Equals.Value.And.Column(doctracknotification.Columns.MESSAGETYPE).NotEquals.ConstantValue(0L).EndQuery;
        private static IQuery _docTrackNotificationQueryAll                       = Meldanix.Data.StaticQuery.Select.From<doctracknotification>().EndQuery;
        private static IQuery _docTrackStatusesQuery                              = Select.From<doctrackstatus>().Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.Column(doctrackstatus.Columns.ITEMTYPENUM).Equals.Value.EndQuery;
        private static IQuery _docTrackStatusesForFolderQuery                     = Select.From<doctrackstatus>().Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.EndQuery;
        private static IQuery _docTrackStatusesByFolderAndStatusQuery             = Select.From<doctrackstatus>().Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.Column(doctrackstatus.Columns.DOCUMENTSTATUS).Equals.Value.EndQuery;
        /// <summary>
        /// Counts status rows for the folder whose DOCUMENTSTATUS equals any of three supplied
        /// values. The result is read back through GetSqlCount on ITEMTYPENUM.
        /// </summary>
        private static IQuery _anyDocumentsNoncompliantQuery                      = Select.Columns(doctrackstatus.Columns.ITEMTYPENUM.SQLCountOf()).From<doctrackstatus>().Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.BeginScope.Column(doctrackstatus.Columns.DOCUMENTSTATUS).Equals.Value.Or.Column(doctrackstatus.Columns.DOCUMENTSTATUS).Equals.Value.Or.Column(doctrackstatus.Columns.DOCUMENTSTATUS).Equals.Value.EndScope.EndQuery;
        private static IQuery _anyDocumentsWithStatusQuery                        = Select.Columns(doctrackstatus.Columns.ITEMTYPENUM.SQLCountOf()).From<doctrackstatus>().Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.Column(doctrackstatus.Columns.DOCUMENTSTATUS).Equals.Value.EndQuery;
        private static IModifierQuery<doctrackstatus> _deleteDocTrackStatusForFolderQuery  = Delete<doctrackstatus>.Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.EndQuery;
        /// <summary>
        /// Rows with ITEMNUM 0 are not counted, so the count reflects only rows tied to an actual
        /// item.
        /// </summary>
        private static IQuery _anyDocumentsOfTypeForFolderQuery                   = Select.Columns(doctrackstatus.Columns.ITEMTYPENUM.SQLCountOf()).From<doctrackstatus>().Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.Column(doctrackstatus.Columns.ITEMTYPENUM).Equals.Value.And.Column(doctrackstatus.Columns.ITEMNUM).NotEquals.ConstantValue(0).EndQuery;
        /// <summary>
        /// Selects only the INSTITUTION column, distinct and ascending, across the whole status
        /// table.
        /// </summary>
        private static IQuery _docTrackStatusInstitutions                         = Select.Distinct.Columns(doctrackstatus.Columns.INSTITUTION).From<doctrackstatus>().OrderAscendingBy.Column(doctrackstatus.Columns.INSTITUTION).EndQuery;
        /// <summary>
        /// Selects the distinct DOCUMENTSTATUS values present for one folder and document type.
        /// </summary>
        private static IQuery _docTrackStatusStatuses                             = Select.Distinct.Columns(doctrackstatus.Columns.DOCUMENTSTATUS).From<doctrackstatus>().Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.Column(doctrackstatus.Columns.ITEMTYPENUM).Equals.Value.EndQuery;
        private static IModifierQuery<doctrackstatus> _deleteDocTrackStatusForFolderAndDoctypeQuery = Delete<doctrackstatus>.Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.Column(doctrackstatus.Columns.ITEMTYPENUM).Equals.Value.EndQuery;
        private static IModifierQuery<doctrackstatus> _deleteDocTrackStatusQuery              = Delete<doctrackstatus>.Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.Column(doctrackstatus.Columns.ITEMTYPENUM).Equals.Value.And.Column(doctrackstatus.Columns.ITEMNUM).Equals.Value.EndQuery;
        private static IQuery _docTrackOverrideQuery                              = Select.From<doctrackoverride>().Where.Column(doctrackoverride.Columns.FOLDERNUM).Equals.Value.And.Column(doctrackoverride.Columns.ITEMTYPENUM).Equals.Value.EndQuery;
        private static IQuery _docTrackOverridesForFolderQuery                    = Select.From<doctrackoverride>().Where.Column(doctrackoverride.Columns.FOLDERNUM).Equals.Value.EndQuery;
        private static IModifierQuery _deleteDocTrackOverrideQuery                = Delete<doctrackoverride>.Where.Column(doctrackoverride.Columns.FOLDERNUM).Equals.Value.And.Column(doctrackoverride.Columns.ITEMTYPENUM).Equals.Value.EndQuery;      

        /// <summary>
        /// Internal, so code outside the assembly obtains instances through Create.
        /// </summary>
        internal DocTrackContext(DatabaseContext context) => _context = context; 
        /// <summary>
        /// Opens a new DatabaseContext for the named data source and hands it to the other
        /// overload.
        /// </summary>
        public static IDocTrackContext Create( string dataSourceName ) => Create(new DatabaseContext( dataSourceName ));
        public static IDocTrackContext Create( DatabaseContext context ) => new DocTrackContext(context);

        public IEnumerable<doctracfoldertypes> GetAllDocTrackChecklistsOfType(long type) => _context.Execute(_docTrackChecklistQueryAllOfType, (object) type).Select(x => x.GetDataObject<doctracfoldertypes>());

        /// <summary>
        /// FirstOrDefault with ?. turns "no matching row" into a null result instead of an
        /// exception; the other single-row getters follow the same pattern.
        /// </summary>
        public doctracfoldertypes GetDocTrackChecklist(long folderTypeNum) => _context.Execute(_docTrackChecklistQuery, (object) folderTypeNum).FirstOrDefault()?.GetDataObject<doctracfoldertypes>();

        public IEnumerable<doctracdocs> GetChecklistItemsForInstitution(long folderTypeNum, long institution) => _context.Execute(_docTrackChecklistItemQueryForInstitution, (object) folderTypeNum, (object) institution).Select(x => x.GetDataObject<doctracdocs>());

        public IEnumerable<doctracdocs> GetChecklistItemsDefaultOrInstitution(long folderTypeNum, long institution) => _context.Execute(_docTrackChecklistItemDefaultOrInstitutionQuery, (object) folderTypeNum, (object) institution).Select(x => x.GetDataObject<doctracdocs>());

        public IEnumerable<doctracdocs> GetSortedChecklistItems(long folderTypeNum, long institution) => _context.Execute(_docTrackChecklistSortedItemQuery, (object) folderTypeNum, (object) institution).Select(x => x.GetDataObject<doctracdocs>());

        public doctracdocs GetSpecificChecklistItem(long folderTypeID, long docTypeID, long institution) => _context.Execute(_docTrackChecklistItemQuery, (object) folderTypeID, (object) docTypeID, (object) institution).FirstOrDefault()?.GetDataObject<doctracdocs>();

        public IEnumerable<doctracfoldertypes> GetChildChecklists(long folderTypeNum) => _context.Execute(_childChecklistQuery, (object) folderTypeNum).Select(x => x.GetDataObject<doctracfoldertypes>());

        /// <summary>
        /// Filters by message type only: there is no user or institution filter, unlike the
        /// three-argument overload.
        /// </summary>
        public IEnumerable<doctracmessages> GetMessageList(long type) => _context.Execute(_docTrackMessageListBypassSecurityQuery, (object) type).Select(x => x.GetDataObject<doctracmessages>());

        /// <summary>
        /// Argument order must match _docTrackMessageListForUserQuery: userID, type, institution.
        /// </summary>
        public IEnumerable<doctracmessages> GetMessageList(long userID, long type, long institution) => _context.Execute(_docTrackMessageListForUserQuery, (object) userID, (object) type, (object) institution).Select(x => x.GetDataObject<doctracmessages>());

        public doctracmessages GetMessage(long messageID) => _context.Execute(_docTrackMessageBypassSecurityQuery, (object) messageID).FirstOrDefault()?.GetDataObject<doctracmessages>();

        /// <summary>
        /// Returns null when the message does not exist and also when the user holds no group grant
        /// for it.
        /// </summary>
        public doctracmessages GetMessage(long userID, long messageID) => _context.Execute(_docTrackMessageForUserQuery, (object) userID, (object) messageID).FirstOrDefault()?.GetDataObject<doctracmessages>();

        public doctrackeytypes GetKeyTypeForKeyConcept(long concept) => _context.Execute(_docTrackKeyTypeQuery, (object) concept).FirstOrDefault()?.GetDataObject<doctrackeytypes>();

        /// <summary>
        /// Returns joined rows unmapped as AggregateDataObject, because each row carries both
        /// message and exception columns.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetExceptions(long docID, long folderID) => _context.Execute(_docTrackDocExceptionQuery, (object) docID, (object) folderID);

        public IEnumerable<AggregateDataObject> GetExceptionsOfSeverity(long docID, long folderID, long severityLevel) => _context.Execute(_docTrackDocExceptionSeverityQuery, (object) docID, (object) folderID, (object) severityLevel);

        public IEnumerable<AggregateDataObject> GetExceptionsGlobalForInstitution(long institution) => _context.Execute(_docTrackExceptionsGlobal, (object) institution);

        public IEnumerable<AggregateDataObject> GetExceptionsFolderForInstitution(long institution) => _context.Execute(_docTrackExceptionsFolder, (object) institution);

        /// <summary>
        /// The documentID fills the ITEMNUM placeholder. The Select mapping runs when the result is
        /// enumerated.
        /// </summary>
        public IEnumerable<doctracdocexception> GetExclusions(long documentID) => _context.Execute(_docTrackDocExclusionQuery, (object) documentID).Select(x => x.GetDataObject<doctracdocexception>());

        public IEnumerable<doctracdisplaykeys> GetDisplayKeywordTypesForFolderType(long folderTypeID) => _context.Execute(_docTrackDisplayKeysQuery, (object) folderTypeID).Select(x => x.GetDataObject<doctracdisplaykeys>());

        public IEnumerable<doctracdisplaykeys> GetAllDisplayKeywordTypes() => _context.Execute(_docTrackAllDisplayKeysQuery).Select(x => x.GetDataObject<doctracdisplaykeys>());

        /// <summary>
        /// Because of the folder-0 scope in _deleteExceptionQuery, a call with a specific folderID
        /// can remove the global row for the same item and code too. The return value is whatever
        /// Execute reports for the delete.
        /// </summary>
        public long DeleteException(long docID, long folderID, long exceptionCode) => _context.Execute(_deleteExceptionQuery, (object) docID, (object) folderID, (object) exceptionCode);

        /// <summary>
        /// Inserts the object as given, with no check for an existing exception carrying the same
        /// item, folder and code.
        /// </summary>
        public bool AddException(doctracdocexception docTrackDocException) => _context.Insert(docTrackDocException);

        public bool InsertDocTrackDetail(doctrackdetails docTrackDetail) => _context.Insert(docTrackDetail);

        public long UpdateDocTrackDetail(doctrackdetails docTrackDetail)
        {
            // Built on every call because the SET values come from this particular object. The
            // FOLDERNUM in the WHERE clause is taken from the same object, so its foldernum must
            // identify the existing row.
            IModifierQuery query = Update<doctrackdetails>.Set.DataObject(docTrackDetail).Where.Column(doctrackdetails.Columns.FOLDERNUM).Equals.Value.EndQuery;
            return _context.Execute(query, (object) docTrackDetail.foldernum);
        }

        public doctrackdetails GetDocTrackDetail(long folderID) => _context.Execute(_docTrackDetailQuery, (object) folderID).FirstOrDefault()?.GetDataObject<doctrackdetails>();

        /// <summary>
        /// Argument order follows the query: active, institution, warning, nonCompliant. The last
        /// two are the two statuses either of which marks a folder as matching.
        /// </summary>
        public IEnumerable<folder> GetNoncompliantFolders(long active, long institution, long warning, long nonCompliant) => _context.Execute(_docTrackNoncompliantFoldersQuery, (object) active, (object) institution, (object) warning, (object) nonCompliant).Select(x => x.GetDataObject<folder>());

        public doctracknotification GetDocTrackNotification(long folderID, long type, long institution) => _context.Execute(_docTrackNotificationQuery, (object) folderID, (object) type, (object) institution).FirstOrDefault()?.GetDataObject<doctracknotification>();

        public notificationlist GetNotificationsFromDocTrackNotification(long notificationID) => _context.Execute(_notificationFromDocTrackNotificationQuery, (object) notificationID).FirstOrDefault()?.GetDataObject<notificationlist>();

        public IEnumerable<doctracknotification> GetAllDocTrackNotifications() => _context.Execute(_docTrackNotificationQueryAll).Select(x => x.GetDataObject<doctracknotification>());

        public IEnumerable<doctracknotification> GetFragmentNotifications(long folderID, long institution) => _context.Execute(_docTrackNotificationFragmentQuery, (object) folderID, (object) institution).Select(x => x.GetDataObject<doctracknotification>());

        public IEnumerable<doctrackstatus> GetDocTrackStatusesForFolderAndDocumentType(long folderID, long documentTypeID) => _context.Execute(_docTrackStatusesQuery, (object) folderID, (object) documentTypeID).Select(x => x.GetDataObject<doctrackstatus>());

        public IEnumerable<doctrackstatus> GetDocTrackStatusesForFolder(long folderID) => _context.Execute(_docTrackStatusesForFolderQuery, (object) folderID).Select(x => x.GetDataObject<doctrackstatus>());

        public IEnumerable<doctrackstatus> GetDocTrackStatusesForFolderAndStatus(long folderID, long docStatus) => _context.Execute(_docTrackStatusesByFolderAndStatusQuery, (object) folderID, (object) docStatus).Select(x => x.GetDataObject<doctrackstatus>());

        /// <summary>
        /// Runs the three-status count query and casts the GetSqlCount value to long. A result of 0
        /// means no row for the folder has any of the three statuses.
        /// </summary>
        public long AnyDocumentsNonCompliant(long folderID, long expired, long late, long nonCompliantException) => (long) _context.Execute(_anyDocumentsNoncompliantQuery, (object) folderID, (object) expired, (object) late, (object) nonCompliantException).FirstOrDefault().GetSqlCount(doctrackstatus.Columns.ITEMTYPENUM);

        public long AnyDocumentsWithStatus(long folderID, long docStatus) => (long) _context.Execute(_anyDocumentsWithStatusQuery, (object) folderID, (object) docStatus).FirstOrDefault().GetSqlCount(doctrackstatus.Columns.ITEMTYPENUM);

        /// <summary>
        /// Counts only status rows with a non-zero ITEMNUM for this folder and document type.
        /// </summary>
        public long GetDocumentsImported(long folderID, long documentTypeID) => (long) _context.Execute(_anyDocumentsOfTypeForFolderQuery, (object) folderID, (object) documentTypeID).FirstOrDefault().GetSqlCount(doctrackstatus.Columns.ITEMTYPENUM);

        /// <summary>
        /// Each returned object stands for one distinct institution; only the INSTITUTION column is
        /// selected into it.
        /// </summary>
        public IEnumerable<doctrackstatus> GetDocTrackStatusInstitutions() => _context.Execute(_docTrackStatusInstitutions).Select(x => x.GetDataObject<doctrackstatus>());

        public IEnumerable<doctrackstatus> GetDocTrackStatusStatuses(long folderID, long documentTypeID) => _context.Execute(_docTrackStatusStatuses, (object) folderID, (object) documentTypeID).Select(x => x.GetDataObject<doctrackstatus>());

        public bool InsertDocTrackStatus(doctrackstatus docTrackStatus) => _context.Insert(docTrackStatus);

        public long UpdateDocTrackStatus(doctrackstatus docTrackStatus)
        {
            // A status row is identified by folder, item type and item number. All three key
            // values are read from the object being saved and must already match the stored row.
            IModifierQuery query = Update<doctrackstatus>.Set.DataObject(docTrackStatus).Where.Column(doctrackstatus.Columns.FOLDERNUM).Equals.Value.And.Column(doctrackstatus.Columns.ITEMTYPENUM).Equals.Value.And.Column(doctrackstatus.Columns.ITEMNUM).Equals.Value.EndQuery;
            return _context.Execute(query, (object) docTrackStatus.foldernum, (object) docTrackStatus.itemtypenum, (object) docTrackStatus.itemnum);
        }

        /// <summary>
        /// Removes every status row for the folder and document type, whatever its ITEMNUM.
        /// </summary>
        public long DeleteDocTrackStatuses(long folderID, long documentTypeID) => _context.Execute(_deleteDocTrackStatusForFolderAndDoctypeQuery, (object) folderID, (object) documentTypeID);

        public long DeleteDocTrackStatus(long folderID, long documentTypeID, long documentID) => _context.Execute(_deleteDocTrackStatusQuery, (object) folderID, (object) documentTypeID, (object) documentID);

        /// <summary>
        /// Clears all status rows of the folder regardless of document type.
        /// </summary>
        public long DeleteDocTrackStatusForFolder(long folderID) => _context.Execute(_deleteDocTrackStatusForFolderQuery, (object) folderID);

        public doctrackoverride GetDocTrackOverride(long folderID, long documentTypeID) => _context.Execute(_docTrackOverrideQuery, (object) folderID, (object) documentTypeID).FirstOrDefault()?.GetDataObject<doctrackoverride>();

        public IEnumerable<doctrackoverride> GetDocTrackOverridesForFolder(long folderID) => _context.Execute(_docTrackOverridesForFolderQuery, (object) folderID).Select(x => x.GetDataObject<doctrackoverride>());

        public bool InsertDocTrackOverride(doctrackoverride docTrackOverride) => _context.Insert(docTrackOverride);

        public long UpdateDocTrackOverride(doctrackoverride docTrackOverride)
        {
            // An override is keyed by folder and item type only, so this rewrites the single
            // override of that document type in the folder. Both keys are taken from the object
            // itself.
            IModifierQuery query = Update<doctrackoverride>.Set.DataObject(docTrackOverride).Where.Column(doctrackoverride.Columns.FOLDERNUM).Equals.Value.And.Column(doctrackoverride.Columns.ITEMTYPENUM).Equals.Value.EndQuery;
            return _context.Execute(query, (object) docTrackOverride.foldernum, (object) docTrackOverride.itemtypenum);
        }

        /// <summary>
        /// Uses the same folder and item-type key as UpdateDocTrackOverride. The return value is
        /// what Execute reports for the delete.
        /// </summary>
        public long DeleteDocTrackOverride(long folderID, long documentTypeID) => _context.Execute(_deleteDocTrackOverrideQuery, (object) folderID, (object) documentTypeID);
    }
}
