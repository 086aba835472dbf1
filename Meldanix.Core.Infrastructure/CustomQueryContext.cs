/*
 * Wraps one DatabaseContext to read and write the tables behind custom queries: the query rows
 * themselves, their keyword types, keysets, keywords, document types, document type groups, folder
 * types, tokens, per-user columns and properties. Every read runs a prebuilt static query through
 * the context and maps each returned row to its data object with GetDataObject. The deletes,
 * inserts and updates go through the same context. Queries are split into user-defined ones and
 * the rest by one bit of CQFLAGS. ObtainDatabaseTransaction begins a transaction on that same
 * context, so a caller can span the per-CQNUM deletes and the inserts that follow them.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public class CustomQueryContext : ICustomQueryContext
    {
        /// <summary>
        /// Single-bit mask (bit 24) tested against CQFLAGS: rows with it set count as user-defined,
        /// rows without it as the rest. Because it is a const, its value is fixed at compile time,
        /// so the static queries below can read it regardless of the order in which static fields
        /// are initialized.
        /// </summary>
        private const long _customQuery_CQFlags_UserDefined = 0x01000000;

        /// <summary>
        /// The one context that every query, insert, update and transaction in this class goes
        /// through; it is set once by the constructor.
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// Internal, so code outside the assembly gets instances through Create.
        /// </summary>
        internal CustomQueryContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Builds a new DatabaseContext for the named data source and hands it to the other
        /// overload.
        /// </summary>
        public static ICustomQueryContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static ICustomQueryContext Create(DatabaseContext context)
        {
            return new CustomQueryContext(context);
        }

        /// <summary>
        /// Returns keyword types for every custom query, ordered by SEQNUM only, so rows of
        /// different CQNUMs can interleave. Select maps rows lazily, when the caller enumerates.
        /// </summary>
        public IEnumerable<customkeytype> GetCQKeywordTypes()
        {
            return _context.Execute(_getCQKeywordTypesQuery)
                .Select(x => x.GetDataObject<customkeytype>());
        }

        /// <summary>
        /// Returns all document type rows, sorted by CQNUM and then SEQNUM, so each query's entries
        /// sit together in sequence order.
        /// </summary>
        public IEnumerable<customit> GetCQXDocumentTypes()
        {
            return _context.Execute(_getCQXDocumentTypesQuery)
                .Select(x => x.GetDataObject<customit>());
        }

        /// <summary>
        /// The cqNum argument fills the single Value placeholder on CQNUM, and rows come back in
        /// SEQNUM order.
        /// </summary>
        public IEnumerable<customit> GetCQXDocumentTypesByID(long cqNum)
        {
            return _context.Execute(
                _getCQXDocumentTypesByIDQuery, cqNum)
                .Select(x => x.GetDataObject<customit>());
        }

        /// <summary>
        /// Folder types use the same CQNUM-then-SEQNUM ordering as document types.
        /// </summary>
        public IEnumerable<customft> GetCQXFolderTypes()
        {
            return _context.Execute(_getCQXFolderTypesQuery)
                .Select(x => x.GetDataObject<customft>());
        }

        public IEnumerable<customdtg> GetCQXDocumentTypeGroups()
        {
            return _context.Execute(_getCQXDocumentTypeGroupsQuery)
                .Select(x => x.GetDataObject<customdtg>());
        }

        /// <summary>
        /// Has the same shape as GetCQXDocumentTypesByID, but reads document type groups.
        /// </summary>
        public IEnumerable<customdtg> GetCQXDocumentTypeGroupsByID(long cqNum)
        {
            return _context.Execute(
                _getCQXDocumentTypeGroupsByIDQuery, cqNum)
                .Select(x => x.GetDataObject<customdtg>());
        }

        public IEnumerable<customkeytype> GetCQKeywordTypesByID(long cqNum)
        {
            return _context.Execute(
                _getCQKeywordTypesByIDQuery, cqNum)
                .Select(x => x.GetDataObject<customkeytype>());
        }

        /// <summary>
        /// Returns only queries whose CQFLAGS lack the user-defined bit, sorted by CQNAME; queries
        /// with the bit set come from GetUserDefinedCustomQueries.
        /// </summary>
        public IEnumerable<customquery> GetAllCustomQueries()
        {
            return _context.Execute(_getAllCustomQueriesQuery)
                .Select(x => x.GetDataObject<customquery>());
        }

        public IEnumerable<customquery> GetUserDefinedCustomQueries()
        {
            return _context.Execute(_getUserDefinedCustomQueriesQuery)
                .Select(x => x.GetDataObject<customquery>());
        }

        /// <summary>
        /// Arguments bind to the Value placeholders in order, cqNum to CQNUM and then userID to
        /// USERNUM, so swapping them changes the match. Only rows with the user-defined bit set
        /// qualify. FirstOrDefault keeps the first row by CQNAME and yields the type's default when
        /// nothing matches.
        /// </summary>
        public customquery GetUserDefinedCustomQueryByID(long cqNum, long userID)
        {
            return _context.Execute(
                _getUserDefinedCustomQueryByIDQuery, cqNum, userID)
                .Select(x => x.GetDataObject<customquery>())
                .FirstOrDefault();
        }

        public IEnumerable<customquery> GetUserDefinedCustomQueriesForUser(long userID)
        {
            return _context.Execute(
                _getUserDefinedCustomQueriesForUserQuery, userID)
                .Select(x => x.GetDataObject<customquery>());
        }

        public IEnumerable<udqkeyword> GetUserDefinedQueryKeywordsForQuery(long cqNum)
        {
            return _context.Execute(
                _getUserDefinedQueryKeywordsForQuery, cqNum)
                .Select(x => x.GetDataObject<udqkeyword>());
        }

        /// <summary>
        /// cqNum binds to CQNUM and type binds to TOKENTYPE, in that order. No ordering is
        /// requested, so row order is left to the database.
        /// </summary>
        public IEnumerable<cqquerytokens> GetCQTokensByCqNumAndType(long cqNum, long type)
        {
            return _context.Execute(
                _getCQTokensByCqNumAndTypeQuery, cqNum, type)
                .Select(x => x.GetDataObject<cqquerytokens>());
        }

        /// <summary>
        /// Returns tokens of one TOKENTYPE across all custom queries, with no ordering.
        /// </summary>
        public IEnumerable<cqquerytokens> GetAllCQTokensByType(long type)
        {
            return _context.Execute(
                _getAllCQTokensByTypeQuery, type)
                .Select(x => x.GetDataObject<cqquerytokens>());
        }

        /// <summary>
        /// Matches both CQNUM and USERNUM, in that argument order, and sorts by SEQNUM.
        /// </summary>
        public IEnumerable<cqusercolumns> GetCQUserColumnsByCqNumAndUserID(long cqNum, long userID)
        {

            return _context.Execute(_getCQUserColumnsByCqNumAndUserIDQuery, cqNum, userID)
                .Select(x => x.GetDataObject<cqusercolumns>());
        }

        /// <summary>
        /// Unlike the overload above, this query sets no ordering and spans all of the user's
        /// custom queries.
        /// </summary>
        public IEnumerable<cqusercolumns> GetCQUserColumnsByUserID(long userID)
        {
            return _context.Execute(_getCQUserColumnsByUserIDQuery, userID)
               .Select(x => x.GetDataObject<cqusercolumns>());
        }

        public IEnumerable<queryproperty> GetCQProperties()
        {
            return _context.Execute(_getCQPropertiesQuery)
                .Select(x => x.GetDataObject<queryproperty>());
        }

        /// <summary>
        /// Begins the transaction on the same context that every method here uses; the caller owns
        /// the returned object.
        /// </summary>
        public DatabaseTransaction ObtainDatabaseTransaction()
        {
            return _context.BeginTransaction();
        }

        /// <summary>
        /// Each Delete...ForCustomQuery method removes the rows of its table whose CQNUM equals
        /// cqNum and passes Execute's long result back unchanged.
        /// </summary>
        public long DeleteCQQueryTokensForCustomQuery(long cqNum)
        {
            return _context.Execute(_deleteCQQueryTokensForQuery, cqNum);
        }

        public long DeleteKeyTypesForCustomQuery(long cqNum)
        {
            return _context.Execute(_deleteKeyTypesForQuery, cqNum);
        }

        public long DeleteKeysetsForCustomQuery(long cqNum)
        {
            return _context.Execute(_deleteKeysetsForQuery, cqNum);
        }

        public long DeleteKeywordsForCustomQuery(long cqNum)
        {
            return _context.Execute(_deleteKeywordsForQuery, cqNum);
        }

        public long DeleteDocumentTypesForCustomQuery(long cqNum)
        {
            return _context.Execute(_deleteDocumentTypesForQuery, cqNum);
        }

        public long DeleteDocumentTypeGroupsForCustomQuery(long cqNum)
        {
            return _context.Execute(_deleteDocumentTypeGroupsForQuery, cqNum);
        }

        /// <summary>
        /// Matches on CQNUM alone; the user-defined bit of CQFLAGS is not part of this delete's
        /// condition.
        /// </summary>
        public long DeleteUserDefinedCustomQuery(long cqNum)
        {
            return _context.Execute(_deleteUserDefinedCustomQuery, cqNum);
        }

        /// <summary>
        /// Asks the context not to fail on a constraint violation and returns its bool result;
        /// every other Insert method here follows the same pattern.
        /// </summary>
        public bool InsertCustomQuery(customquery query)
        {
            return _context.Insert(query, failOnConstraintViolation: false);
        }

        /// <summary>
        /// Returns the context's long result from Update unchanged.
        /// </summary>
        public long UpdateCustomQuery(customquery query)
        {
            return _context.Update(query);
        }

        public bool InsertCustomQueryToken(cqquerytokens cqt)
        {
            return _context.Insert(cqt, failOnConstraintViolation: false);
        }

        public bool InsertCustomKeyType(customkeytype ckt)
        {
            return _context.Insert(ckt, failOnConstraintViolation: false);
        }

        public bool InsertCustomxKeySet(customxkeyset cks)
        {
            return _context.Insert(cks, failOnConstraintViolation: false);
        }

        public bool InsertUserDefinedQueryKeyword(udqkeyword udqk)
        {
            return _context.Insert(udqk, failOnConstraintViolation: false);
        }

        public bool InsertCustomIt(customit cit)
        {
            return _context.Insert(cit, failOnConstraintViolation: false);
        }

        public bool InsertCustomDtg(customdtg ctg)
        {
            return _context.Insert(ctg, failOnConstraintViolation: false);
        }

        public bool InsertCqUserColumns(cqusercolumns cqUserColumns)
        {
            return _context.Insert(cqUserColumns, failOnConstraintViolation: false);
        }

        public long UpdateCqUserColumns(cqusercolumns cqUserColumns)
        {
            return _context.Update(cqUserColumns);
        }

        /// <summary>
        /// The static query fields are built once per type and shared by all instances. Each Value
        /// is a placeholder filled from Execute's arguments in order.
        /// </summary>
        private static IQuery _getCQKeywordTypesQuery =
            Select.From<customkeytype>()
                .OrderAscendingBy.Column(customkeytype.Columns.SEQNUM)
                .EndQuery;

        private static IQuery _getCQXDocumentTypesQuery =
            Select.From<customit>()
                .OrderAscendingBy.Column(customit.Columns.CQNUM)
                    .OrderAscendingBy.Column(customit.Columns.SEQNUM)
                .EndQuery;

        private static IQuery _getCQXDocumentTypesByIDQuery =
            Select.From<customit>()
                .Where.Column(customit.Columns.CQNUM).Equals.Value
                .OrderAscendingBy.Column(customit.Columns.CQNUM)
                    .OrderAscendingBy.Column(customit.Columns.SEQNUM)
                .EndQuery;

        private static IQuery _getCQXFolderTypesQuery =
            Select.From<customft>()
                .OrderAscendingBy.Column(customft.Columns.CQNUM)
                    .OrderAscendingBy.Column(customft.Columns.SEQNUM)
                .EndQuery;

        private static IQuery _getCQXDocumentTypeGroupsQuery =
            Select.From<customdtg>()
                .OrderAscendingBy.Column(customdtg.Columns.CQNUM)
                    .OrderAscendingBy.Column(customdtg.Columns.SEQNUM)
                .EndQuery;

        private static IQuery _getCQXDocumentTypeGroupsByIDQuery =
            Select.From<customdtg>()
                .Where.Column(customdtg.Columns.CQNUM).Equals.Value
                .OrderAscendingBy.Column(customdtg.Columns.CQNUM)
                    .OrderAscendingBy.Column(customdtg.Columns.SEQNUM)
                .EndQuery;

        private static IQuery _getCQKeywordTypesByIDQuery =
            Select.From<customkeytype>()
                .Where.Column(customkeytype.Columns.CQNUM).Equals.Value
                .OrderAscendingBy.Column(customkeytype.Columns.SEQNUM)
                .EndQuery;

        /// <summary>
        /// FlagNotSet on the mask selects every query that is not user-defined; the next three
        /// queries use HasFlagSet instead.
        /// </summary>
        private static IQuery _getAllCustomQueriesQuery =
            Select.From<customquery>()
                .Where.Column(customquery.Columns.CQFLAGS).FlagNotSet.ConstantValue(_customQuery_CQFlags_UserDefined)
                .OrderAscendingBy.Column(customquery.Columns.CQNAME)
                .EndQuery;

        private static IQuery _getUserDefinedCustomQueriesQuery =
            Select.From<customquery>()
                .Where.Column(customquery.Columns.CQFLAGS).HasFlagSet.ConstantValue(_customQuery_CQFlags_UserDefined)
                .OrderAscendingBy.Column(customquery.Columns.CQNAME)
                .EndQuery;

        /// <summary>
        /// Joins three conditions with And: the flag bit, then CQNUM, then USERNUM. The last two
        /// Value placeholders take cqNum and userID.
        /// </summary>
        private static IQuery _getUserDefinedCustomQueryByIDQuery =
            Select.From<customquery>()
                .Where.Column(customquery.Columns.CQFLAGS).HasFlagSet.ConstantValue(_customQuery_CQFlags_UserDefined)
                    .And.Column(customquery.Columns.CQNUM).Equals.Value
                    .And.Column(customquery.Columns.USERNUM).Equals.Value
                .OrderAscendingBy.Column(customquery.Columns.CQNAME)
                .EndQuery;

        private static IQuery _getUserDefinedCustomQueriesForUserQuery =
            Select.From<customquery>()
                .Where.Column(customquery.Columns.CQFLAGS).HasFlagSet.ConstantValue(_customQuery_CQFlags_UserDefined)
                    .And.Column(customquery.Columns.USERNUM).Equals.Value
                .OrderAscendingBy.Column(customquery.Columns.CQNAME)
                .EndQuery;

        private static IQuery _getUserDefinedQueryKeywordsForQuery =
            Select.From<udqkeyword>()
                .Where.Column(udqkeyword.Columns.CQNUM).Equals.Value
                .OrderAscendingBy.Column(udqkeyword.Columns.SEQNUM)
                .EndQuery;

        private static IQuery _getCQTokensByCqNumAndTypeQuery =
            Select.From<cqquerytokens>()
                .Where.Column(cqquerytokens.Columns.CQNUM).Equals.Value
                .And.Column(cqquerytokens.Columns.TOKENTYPE).Equals.Value
                .EndQuery;

        private static IQuery _getAllCQTokensByTypeQuery =
            Select.From<cqquerytokens>()
                .Where.Column(cqquerytokens.Columns.TOKENTYPE).Equals.Value
                .EndQuery;

        private static IQuery _getCQUserColumnsByCqNumAndUserIDQuery =
            Select.From<cqusercolumns>()
                .Where.Column(cqusercolumns.Columns.CQNUM).Equals.Value
                    .And.Column(cqusercolumns.Columns.USERNUM).Equals.Value
                .OrderAscendingBy.Column(cqusercolumns.Columns.SEQNUM)
                .EndQuery;

        private static IQuery _getCQUserColumnsByUserIDQuery =
            Select.From<cqusercolumns>()
                .Where.Column(cqusercolumns.Columns.USERNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Has no filter or order, so it returns every query property row.
        /// </summary>
        private static IQuery _getCQPropertiesQuery =
            Select.From<queryproperty>()
                .EndQuery;

        /// <summary>
        /// Each delete query below is an IModifierQuery with one Value placeholder on CQNUM, run by
        /// the matching Delete method.
        /// </summary>
        private static IModifierQuery _deleteCQQueryTokensForQuery =
            Delete<cqquerytokens>
            .Where
                .Column(cqquerytokens.Columns.CQNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery _deleteKeyTypesForQuery =
            Delete<customkeytype>
            .Where
                .Column(customkeytype.Columns.CQNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery _deleteKeysetsForQuery =
            Delete<customxkeyset>
            .Where
                .Column(customxkeyset.Columns.CQNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery _deleteKeywordsForQuery =
            Delete<udqkeyword>
            .Where
                .Column(udqkeyword.Columns.CQNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery _deleteDocumentTypesForQuery =
            Delete<customit>
            .Where
                .Column(customit.Columns.CQNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery _deleteDocumentTypeGroupsForQuery =
            Delete<customdtg>
            .Where
                .Column(customdtg.Columns.CQNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery _deleteUserDefinedCustomQuery =
            Delete<customquery>
            .Where
                .Column(customquery.Columns.CQNUM).Equals.Value
            .EndQuery;
    }
}
