/*
 * Maps customer information storage onto core domain objects, and every public adapter method
 * forwards to the injected ICustomerInformationContext. Most reads turn the returned rows into
 * Core.CustomerInformation lists through StaticQueryExt.ConvertTo, passing the adapter's data
 * source name along. Others hand-build elements, tuples or wrapper objects from joined rows, or
 * pass counts straight through. Comma-separated institution strings are split into InClauseList
 * values before querying. Writes map models or domain objects back to row types, and
 * UpdateRecipient encrypts the PDF password before updating the recipient row and then its
 * recipientxdist row. KeywordCache and CryptoWrapper wrap the static keyword lookup and encryption
 * in virtual methods so tests can replace them.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Model.CustomerInformation;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using static Meldanix.Data.Legacy.StaticQueryExt;
namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Holds no state beyond the four constructor values, so one instance can serve any number of
    /// calls against the same data source.
    /// </summary>
    public class CustomerInformationDataAccessAdapter : Core.CustomerInformation.ICustomerInformationDataAccess
    {
        /// <summary>
        /// Passed to every conversion and wrapper constructor so that each returned object is bound
        /// to this data source, and also handed to the keyword lookup and encryption.
        /// </summary>
        private readonly string _dataSourceName;
        private readonly ICustomerInformationContext _context;
        /// <summary>
        /// Used only by GetKeywordsForDistProc to turn a keytypenum into a KeywordType; overriding
        /// its virtual method replaces the static lookup.
        /// </summary>
        private readonly KeywordCache _keywordCache;
        /// <summary>
        /// Used only by UpdateRecipient to encrypt the PDF password.
        /// </summary>
        private readonly CryptoWrapper _cryptoWrapper;

        /// <summary>
        /// Stores its arguments as given; the data source name should match the one the context was
        /// built for, since it is stamped onto every returned object.
        /// </summary>
        public CustomerInformationDataAccessAdapter(string dataSourceName, ICustomerInformationContext context,
            KeywordCache keywordCache, CryptoWrapper cryptoWrapper)
        {
            _dataSourceName = dataSourceName;
            _context = context;
            _keywordCache = keywordCache;
            _cryptoWrapper = cryptoWrapper;
        }

        #region DistProcessInfo

        /// <summary>
        /// Reads every distribution process row and converts the set in one step; the other
        /// ConvertTo-based readers in this class follow the same pattern.
        /// </summary>
        public Core.CustomerInformation.DistProcessList GetAllDistributionProcesses()
        {
            var data = _context.GetAllDistributionProcesses();
            return StaticQueryExt.ConvertTo<distprocess, Core.CustomerInformation.DistProcessList>(data, _dataSourceName);
        }

        public Core.CustomerInformation.ProcessClassList GetAllProcessClasses()
        {
            return StaticQueryExt.ConvertTo<processclass, Core.CustomerInformation.ProcessClassList>(_context.GetAllProcessClasses(),
                _dataSourceName);
        }

        /// <summary>
        /// Same conversion as GetAllProcessClasses, but limited by the context to rows for one
        /// institution.
        /// </summary>
        public Core.CustomerInformation.ProcessClassList GetProcessClassesFromInstitution(long institution)
        {
            return
                StaticQueryExt.ConvertTo<processclass, Core.CustomerInformation.ProcessClassList>(
                    _context.GetProcessClassesFromInstitution(institution),
                    _dataSourceName);
        }

        /// <summary>
        /// Builds a generic ElementList by hand instead of a typed list, because each result row
        /// joins two tables and the element needs fields from both.
        /// </summary>
        public ElementList GetAllDistProcessKeywords()
        {
            var data = _context.GetAllDistProcessKeywords();
            var elements = new ElementList("DistProcessKeywords");

            foreach (var ado in data)
            {
                var element = new Element("DistProcXKeyword");
                // Each joined row exposes its keytypetable part and its distprocxkeyword part
                // separately; both are read from the same row object.
                var keyType = ado.GetDataObject<keytypetable>();
                var distProcXKeyword = ado.GetDataObject<distprocxkeyword>();

                // Every attribute is stored as a string, so numeric fields go through ToString and
                // keytypename is copied as is; consumers must parse them back.
                element["distprocessnum"] = distProcXKeyword.distprocessnum.ToString();
                element["keytypenum"] = distProcXKeyword.keytypenum.ToString();
                element["datatype"] = keyType.datatype.ToString();
                element["keytypename"] = keyType.keytype;
                element["seqnum"] = distProcXKeyword.seqnum.ToString();
                element["distkeywordsflags"] = distProcXKeyword.distkeywordsflags.ToString();

                elements.Add(element);
            }

            return elements;
        }

        #endregion

        #region StmtDeliveryInfo

        public Core.CustomerInformation.StmtDeliveryInfoList GetCoverSheetsForInstitution(long institution)
        {
            return
                StaticQueryExt.ConvertTo<stmtdeliveryinfo, Core.CustomerInformation.StmtDeliveryInfoList>(
                    _context.GetCoverSheetsForInstitution(institution),
                    _dataSourceName);
        }

        public Core.CustomerInformation.StmtDeliveryInfoList GetAllCoverSheets()
        {
            return StaticQueryExt.ConvertTo<stmtdeliveryinfo, Core.CustomerInformation.StmtDeliveryInfoList>(
                _context.GetAllCoverSheets(),
                _dataSourceName);
        }

        #endregion

        #region AutoPubSite

        public Core.CustomerInformation.AutoPubSiteList GetAllDistributionSites()
        {
            return StaticQueryExt.ConvertTo<autopubsite, Core.CustomerInformation.AutoPubSiteList>(_context.GetAllDistributionSites(),
                _dataSourceName);
        }

        #endregion


        #region KeywordsPerDistProc

        /// <summary>
        /// Returns one tuple per distprocxkeyword row in the order the context yields them, pairing
        /// the resolved KeywordType with that row's seqnum; a process with no keyword rows gives an
        /// empty list.
        /// </summary>
        public List<Tuple<KeywordType, long>> GetKeywordsForDistProc(long distprocessNum)
        {
            List<Tuple<KeywordType, long>> distprocxkeywordsidAndKeyType = new List<Tuple<KeywordType, long>>();
            foreach (distprocxkeyword distprocxkeyword in _context.GetKeywordsForDistProc(distprocessNum))
            {
                // Each keytypenum is resolved through the injectable KeywordCache rather than
                // directly, so tests can supply keyword types without the static data cache.
                distprocxkeywordsidAndKeyType.Add(new Tuple<KeywordType, long>(
                    _keywordCache.GetCachedKeyword(_dataSourceName, distprocxkeyword.keytypenum),
                    distprocxkeyword.seqnum));
            }

            return distprocxkeywordsidAndKeyType;
        }

        #endregion

        #region StmtRecipient

        /// <summary>
        /// Returns the recipients attached to one distribution process within the listed
        /// institutions; usingDisplayColumn chooses between a joined query that also carries
        /// recipientxdist data and a plain recipient query.
        /// </summary>
        public Core.CustomerInformation.StmtRecipientList GetRecipientsForDistProcess(long distProcessNum,
            string institutions, bool usingDisplayColumn)
        {
            Core.CustomerInformation.StmtRecipientList recipientList;
            // String.Split does no trimming, so "1,2" gives two entries while "1, 2" keeps a
            // leading space on the second, and an empty string yields one empty entry; a null
            // string throws before any query runs.
            InClauseList institutionsList = new InClauseList(institutions.Split(','));
            if (usingDisplayColumn)
            {
                // This branch needs the loop below because each result row combines a
                // stmtrecipient and a recipientxdist, and only the recipient becomes a list item.
                var result = _context.GetRecipientsForDistProcessUsingDisplayKW(distProcessNum, institutionsList);
                recipientList = new Core.CustomerInformation.StmtRecipientList();
                foreach (var ado in result)
                {
                    var recipient = ado.GetDataObject<stmtrecipient>();
                    var recipientXDist = ado.GetDataObject<recipientxdist>();
                    // Copies the idkeywords from the joined recipientxdist row onto the recipient
                    // object before wrapping it, so the wrapped StmtRecipient carries that row's
                    // keyword ids.
                    recipient.idkeywords = recipientXDist.idkeywords;
                    recipientList.Add(new Core.CustomerInformation.StmtRecipient(_dataSourceName, recipient));
                }
            }
            else
            {
                var result =
                    _context.GetRecipientsForDistProcessNoDisplayKW(distProcessNum, institutionsList);

                // Without the display column the context returns plain stmtrecipient rows, so each
                // one is wrapped directly.
                recipientList =
                    new Core.CustomerInformation.StmtRecipientList(
                        result.Select(o => new Core.CustomerInformation.StmtRecipient(_dataSourceName, o)));
            }

            return recipientList;
        }

        /// <summary>
        /// Same two-branch logic as GetRecipientsForDistProcess, keyed by process class number; a
        /// change to one method will usually need the same change in the other.
        /// </summary>
        public Core.CustomerInformation.StmtRecipientList GetRecipientsForProcessClass(long processClassNum,
            string institutions, bool usingDisplayColumn)
        {
            Core.CustomerInformation.StmtRecipientList recipientList;
            InClauseList institutionsList = new InClauseList(institutions.Split(','));
            if (usingDisplayColumn)
            {
                var result = _context.GetRecipientsForProcessClassUsingDisplayKW(processClassNum, institutionsList);
                recipientList = new Core.CustomerInformation.StmtRecipientList();
                foreach (var ado in result)
                {
                    var recipient = ado.GetDataObject<stmtrecipient>();
                    var recipientXDist = ado.GetDataObject<recipientxdist>();
                    recipient.idkeywords = recipientXDist.idkeywords;
                    recipientList.Add(new Core.CustomerInformation.StmtRecipient(_dataSourceName, recipient));
                }
            }
            else
            {
                var result =
                    _context.GetRecipientsForProcessClassNoDisplayKW(processClassNum, institutionsList);

                recipientList =
                    new Core.CustomerInformation.StmtRecipientList(
                        result.Select(o => new Core.CustomerInformation.StmtRecipient(_dataSourceName, o)));
            }

            return recipientList;
        }

        #endregion


        #region RecipientXDist

        /// <summary>
        /// Looks up recipientxdist rows by recipient, distribution process and process class alone,
        /// without filtering on keyword ids.
        /// </summary>
        public Core.CustomerInformation.RecipientXDistList GetRecipientXDistInfoNoKeywords(long recipientNum,
            long distProcessNum, long processClassNum)
        {
            return StaticQueryExt.ConvertTo<recipientxdist, Core.CustomerInformation.RecipientXDistList>(
                _context.GetRecipientXDistInfoNoKeywords(
                    recipientNum,
                    distProcessNum,
                    processClassNum),
                _dataSourceName);
        }

        /// <summary>
        /// Adds idKeywords to the match, so only rows for that exact keyword combination are
        /// returned.
        /// </summary>
        public Core.CustomerInformation.RecipientXDistList GetRecipientXDistInfoWithKeywords(long recipientNum,
            long distProcessNum, long processClassNum, string idKeywords)
        {
            return
                StaticQueryExt.ConvertTo<recipientxdist, Core.CustomerInformation.RecipientXDistList>(
                    _context.GetRecipientXDistInfoWithKeywords(
                        recipientNum,
                        distProcessNum,
                        processClassNum, idKeywords),
                    _dataSourceName);
        }

        #endregion

        #region StmtDeliveryInfo

        /// <summary>
        /// Wraps each carbon-copy recipient row the context finds for the given process, keywords,
        /// institution and recipient.
        /// </summary>
        public Core.CustomerInformation.StmtRecipientList GetCCRecipients(long distProcessNum, string idKeywords,
            long institution, long recipientNum)
        {
            return new Core.CustomerInformation.StmtRecipientList(
                _context.GetCCRecipients(distProcessNum, idKeywords, institution, recipientNum).Select(
                    o => new Core.CustomerInformation.StmtRecipient(_dataSourceName, o)));
        }

        #endregion

        /// <summary>
        /// Count comes straight from the context; it is often checked before deleting a recipient.
        /// </summary>
        public long NumRecipientXDistEntriesForRecipient(long recipientNum)
        {
            return _context.NumRecipientXDistEntriesForRecipient(recipientNum);
        }

        /// <summary>
        /// Returns null when the context finds no recipient row, and otherwise maps the row with
        /// As.
        /// </summary>
        public Core.CustomerInformation.StmtRecipient GetStmtRecipient(long recipientNum)
        {
            stmtrecipient recipient = _context.GetStmtRecipient(recipientNum);
            if (recipient == null)
            {
                return null;
            }

            return recipient.As<stmtrecipient, Core.CustomerInformation.StmtRecipient>();
        }

        /// <summary>
        /// Splits the comma-separated institutions exactly as the recipient queries above do and
        /// converts all matching recipients.
        /// </summary>
        public Core.CustomerInformation.StmtRecipientList GetAllRecipientsForInstitution(string institutions)
        {
            var institutionList = new InClauseList(institutions.Split(','));

            var stmtRecipientList = _context.GetAllRecipientsForInstitution(institutionList);
            return StaticQueryExt.ConvertTo<stmtrecipient, Core.CustomerInformation.StmtRecipientList>(stmtRecipientList,
                _dataSourceName);
        }

        /// <summary>
        /// Returns a deferred sequence: the Select projection runs only when the caller enumerates,
        /// and each enumeration builds new StmtRecipient and RecipientXDist wrappers.
        /// </summary>
        public IEnumerable<Tuple<Core.CustomerInformation.StmtRecipient, Core.CustomerInformation.RecipientXDist>>
            GetRecipientsWithBlankEmailsForDistributionProcesses(string institutions)
        {
            var institutionList = new InClauseList(institutions.Split(','));

            return _context.GetRecipientsWithBlankEmailsForDistributionProcesses(institutionList)
                .Select(ado =>
                {
                    // Both wrappers come from the same joined row, so each tuple's recipient and
                    // recipientxdist describe one distribution assignment.
                    var stmtRecipient =
                        new Core.CustomerInformation.StmtRecipient(_dataSourceName,
                            ado.GetDataObject<stmtrecipient>());
                    var recipientXDist =
                        new Core.CustomerInformation.RecipientXDist(_dataSourceName,
                            ado.GetDataObject<recipientxdist>());
                    return new Tuple<Core.CustomerInformation.StmtRecipient, Core.CustomerInformation.RecipientXDist>(
                        stmtRecipient,
                        recipientXDist);
                });
        }

        /// <summary>
        /// Same deferred projection as the distribution-process variant, with the joined
        /// processclass wrapped as a third tuple item.
        /// </summary>
        public IEnumerable<Tuple<Core.CustomerInformation.StmtRecipient, Core.CustomerInformation.RecipientXDist,
            Core.CustomerInformation.ProcessClass>>
            GetRecipientsWithBlankEmailsForProcessClasses(string institutions)
        {
            var institutionList = new InClauseList(institutions.Split(','));

            return _context.GetRecipientsWithBlankEmailsForProcessClasses(institutionList)
                .Select(ado =>
                {
                    var stmtRecipient =
                        new Core.CustomerInformation.StmtRecipient(_dataSourceName,
                            ado.GetDataObject<stmtrecipient>());
                    var recipientXDist =
                        new Core.CustomerInformation.RecipientXDist(_dataSourceName,
                            ado.GetDataObject<recipientxdist>());
                    var processClass = new Core.CustomerInformation.ProcessClass(_dataSourceName,
                        ado.GetDataObject<processclass>());
                    return new
                        Tuple<Core.CustomerInformation.StmtRecipient, Core.CustomerInformation.RecipientXDist,
                            Core.CustomerInformation.ProcessClass>(stmtRecipient, recipientXDist, processClass);
                });
        }

        /// <summary>
        /// Converts the recipient's distribution history rows into a DocDistributionHistoryList.
        /// </summary>
        public Core.CustomerInformation.DocDistributionHistoryList GetHistoryForRecipient(long recipientNum)
        {
            return
                StaticQueryExt.ConvertTo<distributionhistory, Core.CustomerInformation.DocDistributionHistoryList>(
                    _context.GetHistoryForRecipient(recipientNum), _dataSourceName);
        }

        /// <summary>
        /// Count comes straight from the context.
        /// </summary>
        public long NumTransactionsForRecipient(long recipientNum)
        {
            return _context.NumTransactionsForRecipient(recipientNum);
        }

        /// <summary>
        /// Returns an pseudo-lookup HashSet containing the recipient numbers of all recipients attached to
        /// in-use jobs
        /// </summary>
        public HashSet<long> GetInUseRecipients()
        {
            // Every job the context reports contributes its recipientnum, and the HashSet keeps
            // one entry for each number, so three jobs for recipient 42 give a set holding only
            // 42; no jobs give an empty set.
            var jobs = _context.GetInUseRecipients();
            var set = new HashSet<long>();
            foreach (var job in jobs)
            {
                set.Add(job.recipientnum);
            }

            return set;
        }

        /// <summary>
        /// Returns the numcopieslic field of the row the context returns.
        /// </summary>
        public long GetNumDocDistLicenses()
        {
            return _context.GetNumDocDistLicenses().numcopieslic;
        }

        public long GetTotalNumberOfRecipients()
        {
            return _context.GetTotalNumberOfRecipients();
        }

        public long GetTotalNumberOfRecipients(long inst)
        {
            return _context.GetTotalNumberOfRecipients(inst);
        }

        /// <summary>
        /// A missing license row for the institution counts as zero licenses: an institution with
        /// no row returns 0, and one whose row has numcopieslic 5 returns 5.
        /// </summary>
        public long GetNumLicensesForInst(long inst)
        {
            var numLicensePerInstitution = _context.GetNumLicensesForInst(inst);
            return numLicensePerInstitution == null ? 0 : numLicensePerInstitution.numcopieslic;
        }

        /// <summary>
        /// Turns each process class list into an IN list of its IDs and lets the context count
        /// discounted recipients across the two groups.
        /// </summary>
        public long GetNumberDiscountedRecipientsForClassOfService(
            Core.CustomerInformation.ProcessClassList printOnly, Core.CustomerInformation.ProcessClassList nonPrintOnly)
        {
            InClauseList printOnlyIdList = new InClauseList(printOnly.Select(p => p.ID));
            InClauseList nonPrintOnlyIdList = new InClauseList(nonPrintOnly.Select(p => p.ID));
            return _context.GetNumberDiscountedRecipientsForClassOfService(printOnlyIdList, nonPrintOnlyIdList);
        }

        /// <summary>
        /// The returned list is built from the context result by wrapping each stmtrecipient row
        /// with the data source name.
        /// </summary>
        public Core.CustomerInformation.StmtRecipientList GetRegularDistributionRecipients(long institution)
        {
            var stmtRecipientQuery = _context.GetRegularDistributionRecipients(institution);

            StaticQueryExt.ConvertTo<stmtrecipient, Core.CustomerInformation.StmtRecipientList>(stmtRecipientQuery, _dataSourceName);
            // Each row becomes a StmtRecipient bound to this data source, in the order the context
            // yields them.
            return new Core.CustomerInformation.StmtRecipientList(stmtRecipientQuery.Select(o =>
                new Core.CustomerInformation.StmtRecipient(_dataSourceName, o)));
        }

        /// <summary>
        /// Works like GetRegularDistributionRecipients, but over recipientxdist rows.
        /// </summary>
        public Core.CustomerInformation.RecipientXDistList GetRegularDistributionRecipientXDists(long institution)
        {
            var stmtRecipientQuery = _context.GetRegularDistributionRecipientXDists(institution);

            StaticQueryExt.ConvertTo<recipientxdist, Core.CustomerInformation.RecipientXDistList>(stmtRecipientQuery, _dataSourceName);
            return new Core.CustomerInformation.RecipientXDistList(stmtRecipientQuery.Select(o =>
                new Core.CustomerInformation.RecipientXDist(_dataSourceName, o)));
        }

        /// <summary>
        /// Returns every recipientxdist row for the institution, each wrapped as RecipientXDist
        /// with the data source name.
        /// </summary>
        public Core.CustomerInformation.RecipientXDistList GetRecipientXDistEntriesForInstitution(long institution)
        {
            var recipientXDistQuery = _context.GetRecipientXDistEntriesForInstitution(institution);

            StaticQueryExt.ConvertTo<recipientxdist, Core.CustomerInformation.RecipientXDistList>(recipientXDistQuery, _dataSourceName);
            return new Core.CustomerInformation.RecipientXDistList(recipientXDistQuery.Select(o =>
                new Core.CustomerInformation.RecipientXDist(_dataSourceName, o)));
        }

        /// <summary>
        /// Returns null when no process class matches the institution and number pair, and
        /// otherwise maps the row with As.
        /// </summary>
        public Core.CustomerInformation.ProcessClass GetProcessClass(long institution, long processClassNum)
        {
            var processClass = _context.GetProcessClass(institution, processClassNum);
            if (processClass == null)
            {
                return null;
            }

            return processClass.As<processclass, Core.CustomerInformation.ProcessClass>();
        }

        #region Updates

        /// <summary>
        /// Encrypts the password, then updates the recipient row, then its recipientxdist row; an
        /// encryption failure throws before either update, so nothing is written.
        /// </summary>
        public void UpdateRecipient(StmtRecipientModel stmtRecipient, RecipientXDistModel recipientXDist,
            string oldIDKeywords)
        {
            // Encryption runs through the injectable wrapper, which yields the algorithm id, the
            // entropy and the ciphertext that are stored together on the row.
            var encryptValue =
                _cryptoWrapper.Encrypt(stmtRecipient.PDFPassword, _dataSourceName, CryptoContext.PDFEncryptionOptions);
            long? cryptoType = encryptValue.AlgorithmID;
            string entropy = encryptValue.Entropy;
            string encryptPDFPassword = encryptValue.EncryptedValue;

            // A missing algorithm id means the ciphertext cannot be read back later, so the method
            // logs the problem and throws ApplicationException instead of saving the recipient.
            if (cryptoType == null)
            {
                ErrorViewerWriter.WriteMessage("null AlgorithmID received from CryptoHelper.Encrypt");
                throw new System.ApplicationException("Failed to encrypt pdfpassword for recipient update");
            }

            // The model is copied field by field into a new row object; the stored password is the
            // ciphertext, initvectordata holds the entropy, and cryptotype holds the algorithm id,
            // which is non-null here after the check above.
            stmtrecipient recipient = new stmtrecipient
            {
                recipientname = stmtRecipient.RecipientName,
                address1 = stmtRecipient.Address1,
                address2 = stmtRecipient.Address2,
                emailcc1 = stmtRecipient.EmailCc1,
                address3 = stmtRecipient.Address3,
                faxnum = stmtRecipient.FaxNum,
                email = stmtRecipient.Email,
                pdfpassword = encryptPDFPassword,
                initvectordata = entropy,
                cryptotype = (long)cryptoType,
                greetingname = stmtRecipient.GreetingName,
                lastupdate = stmtRecipient.LastUpdate,
                recipientnum = stmtRecipient.RecipientNum,
                institution = stmtRecipient.Institution
            };

            _context.UpdateStmtRecipientInfo(recipient);

            // The recipientxdist row also carries the new IDKeywords, while the previous keyword
            // ids travel separately as oldIDKeywords.
            recipientxdist recipientxdist = new recipientxdist
            {
                idkeywords = recipientXDist.IDKeywords,
                distributionflags = recipientXDist.DistributionFlags,
                numbercopies = recipientXDist.NumberCopies,
                stmtdelivinfonum = recipientXDist.StmtDelivInfoNum,
                sitecode = recipientXDist.SiteCode,
                recipientnum = recipientXDist.RecipientNum,
                distprocessnum = recipientXDist.DistProcessNum,
                processclassnum = recipientXDist.ProcessClassNum
            };

            // Passes the previous keyword ids with the new row, so the context gets both the old
            // and the new keyword values for the update.
            _context.UpdateRecipientXDistInfo(recipientxdist, oldIDKeywords);
        }

        public void ChangeRecipientName(string newRecipientName, long recipientNum, long institution)
        {
            _context.ChangeRecipientName(newRecipientName, recipientNum, institution);
        }

        /// <summary>
        /// The context call receives the destination pair first, then the origin pair, and the
        /// recipient number last, which is the reverse of this method's parameter order; keep both
        /// orders in step when editing either signature.
        /// </summary>
        public void ChangeClassOfService(long recipientNum, long originDistProcessNum, long originProcessClassNum,
            long destinationDistProcessNum, long destinationProcessClassNum)
        {
            _context.ChangeClassOfService(destinationDistProcessNum, destinationProcessClassNum, originDistProcessNum,
                originProcessClassNum, recipientNum);
        }

        #endregion

        #region Deletion

        /// <summary>
        /// A null idKeywords chooses the delete without a keyword filter, while any non-null value,
        /// even an empty string, chooses the keyword-filtered delete.
        /// </summary>
        public bool DeleteRecipientXDist(long recipientNum, long distProcessNum, long processClassNum,
            string idKeywords = null)
        {
            long rowsAffected = 0;
            if (idKeywords != null)
            {
                rowsAffected = _context.DeleteRecipientXDistWithIdKeywords(recipientNum, distProcessNum,
                    processClassNum, idKeywords);
            }
            else
            {
                rowsAffected = _context.DeleteRecipientXDist(recipientNum, distProcessNum, processClassNum);
            }

            // True when at least one row was removed, so 0 rows gives false and 3 rows gives true.
            return rowsAffected > 0;
        }

        public bool DeleteStmtRecipient(long recipientNum)
        {
            // True only when the context reports at least one deleted recipient row.
            return _context.DeleteStmtRecipient(recipientNum) > 0;
        }

        public bool PurgeRecipientXDistRecords(long recipientNum)
        {
            // Purges all recipientxdist rows for the recipient; true only if at least one was
            // removed.
            return _context.PurgeRecipientXDistRecords(recipientNum) > 0;
        }

        #endregion

        #region Inserts

        /// <summary>
        /// Maps the domain object back to a recipientxdist row with As and returns the context's
        /// insert result unchanged.
        /// </summary>
        public bool InsertRecipientXDist(Core.CustomerInformation.RecipientXDist recipientXDist)
        {
            return _context.InsertRecipientXDist(recipientXDist.As<Core.CustomerInformation.RecipientXDist, recipientxdist>());
        }

        /// <summary>
        /// Same mapping for the recipient row; the password field is passed on as it stands on the
        /// domain object.
        /// </summary>
        public bool InsertStmtRecipient(Core.CustomerInformation.StmtRecipient stmtRecipient)
        {
            return _context.InsertStmtRecipient(stmtRecipient.As<Core.CustomerInformation.StmtRecipient, stmtrecipient>());
        }

        #endregion
    }

    /// <summary>
    /// Injectable seam for keyword type lookup used by the adapter.
    /// </summary>
    public class KeywordCache
    {
        /// <summary>
        /// The KeywordCache is deterministic, and can be overridden for testing to prevent using static DataCache methods.
        /// </summary>
        public virtual KeywordType GetCachedKeyword(string dataSourceName, long id)
        {
            // Delegates to the static KeywordType.FromID lookup for the given data source.
            return KeywordType.FromID(dataSourceName, id);
        }
    }

    /// <summary>
    /// Injectable seam around the crypto helper; UpdateRecipient relies on its result carrying a
    /// non-null algorithm id.
    /// </summary>
    public class CryptoWrapper
    {
        /// <summary>
        /// Encryption is not deterministic, and can be mocked to return a predefined value for unit testing purposes.
        /// </summary>
        public virtual Core.Security.CryptoFactory.CryptoProperties Encrypt(string PDFPassword, string dataSourceName,
            CryptoContext context)
        {
            // A new helper is created on every call from the data source name and the context
            // options; nothing is cached between calls.
            var cryptoHelper = Core.Security.CryptoFactory.CryptoHelper.CreateCryptoHelper(dataSourceName, context);
            return cryptoHelper.Encrypt(PDFPassword);
        }
    }
}
