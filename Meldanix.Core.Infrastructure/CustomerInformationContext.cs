/*
 * Reads and changes customer distribution data through one DatabaseContext: statement recipients,
 * the link rows that tie a recipient to a distribution process and process class, process classes,
 * distribution processes, keywords, cover sheets, sites, history, jobs and license counts. Every
 * query is built once into a static readonly field with the fluent query builder, and each public
 * method runs one of them through the context. Arguments are passed in the order the query's Value
 * and Values placeholders appear, and an InClauseList fills each In.Values or NotIn.Values
 * placeholder. Results are mapped to typed data objects, counted, or returned as
 * AggregateDataObject rows when the columns come from more than one table. Instances share the
 * static query objects and keep no state besides the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Implements ICustomerInformationContext. The constructor is internal, so code outside the
    /// assembly gets an instance through the static Create factories, typed as the interface.
    /// </summary>
    public class CustomerInformationContext : ICustomerInformationContext
    {
        /// <summary>
        /// Builds a new DatabaseContext from the data source name and passes it to the other
        /// overload. Nothing in this class disposes that context later.
        /// </summary>
        public static ICustomerInformationContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Wraps a context the caller already has, so several objects can work over one
        /// DatabaseContext.
        /// </summary>
        public static ICustomerInformationContext Create(DatabaseContext context)
        {
            return new CustomerInformationContext(context);
        }

        /// <summary>
        /// Assigned only by the constructor and used by every query method.
        /// </summary>
        DatabaseContext _context;

        /// <summary>
        /// There is no null check, so a null context is accepted here and fails only when a method
        /// first calls into it.
        /// </summary>
        internal CustomerInformationContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Lists every distribution process, ordered by name ascending. Being static readonly, this
        /// query and all the ones below are built once when the type initializes and then reused by
        /// every instance. Per-call values come only from the arguments passed to Execute.
        /// </summary>
        private static readonly IQuery _getAllDistributionProcesses = Select.From<distprocess>()
                                                                            .OrderAscendingBy.Column(distprocess.Columns.DISTPROCESSNAME)
                                                                            .EndQuery;

        /// <summary>
        /// Lists process classes from all institutions, ordered by name ascending.
        /// </summary>
        private static readonly IQuery _getAllProcessClasses = Select.From<processclass>()
                                                                     .OrderAscendingBy.Column(processclass.Columns.PROCESSCLASSNAME)
                                                                     .EndQuery;

        /// <summary>
        /// The only placeholder is the institution number, and the results are ordered by class
        /// name.
        /// </summary>
        private static readonly IQuery _getProcessClassesFromInstitution = Select.From<processclass>()
                                                                                 .Where.Column(processclass.Columns.INSTITUTION).Equals.Value
                                                                                 .OrderAscendingBy.Column(processclass.Columns.PROCESSCLASSNAME)
                                                                                 .EndQuery;

        /// <summary>
        /// Adds KEYTYPE and DATATYPE from keytypetable to every keyword column by joining on
        /// KEYTYPENUM. Because it is an inner join, a keyword row whose key type has no
        /// keytypetable row is left out.
        /// </summary>
        private static readonly IQuery _getAllDistProcessKeywords = Select.Columns(
                                                                                distprocxkeyword.Columns.All,
                                                                                keytypetable.Columns.KEYTYPE,
                                                                                keytypetable.Columns.DATATYPE)
                                                                          .From<distprocxkeyword>()
                                                                          .InnerJoin<keytypetable>().On
                                                                          .Column(distprocxkeyword.Columns.KEYTYPENUM).Equals
                                                                          .Column(keytypetable.Columns.KEYTYPENUM)
                                                                          .EndQuery;

        /// <summary>
        /// Has no ORDER BY, so rows come back in whatever order the database returns them.
        /// </summary>
        private static readonly IQuery _getKeywordsForDistProc = Select.From<distprocxkeyword>()
                                                                       .Where.Column(distprocxkeyword.Columns.DISTPROCESSNUM).Equals.Value
                                                                       .EndQuery;

        /// <summary>
        /// Filters cover sheet rows by one institution placeholder.
        /// </summary>
        private static readonly IQuery _getCoverSheetsForInstitution = Select.From<stmtdeliveryinfo>()
                                                                             .Where.Column(stmtdeliveryinfo.Columns.INSTITUTION).Equals.Value
                                                                             .EndQuery;

        /// <summary>
        /// Fetches cover sheets for every institution, unfiltered and unordered.
        /// </summary>
        private static readonly IQuery _getAllCoverSheets = Select.From<stmtdeliveryinfo>()
                                                                  .EndQuery;

        /// <summary>
        /// Fetches every distribution site, unfiltered and unordered.
        /// </summary>
        private static readonly IQuery _getAllDistributionSites = Select.From<autopubsite>()
                                                                        .EndQuery;

        /// <summary>
        /// Placeholders in order are the distribution process number, the process class number and
        /// an institution list. DISTINCT covers the recipient columns plus IDKEYWORDS. A recipient
        /// linked to one process under two different keyword strings therefore comes back twice,
        /// once for each string.
        /// </summary>
        private static readonly IQuery _getRecipientsForDistProcessUsingDisplayKW = 
            Select.Distinct.Columns(stmtrecipient.Columns.All, recipientxdist.Columns.IDKEYWORDS)
                  .From<stmtrecipient>()
                  .InnerJoin<recipientxdist>().On
                  .Column(stmtrecipient.Columns.RECIPIENTNUM).Equals
                  .Column(recipientxdist.Columns.RECIPIENTNUM)
                  .Where.Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value
                  .And.Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Value
                  .And.Column(stmtrecipient.Columns.INSTITUTION).In.Values
                  .OrderAscendingBy.Column(stmtrecipient.Columns.RECIPIENTNAME)
                  .EndQuery;

        /// <summary>
        /// Selects only recipient columns, so the DISTINCT collapses the duplicates that the
        /// keyword variant would keep. A recipient with two keyword strings on the same process
        /// appears once.
        /// </summary>
        private static readonly IQuery _getRecipientsForDistProcessNoDisplayKW = 
            Select.Distinct.From<stmtrecipient>()
                  .InnerJoin<recipientxdist>().On
                  .Column(stmtrecipient.Columns.RECIPIENTNUM).Equals
                  .Column(recipientxdist.Columns.RECIPIENTNUM)
                  .Where.Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value
                  .And.Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Value
                  .And.Column(stmtrecipient.Columns.INSTITUTION).In.Values
                  .OrderAscendingBy.Column(stmtrecipient.Columns.RECIPIENTNAME)
                  .EndQuery;

        /// <summary>
        /// Joins processclass on both the class number and the institution matching the recipient's
        /// institution. A link pointing at a class of another institution is dropped. The
        /// placeholders are the class number and then an institution list, and the distribution
        /// process number is not filtered.
        /// </summary>
        private static readonly IQuery _getRecipientsForProcessClassUsingDisplayKW =
            Select.Distinct.Columns(stmtrecipient.Columns.All, recipientxdist.Columns.IDKEYWORDS)
                  .From<stmtrecipient>()
                  .InnerJoin<recipientxdist>().On
                  .Column(stmtrecipient.Columns.RECIPIENTNUM).Equals
                  .Column(recipientxdist.Columns.RECIPIENTNUM)
                  .InnerJoin<processclass>().On
                  .Column(processclass.Columns.PROCESSCLASSNUM).Equals
                  .Column(recipientxdist.Columns.PROCESSCLASSNUM)
                  .And.Column(processclass.Columns.INSTITUTION).Equals
                  .Column(stmtrecipient.Columns.INSTITUTION)
                  .Where.Column(processclass.Columns.PROCESSCLASSNUM).Equals.Value
                  .And.Column(processclass.Columns.INSTITUTION).In.Values
                  .OrderAscendingBy.Column(stmtrecipient.Columns.RECIPIENTNAME)
                  .EndQuery;

        /// <summary>
        /// Uses the same joins and filters as the keyword variant but selects only recipient
        /// columns, so each recipient appears once.
        /// </summary>
        private static readonly IQuery _getRecipientsForProcessClassNoDisplayKW = 
            Select.Distinct.From<stmtrecipient>()
                  .InnerJoin<recipientxdist>().On
                  .Column(stmtrecipient.Columns.RECIPIENTNUM).Equals
                  .Column(recipientxdist.Columns.RECIPIENTNUM)
                  .InnerJoin<processclass>().On
                  .Column(processclass.Columns.PROCESSCLASSNUM).Equals
                  .Column(recipientxdist.Columns.PROCESSCLASSNUM)
                  .And.Column(processclass.Columns.INSTITUTION).Equals
                  .Column(stmtrecipient.Columns.INSTITUTION)
                  .Where.Column(processclass.Columns.PROCESSCLASSNUM).Equals.Value
                  .And.Column(processclass.Columns.INSTITUTION).In.Values
                  .OrderAscendingBy.Column(stmtrecipient.Columns.RECIPIENTNAME)
                  .EndQuery;

        /// <summary>
        /// Matches every link row for one recipient, process and class triple. When the triple is
        /// stored under several keyword strings, each of those rows matches.
        /// </summary>
        private static readonly IQuery _getRecipientXDistInfoNoKeywords =
            Select.From<recipientxdist>()
                  .Where.Column(recipientxdist.Columns.RECIPIENTNUM).Equals.Value
                  .And.Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value
                  .And.Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Value
                  .EndQuery;

        /// <summary>
        /// Adds the keyword string to the triple, so it narrows the match to one keyword variant.
        /// The placeholders are, in order, recipient, process, class and keywords.
        /// </summary>
        private static readonly IQuery _getRecipientXDistInfoWithKeywords =
            Select.Distinct.From<recipientxdist>()
                  .Where.Column(recipientxdist.Columns.RECIPIENTNUM).Equals.Value
                  .And.Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value
                  .And.Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Value
                  .And.Column(recipientxdist.Columns.IDKEYWORDS).Equals.Value
                  .EndQuery;

        /// <summary>
        /// Finds other recipients in the same institution that share the caller's process and
        /// keyword string. The NotEquals on RECIPIENTNUM leaves out the recipient being asked
        /// about. The empty-string test is a fixed constant, not a placeholder, so there are four
        /// placeholders: process, keywords, institution and recipient number. Links with an empty
        /// keyword string never match.
        /// </summary>
        private static readonly IQuery _getCCRecipients = Select.From<stmtrecipient>()
                                                                 .InnerJoin<recipientxdist>().On
                                                                 .Column(stmtrecipient.Columns.RECIPIENTNUM).Equals
                                                                 .Column(recipientxdist.Columns.RECIPIENTNUM)
                                                                 .Where.Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value
                                                                 .And.Column(recipientxdist.Columns.IDKEYWORDS).Equals.Value
                                                                 .And.Column(recipientxdist.Columns.IDKEYWORDS).NotEquals.ConstantValue(String.Empty)
                                                                 .And.Column(stmtrecipient.Columns.INSTITUTION).Equals.Value
                                                                 .And.Column(recipientxdist.Columns.RECIPIENTNUM).NotEquals.Value
                                                                 .OrderAscendingBy.Column(stmtrecipient.Columns.RECIPIENTNAME)
                                                                 .EndQuery;

        /// <summary>
        /// Used only through ExecuteCount, so callers get how many link rows the recipient has, not
        /// the rows themselves.
        /// </summary>
        private static readonly IQuery _getRecipientXDistEntriesForRecip = Select.From<recipientxdist>()
                                                                                 .Where.Column(recipientxdist.Columns.RECIPIENTNUM).Equals.Value
                                                                                 .EndQuery;

        /// <summary>
        /// Looked up by recipient number alone. The caller takes the first row.
        /// </summary>
        private static readonly IQuery _getRecipient = Select.From<stmtrecipient>()
                                                             .Where.Column(stmtrecipient.Columns.RECIPIENTNUM).Equals.Value
                                                             .EndQuery;

        /// <summary>
        /// The placeholder is an institution list. Results are ordered by LASTUPDATE ascending, so
        /// the oldest changes come first rather than sorting by name.
        /// </summary>
        private static readonly IQuery _getAllRecipientsForInstitution = Select.From<stmtrecipient>()
                                                                               .Where.Column(stmtrecipient.Columns.INSTITUTION).In.Values
                                                                               .OrderAscendingBy.Column(stmtrecipient.Columns.LASTUPDATE)
                                                                               .EndQuery;

        /// <summary>
        /// Treats an email as blank when it is NULL or equal to the empty string. BeginScope and
        /// EndScope bracket that OR so the institution and class conditions apply to both branches.
        /// Without the brackets, AND would bind first and NULL-email recipients from any
        /// institution would match. The class number is fixed to 0 in the query, so only the
        /// institution list is a placeholder.
        /// </summary>
        private static readonly IQuery _getRecipientsWithBlankEmailsForDistributionProcesses = 
            Select.Distinct.Columns(recipientxdist.Columns.All, stmtrecipient.Columns.All)
                  .From<recipientxdist>()
                  .InnerJoin<stmtrecipient>().On
                  .Column(recipientxdist.Columns.RECIPIENTNUM).Equals
                  .Column(stmtrecipient.Columns.RECIPIENTNUM)
                  .Where.BeginScope
                  .Column(stmtrecipient.Columns.EMAIL).Is.Null
                  .Or.Column(stmtrecipient.Columns.EMAIL).Equals.ConstantValue(String.Empty)
                  .EndScope
                  .And.Column(stmtrecipient.Columns.INSTITUTION).In.Values
                  .And.Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.ConstantValue(0L)
                  .OrderAscendingBy.Column(stmtrecipient.Columns.RECIPIENTNAME)
                  .EndQuery;

        /// <summary>
        /// Joins processclass on both the class number and the distribution process number, and
        /// adds that class's DISTRIBUTIONFLAGS to each row. A link is kept only when some
        /// processclass row matches both of its numbers. The OR is bracketed for the same reason as
        /// the query above, and the institution list is the only placeholder.
        /// </summary>
        private static readonly IQuery _getRecipientsWithBlankEmailsForProcessClasses = 
            Select.Distinct.Columns(recipientxdist.Columns.All, stmtrecipient.Columns.All, processclass.Columns.DISTRIBUTIONFLAGS)
                  .From<recipientxdist>()
                  .InnerJoin<stmtrecipient>().On
                  .Column(recipientxdist.Columns.RECIPIENTNUM).Equals
                  .Column(stmtrecipient.Columns.RECIPIENTNUM)
                  .InnerJoin<processclass>().On
                  .Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals
                  .Column(processclass.Columns.PROCESSCLASSNUM)
                  .And.Column(recipientxdist.Columns.DISTPROCESSNUM).Equals
                  .Column(processclass.Columns.DISTPROCESSNUM)
                  .Where.BeginScope
                  .Column(stmtrecipient.Columns.EMAIL).Is.Null
                  .Or.Column(stmtrecipient.Columns.EMAIL).Equals.ConstantValue(String.Empty)
                  .EndScope
                  .And.Column(stmtrecipient.Columns.INSTITUTION).In.Values
                  .OrderAscendingBy.Column(stmtrecipient.Columns.RECIPIENTNAME)
                  .EndQuery;

        /// <summary>
        /// Used only through ExecuteCount to count the job rows that reference one recipient.
        /// </summary>
        private static readonly IQuery _getJobsForRecipient = Select.From<rrjob>()
                                                                    .Where.Column(rrjob.Columns.RECIPIENTNUM).Equals.Value
                                                                    .EndQuery;

        /// <summary>
        /// Orders by DATESENT descending, so the newest history entries come first.
        /// </summary>
        private static readonly IQuery _getHistoryForRecipient = Select.From<distributionhistory>()
                                                                       .Where.Column(distributionhistory.Columns.RECIPIENTNUM).Equals.Value
                                                                       .OrderDescendingBy.Column(distributionhistory.Columns.DATESENT)
                                                                       .EndQuery;

        /// <summary>
        /// Returns each recipient number referenced by at least one job once, leaving out 0. Only
        /// the RECIPIENTNUM column is selected.
        /// </summary>
        private static readonly IQuery _getInUseRecipients = Select.Distinct.Columns(rrjob.Columns.RECIPIENTNUM)
                                                                   .From<rrjob>()
                                                                   .Where.Column(rrjob.Columns.RECIPIENTNUM).NotEquals.ConstantValue(0L)
                                                                   .EndQuery;

        /// <summary>
        /// Backed by long so its value can fill a long query placeholder. DocumentDistribution is
        /// the only member and is used as the product type filter in GetNumDocDistLicenses.
        /// </summary>
        public enum ProductType : long
        {
            DocumentDistribution = 96
        }

        /// <summary>
        /// Selects only NUMCOPIESLIC from the product rows of the given type.
        /// </summary>
        private static readonly IQuery _getNumDocDistLicenses = Select.Columns(productsold.Columns.NUMCOPIESLIC)
                                                                      .From<productsold>()
                                                                      .Where.Column(productsold.Columns.PRODUCTTYPE).Equals.Value
                                                                      .EndQuery;

        /// <summary>
        /// Used only through ExecuteCount to count recipient rows across all institutions.
        /// </summary>
        private static readonly IQuery _getTotalNumberOfRecipients = Select.From<stmtrecipient>()
                                                                           .EndQuery;

        /// <summary>
        /// Used only through ExecuteCount. It counts the recipient rows of a single institution.
        /// </summary>
        private static readonly IQuery _getTotalNumberOfRecipientswithInst = Select.From<stmtrecipient>()
                                                                           .Where.Column(stmtrecipient.Columns.INSTITUTION).Equals.Value
                                                                          .EndQuery;


        /// <summary>
        /// Fetches the recipientxinst row for one institution. The caller expects at most one.
        /// </summary>
        private static readonly IQuery _getNumLicensesForInst = Select.From<recipientxinst>()
                                                                      .Where.Column(recipientxinst.Columns.INSTITUTION).Equals.Value
                                                                      .EndQuery;

        /// <summary>
        /// The first list keeps link rows whose class is in it, the second drops any class also
        /// listed there, and class 0 is always excluded. A class that appears in both lists is
        /// therefore dropped. DISTINCT on RECIPIENTNUM lists each recipient once: a recipient 7
        /// linked to classes 3 and 5, both only in the first list, yields the single row 7.
        /// </summary>
        private static readonly IQuery _getNumberDiscountedRecipientsForClassOfService = Select.Distinct.Columns(
                                                                                                    recipientxdist.Columns.RECIPIENTNUM)
                                                                                                .From<recipientxdist>()
                                                                                                .Where.Column(recipientxdist.Columns.PROCESSCLASSNUM).In.Values
                                                                                                .And.Column(recipientxdist.Columns.PROCESSCLASSNUM).NotIn.Values
                                                                                                .And.Column(recipientxdist.Columns.PROCESSCLASSNUM).NotEquals.ConstantValue(0L)
                                                                                                .EndQuery;

        /// <summary>
        /// Recipients of one institution that have at least one link with class number 0. DISTINCT
        /// keeps a recipient with several such links to one row.
        /// </summary>
        private static readonly IQuery _getRegularDistributionRecipients = Select.Distinct
                                                                                 .From<stmtrecipient>()
                                                                                 .InnerJoin<recipientxdist>().On
                                                                                 .Column(stmtrecipient.Columns.RECIPIENTNUM).Equals
                                                                                 .Column(recipientxdist.Columns.RECIPIENTNUM)
                                                                                 .Where.Column(stmtrecipient.Columns.INSTITUTION).Equals.Value
                                                                                 .And.Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.ConstantValue(0L)
                                                                                 .EndQuery;

        /// <summary>
        /// Returns the class-0 link rows themselves, one per link, not deduplicated. The join
        /// serves only to filter by the recipient's institution.
        /// </summary>
        private static readonly IQuery _getRegularDistributionRecipientXDists = Select.From<recipientxdist>()
                                                                                      .InnerJoin<stmtrecipient>().On
                                                                                      .Column(stmtrecipient.Columns.RECIPIENTNUM).Equals
                                                                                      .Column(recipientxdist.Columns.RECIPIENTNUM)
                                                                                      .Where.Column(stmtrecipient.Columns.INSTITUTION).Equals.Value
                                                                                      .And.Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.ConstantValue(0L)
                                                                                      .EndQuery;

        /// <summary>
        /// Returns every link row of every recipient in one institution, whatever the class number.
        /// </summary>
        private static readonly IQuery _getRecipientXDistEntriesForInstitution = Select.From<recipientxdist>()
                                                                                       .InnerJoin<stmtrecipient>().On
                                                                                       .Column(stmtrecipient.Columns.RECIPIENTNUM).Equals
                                                                                       .Column(recipientxdist.Columns.RECIPIENTNUM)
                                                                                       .Where.Column(stmtrecipient.Columns.INSTITUTION).Equals.Value
                                                                                       .EndQuery;

        /// <summary>
        /// The placeholders are institution and then class number, the same order GetProcessClass
        /// passes them.
        /// </summary>
        private static readonly IQuery _getProcessClass = Select.From<processclass>()
                                                                .Where.Column(processclass.Columns.INSTITUTION).Equals.Value
                                                                .And.Column(processclass.Columns.PROCESSCLASSNUM).Equals.Value
                                                                .EndQuery;

        /// <summary>
        /// The Select is lazy, so each row becomes a distprocess only as the caller enumerates.
        /// </summary>
        public IEnumerable<distprocess> GetAllDistributionProcesses()
        {
            return _context.Execute(_getAllDistributionProcesses)
                           .Select(x => x.GetDataObject<distprocess>());
        }

        public IEnumerable<processclass> GetAllProcessClasses()
        {
            return _context.Execute(_getAllProcessClasses)
                           .Select(x => x.GetDataObject<processclass>());
        }

        /// <summary>
        /// Institution fills the query's only placeholder.
        /// </summary>
        public IEnumerable<processclass> GetProcessClassesFromInstitution(long institution)
        {
            return _context.Execute(_getProcessClassesFromInstitution, institution)
                           .Select(x => x.GetDataObject<processclass>());
        }

        /// <summary>
        /// Returned unmapped because each row mixes keyword and keytypetable columns.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetAllDistProcessKeywords()
        {
            return _context.Execute(_getAllDistProcessKeywords);
        }
        
        /// <summary>
        /// Maps each row to a stmtdeliveryinfo as the caller enumerates.
        /// </summary>
        public IEnumerable<stmtdeliveryinfo> GetCoverSheetsForInstitution(long institution)
        {
            return _context.Execute(_getCoverSheetsForInstitution, institution)
                           .Select(x => x.GetDataObject<stmtdeliveryinfo>());
        }

        public IEnumerable<stmtdeliveryinfo> GetAllCoverSheets()
        {
            return _context.Execute(_getAllCoverSheets)
                           .Select(x => x.GetDataObject<stmtdeliveryinfo>());
        }

        /// <summary>
        /// Maps each site row to an autopubsite as the caller enumerates.
        /// </summary>
        public IEnumerable<autopubsite> GetAllDistributionSites()
        {
            return _context.Execute(_getAllDistributionSites)
                           .Select(x => x.GetDataObject<autopubsite>());
        }

        /// <summary>
        /// Maps each keyword row of one distribution process to a distprocxkeyword.
        /// </summary>
        public IEnumerable<distprocxkeyword> GetKeywordsForDistProc(long distprocessNum)
        {
            return _context.Execute(_getKeywordsForDistProc, distprocessNum)
                           .Select(x => x.GetDataObject<distprocxkeyword>());
        }

        /// <summary>
        /// Passes 0L as the process class placeholder, so only links with class number 0 for this
        /// process match. The institution list goes last to fill In.Values.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetRecipientsForDistProcessUsingDisplayKW(long distProcessNum,
                                                                                          InClauseList institutionClause)
        {
            return _context.Execute(_getRecipientsForDistProcessUsingDisplayKW,
                                    distProcessNum,
                                    0L,
                                    institutionClause);
        }

        /// <summary>
        /// Fills the placeholders the same way as the keyword variant, then maps each row to a
        /// stmtrecipient.
        /// </summary>
        public IEnumerable<stmtrecipient> GetRecipientsForDistProcessNoDisplayKW(long distProcessNum,
                                                                                 InClauseList institutionClause)
        {
            return _context.Execute(_getRecipientsForDistProcessNoDisplayKW,
                                    distProcessNum,
                                    0L,
                                    institutionClause)
                           .Select(x => x.GetDataObject<stmtrecipient>());
        }

        /// <summary>
        /// Only two arguments are passed because the process class query has no distribution
        /// process placeholder. Rows stay unmapped because they carry IDKEYWORDS beside the
        /// recipient columns.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetRecipientsForProcessClassUsingDisplayKW(long processClassNum,
                                                                                           InClauseList institutionClause)
        {
            return _context.Execute(_getRecipientsForProcessClassUsingDisplayKW,
                                    processClassNum,
                                    institutionClause);
        }

        /// <summary>
        /// Maps each distinct recipient row to a stmtrecipient.
        /// </summary>
        public IEnumerable<stmtrecipient> GetRecipientsForProcessClassNoDisplayKW(long processClassNum,
                                                                                  InClauseList institutionClause)
        {
            return _context.Execute(_getRecipientsForProcessClassNoDisplayKW,
                                    processClassNum,
                                    institutionClause)
                           .Select(x => x.GetDataObject<stmtrecipient>());
        }

        /// <summary>
        /// Can return several rows when the triple exists under more than one keyword string.
        /// </summary>
        public IEnumerable<recipientxdist> GetRecipientXDistInfoNoKeywords(long recipientNum,
                                                                           long distProcessNum,
                                                                           long processClassNum)
        {
            return _context.Execute(_getRecipientXDistInfoNoKeywords,
                                    recipientNum,
                                    distProcessNum,
                                    processClassNum)
                           .Select(x => x.GetDataObject<recipientxdist>());
        }

        /// <summary>
        /// Arguments follow the placeholder order of the query: recipient, process, class,
        /// keywords.
        /// </summary>
        public IEnumerable<recipientxdist> GetRecipientXDistInfoWithKeywords(long recipientNum,
                                                                             long distProcessNum,
                                                                             long processClassNum,
                                                                             string idKeywords)
        {
            return _context.Execute(_getRecipientXDistInfoWithKeywords,
                                    recipientNum,
                                    distProcessNum,
                                    processClassNum,
                                    idKeywords)
                           .Select(x => x.GetDataObject<recipientxdist>());
        }

        /// <summary>
        /// Argument order matches the four placeholders, with the asking recipient's number last
        /// because it is the one excluded.
        /// </summary>
        public IEnumerable<stmtrecipient> GetCCRecipients(long distProcessNum,
                                                          string idKeywords,
                                                          long institution,
                                                          long recipientNum)
        {
            return _context.Execute(_getCCRecipients,
                                    distProcessNum,
                                    idKeywords,
                                    institution,
                                    recipientNum)
                           .Select(x => x.GetDataObject<stmtrecipient>());
        }

        /// <summary>
        /// Counts the recipient's link rows. 0 means the recipient has no distribution links.
        /// </summary>
        public long NumRecipientXDistEntriesForRecipient(long recipientNum)
        {
            return _context.ExecuteCount(_getRecipientXDistEntriesForRecip, recipientNum);
        }

        /// <summary>
        /// FirstOrDefault returns the default when no row matches. With several matches it takes
        /// whichever the database returns first, since the query has no ORDER BY.
        /// </summary>
        public stmtrecipient GetStmtRecipient(long recipientNum)
        {
            return _context.Execute(_getRecipient, recipientNum)
                           .Select(x => x.GetDataObject<stmtrecipient>())
                           .FirstOrDefault();
        }

        /// <summary>
        /// The institution list fills In.Values. Results keep the query's LASTUPDATE ordering.
        /// </summary>
        public IEnumerable<stmtrecipient> GetAllRecipientsForInstitution(InClauseList instClause)
        {
            return _context.Execute(_getAllRecipientsForInstitution, instClause)
                           .Select(x => x.GetDataObject<stmtrecipient>());
        }

        /// <summary>
        /// Left as AggregateDataObject because each row holds both link and recipient columns.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetRecipientsWithBlankEmailsForDistributionProcesses(InClauseList instClause)
        {
            return _context.Execute(_getRecipientsWithBlankEmailsForDistributionProcesses, instClause);
        }

        /// <summary>
        /// Left as AggregateDataObject because each row holds link, recipient and process class
        /// flag columns.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetRecipientsWithBlankEmailsForProcessClasses(InClauseList instClause)
        {
            return _context.Execute(_getRecipientsWithBlankEmailsForProcessClasses, instClause);
        }

        /// <summary>
        /// Maps the history rows, newest first, to distributionhistory objects.
        /// </summary>
        public IEnumerable<distributionhistory> GetHistoryForRecipient(long recipientNum)
        {
            return _context.Execute(_getHistoryForRecipient, recipientNum)
                           .Select(x => x.GetDataObject<distributionhistory>());
        }

        /// <summary>
        /// Counts the rrjob rows that reference the recipient.
        /// </summary>
        public long NumTransactionsForRecipient(long recipientNum)
        {
            return _context.ExecuteCount(_getJobsForRecipient, recipientNum);
        }

        /// <summary>
        /// Maps each distinct recipient number row to an rrjob.
        /// </summary>
        public IEnumerable<rrjob> GetInUseRecipients()
        {
            return _context.Execute(_getInUseRecipients)
                           .Select(x => x.GetDataObject<rrjob>());
        }

        /// <summary>
        /// The enum is cast to Int64 so the placeholder gets a long rather than an enum value.
        /// SingleOrDefault returns the default when no row exists and throws when more than one
        /// productsold row has this type.
        /// </summary>
        public productsold GetNumDocDistLicenses()
        {
            return _context.Execute(_getNumDocDistLicenses, (Int64)ProductType.DocumentDistribution)
                           .Select(x => x.GetDataObject<productsold>())
                           .SingleOrDefault();
        }

        /// <summary>
        /// Counts recipients across all institutions. The overload below limits the count to one
        /// institution.
        /// </summary>
        public long GetTotalNumberOfRecipients()
        {
            return _context.ExecuteCount(_getTotalNumberOfRecipients);
        }

        /// <summary>
        /// Counts only the given institution's recipient rows.
        /// </summary>
        public long GetTotalNumberOfRecipients(long inst)
        {
            return _context.ExecuteCount(_getTotalNumberOfRecipientswithInst, inst);
        }


        /// <summary>
        /// SingleOrDefault returns the default when the institution has no row and throws when it
        /// has two or more.
        /// </summary>
        public recipientxinst GetNumLicensesForInst(long inst)
        {
            return _context.Execute(_getNumLicensesForInst, inst)
                           .Select(x => x.GetDataObject<recipientxinst>())
                           .SingleOrDefault();
        }

        /// <summary>
        /// The lists are passed in the order of the In and NotIn placeholders. Swapping them would
        /// count the classes that should have been excluded.
        /// </summary>
        public long GetNumberDiscountedRecipientsForClassOfService(InClauseList printOnly,
                                                                   InClauseList nonPrintOnly)
        {
            return _context.ExecuteCount(_getNumberDiscountedRecipientsForClassOfService, printOnly, nonPrintOnly);
        }

        /// <summary>
        /// Maps each distinct class-0 recipient of the institution to a stmtrecipient.
        /// </summary>
        public IEnumerable<stmtrecipient> GetRegularDistributionRecipients(long institution)
        {
            return _context.Execute(_getRegularDistributionRecipients, institution)
                           .Select(x => x.GetDataObject<stmtrecipient>());
        }

        /// <summary>
        /// Maps each class-0 link row of the institution's recipients to a recipientxdist.
        /// </summary>
        public IEnumerable<recipientxdist> GetRegularDistributionRecipientXDists(long institution)
        {
            return _context.Execute(_getRegularDistributionRecipientXDists, institution)
                           .Select(x => x.GetDataObject<recipientxdist>());
        }

        /// <summary>
        /// Maps every link row of the institution's recipients to a recipientxdist.
        /// </summary>
        public IEnumerable<recipientxdist> GetRecipientXDistEntriesForInstitution(long institution)
        {
            return _context.Execute(_getRecipientXDistEntriesForInstitution, institution)
                           .Select(x => x.GetDataObject<recipientxdist>());
        }

        /// <summary>
        /// Arguments go in the query's order, institution then class number. SingleOrDefault throws
        /// if the pair matches more than one row.
        /// </summary>
        public processclass GetProcessClass(long institution, long processClassNum)
        {
            return _context.Execute(_getProcessClass, institution, processClassNum)
                           .Select(x => x.GetDataObject<processclass>())
                           .SingleOrDefault();
        }

        /// <summary>
        /// Has twelve Set placeholders followed by two Where placeholders, recipient number then
        /// institution. EMAILCC1 sits between ADDRESS2 and ADDRESS3, and the argument list in
        /// UpdateStmtRecipientInfo copies this order. Reordering one list without the other would
        /// write values into the wrong columns.
        /// </summary>
        private static readonly IModifierQuery _updateStmtRecipientInfo =
            Update<stmtrecipient>.Set
                                 .Column(stmtrecipient.Columns.RECIPIENTNAME).Equals.Value
                                 .Column(stmtrecipient.Columns.ADDRESS1).Equals.Value
                                 .Column(stmtrecipient.Columns.ADDRESS2).Equals.Value
                                 .Column(stmtrecipient.Columns.EMAILCC1).Equals.Value
                                 .Column(stmtrecipient.Columns.ADDRESS3).Equals.Value
                                 .Column(stmtrecipient.Columns.FAXNUM).Equals.Value
                                 .Column(stmtrecipient.Columns.EMAIL).Equals.Value
                                 .Column(stmtrecipient.Columns.PDFPASSWORD).Equals.Value
                                 .Column(stmtrecipient.Columns.INITVECTORDATA).Equals.Value
                                 .Column(stmtrecipient.Columns.CRYPTOTYPE).Equals.Value
                                 .Column(stmtrecipient.Columns.GREETINGNAME).Equals.Value
                                 .Column(stmtrecipient.Columns.LASTUPDATE).Equals.Value
                                 .Where
                                 .Column(stmtrecipient.Columns.RECIPIENTNUM).Equals.Value.And
                                 .Column(stmtrecipient.Columns.INSTITUTION).Equals.Value
                                 .EndQuery;

        /// <summary>
        /// Passes the fourteen values in the same order as the placeholders. The recipient number
        /// and institution only select the row and are not changed. A recipient object carrying the
        /// wrong institution updates nothing. Columns missing from the Set list keep their stored
        /// values.
        /// </summary>
        public long UpdateStmtRecipientInfo(stmtrecipient stmtRecipient)
        {
            return _context.Execute(_updateStmtRecipientInfo,
                                    stmtRecipient.recipientname,
                                    stmtRecipient.address1,
                                    stmtRecipient.address2,
                                    stmtRecipient.emailcc1,
                                    stmtRecipient.address3,
                                    stmtRecipient.faxnum,
                                    stmtRecipient.email,
                                    stmtRecipient.pdfpassword,
                                    stmtRecipient.initvectordata,
                                    stmtRecipient.cryptotype,
                                    stmtRecipient.greetingname,
                                    stmtRecipient.lastupdate,
                                    stmtRecipient.recipientnum,
                                    stmtRecipient.institution);
        }

        /// <summary>
        /// The Where clause matches the stored keyword string, while the first Set placeholder
        /// writes the new one, so the keywords of a row can change in place.
        /// </summary>
        private static readonly IModifierQuery _updateRecipientXDistInfo =
            Update<recipientxdist>.Set
                                  .Column(recipientxdist.Columns.IDKEYWORDS).Equals.Value
                                  .Column(recipientxdist.Columns.DISTRIBUTIONFLAGS).Equals.Value
                                  .Column(recipientxdist.Columns.NUMBERCOPIES).Equals.Value
                                  .Column(recipientxdist.Columns.STMTDELIVINFONUM).Equals.Value
                                  .Column(recipientxdist.Columns.SITECODE).Equals.Value
                                  .Where
                                  .Column(recipientxdist.Columns.RECIPIENTNUM).Equals.Value.And
                                  .Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value.And
                                  .Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Value.And
                                  .Column(recipientxdist.Columns.IDKEYWORDS).Equals.Value
                                  .EndQuery;

        /// <summary>
        /// oldIDKeywords picks the row to change. To move a link from keywords "A" to "B",
        /// recipientXDist.idkeywords holds "B" and oldIDKeywords holds "A". Passing "B" as the old
        /// value would match no row.
        /// </summary>
        public long UpdateRecipientXDistInfo(recipientxdist recipientXDist, string oldIDKeywords)
        {
            return _context.Execute(_updateRecipientXDistInfo,
                                    recipientXDist.idkeywords,
                                    recipientXDist.distributionflags,
                                    recipientXDist.numbercopies,
                                    recipientXDist.stmtdelivinfonum,
                                    recipientXDist.sitecode,
                                    recipientXDist.recipientnum,
                                    recipientXDist.distprocessnum,
                                    recipientXDist.processclassnum,
                                    oldIDKeywords);
        }

        /// <summary>
        /// Sets only RECIPIENTNAME, for the row matching both recipient number and institution.
        /// </summary>
        private static readonly IModifierQuery _changeRecipientName =
            Update<stmtrecipient>.Set
                                 .Column(stmtrecipient.Columns.RECIPIENTNAME).Equals.Value
                                 .Where
                                 .Column(stmtrecipient.Columns.RECIPIENTNUM).Equals.Value.And
                                 .Column(stmtrecipient.Columns.INSTITUTION).Equals.Value
                                 .EndQuery;

        /// <summary>
        /// Arguments follow the placeholders: the new name first, then the two Where values.
        /// </summary>
        public long ChangeRecipientName(string newRecipientName, long recipientNum, long institution)
        {
            return _context.Execute(_changeRecipientName, newRecipientName, recipientNum, institution);
        }

        /// <summary>
        /// Sets the destination process and class, and matches on the origin pair and the
        /// recipient. Every link row of that recipient under the origin pair moves, whatever its
        /// keyword string.
        /// </summary>
        private static readonly IModifierQuery _changeClassOfService =
            Update<recipientxdist>.Set
                                  .Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value
                                  .Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Value
                                  .Where
                                  .Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value.And
                                  .Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Value.And
                                  .Column(recipientxdist.Columns.RECIPIENTNUM).Equals.Value
                                  .EndQuery;
        /// <summary>
        /// The destination pair is passed before the origin pair because the Set placeholders come
        /// before the Where placeholders in the query. This is the reverse of the parameter order.
        /// </summary>
        public long ChangeClassOfService(long recipientNum,
                                         long originDistProcessNum,
                                         long originProcessClassNum,
                                         long destinationDistProcessNum,
                                         long destinationProcessClassNum)
        {
            return _context.Execute(_changeClassOfService,
                                    destinationDistProcessNum,
                                    destinationProcessClassNum,
                                    originDistProcessNum,
                                    originProcessClassNum,
                                    recipientNum);
        }

        /// <summary>
        /// Deletes every keyword variant of the recipient, process and class triple.
        /// </summary>
        private static readonly IModifierQuery _deleteRecipientXDist =
            Delete<recipientxdist>.Where
                                  .Column(recipientxdist.Columns.RECIPIENTNUM).Equals.Value.And
                                  .Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value.And
                                  .Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Value
                                  .EndQuery;
        /// <summary>
        /// Arguments are passed in the order of the three Where placeholders.
        /// </summary>
        public long DeleteRecipientXDist(long recipientNum, long distProcessNum, long processClassNum)
        {
            return _context.Execute(_deleteRecipientXDist, recipientNum, distProcessNum, processClassNum);
        }


        /// <summary>
        /// Narrows the delete to one keyword string, so other keyword variants of the same triple
        /// stay.
        /// </summary>
        private static readonly IModifierQuery _deleteRecipientXDistWithIdKeywords =
            Delete<recipientxdist>.Where
                                  .Column(recipientxdist.Columns.RECIPIENTNUM).Equals.Value.And
                                  .Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value.And
                                  .Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Value.And
                                  .Column(recipientxdist.Columns.IDKEYWORDS).Equals.Value
                                  .EndQuery;
        /// <summary>
        /// Arguments follow the Where order: recipient, process, class, keywords.
        /// </summary>
        public long DeleteRecipientXDistWithIdKeywords(long recipientNum,
                                                       long distProcessNum,
                                                       long processClassNum,
                                                       string idKeywords)
        {
            return _context.Execute(_deleteRecipientXDistWithIdKeywords,
                                    recipientNum,
                                    distProcessNum,
                                    processClassNum,
                                    idKeywords);
        }

        /// <summary>
        /// Matches on recipient number only, with no institution condition. It leaves the
        /// recipient's link rows in place; PurgeRecipientXDistRecords removes those separately.
        /// </summary>
        private static readonly IModifierQuery _deleteStmtRecipient =
            Delete<stmtrecipient>.Where
                                 .Column(stmtrecipient.Columns.RECIPIENTNUM).Equals.Value
                                 .EndQuery;
        /// <summary>
        /// Runs the delete for the given recipient number.
        /// </summary>
        public long DeleteStmtRecipient(long recipientNum)
        {
            return _context.Execute(_deleteStmtRecipient, recipientNum);
        }

        /// <summary>
        /// Removes every link row of one recipient, across all processes, classes and keyword
        /// strings.
        /// </summary>
        private static readonly IModifierQuery _purgeRecipientXDistRecords =
            Delete<recipientxdist>.Where
                                  .Column(recipientxdist.Columns.RECIPIENTNUM).Equals.Value
                                  .EndQuery;
        public long PurgeRecipientXDistRecords(long recipientNum)
        {
            return _context.Execute(_purgeRecipientXDistRecords, recipientNum);
        }

        /// <summary>
        /// Hands the object to the context's Insert with false as the second argument and returns
        /// its bool result.
        /// </summary>
        public bool InsertRecipientXDist(recipientxdist recipientXDist)
        {
            return _context.Insert(recipientXDist, false);
        }

        /// <summary>
        /// Inserts the recipient through the context the same way, with false as the second
        /// argument.
        /// </summary>
        public bool InsertStmtRecipient(stmtrecipient stmtRecipient)
        {
            return _context.Insert(stmtRecipient, false);
        }
    }
}
