using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using System.Globalization;

using Aspose.Email;

using Microsoft.Extensions.Logging;

using Meldanix;
using Meldanix.Logging;
using Meldanix.Data;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Utility;
using Meldanix.Common.Core.SubscriptionServer;
using Meldanix.Common.Core.SubscriptionServer.Data;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Security;
using Meldanix.Common.Core.WebIntegrations;
using Meldanix.Core.Audit;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.SubscriptionServer.Data;
using FenteLor;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using MailMessage = Aspose.Email.MailMessage;
using MailAddressCollection = Aspose.Email.MailAddressCollection;

namespace Meldanix.Core.SubscriptionServer
{
    public class Module : Meldanix.Core.Module
    {
        private static DatasourceLoader<Dictionary<long, SubscriptionList>> _loadAllSubscriptionsAndRules = new DatasourceLoader<Dictionary<long, SubscriptionList>>(loadAllSubscriptionsAndRules);
        private static DatasourceLoader<Dictionary<long, long>> _loadAllSSAccounts = new DatasourceLoader<Dictionary<long, long>>(loadAllSSAccounts);

        private const string WORD_DELIMITER = "\t";
        private const string PROPERTY_NAME_DELIMITER = ":";
        private const string COLLECTION_DELIMITER = "; ";
        private Session _session;
        private ProfileWriter _profileWriter;
        public Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// Creates a subscription server module object based on a database connection.
        /// </summary>
        public Module(Session session)
        {
            _session = session;
            _profileWriter = new ProfileWriter("Mailbox Importer", LogLevel.Information);
        }

      

        /// <summary>
        /// Populate the information for the uploaded email
        /// </summary>
        /// <param name="pageData">information for the email</param>
        /// <param name="accountID">account for the email</param>
        /// <param name="institutionID">institution for the email</param>
        /// <returns>name with the EDT and the oaketdtnum for it </returns>
        public SerialList<MailFile> FinishUploadEmail(PageData pageData, long accountID, long institutionID)
        {
            MailMessage email = null;
            SerialList<MailFile> files = new SerialList<MailFile>();

            try
            {
                email = MailMessage.Load(pageData.Stream);
                Subscription sub = FindSubscriptionForEmail(email, accountID);

                // With neither the email nor the attachment document type set, nothing is stored,
                // no batch is opened and the returned list is empty.
                if ((sub.EmailDocTypeID == 0) && (sub.AttachDocTypeID == 0))
                {
                    _profileWriter.Write("Email with subject '{0}' and its attachments skipped the archival process due to the flag on the action.", LogLevel.Information, email.Subject);
                    return files;
                }
                
                long batchID = 0;
                List<Attachment> attachments = new List<Attachment>();
                IllegalCharacterScrubOptions scrubOptions = IllegalCharacterScrubOptions.ScrubFileName | IllegalCharacterScrubOptions.ScrubExtension;
                CheckForAttachment(email, attachments, scrubOptions);

                if (sub.IncludeEmbeddedAttachments)
                {
                    FilterInlineAttachment(email, attachments, scrubOptions);
                }

                // The keywords are built once and cloned for the email and for each attachment.
                // attachmentNames collects one name keyword per attachment that passed the
                // filters, and the email gets all of them.
                KeywordRecord emailKeywords = CreateEmailKeywords(email, attachments, out KeywordList attachmentNames, accountID, sub);

                if (sub.EmailDocTypeID > 0)
                {
                    // batchID comes back from the email's storage so the attachments can join the
                    // same batch. It stays 0 when the email is skipped or no scan queue is used.
                    EmailDocTypeIDNotEmpty(email, pageData, sub, accountID, institutionID, emailKeywords, out batchID, files, attachmentNames);
                }
                else
                {
                    _profileWriter.Write("Email with subject '{0}' skipped the archival process due to the flag on the action.", LogLevel.Information, email.Subject);
                }

                if (attachments.Count > 0)
                {
                    // The attachments reuse, or create and update, the batch through the ref
                    // parameter. This must run before CloseBatch, or the attachments would land
                    // after the batch is closed.
                    ArchiveAttachments(email, sub, accountID, institutionID, emailKeywords, ref batchID, files, attachmentNames, attachments);
                }

                // This runs for every email that reaches this point, including when batchID is
                // still 0.
                CloseBatch(batchID);
            }
            finally
            {
                if (email != null)
                {
                    email.Dispose();
                    email = null;
                }
            }

            //Return the names of the mail and attachment files
            return files;
        }

        public long SaveEmail(PageData pageData, KeywordRecord mailKWs, Subscription subscription, long institutionID, long accountID, out long batchID)
        {
            long mailItemID = -1;
            batchID = 0;

            DocumentType mailItemType = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(subscription.EmailDocTypeID);
            if (mailItemType != null)
            {
                KeywordRecordList keywordRecords = new KeywordRecordList();
                keywordRecords.Add(mailKWs);

                // The rule name is stored as a keyword only when the subscription names a keyword
                // type and the email document type has a record type for it. A failed validation
                // is logged, and the email is still saved without it.
                if (subscription.RuleKeyTypeID > 0)//Apply rule name to KW
                {
                    KeywordRecordType keywordRecordType = KeywordRecordType.GetKeywordRecordTypeForKeywordType(mailItemType, subscription.RuleKeyTypeID);

                    if (keywordRecordType != null)
                    {
                        Keyword keyword = KeywordType.CreateKeyword(Session, subscription.RuleKeyTypeID);

                        if (keyword.TrySetNormalizedString(subscription.Name))
                        {
                            KeywordRecord ruleNameKeywordRecord = keywordRecordType.CreateKeywordRecord(Session);
                            ruleNameKeywordRecord.AddKeyword(keyword);
                            keywordRecords.Add(ruleNameKeywordRecord);
                        }
                        else
                        {
                            _profileWriter.Write("Unable to set rule '" + subscription.Name + "' name as keyword value due to failed validation.", LogLevel.Error);
                        }
                    }
                    else
                    {
                        _profileWriter.Write("Attempted to set rule name '" + subscription.Name + "' on keyword that does not exist for specified document type.", LogLevel.Warning);
                    }
                }

                Document doc = SaveItem(pageData, keywordRecords, mailItemType, subscription, institutionID, accountID);
                if (doc != null)
                {
                    // Only a stored document sets the batch ID and ID. Otherwise the ID stays -1
                    // and the batch ID stays 0.
                    batchID = doc.BatchID;
                    mailItemID = doc.ID;
                    SubscriptionServerLogItem.MailProcessorEmailArchive auditItem = AuditEntry.NewEntry<SubscriptionServerLogItem.MailProcessorEmailArchive>(Session);
                    auditItem.doc = doc;
                    auditItem.AccountId = accountID;
                    auditItem.ErrorMessage = auditItem.FormatMessage();
                    auditItem.Save();
                    _profileWriter.Write(auditItem.FormatMessage(), LogLevel.Information);
                }
            }

            return mailItemID;
        }

        public long SaveAttachment(PageData pageData, KeywordRecord mailKWs, Subscription subscription, long institutionID, long accountID, ref long batchID)
        {
            long attachmentID = -1;
            DocumentType attachmentType = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(subscription.AttachDocTypeID);
            if (attachmentType != null)
            {
                KeywordRecordList keywordRecords = new KeywordRecordList();
                keywordRecords.Add(mailKWs);

                // The current batch ID is passed in so the attachment joins the email's batch. The
                // ref parameter carries any newly created batch on to the next attachment.
                Document doc = SaveItem(pageData, keywordRecords, attachmentType, subscription, institutionID, accountID, batchID);
                if (doc != null)
                {
                    batchID = doc.BatchID;
                    attachmentID = doc.ID;

                    SubscriptionServerLogItem.MailProcessorEmailAttachmentArchive auditItem = AuditEntry.NewEntry<SubscriptionServerLogItem.MailProcessorEmailAttachmentArchive>(Session);
                    auditItem.doc = doc;
                    auditItem.AccountId = accountID;
                    auditItem.ErrorMessage = auditItem.FormatMessage();
                    auditItem.Save();
                    _profileWriter.Write(auditItem.FormatMessage(), LogLevel.Information);
                }
            }

            return attachmentID;
        }

        /// <summary>
        /// Grabs all the subscriptions (all subscriptionIDs and their detail)
        /// </summary>
        /// <returns>Nested dictionary of subscriptions and their rules. (Dictionary[AccountID][list of subscriptions in that account])</returns>
        public Dictionary<long, SubscriptionList> GetAllSubscriptions()
        {
            // The subscription map is loaded once per data source and cached under its cache key,
            // so rule edits appear only after that cache entry is refreshed.
            return CoreUtility.GetDatasourceCollection(Session.DataSourceName, _loadAllSubscriptionsAndRules, CacheKey.SubscriptionServerAccounts);
        }

        public Dictionary<long, long> GetAllActiveSSAccountNums()
        {
            return CoreUtility.GetDatasourceCollection(Session.DataSourceName, _loadAllSSAccounts, CacheKey.SubscriptionServerSSAccountNums);
        }

        public SubscriptionList GetSubscriptionsForAccountID(long accountID)
        {
             // Accounts with no subscriptions return null, and FindSubscriptionForEmail then falls
             // back to the default subscription.
             if(GetAllSubscriptions().TryGetValue(accountID, out SubscriptionList subs))
            {
                return subs;
            }
 
           return null;
        }

        /// <summary>
        /// Gets all the subscription accounts for a certain institution and workstation.
        /// </summary>
        /// <param name="institutionID"></param>
        /// <param name="workstationID"></param>
        /// <param name="getOnlyActiveAccounts"></param>
        /// <returns></returns>
        internal List<SubscriptionAccount> GetAccounts(long institutionID, long workstationID, bool getOnlyActiveAccounts)
        {
            DataAccess da = NewDataAccess();
            List<ssaccount> result = da.GetAccounts(workstationID, institutionID, getOnlyActiveAccounts);
            List<ssacctxwebintsettings> assignments = da.GetOAuthProfileAssignments();
            WebIntegrationSettingsList oauthProfiles = WebIntegrationSettingsList.GetWebIntegrationSettings(Session.DataSourceName);
            List<SubscriptionAccount> subscriptionAccounts = ConvertSubscriptionAccountDBtoBusinessObject(result);
            foreach (var acct in subscriptionAccounts)
            {
                // Only Google Workspace and Microsoft 365 accounts take client credentials from
                // their assigned web integration profile. Accounts without an assignment or
                // profile keep the values from the conversion.
                if (acct.ConnectionInfo.ServerType == EmailConnection.GoogleWorkspace || acct.ConnectionInfo.ServerType == EmailConnection.OneDriveMicrosoft365)
                {
                    var assignment = assignments.Find(x => x.ssaccountnum == acct.ID);
                    if (assignment != null)
                    {
                        var oAuthProfileSettings = oauthProfiles.Find(x => x.ID == assignment.webintsettingsnum);
                        if (oAuthProfileSettings != null)
                        {
                            acct.ConnectionInfo.ClientId = oAuthProfileSettings.ClientID;
                            acct.ConnectionInfo.ClientSecret = oAuthProfileSettings.ClientSecret;
                            acct.ConnectionInfo.PrivateKey = oAuthProfileSettings.PrivateKey;
                            // For these accounts the tenant ID is taken from the server address
                            // column.
                            acct.ConnectionInfo.TenantId = acct.ConnectionInfo.ServerAddress;
                        }
                    }
                }
            }
            return subscriptionAccounts;
        }

        public bool DoesAccountExist(long ssAcountID, long institutionID)
        {
            // This is true only if the account is in the active set and belongs to the given
            // institution.
            if (GetAllActiveSSAccountNums().TryGetValue(ssAcountID, out long foundInstitutionID))
            {
                return institutionID == foundInstitutionID;
            }
            return false;
        }

        public void WriteErrorToLog(AuditEntryLog log)
        {
            // The log's trace level is read as the log severity. Anything other than error or
            // warning is written at trace level.
            AuditTraceLevel mpLogSeverity = (AuditTraceLevel)log.TraceLevel;

            switch (mpLogSeverity)//Map SS log severity to our default ProfileWriter LogLevel severity
            {
                case AuditTraceLevel.Error:
                    _profileWriter.Write(log.ToString(), LogLevel.Error);
                    break;
                case AuditTraceLevel.Warning:
                    _profileWriter.Write(log.ToString(), LogLevel.Warning);
                    break;
                default:
                    _profileWriter.Write(log.ToString(), LogLevel.Trace);
                    break;
            }

            // Every entry is also saved to the database under the session user, whatever its
            // severity.
            NewDataAccess().SaveLogToDB(log, Session.User.ID); //Save to sslog table for MP console
        }

        /// <summary>
        /// Gets the UseLocalTime system property for Mail keywords
        /// </summary>
        /// <returns></returns>
        public bool UseLocalTime()
        {
            return SystemProperties.GetSystemProperties(Session.DataSourceName).UseLocalTimeForMailKeywords;
        }

        /// <summary>
        /// Converts the given DateTime to be in respect of the current value of UseLocalTime().
        /// If UseLocalTime() is true, this method will return the input value converted to
        /// the local timezone. If it is false, the input value will be converted to be
        /// a universal time.
        /// </summary>
        /// <returns></returns>
        public DateTime ConvertToSystemDateTimeProperty(DateTime dateTimeToConvert)
        {
            // Unspecified kinds can be problematic when converting,
            // so we assume the value was already in Utc time if the Kind is set to Unspecified.
            if (dateTimeToConvert.Kind == DateTimeKind.Unspecified)
                dateTimeToConvert = DateTime.SpecifyKind(dateTimeToConvert, DateTimeKind.Utc);

            // The system property is read on every call, so one email may be converted several
            // times, once per date keyword and once per date rule.
            if (UseLocalTime())
                return dateTimeToConvert.ToLocalTime();

            return dateTimeToConvert.ToUniversalTime();
        }

        /// <summary>
        /// Internal function to load all the Subscriptions (for each Account) and their rules from the datasource.
        /// </summary>
        /// <returns>Dictionary[AccountID][list of subscriptions and rules in that account]</returns>
        private static Dictionary<long, SubscriptionList> loadAllSubscriptionsAndRules(string datasourceName)
        {
            DataAccess da = new DataAccess(new DatabaseContext(datasourceName));  
            return da.GetAllSubscriptions();
        }

        private static Dictionary<long, long> loadAllSSAccounts(string datasourceName)
        {
            DataAccess da = new DataAccess(new DatabaseContext(datasourceName));
            return da.ActiveSSaccountNums();
        }

        private DataAccess NewDataAccess()
        {
            return new DataAccess(new DatabaseContext(Session.DataSourceName));
        }

        private void CloseBatch(long batchID)
        {
            DocumentRouter.TryImportAndTransitionToActiveScanProcess(Session, batchID, Meldanix.Common.Core.ImportSettings.RestartTimersAtEndOfImport | Meldanix.Common.Core.ImportSettings.ApplyDefaultKeywordsDuringBatchStorage | Meldanix.Common.Core.ImportSettings.TransitionsAndSalesAllowed);
        }

        /// <summary>
        /// Finds the first subscription that matches the email.
        /// </summary>
        /// <param name="message">mail to check</param>
        /// <param name="accountID">account the mail came from</param>
        /// <returns>subscriptionID to use to archive the email to</returns>
        private Subscription FindSubscriptionForEmail(MailMessage message, long accountID)
        {
            SubscriptionList list = GetSubscriptionsForAccountID(accountID);

            //If no subscriptions have been configured for this account, this flow archives all to the default item type.
            if (list == null)
            {
                _profileWriter.Write("No subscriptions found for account ID '{0}'", LogLevel.Warning, accountID);
                return Subscription.DefaultSubscription;
            }

            Subscription sub = null;
            // List order decides precedence. The first subscription whose rules match wins, even
            // if later ones would also match.
            foreach (Subscription s in list)
            {
                if (MessageMatchesSubscription(message, s))
                {
                    //The first matching subscription is used.
                    _profileWriter.Write("Subscription '{0}' matched for email with subject '{1}'", LogLevel.Information, s.Name, message.Subject);
                    sub = s;
                    break;
                }
            }

            //if we didn't find a matching subscription (no rules matched) then we will default it to the default itemtype.
            if (sub == null)
            {
                _profileWriter.Write("No subscriptions matched for email with subject '{0}'", LogLevel.Information, message.Subject);
                sub = Subscription.DefaultSubscription;
            }

            return sub;
        }

        /// <summary>
        /// Compares the mail to a subscription to determine whether it should be addressed by this subscription
        /// </summary>
        /// <param name="message">Mail message</param>
        /// <param name="sub">subscription the mail is being compared to</param>
        /// <returns>true if the subscription matches the message</returns>
        private bool MessageMatchesSubscription(MailMessage message, Subscription sub)
        {
            SubscriptionRuleList ruleList = sub.Rules;
            // A subscription with no rules never matches, so it can only be reached as the
            // fallback through DefaultSubscription.
            if (ruleList.Count < 1)
                return false;

            bool? ruleMatches = null;
            foreach (SubscriptionRule rule in ruleList)
            {
                bool currentRuleMatches = MessageMatchesRule(message, rule, sub);

                if (!ruleMatches.HasValue)
                    ruleMatches = currentRuleMatches;

                // The first rule's result seeds the running value, so combining it with itself
                // leaves it unchanged. Each later rule is folded in with its own connector.
                // Example: rules A (And), B (Or) with A true and B false: after A the value is
                // true and the And branch does not stop the loop; after B it is true | true, which
                // stays true.
                if (rule.Connector == RuleConnector.And)
                    ruleMatches = currentRuleMatches & ruleMatches;
                else
                    ruleMatches = currentRuleMatches | ruleMatches;

                //Can this be 'OR'ed or can this be 'AND'ed
                if (ruleMatches == true
                    && rule.Connector != RuleConnector.And)
                    break;

                if (ruleMatches == false
                    && rule.Connector == RuleConnector.And)
                    break;
            }

            // ruleMatches always has a value here, because the list holds at least one rule and
            // the first pass through the loop assigns it.
            return ruleMatches.Value;
        }

        /// <summary>
        /// Compares the passed message to the rule. 
        /// </summary>
        /// <param name="message">Mail message</param>
        /// <param name="rule">SubscriptionRule to be compared</param>
        /// <returns>Whether or not the message matches the rule</returns>
        private bool MessageMatchesRule(MailMessage message, SubscriptionRule rule, Subscription sub)
        {
            switch (rule.MailKeyTypeID)
            {
                case (long)SSKeywordValues.To:
                    return CompareToField(CreateListOfStringsFromField(message.To, false), rule.Comparison, rule.ValueToMatch);
                case (long)SSKeywordValues.ToAddress:
                    return CompareToField(CreateListOfStringsFromField(message.To, true), rule.Comparison, rule.ValueToMatch);
                case (long)SSKeywordValues.CC:
                    return CompareToField(CreateListOfStringsFromField(message.CC, false), rule.Comparison, rule.ValueToMatch);
                case (long)SSKeywordValues.CCAddress:
                    return CompareToField(CreateListOfStringsFromField(message.CC, true), rule.Comparison, rule.ValueToMatch);
                case (long)SSKeywordValues.BCC:
                    return CompareToField(CreateListOfStringsFromField(message.Bcc, false), rule.Comparison, rule.ValueToMatch);
                case (long)SSKeywordValues.From:
                    return CompareToField(CreateListOfStringsFromField(message.From, false), rule.Comparison, rule.ValueToMatch);
                case (long)SSKeywordValues.FromAddress:
                    return CompareToField(CreateListOfStringsFromField(message.From, true), rule.Comparison, rule.ValueToMatch);
                case (long)SSKeywordValues.Subject:
                    // The subject is trimmed before comparing, so leading and trailing spaces do
                    // not break EqualTo, StartsWith or EndsWith rules.
                    return CompareToField(message.Subject.Trim(), rule.Comparison, rule.ValueToMatch);
                case (long)SSKeywordValues.MessageID:
                    return CompareToField(message.MessageId, rule.Comparison, rule.ValueToMatch);
                case (long)SSKeywordValues.ReturnPath:
                    return CompareToField((message.ReversePath != null) ? message.ReversePath.ToString() : string.Empty, rule.Comparison, rule.ValueToMatch);
                case (long)SSKeywordValues.SendDate:
                    // The send date is converted under the same local-or-UTC setting as the stored
                    // keywords. Rules then compare against the same calendar day a user sees.
                    return CompareToField(ConvertToSystemDateTimeProperty(message.Date), rule.Comparison, rule.ValueToMatch);
                case (long)SSKeywordValues.State:
                    // The State keyword is always stored as "1", so rules on State compare against
                    // that fixed text.
                    return CompareToField(1.ToString(), rule.Comparison, rule.ValueToMatch);
                case (long)SSKeywordValues.Certified:
                    // Certified rules never match.
                    return false;
                case (long)SSKeywordValues.Attachments:
                    // Embedded images count toward the total only when the subscription includes
                    // them. This keeps the rule consistent with the attachment count keyword.
                    // Example: 2 attachments plus 3 linked resources give 5, or 2 when embedded
                    // attachments are excluded.
                    int numAttachments = message.Attachments.Count;
                    if (sub.IncludeEmbeddedAttachments && message.LinkedResources.Count > 0)
                    {
                        numAttachments += message.LinkedResources.Count;
                    }
                    return CompareToField(numAttachments, rule.Comparison, rule.ValueToMatch);
                default:
                    _profileWriter.Write("Unknown keyword value '{0}' configured for subscription '{1}'.'{2}'", LogLevel.Warning, rule.MailKeyTypeID, rule.SubscriptionID, rule.SeqNum);
                    return false;
            }
        }

        private List<String> CreateListOfStringsFromField(MailAddressCollection addressCollection, bool useAddressField)
        {
           // useAddressField chooses the address over the display name. Display names may be empty
           // for bare addresses.
           return (addressCollection.Select(p => useAddressField ? p.Address : p.DisplayName)).ToList();
        }

        private bool CompareToField(DateTime fieldToCompare, ComparisonOperator compOperator, string valueToMatch)
        {
            //valueToMatch will always be in this format unless it is a holding rule
            DateTime dateTimeToCompare = DateTime.ParseExact(valueToMatch, @"yyyyMMdd", CultureInfo.InvariantCulture);
            // Only the date part is compared, so any time on the matching day is equal. Example:
            // 2024-01-31 17:45 equals a rule value of "20240131".
            return CompareDateTimeValues(fieldToCompare.Date, compOperator, dateTimeToCompare);
        }

        private bool CompareToField(int fieldToCompare, ComparisonOperator compOperator, string valueToMatch)
        {
            // The count rule value is converted with the shared utility, so a non-numeric value
            // gives whatever that utility returns for bad input.
            int integerToCompare = OnBaseUtility.ConvertToInt32(valueToMatch);
            return CompareNumericalValues(fieldToCompare, compOperator, integerToCompare);
        }

        private bool CompareToField(IEnumerable<string> fieldToCompare, ComparisonOperator compOperator, string valueToMatch)
        {
            // An address field matches if any one recipient matches. With no recipients, Any
            // returns false, even for NotEqualTo.
            return fieldToCompare.Any(p => CompareStringValues(p, compOperator, valueToMatch));
        }

        private bool CompareToField(string fieldToCompare, ComparisonOperator compOperator, string valueToMatch)
        {
            return CompareStringValues(fieldToCompare, compOperator, valueToMatch);
        }

        /// <summary>
        /// helper function for comparing DateTimes
        /// </summary>
        /// <returns>boolean of whether or not it matched</returns>
        private bool CompareDateTimeValues(DateTime fieldToCompare, ComparisonOperator compOperator, DateTime valueToMatch)
        {
            // Operators that don't apply to dates, such as Contains, return false and never raise
            // an error.
            int comparisonValue = fieldToCompare.CompareTo(valueToMatch);

            if ((compOperator == ComparisonOperator.EqualTo) && (comparisonValue == 0))
                return true;

            if ((compOperator == ComparisonOperator.LessThan) && (comparisonValue < 0))
                return true;

            if ((compOperator == ComparisonOperator.GreaterThan) && (comparisonValue > 0))
                return true;

            if ((compOperator == ComparisonOperator.NotEqualTo) && (comparisonValue != 0))
                return true;

            return false;
        }

        /// <summary>
        /// helper function for comparing integers
        /// </summary>
        /// <returns>boolean of whether or not it matched</returns>
        private bool CompareNumericalValues(int fieldToCompare, ComparisonOperator compOperator, int valueToMatch)
        {
            if ((compOperator == ComparisonOperator.GreaterThan) && (fieldToCompare > valueToMatch))
                return true;

            if ((compOperator == ComparisonOperator.EqualTo) && (fieldToCompare == valueToMatch))
                return true;

            if ((compOperator == ComparisonOperator.LessThan) && (fieldToCompare < valueToMatch))
                return true;

            if ((compOperator == ComparisonOperator.NotEqualTo) && (fieldToCompare != valueToMatch))
                return true;

            return false;
        }

        private bool CompareStringValues(string fieldToCompare, ComparisonOperator compOperator, string valueToMatch)
        {
            // All string operators ignore case under the invariant culture. Operators that don't
            // apply to strings, such as LessThan, fall through to false.
            if ((compOperator == ComparisonOperator.StartsWith) && fieldToCompare.StartsWith(valueToMatch, StringComparison.InvariantCultureIgnoreCase))
                return true;

            if ((compOperator == ComparisonOperator.EndsWith) && fieldToCompare.EndsWith(valueToMatch, StringComparison.InvariantCultureIgnoreCase))
                return true;

            if ((compOperator == ComparisonOperator.Contains) && fieldToCompare.Contains(valueToMatch, StringComparison.InvariantCultureIgnoreCase))
                return true;

            if ((compOperator == ComparisonOperator.EqualTo) && (fieldToCompare.Equals(valueToMatch, StringComparison.InvariantCultureIgnoreCase)))
                return true;

            if ((compOperator == ComparisonOperator.NotEqualTo) && (!fieldToCompare.Equals(valueToMatch, StringComparison.InvariantCultureIgnoreCase)))
                return true;

            return false;
        }

        /// <summary>
        /// Formats the value so that it can be used for a specific keyword type.
        /// Note: if the value is localized, the localized form of the value will
        ///       need to be passed in. Localization will NOT be performed within this method.
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="keywordValue"></param>
        /// <returns></returns>
        private void FormatKeywordValue(Keyword keyword, string keywordValue)
        {
            // Null or empty values leave the keyword unset, but callers still add it to the
            // record.
            if (StringUtils.IsNotNullOrEmpty(keywordValue))
            {
                if (keyword.CurrencyFormatID != 0)
                {
                    keyword.CurrencyFormat = (Meldanix.Common.Core.CurrencyFormat)Session.CurrencyFormatProvider.GetCurrencyFormatByID(keyword.CurrencyFormatID);
                }

                if ((keyword.DataType == KeywordDataType.Currency) || (keyword.DataType == KeywordDataType.Numeric))
                {
                    // Commas become dots for numeric and currency values. Example: "12,50" becomes
                    // "12.50". A thousands separator such as "1,234.5" becomes "1.234.5".
                    keywordValue = keywordValue.Replace(',', '.');
                }
                else if ((keyword.DataType == KeywordDataType.Date) || (keyword.DataType == KeywordDataType.DateTime))
                {
                    // Dates that parse are rewritten in the standard date or date-time format.
                    // Values that do not parse are passed through unchanged and may then fail
                    // validation.
                    if (DateTime.TryParse(keywordValue, out DateTime date))
                    {
                        DateTimeFormat dateFormat;
                        if (keyword.DataType == KeywordDataType.Date)
                        {
                            dateFormat = DateTimeFormat.DateStandard;
                        }
                        else
                        {
                            dateFormat = DateTimeFormat.DateTimeLongStandard;
                        }
                        keywordValue = date.ToString(DateTimeFormatUtility.GetDateFormatString(dateFormat));
                    }
                }

                // Over-long values are cut to the keyword type's maximum length instead of being
                // rejected. Example: a 300-character subject with a limit of 250 keeps its first
                // 250 characters.
                if (keyword.KeywordType.MaximumLength < keywordValue.Length)
                {
                    var maxLength = (int)keyword.KeywordType.MaximumLength;
                    var originalLength = keywordValue.Length;
                    var truncatedValue = keywordValue.Substring(0, maxLength);
                    _profileWriter.Write("Value for keyword '{0}' was truncated from length {1} ('{2}') to {3} ('{4}').", 
                        LogLevel.Warning, 
                        keyword.KeywordType.Name, 
                        originalLength, 
                        keywordValue, 
                        maxLength, 
                        truncatedValue);
                    
                    keywordValue = truncatedValue;
                }

                // Item and line types take the localized form. All other types take the normalized
                // form set up above.
                if ((keyword.DataType == KeywordDataType.Item) || (keyword.DataType == KeywordDataType.Line))
                {
                    if (!keyword.TrySetLocalizedString(keywordValue))
                    {
                        // The failure message is written unless the keyword is security masked and
                        // the user lacks permission to modify masked keywords. This keeps masked
                        // values out of the log for those users.
                        if (!keyword.KeywordType.IsSecurityMasked || User.AccessPermissions(Session, ClientPrivilege.ModifySecurityMaskedKeywords))
                            _profileWriter.Write("Value '{0}' could not be set on keyword type #{1}. Attempted format: '{2}'", LogLevel.Error, keywordValue, keyword.KeywordType.ID, keyword.DataType.ToString());
                        // After a failed set the keyword is left as created, and the caller still
                        // adds it to the record.
                        return;
                    }
                }
                else if (!keyword.TrySetNormalizedString(keywordValue))
                {
                    if (!keyword.KeywordType.IsSecurityMasked || User.AccessPermissions(Session, ClientPrivilege.ModifySecurityMaskedKeywords))
                        _profileWriter.Write("Value '{0}' could not be set on keyword type #{1}. Attempted format: '{2}'", LogLevel.Error, keywordValue, keyword.KeywordType.ID, keyword.DataType.ToString());
                }
            }
        }

        /// <summary>
        /// Creates the default EDT keywords
        /// </summary>
        /// <param name="message">file that was processed</param>
        /// <param name="attachments">Files attached to the mail message.</param>
        /// <param name="attachmentKeywords">Keyword Collection of the attachment keywords for the mail message</param>
        /// <param name="accountID">Account the message came from</param>
        /// <param name="sub">subscription information for the message</param>
        /// <returns>EDT keywords to create when storing it</returns>
        private KeywordRecord CreateEmailKeywords(MailMessage message, List<Attachment> attachments, out KeywordList attachmentKeywords, long accountID, Subscription sub)
        {
            attachmentKeywords = new KeywordList();
            KeywordRecord record = KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(Session);
            // The date string is computed once and used for both the date and the date-time
            // keywords, so they never disagree. It uses the current culture's default format,
            // which FormatKeywordValue parses back.
            string stringDateTimeToUse = ConvertToSystemDateTimeProperty(message.Date).ToString();

            AssignMailFromKeyword(message,record);
            AssignMailFromAddressKeyword(message, record);
            AssignMailToKeyword(message,record);
            AssignMailCCKeyword(message, record);
            AssignMailBccKeyword(message, record);
            AssignMailSubjectKeyword(message,record,accountID);
            AssignMailMessageIDKeyword(message,record,accountID);
            AssignReturnPathKeyword(message,record);
            AssignMailDateKeyword(message, record, stringDateTimeToUse);
            AssignMailDateTimeKeyword(record, stringDateTimeToUse);
            AssignMailStateKeyword(record);
            AssignMailCertifiedKeyword(record);
            // The attachment count keyword goes on the shared record. Attachment name keywords go
            // only into attachmentKeywords, so the caller chooses where each name ends up.
            CreateKeyWordForAttachments(message,record,attachments,attachmentKeywords, sub);

            return record;
        }

        /// <summary>
        /// Assigns the mail from (display name) keyword to the keyword record. It will assign the address
        /// if the display name does not exist. Also, it will assume that the from keyword can have
        /// one value.
        /// </summary>
        /// <param name="message">message being processed for keywords</param>
        /// <param name="record">keyword record being populated</param>
        private void AssignMailFromKeyword(MailMessage message, KeywordRecord record)
        {
            KeywordType keywordType = KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.MailFrom);
            Keyword keyword = keywordType.CreateKeyword(Session);

            if (message.From != null)
            {

                if (!string.IsNullOrEmpty(message.From.DisplayName))
                {
                    FormatKeywordValue(keyword, message.From.DisplayName);
                }
                else
                {
                    FormatKeywordValue(keyword, message.From.Address);
                }
            }
            else
            {
                FormatKeywordValue(keyword, string.Empty);
            }
            record.AddKeyword(keyword);

        }

        /// <summary>
        /// Assigns the mail from address keyword to the keyword record. 
        /// </summary>
        /// <param name="message">message being processed for keywords</param>
        /// <param name="record">keyword record being populated</param>
        private void AssignMailFromAddressKeyword(MailMessage message, KeywordRecord record)
        {
            // Assign Mail From Address Keyword
            KeywordType keywordType = KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.MailFromAddress);
            Keyword keyword = keywordType.CreateKeyword(Session);
            FormatKeywordValue(keyword, (message.From == null) ? string.Empty : message.From.Address);
            record.AddKeyword(keyword);
        }

        /// <summary>
        /// Assigns the mail to (display name) keyword to the keyword record. It will assign the address
        /// if the display name does not exist. Also, it will assume that the display name keyword can
        /// have multiple values.
        /// </summary>
        /// <param name="message">message being processed for keywords</param>
        /// <param name="record">keyword record being populated</param>
        private void AssignMailToKeyword(MailMessage message, KeywordRecord record)
        {
            // Each recipient adds two keywords: a display name, or the address when there is none,
            // plus the address itself.
            foreach (MailAddress ma in message.To)
            {
                KeywordType keywordType = KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.MailTo);
                Keyword keyword = keywordType.CreateKeyword(Session);

                if (!string.IsNullOrEmpty(ma.DisplayName))
                {
                    FormatKeywordValue(keyword, ma.DisplayName);
                }
                else
                {
                    FormatKeywordValue(keyword, ma.Address);
                }
                record.AddKeyword(keyword);

                // Assign Mail To Address Keyword
                keywordType = KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.MailToAddress);
                keyword = keywordType.CreateKeyword(Session);
                FormatKeywordValue(keyword, ma.Address);
                record.AddKeyword(keyword);
            }
        }

        /// <summary>
        /// Assigns the mail cc (display name) keyword to the keyword record. It will assign the address
        /// if the display name does not exist. Also, it will assume that the display name keyword can
        /// have multiple values.
        /// </summary>
        /// <param name="message">message being processed for keywords</param>
        /// <param name="record">keyword record being populated</param>
        private void AssignMailCCKeyword(MailMessage message, KeywordRecord record)
        {
            foreach (MailAddress ma in message.CC)
            {
                KeywordType keywordType = KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.MailCC);
                Keyword keyword = keywordType.CreateKeyword(Session);

                if (!string.IsNullOrEmpty(ma.DisplayName))
                {
                    FormatKeywordValue(keyword, ma.DisplayName);
                }
                else
                {
                    FormatKeywordValue(keyword, ma.Address);
                }

                record.AddKeyword(keyword);

                // Assign Mail CC Address Keyword
                keywordType = KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.MailCCAddress);
                keyword = keywordType.CreateKeyword(Session);
                FormatKeywordValue(keyword, ma.Address);
                record.AddKeyword(keyword);
            }
        }

        /// <summary>
        /// Assigns the mail bcc (display name) keyword to the keyword record. Also, it will assume
        /// that the display name keyword can have multiple values.
        /// </summary>
        /// <param name="message">message being processed for keywords</param>
        /// <param name="record">keyword record being populated</param>
        private void AssignMailBccKeyword(MailMessage message, KeywordRecord record)
        {
            foreach (MailAddress ma in message.Bcc)
            {
                KeywordType keywordType = KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.MailBCC);
                Keyword keyword = keywordType.CreateKeyword(Session);

                // Bcc stores only the display name, with no fallback to the address. Bare
                // addresses therefore give an empty value that is left unset.
                FormatKeywordValue(keyword, ma.DisplayName);
                record.AddKeyword(keyword);
            }

        }

        /// <summary>
        /// Assigns the mail subject keyword to the keyword record. Also, it will assume that the subject
        /// keyword can have multiple values.
        /// </summary>
        /// <param name="message">message being processed for keywords</param>
        /// <param name="record">keyword record being populated</param>
        private void AssignMailSubjectKeyword(MailMessage message, KeywordRecord record, long accountID)
        {
            KeywordType keywordType = KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.MailSubject);
            Keyword keyword = keywordType.CreateKeyword(Session);
            // Line breaks from folded subject headers are removed so the keyword holds a single
            // line.
            string subject = message.Subject.Replace("\r", string.Empty);
            subject = subject.Replace("\n", string.Empty);
            FormatKeywordValue(keyword, subject);
            record.AddKeyword(keyword);
        }

        /// <summary>
        /// Assigns the mail message id keyword to the keyword record. Also, it will assume that the message id
        /// keyword can have multiple values.
        /// </summary>
        /// <param name="message">message being processed for keywords</param>
        /// <param name="record">keyword record being populated</param>
        private void AssignMailMessageIDKeyword(MailMessage message, KeywordRecord record, long accountID)
        {
            KeywordType keywordType = KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.MailMsgID);
            Keyword keyword = keywordType.CreateKeyword(Session);
            
            // Check to see if the mail message has a MessageId
            if (string.IsNullOrEmpty(message.MessageId))
            {
                // Create audit for this situation
                SubscriptionServerLogItem.MailProcessorEmailNoMessageID auditItem = AuditEntry.NewEntry<SubscriptionServerLogItem.MailProcessorEmailNoMessageID>(Session);
                auditItem.Subject = message.Subject;
                auditItem.ExtraInfo1 = accountID;
                auditItem.Save();
            }
            
            FormatKeywordValue(keyword, message.MessageId);
            record.AddKeyword(keyword);
        }

        /// <summary>
        /// Assigns the mail return path keyword to the keyword record. 
        /// </summary>
        /// <param name="message">message being processed for keywords</param>
        /// <param name="record">keyword record being populated</param>
        private void AssignReturnPathKeyword(MailMessage message, KeywordRecord record)
        {
            KeywordType keywordType = KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.ReturnPath);
            Keyword keyword = keywordType.CreateKeyword(Session);
            // Return path uses the display name of the reverse path, while rule matching uses its
            // full string form.
            FormatKeywordValue(keyword, (message.ReversePath != null) ? message.ReversePath.DisplayName : string.Empty);
            record.AddKeyword(keyword);
        }

        /// <summary>
        /// Assigns the mail date keyword to the keyword record. 
        /// </summary>
        /// <param name="message">message being processed for keywords</param>
        /// <param name="record">keyword record being populated</param>
        private void AssignMailDateKeyword(MailMessage message, KeywordRecord record, string stringDateTimeToUse)
        {
            KeywordType keywordType = KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.MailDate);
            Keyword keyword = keywordType.CreateKeyword(Session);
            FormatKeywordValue(keyword, stringDateTimeToUse);
            record.AddKeyword(keyword);
        }

        /// <summary>
        /// Assigns the mail date time keyword to the keyword record. 
        /// </summary>
        /// <param name="record">keyword record being populated</param>
        private void AssignMailDateTimeKeyword(KeywordRecord record, string stringDateTimeToUse)
        {
            KeywordType keywordType = KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.MailDateTime);
            Keyword keyword = keywordType.CreateKeyword(Session);
            FormatKeywordValue(keyword, stringDateTimeToUse);
            record.AddKeyword(keyword);
        }

        /// <summary>
        /// Assigns the mail state keyword to the keyword record. 
        /// </summary>
        /// <param name="record">keyword record being populated</param>
        private void AssignMailStateKeyword(KeywordRecord record)
        {
            KeywordType keywordType = KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.State);
            Keyword keyword = keywordType.CreateKeyword(Session);
            FormatKeywordValue(keyword, "1");
            record.AddKeyword(keyword);
        }

        /// <summary>
        /// Assign the mail certified keyword to the keyword record. 
        /// </summary>
        /// <param name="record">keyword record being populated</param>
        private void AssignMailCertifiedKeyword(KeywordRecord record)
        {
            KeywordType keywordType = KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.EMailCertificationStatus);
            // The certification keyword is always added with no value.
            Keyword keyword = keywordType.CreateKeyword(Session);
            record.AddKeyword(keyword);
        }

        /// <summary>
        /// Adds the Attachment Count keyword plus the attachment name keywords to the email and attachment
        /// keyword collections. Based on the default keywords passed in.
        /// </summary>
        /// <param name="message">Mail message</param>
        /// <param name="record">Keyword records for the mail item</param>
        /// <param name="attachments">Attachments that are being archived</param>
        /// <param name="attachmentKeywords">Attachment Keywords to be used when transferring</param>
        private void CreateKeyWordForAttachments(MailMessage message, KeywordRecord record, List<Attachment> attachments, KeywordList attachmentKeywords, Subscription sub)
        {
            var attachmentCount = 0;
            if (message.Attachments != null)
            {
                attachmentCount += message.Attachments.Count;
            }
            // This count follows the raw message collections, not the filtered list. Attachments
            // dropped for bad names are still counted.
            if (sub.IncludeEmbeddedAttachments && message.LinkedResources != null)
            {
                attachmentCount += message.LinkedResources.Count;
            }

            KeywordType keywordType = KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.MailAttachmentCount);
            Keyword keyword = keywordType.CreateKeyword(Session);
            FormatKeywordValue(keyword, attachmentCount.ToString());
            record.AddKeyword(keyword);//Set the attachment count keyword, for MULTI email EDTs

            // Assign Mail Attachment Name Keyword
            foreach (Attachment attachment in attachments)
            {
                Keyword attachmentKeyword = CreateAttachmentNameKeyword(attachment.Name);
                attachmentKeywords.Add(attachmentKeyword);
            }
        }

        /// <summary>
        /// Creates an attachment name keyword based on the passed in name.
        /// The keyword value abides by all of the keyword settings (max length, etc.).
        /// </summary>
        /// <param name="attachmentName">Name of the attachment</param>
        /// <returns>Name keyword that was created</returns>
        private Keyword CreateAttachmentNameKeyword(string attachmentName)
        {
            long mailAttachmentNameID = 76;
            // The attachment name keyword type is looked up by a fixed ID, not through the system
            // keyword lookup used for the other mail keywords.
            Keyword keyword = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(mailAttachmentNameID).CreateKeyword(Session);
            FormatKeywordValue(keyword, attachmentName);
            return keyword;
        }

        /// <summary>
        /// Appends an extension to a filename. If the filename does not have an extension, the extension of the
        /// content type name will be applied to the filename. If the extension could not be determined, the
        /// document type we are archiving to will be used to get an appropriate extension.
        /// </summary>
        /// <param name="fileName">Name of the file, this will be the out parameter of the method.</param>
        /// <param name="contentTypeName">The name of the content type of the attachment.</param>
        /// <param name="docTypeID">The ID of the document type that the file is going into</param>
        private void AddExtensionToFileName(ref string fileName, string contentTypeName, long docTypeID)
        {
            if (fileName != null)
            {
                string newFileName = string.Empty;
                var scrubOptions = IllegalCharacterScrubOptions.ScrubFileName | IllegalCharacterScrubOptions.ScrubExtension;
                // The scrubbed name is used as the file name. Both the return value and the out
                // value are written to the same variable.
                newFileName = FileAndPathNameIllegalCharUtility.CreateSafeFileName(fileName, out newFileName, scrubOptions);
                fileName = newFileName;
                _profileWriter.Write("File name '{0}' has been scrubbed for illegal characters.", LogLevel.Debug, fileName);
            }


            // The extension is taken first from the content type name, and only then from the
            // target document type's file type. Example: "invoice" with content type name
            // "invoice.pdf" becomes "invoice.pdf".
            if (!Path.HasExtension(fileName))
            {
                string fileExtension;
                if (contentTypeName != "" && Path.HasExtension(contentTypeName))
                {
                    fileExtension = System.IO.Path.GetExtension(contentTypeName);
                    fileName += fileExtension;
                    _profileWriter.Write("File name '{0}' did not have an extension. File extension applied based on the content type name.", LogLevel.Warning, fileName, fileExtension);
                }
                else
                {
                    DocumentType doctype = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(docTypeID);
                    fileName += "." + doctype.FileType.Extension;
                    _profileWriter.Write("File name '{0}' does not have an extension. Default extension of '{1}' was added.", LogLevel.Warning, fileName, doctype.FileType.Extension);

                }
            }
        }

        /// <summary>
        /// Stores the content and metadata of the mail item, based on the rule setup for the appropriate queue
        /// </summary>
        /// <param name="pageData"></param>
        /// <param name="keywordRecords"></param>
        /// <param name="docType"></param>
        /// <param name="subscription"></param>
        /// <param name="institutionID"></param>
        /// <param name="accountID"></param>
        /// <param name="batchID"></param>
        private Document SaveItem(PageData pageData, KeywordRecordList keywordRecords, DocumentType docType,
            Subscription subscription, long institutionID, long accountID, long batchID = 0)
        {
            Document doc = null;
            long fileTypeID = docType.FileTypeID;
            Dictionary<string, ExtensionToFileTypeMimeType> map = ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap(Session.DataSourceName);
            string extension = pageData.GeneralProperties.Extension.Replace(".", string.Empty);
            // If the incoming extension is in the map, that file type replaces the document type's
            // default. Example: "txt" after SaveAsPlainText maps to whatever file type the map has
            // for "txt". The leading dot is stripped first because the map keys have no dot.
            if (map.TryGetValue(extension, out var value))
            {
                fileTypeID = value.FileTypeID;
            }
            FileType fileType = FileType.GetFileTypesForSystem(Session.DataSourceName).Find(fileTypeID);

            StorageProvider storage = new StorageProvider(Session);

            DocumentStorageProperties properties = new DocumentStorageProperties();
            // This institution ID is used to work out security profile settings for the
            // subscription server user.
            properties.SystemProperties.InstitutionIDForSuperUser = institutionID;//This ID is used for calculating security profile settings, for the ss user.
            properties.DocumentProperties.DocumentType = docType;
            properties.SystemProperties.FileType = fileType;
            properties.KeywordProperties.KeywordRecords = keywordRecords;
            properties.KeywordProperties.ApplyDefaultKeywords = true;

            if (subscription.ScanQueueID > 0)
            {
                ScanQueue scanQueue = ScanQueue.GetScanQueues(Session.DataSourceName).Find(subscription.ScanQueueID);

                if (scanQueue != null)
                {
                    // The batch stays open while the email and its attachments are stored one by
                    // one. FinishUploadEmail closes it later through CloseBatch.
                    properties.BatchProperties.CloseBatch = false;
                    // The first stored item creates the batch. Later items pass the batch ID they
                    // got back so they join it.
                    if (batchID == 0)
                        properties.BatchProperties.CreateBatch = true;
                    else
                        properties.BatchProperties.BatchID = batchID;

                    properties.BatchProperties.ScanQueue = scanQueue;

                    // set the document status to offline if ScanFullIndex is false
                    if (!subscription.ScanFullIndex)
                    {
                        properties.DocumentProperties.DocumentStatus = Meldanix.DocumentStatus.Offline;
                    }

                    // Workflow is skipped when the scan queue does not start it.
                    if (!scanQueue.InitiateWorkflow)
                    {
                        properties.StorageOptions |= StorageOptions.SkipWorkflow;
                    }
                }
            }

            // Storing runs with document-type store privilege checks overridden, so the session
            // user does not need StoreDocuments rights on the target type.
            using (var overridePrivilege = _session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.StoreDocuments))
            {
                try
                {
                    doc = storage.StoreNewDocument(pageData, properties);
                }
                catch (Exception exception)
                {
                    //Retry failed emails as TXT filetype doc
                    _profileWriter.Write(exception.Message, LogLevel.Error);
                    // On any storage exception the item is retried once as a text file. The ref
                    // extension is updated to the text extension when that retry is attempted.
                    doc = RetrySavingInTextFormat(storage, pageData, properties, accountID, fileType.ID, ref extension);
                }
            }

            if (doc != null)
            {
                if (doc.BatchID > 0)
                {
                    _profileWriter.Write("Document with ID {0} was added to batch with ID {1}", LogLevel.Information, doc.ID, doc.BatchID);
                }

                // Appending versions and switching renditions are allowed without type privileges
                // for the whole OCR block.
                using (var overridePrivilege = _session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.AppendNewVersion, DocumentPrivilege.SwitchDefaultRendition }))
                {
                    // OCR is only queued for documents whose latest default rendition is an image
                    // file type, and only when the subscription asks for it.
                    if (subscription.OCRImageAttachments && ValidOCRFileType(doc.DefaultRenditionOfLatestRevision.FileType))
                    {
                        if (TryAddDocumentToAdHocOCR(doc))
                        {
                            _profileWriter.Write("Document with ID {0} was added to AdHoc OCR ", LogLevel.Information, doc.ID);
                        }
                        else
                        {
                            _profileWriter.Write("Failed to add item '{0}' with name '{1}' to ad hoc OCR", LogLevel.Error, doc.ID, doc.NameLocalized);
                        }
                    }
                }
            }

            return doc;
        }

        /// <summary>
        /// This will attempt to store the subscription document type in text format as a last ditch effort to avoid 
        /// errors in the log file: “Read Emails from Mail Folder failed with error: Failed to archive mail message“ due to incompatible file format for selected subscription doctype (ex. EML extension in Email DT).
        /// </summary>
        /// <param name="storage"></param>
        /// <param name="pageData"></param>
        /// <param name="properties"></param>
        /// <returns></returns>
        private Document RetrySavingInTextFormat(StorageProvider storage, PageData pageData, DocumentStorageProperties properties, long accountID, long fileTypeID, ref string oldExtension)
        {
            Document retryDoc = null;

            // If the file type already is text there is nothing further to fall back to, and null
            // is returned.
            if (fileTypeID != (long)Meldanix.FileTypes.TEXT)
            {
                try
                {
                    _profileWriter.Write("Failed to archive the file in '{0}' format. We will try to default it to text format.", LogLevel.Error, oldExtension);

                    // Both the file type and the page extension are switched, so the stored
                    // document and the audit agree on the new extension.
                    properties.SystemProperties.FileType = FileType.FromID(Session.DataSourceName, Meldanix.FileTypes.TEXT);
                    pageData.GeneralProperties.Extension = properties.SystemProperties.FileType.Extension;

                    var auditItem = AuditEntry.NewEntry<SubscriptionServerLogItem.MailProcessorChangeExtension>(Session);
                    auditItem.OldExtension = oldExtension;
                    auditItem.NewExtension = pageData.GeneralProperties.Extension;
                    auditItem.ExtraInfo1 = accountID;
                    auditItem.Save();

                    oldExtension = pageData.GeneralProperties.Extension;

                    // A second failure is logged and swallowed, so the caller sees a null document
                    // and not an exception.
                    retryDoc = storage.StoreNewDocument(pageData, properties);
                }
                catch (Exception ex)
                {
                    _profileWriter.Write(ex.ToString(), LogLevel.Error);
                    _profileWriter.Write("Failed to default the file to text format. Error message: '{0}'", LogLevel.Error, ex.Message);
                }
            }
            else
            {
                _profileWriter.Write("Failed to archive file to text format and there is nothing we can default it to.", LogLevel.Error);
            }

            return retryDoc;
        }

        private string removeIllegalCharacters(string fileName)
        {
            return PackageUtils.CreateSafeFileName(fileName);
        }

        /// <summary>
        /// Classifies a document for Ad Hoc OCR
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private bool TryAddDocumentToAdHocOCR(Document document)
        {
            bool returnValue = false;

            // A document is marked for ad hoc OCR only when its type still allows renditions and
            // the text search product is licensed. Otherwise false is returned and a warning is
            // logged.
            if (!document.DocumentType.Options.Renditionable)
            {
                _profileWriter.Write("Document Type {0} is no longer configured for renditions. This document cannot be sent to OCR.", LogLevel.Warning, document.DocumentType.NameLocalized);
            }
            else if (!Meldanix.Core.License.LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicensed(ProductType.TextSearch))
            {
                _profileWriter.Write("This option requires a proper OCR license!", LogLevel.Warning);
            }
            else
            {
                this.NewDataAccess().MarkDocumentForAdHocOCR(document.ID);
                returnValue = true;
            }

            return returnValue;
        }

        private bool ValidOCRFileType(FileType fileType)
        {
            // Only image display types count as OCR candidates. Every other display type returns
            // false.
            switch (fileType.DisplayType)
            {
                case DisplayType.Image:   //TIFF
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Eagerly converts a collection of Subscription Server Subscription DB classes into Business objects.
        /// </summary>
        internal static SubscriptionList ConvertSubscriptionDBtoBusinessObject(IEnumerable<subscriptiontable> subscriptions)
        {
            SubscriptionList result = new SubscriptionList();

            foreach (subscriptiontable subscription in subscriptions)
            {
                Subscription newSub = ConvertSubscriptionDBtoBusinessObject(subscription);
                result.Add(newSub);
            }

            return result;
        }

        /// <summary>
        /// Converts a Subscription Server DB class into a business object.
        /// </summary>
        internal static Subscription ConvertSubscriptionDBtoBusinessObject(subscriptiontable sub)
        {
            Subscription s = new Subscription();
            s.ID = sub.subscriptionnum;
            s.Name = sub.subscriptionname;
            s.EmailDocTypeID = sub.itemtypenum;
            s.AttachDocTypeID = sub.attachitemtypenum;
            s.RuleKeyTypeID = sub.keytypenum;
            s.ScanQueueID = sub.queuenum;
            s.OCRImageAttachments = FlagUtility.IsFlagSet(sub.ssflags, SubscriptionFlags.OCR);
            s.ScanFullIndex = FlagUtility.IsFlagSet(sub.ssflags, SubscriptionFlags.ScanFullIndex);
            s.SaveAsPlainText = FlagUtility.IsFlagSet(sub.ssflags, SubscriptionFlags.SaveAsPlainText);
            // The stored flag is negative, so embedded attachments are included unless it is set.
            s.IncludeEmbeddedAttachments = !FlagUtility.IsFlagSet(sub.ssflags, SubscriptionFlags.DoNotIncludeEMbeddedAttachments);
            return s;
        }

        /// <summary>
        /// Eagerly converts a collection of Subscription Server Rules DB classes into Business objects.
        /// </summary>
        internal static SubscriptionRuleList ConvertSubscriptionRuleDBtoBusinessObject(IEnumerable<ssrules> rules)
        {
            SubscriptionRuleList result = new SubscriptionRuleList();

            foreach (ssrules rule in rules)
            {
                SubscriptionRule newRule = ConvertSubscriptionRuleDBtoBusinessObject(rule);
                result.Add(newRule);
            }

            return result;
        }

        /// <summary>
        /// Converts a Subscription Server Rule DB class into a business object.
        /// </summary>
        internal static SubscriptionRule ConvertSubscriptionRuleDBtoBusinessObject(ssrules r)
        {
            SubscriptionRule s = new SubscriptionRule();
            s.Comparison = (ComparisonOperator)r.booleanop;
            s.Connector = (RuleConnector)r.connector;
            s.MailKeyTypeID = r.keytypenum;
            s.SeqNum = r.seqnum;
            s.SubscriptionID = r.subscriptionnum;
            s.ValueToMatch = r.keycompare;
            return s;
        }

        /// <summary>
        /// Converts a Subscription Server Account DB class into a Business Object.
        /// </summary>
        internal static SubscriptionAccount ConvertSubscriptionAccountDBtoBusinessObject(ssaccount acc)
        {
            SubscriptionAccount retVal = new SubscriptionAccount();
            MailServerConnectionInfo serverInfo = new MailServerConnectionInfo();
            // The encrypted password is stored across three columns and joined back in order.
            serverInfo.EncryptedPassword = acc.mailacctpassword + acc.mailaccountpassword2 + acc.mailaccountpassword3;
            serverInfo.Port = acc.portnum;
            serverInfo.ServerAddress = acc.serveraddress;
            // The flags are checked in this order, and the first one set wins. Without any of them
            // the account is treated as IMAP.
            if (FlagUtility.IsFlagSet(acc.flags, SubscriptionAccountFlags.Pop3))
            {
                serverInfo.ServerType = EmailConnection.Pop3;
            }
            else if (FlagUtility.IsFlagSet(acc.flags, SubscriptionAccountFlags.AppendToMsgFolder))
            {
                serverInfo.ServerType = EmailConnection.ImapAppend;
            }
            else if (FlagUtility.IsFlagSet(acc.flags, SubscriptionAccountFlags.GoogleWorkspace))
            {
                serverInfo.ServerType = EmailConnection.GoogleWorkspace;
            }
            else if (FlagUtility.IsFlagSet(acc.flags, SubscriptionAccountFlags.OneDriveMicrosoft365))
            {
                serverInfo.ServerType = EmailConnection.OneDriveMicrosoft365;
            }
            else
            {
                serverInfo.ServerType = EmailConnection.Imap;
            }
            serverInfo.UserName = acc.mailacctusername;
            serverInfo.UseSSL = FlagUtility.IsFlagSet(acc.flags, SubscriptionAccountFlags.UseSSL);
            serverInfo.UseWebAppAuthFlow = FlagUtility.IsFlagSet(acc.flags, SubscriptionAccountFlags.UseWebAppAuthFlow);
            retVal.ConnectionInfo = serverInfo;
            retVal.ID = acc.ssaccountnum;
            retVal.Name = acc.ssaccountname;
            retVal.PollingInterval = acc.pollingperiod;
            return retVal;
        }

        /// <summary>
        /// Eagerly Converts a collection of Subscription Service Account DB classes into Business objects.
        /// </summary>
        private static List<SubscriptionAccount> ConvertSubscriptionAccountDBtoBusinessObject(IEnumerable<ssaccount> accounts)
        {
            List<SubscriptionAccount> retVal = new List<SubscriptionAccount>();
            foreach (ssaccount acc in accounts)
            {
                SubscriptionAccount add = ConvertSubscriptionAccountDBtoBusinessObject(acc);
                retVal.Add(add);
            }
            return retVal;
        }

        /// <summary>
        /// Converts an Aspose Email MailMessage to plain text format and returns it in a stream
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private MemoryStream ConvertMessageToPlainText(MailMessage message)
        {
            string temp = string.Empty;
            var strMessageContent = new StringBuilder();

            // From is dereferenced without a null check, unlike the keyword code.
            strMessageContent.AppendLine(FormatStringProperty(Strings.GetString("STR_MAIL_FROM"),
                                                              StringUtils.IsNullOrEmpty(message.From.DisplayName) ?
                                                                  message.From.Address :
                                                                  message.From.DisplayName));

            var mailDate = ConvertToSystemDateTimeProperty(message.Date);

            strMessageContent.AppendLine(FormatDateTimeProperty(Strings.GetString("STR_MAIL_DATESENT"),
                                                                mailDate));

            temp = FormatRecipientsProperty(Strings.GetString("STR_MAIL_TO"),
                                                              message.To);
            if (!StringUtils.IsNullOrEmpty(temp))
                strMessageContent.AppendLine(temp);

            temp = FormatRecipientsProperty(Strings.GetString("STR_MAIL_CC"),
                                                              message.CC);
            if (!StringUtils.IsNullOrEmpty(temp))
                strMessageContent.AppendLine(temp);

            temp = FormatRecipientsProperty(Strings.GetString("STR_MAIL_BCC"),
                                                              message.Bcc);
            if (!StringUtils.IsNullOrEmpty(temp))
                strMessageContent.AppendLine(temp);

            strMessageContent.AppendLine(FormatStringProperty(Strings.GetString("STR_MAIL_SUBJECT"),
                                                              message.Subject));

            temp = FormatAttachmentsProperty(Strings.GetString("STR_MAIL_ATTACHMENTS"),
                                                               message.Attachments);
            if (!StringUtils.IsNullOrEmpty(temp))
                strMessageContent.AppendLine(temp);

            strMessageContent.AppendLine();
            strMessageContent.AppendLine(message.Body);

            var body = strMessageContent.ToString();

            // Encode this with the UTF-8 encoding to ensure Chinese/Japanese/Korean characters are written to PDM/TEXT successfully.
            // Using the Encoding.UTF8 doesn't contain a BOM so one must be made that permits one.
            var stream = new MemoryStream();
            // The encoder writes a byte order mark, throws on invalid characters, and leaves the
            // stream open so it can be returned. The buffer is sized to the body's byte count.
            using (var writer = new StreamWriter(stream, new UTF8Encoding(true, true), StringUtils.GetByteCount(body), true))
            {
                writer.Write(body);
            }

            // The returned stream is positioned after the written text. EmailDocTypeIDNotEmpty
            // rewinds it before storage.
            return stream;
        }

        private static StringBuilder PrefixEmailProperty(string propertyName)
        {
            var builder = new StringBuilder();

            builder.Append(propertyName);
            // Each header line looks like "name:" followed by a tab and the value. Lists are
            // joined with "; ".
            builder.Append(PROPERTY_NAME_DELIMITER);
            builder.Append(WORD_DELIMITER);

            return builder;
        }

        private static string FormatStringProperty(string propertyName, string propertyValue)
        {
            var builder = PrefixEmailProperty(propertyName);
            builder.Append(propertyValue);
            return builder.ToString();
        }

        private static string FormatDateTimeProperty(string propertyName, DateTime propertyValue)
        {
            var builder = PrefixEmailProperty(propertyName);
            // The date-time is written in the email header style. Example: "Wed, 31 Jan 2024
            // 17:45:00 -05:00". K is empty for an Unspecified kind, which
            // ConvertToSystemDateTimeProperty prevents.
            builder.Append(propertyValue.ToString(@"ddd, dd MMM yyyy HH:mm:ss K"));
            return builder.ToString();
        }

        private static string FormatRecipientsProperty(string propertyName, MailAddressCollection recipients)
        {
            // Empty recipient lists return an empty string, and the caller then skips the line
            // entirely.
            if (recipients.Count < 1)
                return string.Empty;

            var builder = PrefixEmailProperty(propertyName);
            string temp = string.Empty;
            for (int index = 0; index < recipients.Count; ++index)
            {
                temp = StringUtils.IsNullOrEmpty(recipients[index].DisplayName) ?
                            recipients[index].Address :
                            recipients[index].DisplayName;

                builder.Append(temp);

                if (index + 1 < recipients.Count)
                    builder.Append(COLLECTION_DELIMITER);
            }

            return builder.ToString();
        }

        private static string FormatAttachmentsProperty(string propertyName, AttachmentCollection attachments)
        {
            if (attachments.Count < 1)
                return string.Empty;

            var builder = PrefixEmailProperty(propertyName);

            int index = 0;
            foreach (var attachment in attachments)
            {
                // Only the file part of each attachment name is listed, so any path in the name is
                // dropped.
                builder.Append(Path.GetFileName(attachment.Name));

                if (++index < attachments.Count)
                    builder.Append(COLLECTION_DELIMITER);
            }

            return builder.ToString();
        }

        private void CheckForAttachment(MailMessage message, List<Attachment> attachments, IllegalCharacterScrubOptions scrubOptions )
        {                        
            string safeFileName = string.Empty;

            foreach (Attachment attachment in message.Attachments)
            {
                // An attached email is renamed after its own subject with a .eml extension,
                // because such parts often carry no usable file name.
                if (attachment.ContentType.MediaType.Equals("message/rfc822", StringComparison.OrdinalIgnoreCase))
                {
                    using (var ms = new MemoryStream())
                    {
                        attachment.Save(ms);
                        ms.Seek(0, SeekOrigin.Begin);
                        var attachmentMessage = MailMessage.Load(ms);
                        attachment.Name = attachmentMessage.Subject + ".eml";
                    }
                }
                if (StringUtils.IsNotNullOrEmpty(attachment.Name))
                {

                    // Attachments whose names scrub to empty are logged and left out of the list.
                    // They then get no name keyword and are never stored.
                    safeFileName = FileAndPathNameIllegalCharUtility.CreateSafeFileName(attachment.Name, out safeFileName, scrubOptions);
                    if (StringUtils.IsNotNullOrEmpty(safeFileName))
                    {
                        attachment.Name = safeFileName;
                        attachments.Add(attachment);
                    }
                    else
                    {
                        _profileWriter.Write("An Attachment from email, subject '{0}', is not being archived because it does not have a valid file name.", LogLevel.Warning, message.Subject);

                    }
                }
                else
                {
                    _profileWriter.Write("An Attachment from email, subject '{0}', is not being archived because it does not have a valid file name.", LogLevel.Warning, message.Subject);
                }
            }

        }

        private void FilterInlineAttachment(MailMessage message, List<Attachment> attachments, IllegalCharacterScrubOptions scrubOptions)
        {
            string safeFileName = string.Empty;

            foreach (LinkedResource resource in message.LinkedResources)
            {
                string resourceName = resource.ContentType.Name;
                if (StringUtils.IsNullOrWhitespace(resourceName))
                {
                    // Inline images without a name get their content ID plus an extension looked
                    // up from the Windows MIME registry. When the registry has no entry the name
                    // has no extension, and AddExtensionToFileName supplies one later.
                    resourceName = resource.ContentId + GetDefaultExtension(resource.ContentType.MediaType);
                }

                if (StringUtils.IsNotNullOrEmpty(resourceName))
                {
                    safeFileName = FileAndPathNameIllegalCharUtility.CreateSafeFileName(resourceName, out safeFileName, scrubOptions);
                    if (StringUtils.IsNotNullOrEmpty(safeFileName))
                    {
                        try
                        {
                            // Building an attachment from an inline resource can throw. That
                            // resource is skipped with a warning and the others still go through.
                            attachments.Add(new Attachment(resource.ContentStream, safeFileName, resource.ContentType.MediaType));
                        }
                        catch (Exception)
                        {
                            _profileWriter.Write("An Inline Attachment from email, subject '{0}', is not being archived because it is in an invalid format.", LogLevel.Warning, message.Subject);
                        }
                    }
                    else
                    {
                        _profileWriter.Write("An Inline Attachment from email, subject '{0}', is not being archived because it does not have a valid file name.", LogLevel.Warning, message.Subject);
                    }
                }
            }

        }

        private string GetDefaultExtension(string mimeType)
        {
            // This reads HKEY_CLASSES_ROOT for the MIME type and returns an empty string when the
            // key or value is absent.
            var key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"MIME\Database\Content Type\" + mimeType, false);
            var extension = key?.GetValue("Extension", null);

            return extension == null ? string.Empty : extension.ToString();
        }

        private void EmailDocTypeIDNotEmpty(MailMessage message, PageData pageData, Subscription sub, long accountID, long institutionID, KeywordRecord defaultEmailKeywords, out long batchID, SerialList<MailFile> files, KeywordList attachmentNames)
        {
            // The clone keeps the shared keywords free of attachment names, because each
            // attachment starts from the same defaults.
            KeywordRecord emailKeywords = (KeywordRecord)defaultEmailKeywords.Clone();
            emailKeywords.Keywords.AddRange(attachmentNames);

            if (sub.SaveAsPlainText)
            {
                // Plain text replaces the original stream, and the extension is set to "txt" so
                // SaveItem picks the text file type.
                pageData.Stream = ConvertMessageToPlainText(message);
                pageData.GeneralProperties.Extension = "txt";
            }

            // The stream is rewound because loading the message already read it to the end.
            // Without this, storage would read an empty stream.
            if (pageData.Stream.CanSeek)
            {
                pageData.Stream.Seek(0, SeekOrigin.Begin);
            }

            long mailItemID = SaveEmail(pageData, emailKeywords, sub, institutionID, accountID, out batchID);

            string newFileName = string.Empty;
            // The returned email entry is named after the scrubbed subject. Its ID is -1 if the
            // document type was missing or storage failed.
            newFileName = FileAndPathNameIllegalCharUtility.CreateSafeFileName(message.Subject, out newFileName, IllegalCharacterScrubOptions.ScrubFileName);
            MailFile file = new MailFile(newFileName, mailItemID, false);
            files.Add(file);
        }

        private void ArchiveAttachments(MailMessage message, Subscription sub, long accountID, long institutionID, KeywordRecord defaultEmailKeywords, ref long batchID, 
            SerialList<MailFile> files, KeywordList attachmentNames, List<Attachment> attachments)
        {

            if (sub.AttachDocTypeID > 0)//If attachDTID is empty, skip
            {
                long attachmentID = 0;

                foreach (Attachment attachment in attachments)
                {
                    // Empty or missing content is audited and logged as an error instead of being
                    // stored.
                    if (attachment.ContentStream != null && attachment.ContentStream.Length > 0)
                    {
                        string attachmentName = attachment.Name;
                        KeywordRecord attachmentKeywords = (KeywordRecord)defaultEmailKeywords.Clone();
                        // The name keyword is found by case-insensitive comparison with the
                        // attachment's name, before any extension is added. If formatting
                        // truncated the keyword value, no match is found and the attachment is
                        // stored without a name keyword.
                        Keyword attachmentNameKeyword = attachmentNames.FirstOrDefault<Keyword>(p => p.GetNormalizedString().Equals(attachmentName, StringComparison.OrdinalIgnoreCase));
                        if (attachmentNameKeyword != null)
                        {
                            attachmentKeywords.AddKeyword(attachmentNameKeyword);
                        }

                        AddExtensionToFileName(ref attachmentName, attachment.ContentType.Name, sub.AttachDocTypeID);

                        using (var ms = new MemoryStream())
                        {
                            attachment.Save(ms);

                            if (ms.CanSeek)
                            {
                                // Save leaves the position at the end, so the stream is rewound
                                // before it is stored.
                                ms.Seek(0, SeekOrigin.Begin);
                            }

                            using (PageData attachmentPageData = new PageData(ms, Path.GetExtension(attachmentName)))
                            {
                                attachmentID = SaveAttachment(attachmentPageData, attachmentKeywords, sub, institutionID, accountID, ref batchID);

                                //If our extension got scrubbed carry it to the stripped file name in OB
                                if (!Path.GetExtension(attachmentName).Equals(attachmentPageData.GeneralProperties.Extension))
                                    attachmentName = Path.ChangeExtension(attachmentName, attachmentPageData.GeneralProperties.Extension);

                                MailFile attachmentFile = new MailFile(attachmentName, attachmentID, true);
                                files.Add(attachmentFile);
                            }
                        }
                    }
                    else
                    {
                        var auditItem = AuditEntry.NewEntry<SubscriptionServerLogItem.MailProcessorEmptyAttachment>(Session);
                        auditItem.AttachmentName = attachment.Name;
                        auditItem.ErrorMessage = Strings.GetString("STR_SS_EMPTY_ATTACHMENT");
                        auditItem.ExtraInfo1 = accountID;
                        auditItem.Save();
                        _profileWriter.Write(auditItem.FormatMessage(), LogLevel.Error);
                    }
                }
            }
            else
            {
                _profileWriter.Write("The attachments for email with subject '{0}' skipped the archival process due to the flag on the action.", LogLevel.Information, message.Subject);
            }
        }
    }
}
