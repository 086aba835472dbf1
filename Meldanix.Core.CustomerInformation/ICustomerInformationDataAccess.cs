/*
 * Data access contract for customer-information distribution: distribution processes, process
 * classes, cover sheets, distribution sites, statement recipients and the RecipientXDist links
 * between a recipient and a distribution, plus history, license and usage counts. Institution
 * filters arrive either as a single long or as a string of institutions, depending on the method.
 * A RecipientXDist entry is addressed by recipient number, distribution process number and process
 * class number, optionally narrowed by an ID keyword string.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;

namespace Meldanix.Core.CustomerInformation
{
    public interface ICustomerInformationDataAccess
    {
        Meldanix.Core.CustomerInformation.DistProcessList GetAllDistributionProcesses();
        ProcessClassList GetAllProcessClasses();
        ProcessClassList GetProcessClassesFromInstitution(long institution);
        Meldanix.Types.ElementList GetAllDistProcessKeywords();
        StmtDeliveryInfoList GetCoverSheetsForInstitution(long institution);
        StmtDeliveryInfoList GetAllCoverSheets();
        AutoPubSiteList GetAllDistributionSites();
        /// <summary>
        /// Each tuple pairs a KeywordType with a long for the given distribution process number.
        /// </summary>
        List<Tuple<KeywordType, long>> GetKeywordsForDistProc(long distprocessNum);
        /// <summary>
        /// These two recipient queries take institutions as one string rather than a long.
        /// </summary>
        StmtRecipientList GetRecipientsForDistProcess(long distProcessNum, string institutions, bool usingDisplayColumn);
        StmtRecipientList GetRecipientsForProcessClass(long processClassNum, string institutions, bool usingDisplayColumn);
        /// <summary>
        /// This pair differs only by the idKeywords argument on the second method.
        /// </summary>
        RecipientXDistList GetRecipientXDistInfoNoKeywords(long recipientNum, long distProcessNum, long processClassNum);
        RecipientXDistList GetRecipientXDistInfoWithKeywords(long recipientNum, long distProcessNum, long processClassNum, string idKeywords);
        StmtRecipientList GetCCRecipients(long distProcessNum, string idKeywords, long institution, long recipientNum);
        long NumRecipientXDistEntriesForRecipient(long recipientNum);
        StmtRecipient GetStmtRecipient(long recipientNum);
        Meldanix.Core.CustomerInformation.StmtRecipientList GetAllRecipientsForInstitution(string institutions);
        /// <summary>
        /// Returns tuples so each recipient comes with its RecipientXDist link, and for process
        /// classes also with the ProcessClass.
        /// </summary>
        IEnumerable<Tuple<StmtRecipient, RecipientXDist>> GetRecipientsWithBlankEmailsForDistributionProcesses(string institutions);
        IEnumerable<Tuple<StmtRecipient, RecipientXDist, ProcessClass>> GetRecipientsWithBlankEmailsForProcessClasses(string institutions);
        Meldanix.Core.CustomerInformation.DocDistributionHistoryList GetHistoryForRecipient(long recipientNum);
        long NumTransactionsForRecipient(long recipientNum);
        /// <summary>
        /// A HashSet&lt;long&gt;, so callers can test membership in constant time.
        /// </summary>
        HashSet<long> GetInUseRecipients();
        long GetNumDocDistLicenses();
        /// <summary>
        /// The parameterless overload and the one taking inst differ only by the institution
        /// argument.
        /// </summary>
        long GetTotalNumberOfRecipients();
        long GetTotalNumberOfRecipients(long inst);
        long GetNumLicensesForInst(long inst);
        /// <summary>
        /// Takes process classes already split into print-only and non-print-only lists.
        /// </summary>
        long GetNumberDiscountedRecipientsForClassOfService(ProcessClassList printOnly, ProcessClassList nonPrintOnly);
        StmtRecipientList GetRegularDistributionRecipients(long institution);
        RecipientXDistList GetRegularDistributionRecipientXDists(long institution);
        RecipientXDistList GetRecipientXDistEntriesForInstitution(long institution);
        Meldanix.Core.CustomerInformation.ProcessClass GetProcessClass(long institution, long processClassNum);
        /// <summary>
        /// Receives the new recipient and link models together with oldIDKeywords, the ID keyword
        /// string from before the change.
        /// </summary>
        void UpdateRecipient(Meldanix.Common.Core.Model.CustomerInformation.StmtRecipientModel stmtRecipient, Meldanix.Common.Core.Model.CustomerInformation.RecipientXDistModel recipientXDist, string oldIDKeywords);
        void ChangeRecipientName(string newRecipientName, long recipientNum, long institution);
        /// <summary>
        /// Names both the origin and the destination distribution process and process class
        /// numbers.
        /// </summary>
        void ChangeClassOfService(long recipientNum, long originDistProcessNum, long originProcessClassNum, long destinationDistProcessNum, long destinationProcessClassNum);
        /// <summary>
        /// idKeywords defaults to null, so callers may omit it and pass only the three numbers.
        /// </summary>
        bool DeleteRecipientXDist(long recipientNum, long distProcessNum, long processClassNum, string idKeywords = null);
        /// <summary>
        /// These deletes, purges and inserts report their outcome as a bool.
        /// </summary>
        bool DeleteStmtRecipient(long recipientNum);
        bool PurgeRecipientXDistRecords(long recipientNum);
        bool InsertRecipientXDist(RecipientXDist recipientXDist);
        bool InsertStmtRecipient(StmtRecipient stmtRecipient);
    }
}
