/*
 * Runs the subscription server's database work through one DatabaseContext supplied at
 * construction. Queries are built once as static IQuery objects with the fluent Select builder and
 * executed on each call, and placeholders declared with Equals.Value are filled, in order, from
 * the extra arguments passed to Execute. Each reader walks AggregateDataObject results and pulls
 * out typed rows, either returning them directly or folding them into dictionaries and business
 * objects through Module. Two methods write instead of read: one queues a document for ad hoc OCR
 * and one stores an audit log entry.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.SubscriptionServer;
using Meldanix.Common.Core.SubscriptionServer.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.SubscriptionServer.Data
{
    public class DataAccess
    {
        private DatabaseContext _dbContext;

        public DataAccess(DatabaseContext context)
        {
            _dbContext = context;
        }

        /// <summary>
        /// Joins subscriptions to their account links and rules. GetAllSubscriptions depends on the
        /// ordering by account, link sequence and rule sequence to group the rows.
        /// </summary>
        private static IQuery _getAllSubscriptions =
            Select
                .Columns(ssrules.Columns.All, ssacctxsub.Columns.All, subscriptiontable.Columns.All)
                .From<subscriptiontable>()
                .InnerJoin<ssacctxsub>()
                .On.Column(subscriptiontable.Columns.SUBSCRIPTIONNUM).Equals.Column(ssacctxsub.Columns.SUBSCRIPTIONNUM)
                .InnerJoin<ssrules>()
                .On.Column(ssacctxsub.Columns.SUBSCRIPTIONNUM).Equals.Column(ssrules.Columns.SUBSCRIPTIONNUM)
                .OrderAscendingBy.Column(ssacctxsub.Columns.SSACCOUNTNUM)
                .OrderAscendingBy.Column(ssacctxsub.Columns.SEQNUM)
                .OrderAscendingBy.Column(ssrules.Columns.SEQNUM)
                .EndQuery;
        /// <summary>
        /// Returns one SubscriptionList per account number. Each row carries one rule. A row whose
        /// subscription ID is not yet in that account's list starts a new Subscription with an
        /// empty rule list, and every row appends its rule to the most recently started list.
        /// Example: rows (account 1, sub 10, rule A), (1, 10, B) and (1, 11, C) give account 1 two
        /// subscriptions, 10 with rules A and B and 11 with rule C.
        /// </summary>
        internal Dictionary<long, SubscriptionList> GetAllSubscriptions()
        {
            Dictionary<long, SubscriptionList> retVal = new Dictionary<long, SubscriptionList>();

            var results = _dbContext.Execute(_getAllSubscriptions);

            // Null until the first row. The first row always starts a subscription, because every
            // account list is empty when first created, so rules is set before Add is called.
            SubscriptionRuleList rules = null;
            foreach (AggregateDataObject res in results)
            {
                ssacctxsub acctXSub = res.GetDataObject<ssacctxsub>();
                subscriptiontable subTable = res.GetDataObject<subscriptiontable>();
                ssrules subRule = res.GetDataObject<ssrules>();

                SubscriptionList subList;
                if (!retVal.TryGetValue(acctXSub.ssaccountnum, out subList))
                {
                    subList = new SubscriptionList();
                    retVal.Add(acctXSub.ssaccountnum, subList);
                }

                if (!subList.ContainsID(subTable.subscriptionnum))
                {
                    Subscription sub = Module.ConvertSubscriptionDBtoBusinessObject(subTable);
                    subList.Add(sub);

                    rules = new SubscriptionRuleList();
                    sub.Rules = rules;
                }

                rules.Add(Module.ConvertSubscriptionRuleDBtoBusinessObject(subRule));
            }

            return retVal;
        }

        private static IQuery _getAccountsForWorkstationAndInstitution =
            Select
                .From<ssaccount>()
                .Where.Column(ssaccount.Columns.REGISTERNUM).Equals.Value
                .And.Column(ssaccount.Columns.INSTITUTION).Equals.Value
                .EndQuery;
        /// <summary>
        /// workstationID fills the REGISTERNUM placeholder and institutionID fills the INSTITUTION
        /// one, matching their order in both queries.
        /// </summary>
        internal List<ssaccount> GetAccounts(long workstationID, long institutionID, bool getOnlyActiveAccounts)
        {
            List<ssaccount> retVal = new List<ssaccount>();
            IQuery queryToExecute;
            if (getOnlyActiveAccounts)
            {
                // Static fields are all initialized before any instance exists, so this query can
                // be used here even though it is declared further down.
                queryToExecute = _getActiveAcctsForWorkstationAndInstitution;
            }
            else
            {
                queryToExecute = _getAccountsForWorkstationAndInstitution;
            }

            var results = _dbContext.Execute(queryToExecute, workstationID, institutionID);

            foreach (AggregateDataObject res in results)
            {
                ssaccount acct = res.GetDataObject<ssaccount>();
                retVal.Add(acct);
            }

            return retVal;
        }

        /// <summary>
        /// The same as the query above with a fixed Active status test added, so it takes the same
        /// two parameters.
        /// </summary>
        private static IQuery _getActiveAcctsForWorkstationAndInstitution =
            Select
                .From<ssaccount>()
                .Where.Column(ssaccount.Columns.REGISTERNUM).Equals.Value
                .And.Column(ssaccount.Columns.INSTITUTION).Equals.Value
                .And.Column(ssaccount.Columns.ACCOUNTSTATUS).Equals.ConstantValue((long)SsAccountStatus.Active)
                .EndQuery;

        private static IQuery _getAllOAuthAssignments =
            Select
                .From<ssacctxwebintsettings>()
                .EndQuery;

        /// <summary>
        /// Returns every account-to-web-integration assignment, with no filter.
        /// </summary>
        internal List<ssacctxwebintsettings> GetOAuthProfileAssignments()
        {
            List<ssacctxwebintsettings> retVal = new List<ssacctxwebintsettings>();
            IQuery queryToExecute = _getAllOAuthAssignments;
            var results = _dbContext.Execute(queryToExecute);

            foreach (AggregateDataObject res in results)
            {
                ssacctxwebintsettings acct = res.GetDataObject<ssacctxwebintsettings>();
                retVal.Add(acct);
            }

            return retVal;
        }

        /// <summary>
        /// Only profiles whose integration type is ImapEmail are returned.
        /// </summary>
        private static IQuery _getAllMailboxImporterOAuthProfiles =
            Select
                .From<webintegrationsettings>()
                .Where.Column(webintegrationsettings.Columns.INTEGRATIONTYPE).Equals.ConstantValue((long)Meldanix.Common.Core.WebIntegrationsIntegrationType.ImapEmail)
                .EndQuery;

        internal List<webintegrationsettings> GetAllMailboxImporterOAuthProfiles()
        {
            List<webintegrationsettings> retVal = new List<webintegrationsettings>();
            IQuery queryToExecute = _getAllMailboxImporterOAuthProfiles;
            var results = _dbContext.Execute(queryToExecute);

            foreach (AggregateDataObject res in results)
            {
                webintegrationsettings acct = res.GetDataObject<webintegrationsettings>();
                retVal.Add(acct);
            }

            return retVal;
        }

        private static IQuery _getAllActiveSSAccounts =
            Select
                .From<ssaccount>()
                .Where.Column(ssaccount.Columns.ACCOUNTSTATUS).Equals.ConstantValue((long)SsAccountStatus.Active)
                .EndQuery;

        public List<ssaccount> GetAllActiveAccounts()
        {
            List<ssaccount> retVal = new List<ssaccount>();

            var results = _dbContext.Execute(_getAllActiveSSAccounts);

            foreach (AggregateDataObject res in results)
            {
                ssaccount acct = res.GetDataObject<ssaccount>();
                retVal.Add(acct);
            }

            return retVal;
        }

        private static IQuery _getAllActiveSSAccountNums =
            Select
             .Columns(
                ssaccount.Columns.SSACCOUNTNUM,
                ssaccount.Columns.INSTITUTION
             )
             .From<ssaccount>()
             .Where.Column(ssaccount.Columns.ACCOUNTSTATUS).Equals.ConstantValue((long)SsAccountStatus.Active)
             .EndQuery;
        /// <summary>
        /// Maps each active account number to its institution, selecting only those two columns.
        /// Dictionary.Add throws if the same account number comes back twice.
        /// </summary>
        internal Dictionary<long, long> ActiveSSaccountNums()
        {
            var results = _dbContext.Execute(_getAllActiveSSAccountNums);
            Dictionary<long, long> retVal = new Dictionary<long, long>();

            foreach (AggregateDataObject res in results)
            {
                ssaccount acct = res.GetDataObject<ssaccount>();
                retVal.Add(acct.ssaccountnum, acct.institution);
            }
            return retVal;
        }

        internal void MarkDocumentForAdHocOCR(long documentID)
        {
            // Uses the document as the item number, with flags and process type set to zero, then
            // inserts the row at once.
            adhococr rec = new adhococr();
            rec.itemnum = documentID;
            rec.flags = 0;
            rec.processtype = 0;
            _dbContext.Insert(rec);
        }

        internal void SaveLogToDB(Common.Core.AuditEntryLog log, long userID)
        {
            // Copies the log fields into a new subserverlog row. The account ID goes into
            // extrainfo1 and the workstation ID into registernum.
            subserverlog RowToInsert = new subserverlog();

            RowToInsert.actionnum = log.Action;
            RowToInsert.extrainfo1 = log.AccountID;
            RowToInsert.messagetext = log.MessageText;
            RowToInsert.severityflag = log.SeverityFlag;
            RowToInsert.subactionnum = log.Subaction;
            RowToInsert.tracelvl = log.TraceLevel;
            RowToInsert.usernum = userID;
            // The log date is taken from the database clock, and .DateTime keeps its clock time
            // while dropping the offset.
            RowToInsert.logdate = _dbContext.GetDatabaseDateTimeOffset().DateTime;
            RowToInsert.registernum = log.WorkstationID;

            _dbContext.Insert(RowToInsert);
        }
    }
}
