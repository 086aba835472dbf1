/*
 * Declares the data-access operations for statement recipients and their recipientxdist links to
 * distribution processes and process classes. It also covers cover sheets, distribution sites,
 * keywords, history and license counts. Reads return sequences of record types or
 * AggregateDataObject rows. Institutions are passed either as a single long or as an InClauseList.
 * Updates, deletes and counts return a long, and the two inserts return a bool. An interface holds
 * no fields, so any order between reads and writes is left to the caller.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface ICustomerInformationContext
    {
        IEnumerable<distprocess> GetAllDistributionProcesses();
        IEnumerable<processclass> GetAllProcessClasses();
        /// <summary>
        /// Only this process class read takes an institution number; GetAllProcessClasses takes no
        /// argument.
        /// </summary>
        IEnumerable<processclass> GetProcessClassesFromInstitution(long institution);
        IEnumerable<AggregateDataObject> GetAllDistProcessKeywords();
        IEnumerable<stmtdeliveryinfo> GetCoverSheetsForInstitution(long institution);
        IEnumerable<stmtdeliveryinfo> GetAllCoverSheets();
        IEnumerable<autopubsite> GetAllDistributionSites();
        IEnumerable<distprocxkeyword> GetKeywordsForDistProc(long distprocessNum);
        /// <summary>
        /// Recipients of a distribution process come in two shapes. The UsingDisplayKW variant
        /// yields AggregateDataObject rows and the NoDisplayKW variant yields stmtrecipient
        /// records. Both take the institution set as an InClauseList.
        /// </summary>
        IEnumerable<AggregateDataObject> GetRecipientsForDistProcessUsingDisplayKW(long distProcessNum, InClauseList institutionsClause);
        IEnumerable<stmtrecipient> GetRecipientsForDistProcessNoDisplayKW(long distProcessNum, InClauseList institutionsClause);
        /// <summary>
        /// Same pair of shapes as above, keyed by a process class number instead of a distribution
        /// process number.
        /// </summary>
        IEnumerable<AggregateDataObject> GetRecipientsForProcessClassUsingDisplayKW(long processClassNum, InClauseList institutionsClause);
        IEnumerable<stmtrecipient> GetRecipientsForProcessClassNoDisplayKW(long processClassNum, InClauseList institutionsClause);
        /// <summary>
        /// A recipientxdist lookup is keyed by recipient, distribution process and process class
        /// numbers. The WithKeywords overload adds an idKeywords string argument.
        /// </summary>
        IEnumerable<recipientxdist> GetRecipientXDistInfoNoKeywords(long recipientNum, long distProcessNum, long processClassNum);
        IEnumerable<recipientxdist> GetRecipientXDistInfoWithKeywords(long recipientNum, long distProcessNum, long processClassNum, string idKeywords);
        /// <summary>
        /// Mixes a single institution number with the idKeywords string, unlike the recipient reads
        /// above, which take an InClauseList.
        /// </summary>
        IEnumerable<stmtrecipient> GetCCRecipients(long distProcessNum, string idKeywords, long institution, long recipientNum);
        /// <summary>
        /// Returns a single long instead of a sequence of recipientxdist records.
        /// </summary>
        long NumRecipientXDistEntriesForRecipient(long recipientNum);
        stmtrecipient GetStmtRecipient(long recipientNum);

        /// <summary>
        /// Despite the singular name, this takes an InClauseList, so several institutions can be
        /// passed at once.
        /// </summary>
        IEnumerable<stmtrecipient> GetAllRecipientsForInstitution(InClauseList instClause);
        IEnumerable<AggregateDataObject> GetRecipientsWithBlankEmailsForDistributionProcesses(InClauseList instClause);
        IEnumerable<AggregateDataObject> GetRecipientsWithBlankEmailsForProcessClasses(InClauseList instClause);
        IEnumerable<distributionhistory> GetHistoryForRecipient(long recipientNum);
        long NumTransactionsForRecipient(long recipientNum);
        IEnumerable<rrjob> GetInUseRecipients();
        productsold GetNumDocDistLicenses();
        long GetTotalNumberOfRecipients();
        /// <summary>
        /// Overload of the parameterless count that takes one institution number.
        /// </summary>
        long GetTotalNumberOfRecipients(long inst);
        recipientxinst GetNumLicensesForInst(long inst);
        /// <summary>
        /// Takes two separate InClauseList arguments, printOnly and nonPrintOnly, and returns one
        /// long.
        /// </summary>
        long GetNumberDiscountedRecipientsForClassOfService(InClauseList printOnly, InClauseList nonPrintOnly);

        IEnumerable<stmtrecipient> GetRegularDistributionRecipients(long institution);
        IEnumerable<recipientxdist> GetRegularDistributionRecipientXDists(long institution);
        IEnumerable<recipientxdist> GetRecipientXDistEntriesForInstitution(long institution);
        processclass GetProcessClass(long institution, long processClassNum);

        long UpdateStmtRecipientInfo(stmtrecipient stmtRecipient);
        /// <summary>
        /// The previous idKeywords string is passed separately from the recipientxdist record being
        /// written.
        /// </summary>
        long UpdateRecipientXDistInfo(recipientxdist recipientXDist, string oldIDKeywords);
        long ChangeRecipientName(string newRecipientName, long recipientNum, long institution);
        /// <summary>
        /// Names two pairs of distribution process and process class numbers, an origin pair and a
        /// destination pair, for one recipient.
        /// </summary>
        long ChangeClassOfService(long recipientNum, long originDistProcessNum, long originProcessClassNum, long destinationDistProcessNum, long destinationProcessClassNum);
        long DeleteRecipientXDist(long recipientNum, long distProcessNum, long processClassNum);
        /// <summary>
        /// Unlike DeleteRecipientXDist, this variant also takes the idKeywords string.
        /// PurgeRecipientXDistRecords below takes only a recipient number.
        /// </summary>
        long DeleteRecipientXDistWithIdKeywords(long recipientNum, long distProcessNum, long processClassNum, string idKeywords);
        long DeleteStmtRecipient(long recipientNum);
        long PurgeRecipientXDistRecords(long recipientNum);
        bool InsertRecipientXDist(recipientxdist recipientXDist);
        bool InsertStmtRecipient(stmtrecipient stmtRecipient);
    }
}
