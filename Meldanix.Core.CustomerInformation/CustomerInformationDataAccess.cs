/*
 * Reads and writes the recipient data used for document distribution: distribution processes,
 * process classes, cover sheets, distribution sites, recipients (stmtrecipient) and their links to
 * processes and classes (recipientxdist). Each public method gets a new data operation from
 * NewDataOperation() for every statement it runs. It then runs either one of the static prebuilt
 * queries in the Queries region or an ad hoc WhereClause select, count, delete or insert. Joined
 * rows come back as aggregate data objects, which are unpacked and wrapped in model types built
 * with the stored data source name. Methods that take an institutions string split it on commas
 * into an in-clause list. UpdateRecipient encrypts the PDF password before it writes the recipient
 * row and then the link row.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Model.CustomerInformation;
using Meldanix.Core.Data;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Public;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.CustomerInformation
{
    /// <summary>
    /// Holds no per-instance state besides the data source name, so every query object can be
    /// static and shared by all instances.
    /// </summary>
    class CustomerInformationDataAccess : DataAccessBase, ICustomerInformationDataAccess
    {
        /// <summary>
        /// Passed to each wrapper constructor (StmtRecipient, RecipientXDist, ProcessClass), to
        /// KeywordType.FromID and to CryptoHelper, so they resolve against the same data source
        /// that the base class was given.
        /// </summary>
        private readonly string _dataSourceName;

        /// <summary>
        /// The same string goes to the base class and is also kept here, because the wrappers and
        /// helpers built in this class need it directly.
        /// </summary>
        public CustomerInformationDataAccess(string dataSource)
            : base(dataSource)
        {
            _dataSourceName = dataSource;
        }

        /// <summary>
        /// Returns every distprocess row, sorted ascending by process name, mapped into the list
        /// type by ExecuteListAs.
        /// </summary>
        public DistProcessList GetAllDistributionProcesses()
        {
            return _getAllDistributionProcesses.ExecuteListAs<DistProcessList>(NewDataOperation());
        }

        /// <summary>
        /// Returns process classes of all institutions, sorted by class name;
        /// GetProcessClassesFromInstitution is the per-institution variant.
        /// </summary>
        public ProcessClassList GetAllProcessClasses()
        {
            return _getAllProcessClasses.ExecuteListAs<ProcessClassList>(NewDataOperation());
        }

        /// <summary>
        /// The single Value placeholder in the query is bound to the institution number; results
        /// are sorted by class name.
        /// </summary>
        public ProcessClassList GetProcessClassesFromInstitution(long institution)
        {
            return _getProcessClassesFromInstitution.ExecuteListAs<ProcessClassList>(NewDataOperation(), institution);
        }

        /// <summary>
        /// Flattens the join of distprocxkeyword with keytypetable into an ElementList, producing
        /// one element per joined row with six attributes, each stored as a string.
        /// </summary>
        public ElementList GetAllDistProcessKeywords()
        {
            // ToList materialises the joined rows before the loop builds elements; an empty result
            // gives an empty list rather than null.
            List<AggregateDataObject> data = _getAllDistProcessKeywords.ExecuteList(NewDataOperation()).ToList();
            ElementList list = new ElementList("DistProcessKeywords");

            foreach(var aggObject in data)
            {
                Element el = new Element("DistProcXKeyword");
                // Both data objects come from the same joined row: the type name and data type
                // come from keytypetable, and the process, key type, sequence and flags come from
                // distprocxkeyword.
                keytypetable ktt = aggObject.GetDataObject<keytypetable>();
                distprocxkeyword dpxk = aggObject.GetDataObject<distprocxkeyword>();
                el["distprocessnum"] = dpxk.distprocessnum.ToString();
                el["keytypenum"] = dpxk.keytypenum.ToString();
                el["datatype"] = ktt.datatype.ToString();
                el["keytypename"] = ktt.keytype;
                el["seqnum"] = dpxk.seqnum.ToString();
                el["distkeywordsflags"] = dpxk.distkeywordsflags.ToString();

                list.Add(el);
            }
            return list;
        }

        /// <summary>
        /// Returns the stmtdeliveryinfo rows whose institution equals the argument, in the order
        /// the database returns them.
        /// </summary>
        public StmtDeliveryInfoList GetCoverSheetsForInstitution(long institution)
        {
            return _getCoverSheetsForInstitution.ExecuteListAs<StmtDeliveryInfoList>(NewDataOperation(), institution);
        }

        /// <summary>
        /// Returns all stmtdeliveryinfo rows across institutions, unfiltered and unsorted.
        /// </summary>
        public StmtDeliveryInfoList GetAllCoverSheets()
        {
            return _getAllCoverSheets.ExecuteListAs<StmtDeliveryInfoList>(NewDataOperation());
        }

        /// <summary>
        /// Returns every autopubsite row, unfiltered and unsorted.
        /// </summary>
        public AutoPubSiteList GetAllDistributionSites()
        {
            return _getAllDistributionSites.ExecuteListAs<AutoPubSiteList>(NewDataOperation());
        }

        /// <summary>
        /// Pairs each keyword type linked to the process with its seqnum; the query has no ORDER
        /// BY, so callers that need sequence order must sort on the second tuple item.
        /// </summary>
        public List<Tuple<KeywordType, long>> GetKeywordsForDistProc(long distprocessNum)
        {
            List<Tuple<KeywordType, long>> results = new List<Tuple<KeywordType, long>>();
            // KeywordType.FromID is called once per row with keytypenum, so a process with three
            // keyword rows makes three lookups.
            foreach (var dataObject in _getKeywordsForDistProc.ExecuteListAs<DataObjectList<distprocxkeyword>>(NewDataOperation(), distprocessNum))
                results.Add(new Tuple<KeywordType, long>(KeywordType.FromID(_dataSourceName, dataObject.keytypenum), dataObject.seqnum));

            return results;
        }

        /// <summary>
        /// Only links whose process class number is 0 are matched, because 0L is bound to the class
        /// placeholder. The institutions string is split on commas without trimming, so "1,3" gives
        /// the values "1" and "3".
        /// </summary>
        public StmtRecipientList GetRecipientsForDistProcess(long distProcessNum, string institutions, bool usingDisplayColumn)
        {
            //get list of recipients based on distributionProcess and class of service
            //for each recipient get any recipientxdist rows for those distributionProcess and class of service combinations and stamp the idKeywords into the recipient object
            var instList = new InClauseList(institutions.Split(','));
            // The display variant adds recipientxdist.idkeywords to the distinct column set. A
            // recipient with two links carrying different keywords therefore comes back twice,
            // while the other variant returns the recipient once.
            if (usingDisplayColumn)
                return new StmtRecipientList(_getRecipientsForDistProcessUsingDisplayKW.ExecuteList(NewDataOperation(), distProcessNum, 0L, instList).Select(o =>
                {
                    var recip = o.GetDataObject<stmtrecipient>();//returns the recipients with all relevant recipientxdist entries. This function is usually called when not all recipient xdist entries are required and are being filtered upon, hence returning all
                    var recipxdist = o.GetDataObject<recipientxdist>();
                    // Copies the keyword value of the joined link onto the recipient data object
                    // before wrapping, so each StmtRecipient carries the keywords of the row it
                    // came from.
                    recip.idkeywords = recipxdist.idkeywords;
                    return new StmtRecipient(_dataSourceName, recip);
                }));
            else
                return new StmtRecipientList(_getRecipientsForDistProcessNoDisplayKW.ExecuteList(NewDataOperation(), distProcessNum, 0L, instList).Select(o => new StmtRecipient(_dataSourceName, o.GetDataObject<stmtrecipient>())));
        }

        /// <summary>
        /// Filters by process class number and by the class's institution; no distribution process
        /// number is bound, so links under any process that use this class number are included.
        /// </summary>
        public StmtRecipientList GetRecipientsForProcessClass(long processClassNum, string institutions, bool usingDisplayColumn)
        {
            var instList = new InClauseList(institutions.Split(','));
            // The display variant keeps one entry per distinct recipient and keyword pair and
            // stamps the keywords onto the recipient, as in GetRecipientsForDistProcess.
            if(usingDisplayColumn)
                return new StmtRecipientList(_getRecipientsForProcessClassUsingDisplayKW.ExecuteList(NewDataOperation(), processClassNum, instList).Select(o =>
                {
                    var recip = o.GetDataObject<stmtrecipient>();
                    var recipxdist = o.GetDataObject<recipientxdist>();
                    recip.idkeywords = recipxdist.idkeywords;
                    return new StmtRecipient(_dataSourceName, recip);
                }));
            else
                return new StmtRecipientList(_getRecipientsForProcessClassNoDisplayKW.ExecuteList(NewDataOperation(), processClassNum, instList).Select(o => new StmtRecipient(_dataSourceName, o.GetDataObject<stmtrecipient>())));
        }

        /// <summary>
        /// Returns every link row for the recipient, process and class triple, whatever its
        /// keywords, so one recipient can yield several rows.
        /// </summary>
        public RecipientXDistList GetRecipientXDistInfoNoKeywords(long recipientNum, long distProcessNum, long processClassNum)
        {
            return _getRecipientXDistInfoNoKeywords.ExecuteListAs<RecipientXDistList>(NewDataOperation(), recipientNum, distProcessNum, processClassNum);
        }

        /// <summary>
        /// Adds an exact match on idKeywords to the triple and applies DISTINCT; a blank string
        /// matches only rows whose keywords are blank.
        /// </summary>
        public RecipientXDistList GetRecipientXDistInfoWithKeywords(long recipientNum, long distProcessNum, long processClassNum, string idKeywords)
        {
            return _getRecipientXDistInfoWithKeywords.ExecuteListAs<RecipientXDistList>(NewDataOperation(), recipientNum, distProcessNum, processClassNum, idKeywords);
        }

        /// <summary>
        /// Finds other recipients of the same institution and distribution process whose link has
        /// exactly the same non-blank keywords, sorted by name. Passing "" returns nothing, because
        /// the query excludes blank keywords. The recipient passed in is excluded through the final
        /// NotEquals.
        /// </summary>
        public StmtRecipientList GetCCRecipients(long distProcessNum, string idKeywords, long institution, long recipientNum)
        {
            return new StmtRecipientList(_getCCRecipients.ExecuteList(NewDataOperation(), distProcessNum, idKeywords, institution, recipientNum).Select(o => new StmtRecipient(_dataSourceName, o.GetDataObject<stmtrecipient>())));
        }

        /// <summary>
        /// Loads every link row of the recipient and counts them in memory with LongCount; no count
        /// query is issued.
        /// </summary>
        public long NumRecipientXDistEntriesForRecipient(long recipientNum)
        {
            return _getRecipientXDistEntriesForRecip.ExecuteList(NewDataOperation(), recipientNum).LongCount();
        }

        /// <summary>
        /// Binds the recipient number to the single placeholder of _getRecipient and wraps the
        /// resulting data object.
        /// </summary>
        public StmtRecipient GetStmtRecipient(long recipientNum)
        {
            return new StmtRecipient(_dataSourceName, _getRecipient.Execute<stmtrecipient>(NewDataOperation(), recipientNum));
        }

        /// <summary>
        /// The comma-separated institutions become the IN list; results are sorted by last update,
        /// oldest first.
        /// </summary>
        public StmtRecipientList GetAllRecipientsForInstitution(string institutions)
        {
            var instList = new InClauseList(institutions.Split(','));
            return _getAllRecipientsForInstitution.ExecuteListAs<StmtRecipientList>(NewDataOperation(), instList);
        }

        /// <summary>
        /// Selects links whose recipient email is null or empty, within the listed institutions,
        /// and only at process class 0. Each distinct joined row becomes one tuple, so a recipient
        /// with two such links appears twice. The wrapping Select is deferred, so the wrappers are
        /// built during enumeration and built again if the result is enumerated again.
        /// </summary>
        public IEnumerable<Tuple<StmtRecipient, RecipientXDist>> GetRecipientsWithBlankEmailsForDistributionProcesses(string institutions)
        {
            var instList = new InClauseList(institutions.Split(','));
            return _getRecipientsWithBlankEmailsForDistributionProcesses.ExecuteList(NewDataOperation(), instList).Select(ado =>
                {
                    var recip = new StmtRecipient(_dataSourceName, ado.GetDataObject<stmtrecipient>());
                    var recipProc = new RecipientXDist(_dataSourceName, ado.GetDataObject<recipientxdist>());
                    return new Tuple<StmtRecipient, RecipientXDist>(recip, recipProc);
                });
        }

        /// <summary>
        /// Like the method above, but it covers links joined to their process class on both class
        /// number and distribution process number, with no class-0 filter. Only the
        /// distributionflags column is selected from processclass to build the ProcessClass
        /// wrapper.
        /// </summary>
        public IEnumerable<Tuple<StmtRecipient, RecipientXDist, ProcessClass>> GetRecipientsWithBlankEmailsForProcessClasses(string institutions)
        {
            var instList = new InClauseList(institutions.Split(','));
            return _getRecipientsWithBlankEmailsForProcessClasses.ExecuteList(NewDataOperation(), instList).Select(ado =>
                {
                    var recip = new StmtRecipient(_dataSourceName, ado.GetDataObject<stmtrecipient>());
                    var recipProc = new RecipientXDist(_dataSourceName, ado.GetDataObject<recipientxdist>());
                    var procClass = new ProcessClass(_dataSourceName, ado.GetDataObject<processclass>());
                    return new Tuple<StmtRecipient, RecipientXDist, ProcessClass>(recip, recipProc, procClass);
                });
        }

        /// <summary>
        /// Returns the recipient's distribution history, newest first by date sent.
        /// </summary>
        public DocDistributionHistoryList GetHistoryForRecipient(long recipientNum)
        {
            return _getHistoryForRecipient.ExecuteListAs<DocDistributionHistoryList>(NewDataOperation(), recipientNum);
        }

        /// <summary>
        /// Counts rrjob rows for the recipient by loading them and counting in memory.
        /// </summary>
        public long NumTransactionsForRecipient(long recipientNum)
        {
            return _getJobsForRecipient.ExecuteList(NewDataOperation(), recipientNum).LongCount();
        }

        /// <summary>
        /// The query already returns distinct non-zero recipient numbers; the HashSet gives callers
        /// constant-time membership tests.
        /// </summary>
        public HashSet<long> GetInUseRecipients()
        {
            var result = _getInUseRecipients.ExecuteListAs<DataObjectList<rrjob>>(NewDataOperation());
            HashSet<long> recipientIDs = new HashSet<long>();
            foreach (var rrjob in result)
            {
                recipientIDs.Add(rrjob.recipientnum);
            }
            return recipientIDs;
        }

        /// <summary>
        /// Selects the productsold row whose product type equals the constant 96 and returns its
        /// numcopieslic value.
        /// </summary>
        public long GetNumDocDistLicenses()
        {
            var dbFields = new WhereClause();
            dbFields.Add(FenteLor.productsold.Columns.PRODUCTTYPE, 96L);
            return NewDataOperation().Select<productsold>(dbFields).numcopieslic;
        }

        /// <summary>
        /// Counts stmtrecipient rows across all institutions; the overload below restricts the
        /// count to one institution.
        /// </summary>
        public long GetTotalNumberOfRecipients()
        {
            return NewDataOperation().SelectCount<stmtrecipient>();
        }

        public long GetTotalNumberOfRecipients(long inst)
        {
            var dbFields = new WhereClause();
            dbFields.Add(stmtrecipient.Columns.INSTITUTION, inst);
            return NewDataOperation().SelectCount<stmtrecipient>(dbFields);
        }

        /// <summary>
        /// Reads numcopieslic from the recipientxinst row for the institution; when no row exists,
        /// 0 is returned.
        /// </summary>
        public long GetNumLicensesForInst(long inst)
        {
            var dbFields = new WhereClause();
            dbFields.Add(recipientxinst.Columns.INSTITUTION, inst);
            var rinst = NewDataOperation().Select<recipientxinst>(dbFields);
            if (rinst == null)
                return 0;
            
            return rinst.numcopieslic;
        }

        /// <summary>
        /// Counts distinct recipient numbers that have at least one link whose class ID is in
        /// printOnly, is not in nonPrintOnly and is not 0. The test applies row by row: a recipient
        /// with one link at print-only class 4 and another at class 5 is still counted once,
        /// because the class-4 row qualifies.
        /// </summary>
        public long GetNumberDiscountedRecipientsForClassOfService(ProcessClassList printOnly, ProcessClassList nonPrintOnly)
        {
            // Each list contributes only its ID values to the IN and NOT IN clauses.
            var printClassesIn = new InClauseList(printOnly.Select(p => p.ID));
            var printClassesNotIn = new InClauseList(nonPrintOnly.Select(p => p.ID));

            return _getNumberDiscountedRecipientsForClassOfService.ExecuteListAs<RecipientXDistList>(NewDataOperation(), printClassesIn, printClassesNotIn).LongCount();
        }

        /// <summary>
        /// Returns distinct recipients of the institution that have at least one link at process
        /// class 0.
        /// </summary>
        public StmtRecipientList GetRegularDistributionRecipients(long institution)
        {
            return new StmtRecipientList(_getRegularDistributionRecipients.ExecuteList(NewDataOperation(), institution).Select(o => new StmtRecipient(_dataSourceName, o.GetDataObject<stmtrecipient>())));
        }

        /// <summary>
        /// Returns the class-0 link rows themselves for recipients of the institution, one per row,
        /// without DISTINCT.
        /// </summary>
        public RecipientXDistList GetRegularDistributionRecipientXDists(long institution)
        {
            return new RecipientXDistList(_getRegularDistributionRecipientXDists.ExecuteList(NewDataOperation(), institution).Select(o => new RecipientXDist(_dataSourceName, o.GetDataObject<recipientxdist>())));
        }

        /// <summary>
        /// Returns every link row, of any process or class, belonging to recipients of the
        /// institution.
        /// </summary>
        public RecipientXDistList GetRecipientXDistEntriesForInstitution(long institution)
        {
            return new RecipientXDistList(_getRecipientXDistEntriesForInstitution.ExecuteList(NewDataOperation(), institution).Select(o => new RecipientXDist(_dataSourceName, o.GetDataObject<recipientxdist>())));
        }

        /// <summary>
        /// Selects by both institution and class number, because a class number alone is matched
        /// per institution elsewhere in this class (see the process class joins).
        /// </summary>
        public ProcessClass GetProcessClass(long institution, long processClassNum)
        {
            var dbFields = new WhereClause();
            dbFields.Add(processclass.Columns.INSTITUTION, institution);
            dbFields.Add(processclass.Columns.PROCESSCLASSNUM, processClassNum);
            return new ProcessClass(_dataSourceName, NewDataOperation().Select<processclass>(dbFields));
        }

        /// <summary>
        /// Updates the recipient and its recipient xdist entry, encrypting the recipient's PDF password.
        /// </summary>
        /// <param name="stmtRecipient"></param>
        /// <param name="recipientXDist"></param>
        /// <param name="oldIDKeywords"></param>
        public void UpdateRecipient(StmtRecipientModel stmtRecipient, RecipientXDistModel recipientXDist, string oldIDKeywords)
        {
            //Rather than using transactions use unique key to ensure constraint. UPDATE query will throw a constraint exception which would need to be caught by anything calling this.
            CryptoProperties props = CryptoHelper.CreateCryptoHelper(_dataSourceName, CryptoContext.DIGITAL_SIGNATURE_USER_PASSWORD).Encrypt(stmtRecipient.PDFPassword);
            // Encrypt yields the algorithm ID, the entropy used as the init vector and the
            // ciphertext; all three are written to the PDFPASSWORD, INITVECTORDATA and CRYPTOTYPE
            // columns.
            var pdfPasswordCryptoType = props.AlgorithmID;
            var pdfPasswordInitVector = props.Entropy;
            var encryptedPdfPassword = props.EncryptedValue;
            // A missing algorithm ID is logged and raised as an ApplicationException before either
            // update runs, so neither row is changed.
            if (!pdfPasswordCryptoType.HasValue)
            {
                ErrorViewerWriter.WriteMessage("null AlgorithmID received from CryptoHelper.Encrypt");
                throw new ApplicationException("Failed to encrypt pdfpassword for recipient update");
            }


            // Arguments bind positionally to the placeholders of _updateStmtRecipientInfo: the
            // twelve SET columns in query order (EmailCc1 precedes Address3 there), then recipient
            // number and institution for the WHERE clause.
            _updateStmtRecipientInfo.Execute(NewDataOperation(), stmtRecipient.RecipientName,
                                                                 stmtRecipient.Address1,
                                                                 stmtRecipient.Address2,
                                                                 stmtRecipient.EmailCc1,
                                                                 stmtRecipient.Address3,
                                                                 stmtRecipient.FaxNum,
                                                                 stmtRecipient.Email,
                                                                 encryptedPdfPassword,
                                                                 pdfPasswordInitVector,
                                                                 pdfPasswordCryptoType.Value,
                                                                 stmtRecipient.GreetingName,
                                                                 stmtRecipient.LastUpdate,
                                                                 stmtRecipient.RecipientNum,
                                                                 stmtRecipient.Institution);

            // Runs on its own data operation after the recipient update. If this statement throws,
            // the recipient row has already been written. The new keywords are set, while
            // oldIDKeywords selects the row to change.
            _updateRecipientXDistInfo.Execute(NewDataOperation(), recipientXDist.IDKeywords,
                                                          recipientXDist.DistributionFlags,
                                                          recipientXDist.NumberCopies,
                                                          recipientXDist.StmtDelivInfoNum,
                                                          recipientXDist.SiteCode,
                                                          recipientXDist.RecipientNum,
                                                          recipientXDist.DistProcessNum,
                                                          recipientXDist.ProcessClassNum,
                                                          oldIDKeywords); //this is the key used to select the correct recipient XDist entry, either its' original ID Keywords, or blank
        }

        /// <summary>
        /// The rename matches on both recipient number and institution, so a number given with the
        /// wrong institution updates no row.
        /// </summary>
        public void ChangeRecipientName(string newRecipientName, long recipientNum, long institution)
        {
            _changeRecipientName.Execute(NewDataOperation(), newRecipientName, recipientNum, institution);
        }

        /// <summary>
        /// Destination values are passed first because they fill the SET placeholders; the origin
        /// pair and recipient fill the WHERE. Every link of the recipient in the origin pair moves,
        /// whatever its keywords.
        /// </summary>
        public void ChangeClassOfService(long recipientNum, long originDistProcessNum, long originProcessClassNum, long destinationDistProcessNum, long destinationProcessClassNum)
        {
            _changeClassOfService.Execute(NewDataOperation(), destinationDistProcessNum, destinationProcessClassNum, originDistProcessNum, originProcessClassNum, recipientNum);
        }

        /// <summary>
        /// With idKeywords null, every link for the triple is deleted regardless of keywords; an
        /// empty string is a real filter value that deletes only blank-keyword rows.
        /// </summary>
        public bool DeleteRecipientXDist(long recipientNum, long distProcessNum, long processClassNum, string idKeywords = null)
        {
            var dbFields = new WhereClause();
            dbFields.Add(FenteLor.recipientxdist.Columns.RECIPIENTNUM, recipientNum);
            dbFields.Add(FenteLor.recipientxdist.Columns.DISTPROCESSNUM, distProcessNum);
            dbFields.Add(FenteLor.recipientxdist.Columns.PROCESSCLASSNUM, processClassNum);
            if(idKeywords != null)
                dbFields.Add(FenteLor.recipientxdist.Columns.IDKEYWORDS, idKeywords);
            
            return NewDataOperation().Delete<recipientxdist>(dbFields);
        }

        /// <summary>
        /// Deletes only the stmtrecipient row; the recipient's recipientxdist rows are removed
        /// separately through PurgeRecipientXDistRecords.
        /// </summary>
        public bool DeleteStmtRecipient(long recipientNum)
        {
            var dbFields = new WhereClause();
            dbFields.Add(stmtrecipient.Columns.RECIPIENTNUM, recipientNum);
            return NewDataOperation().Delete<stmtrecipient>(dbFields);
        }

        /// <summary>
        /// Deletes all link rows of the recipient across every process and class.
        /// </summary>
        public bool PurgeRecipientXDistRecords(long recipientNum)
        {
            var dbFields = new WhereClause();
            dbFields.Add(recipientxdist.Columns.RECIPIENTNUM, recipientNum);
            return NewDataOperation().Delete<recipientxdist>(dbFields);
        }

        /// <summary>
        /// Inserts the wrapper object as given; the returned bool is whatever Insert reports.
        /// </summary>
        public bool InsertRecipientXDist(RecipientXDist recipientXDist)
        {
            return NewDataOperation().Insert(recipientXDist);
        }

        public bool InsertStmtRecipient(StmtRecipient stmtRecipient)
        {
            return NewDataOperation().Insert(stmtRecipient);
        }
        
        #region Queries
        /// <summary>
        /// The queries are built once per type and shared. Each Value or Values placeholder is
        /// filled, in order of appearance, by the arguments passed to Execute or ExecuteList, and
        /// ConstantValue parts take no argument.
        /// </summary>
        static readonly IQuery _getAllDistributionProcesses = Select.From<distprocess>().OrderAscendingBy.Column(distprocess.Columns.DISTPROCESSNAME).EndQuery;
        static readonly IQuery _getAllProcessClasses = Select.From<processclass>().OrderAscendingBy.Column(processclass.Columns.PROCESSCLASSNAME).EndQuery;
        static readonly IQuery _getProcessClassesFromInstitution = Select.From<processclass>().Where.Column(processclass.Columns.INSTITUTION).Equals.Value.OrderAscendingBy.Column(processclass.Columns.PROCESSCLASSNAME).EndQuery;
        static readonly IQuery _getAllDistProcessKeywords = Select.Columns(distprocxkeyword.Columns.All, keytypetable.Columns.KEYTYPE, keytypetable.Columns.DATATYPE)
                .From<distprocxkeyword>().InnerJoin<keytypetable>().On.Column(distprocxkeyword.Columns.KEYTYPENUM).Equals.Column(keytypetable.Columns.KEYTYPENUM)
                .EndQuery;
        static readonly IQuery _getKeywordsForDistProc = Select.From<distprocxkeyword>().Where.Column(distprocxkeyword.Columns.DISTPROCESSNUM).Equals.Value.EndQuery;
        static readonly IQuery _getCoverSheetsForInstitution = Select.From<stmtdeliveryinfo>().Where.Column(stmtdeliveryinfo.Columns.INSTITUTION).Equals.Value.EndQuery;
        static readonly IQuery _getAllCoverSheets = Select.From<stmtdeliveryinfo>().EndQuery;
        static readonly IQuery _getAllDistributionSites = Select.From<autopubsite>().EndQuery;
        /// <summary>
        /// Adding IDKEYWORDS to the DISTINCT columns lets the display variants read the link's
        /// keywords; the three Value placeholders take process, class and institution list.
        /// </summary>
        static readonly IQuery _getRecipientsForDistProcessUsingDisplayKW = Select.Distinct.Columns(stmtrecipient.Columns.All, recipientxdist.Columns.IDKEYWORDS)
                .From<stmtrecipient>().InnerJoin<recipientxdist>().On.Column(stmtrecipient.Columns.RECIPIENTNUM).Equals.Column(recipientxdist.Columns.RECIPIENTNUM)
                .Where.Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value
                .And.Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Value
                .And.Column(stmtrecipient.Columns.INSTITUTION).In.Values
                .OrderAscendingBy.Column(stmtrecipient.Columns.RECIPIENTNAME)
                .EndQuery;
        /// <summary>
        /// Without IDKEYWORDS in the column list, DISTINCT collapses a recipient with several
        /// matching links into one row.
        /// </summary>
        static readonly IQuery _getRecipientsForDistProcessNoDisplayKW = Select.Distinct.From<stmtrecipient>()
                .InnerJoin<recipientxdist>().On.Column(stmtrecipient.Columns.RECIPIENTNUM).Equals.Column(recipientxdist.Columns.RECIPIENTNUM)
                .Where.Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value
                .And.Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Value
                .And.Column(stmtrecipient.Columns.INSTITUTION).In.Values
                .OrderAscendingBy.Column(stmtrecipient.Columns.RECIPIENTNAME)
                .EndQuery;
        /// <summary>
        /// The extra join condition matches the class's institution to the recipient's, so the same
        /// class number under another institution does not join.
        /// </summary>
        static readonly IQuery _getRecipientsForProcessClassUsingDisplayKW = Select.Distinct.Columns(stmtrecipient.Columns.All, recipientxdist.Columns.IDKEYWORDS)
                .From<stmtrecipient>().InnerJoin<recipientxdist>().On.Column(stmtrecipient.Columns.RECIPIENTNUM).Equals.Column(recipientxdist.Columns.RECIPIENTNUM)
                .InnerJoin<processclass>().On.Column(processclass.Columns.PROCESSCLASSNUM).Equals.Column(recipientxdist.Columns.PROCESSCLASSNUM)
                .And.Column(processclass.Columns.INSTITUTION).Equals.Column(stmtrecipient.Columns.INSTITUTION)
                .Where.Column(processclass.Columns.PROCESSCLASSNUM).Equals.Value
                .And.Column(processclass.Columns.INSTITUTION).In.Values
                .OrderAscendingBy.Column(stmtrecipient.Columns.RECIPIENTNAME)
                .EndQuery;
        static readonly IQuery _getRecipientsForProcessClassNoDisplayKW = Select.Distinct.From<stmtrecipient>()
                .InnerJoin<recipientxdist>().On.Column(stmtrecipient.Columns.RECIPIENTNUM).Equals.Column(recipientxdist.Columns.RECIPIENTNUM)
                .InnerJoin<processclass>().On.Column(processclass.Columns.PROCESSCLASSNUM).Equals.Column(recipientxdist.Columns.PROCESSCLASSNUM)
                .And.Column(processclass.Columns.INSTITUTION).Equals.Column(stmtrecipient.Columns.INSTITUTION)
                .Where.Column(processclass.Columns.PROCESSCLASSNUM).Equals.Value
                .And.Column(processclass.Columns.INSTITUTION).In.Values
                .OrderAscendingBy.Column(stmtrecipient.Columns.RECIPIENTNAME)
                .EndQuery;
        static readonly IQuery _getRecipientXDistInfoNoKeywords = Select.From<recipientxdist>()
                .Where.Column(recipientxdist.Columns.RECIPIENTNUM).Equals.Value
                .And.Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value
                .And.Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Value
                .EndQuery;
        /// <summary>
        /// DISTINCT plus the keywords match make this the narrowest link lookup; its four
        /// placeholders are recipient, process, class and keywords.
        /// </summary>
        static readonly IQuery _getRecipientXDistInfoWithKeywords = Select.Distinct.From<recipientxdist>()
                .Where.Column(recipientxdist.Columns.RECIPIENTNUM).Equals.Value
                .And.Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value
                .And.Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Value
                .And.Column(recipientxdist.Columns.IDKEYWORDS).Equals.Value
                .EndQuery;
        /// <summary>
        /// Placeholder order: process number, keywords, institution, excluded recipient number; the
        /// blank-keywords exclusion is a constant.
        /// </summary>
        static readonly IQuery _getCCRecipients = Select.From<stmtrecipient>().InnerJoin<recipientxdist>().On.Column(stmtrecipient.Columns.RECIPIENTNUM).Equals.Column(recipientxdist.Columns.RECIPIENTNUM)
                .Where.Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value
                .And.Column(recipientxdist.Columns.IDKEYWORDS).Equals.Value
                .And.Column(recipientxdist.Columns.IDKEYWORDS).NotEquals.ConstantValue("")
                .And.Column(stmtrecipient.Columns.INSTITUTION).Equals.Value
                .And.Column(recipientxdist.Columns.RECIPIENTNUM).NotEquals.Value
                .OrderAscendingBy.Column(stmtrecipient.Columns.RECIPIENTNAME)
                .EndQuery;
        static readonly IQuery _getRecipientXDistEntriesForRecip = Select.From<recipientxdist>().Where.Column(recipientxdist.Columns.RECIPIENTNUM).Equals.Value.EndQuery;
        static readonly IQuery _getRecipient = Select.From<stmtrecipient>().Where.Column(stmtrecipient.Columns.RECIPIENTNUM).Equals.Value.EndQuery;
        static readonly IQuery _getAllRecipientsForInstitution = Select.From<stmtrecipient>().Where.Column(stmtrecipient.Columns.INSTITUTION).In.Values.OrderAscendingBy.Column(stmtrecipient.Columns.LASTUPDATE).EndQuery;
        /// <summary>
        /// BeginScope and EndScope group the null-or-empty email test, so the institution and
        /// class-0 conditions apply to both branches.
        /// </summary>
        static readonly IQuery _getRecipientsWithBlankEmailsForDistributionProcesses = Select.Distinct.Columns(recipientxdist.Columns.All, stmtrecipient.Columns.All)
            .From<recipientxdist>().InnerJoin<stmtrecipient>().On.Column(recipientxdist.Columns.RECIPIENTNUM).Equals.Column(stmtrecipient.Columns.RECIPIENTNUM)
            .Where.BeginScope.Column(stmtrecipient.Columns.EMAIL).Is.Null.Or.Column(stmtrecipient.Columns.EMAIL).Equals.ConstantValue(string.Empty).EndScope
            .And.Column(stmtrecipient.Columns.INSTITUTION).In.Values
            .And.Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.ConstantValue(0L)
            .OrderAscendingBy.Column(stmtrecipient.Columns.RECIPIENTNAME)
            .EndQuery;
        /// <summary>
        /// Joins processclass on both class number and distribution process number, and takes only
        /// its distributionflags column.
        /// </summary>
        static readonly IQuery _getRecipientsWithBlankEmailsForProcessClasses = Select.Distinct.Columns(recipientxdist.Columns.All, stmtrecipient.Columns.All, processclass.Columns.DISTRIBUTIONFLAGS)
            .From<recipientxdist>().InnerJoin<stmtrecipient>().On.Column(recipientxdist.Columns.RECIPIENTNUM).Equals.Column(stmtrecipient.Columns.RECIPIENTNUM)
                .InnerJoin<processclass>().On.Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Column(processclass.Columns.PROCESSCLASSNUM)
                    .And.Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Column(processclass.Columns.DISTPROCESSNUM)
            .Where.BeginScope.Column(stmtrecipient.Columns.EMAIL).Is.Null.Or.Column(stmtrecipient.Columns.EMAIL).Equals.ConstantValue(string.Empty).EndScope
            .And.Column(stmtrecipient.Columns.INSTITUTION).In.Values
            .OrderAscendingBy.Column(stmtrecipient.Columns.RECIPIENTNAME)
            .EndQuery;
        /// <summary>
        /// Twelve SET placeholders followed by two WHERE placeholders (recipient number,
        /// institution); UpdateRecipient must pass arguments in exactly this order.
        /// </summary>
        static readonly IModifierQuery<stmtrecipient> _updateStmtRecipientInfo = Meldanix.Data.Update<stmtrecipient>.Set.Column(stmtrecipient.Columns.RECIPIENTNAME).Equals.Value.Column(stmtrecipient.Columns.ADDRESS1).Equals.Value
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
                                              .Where.Column(stmtrecipient.Columns.RECIPIENTNUM).Equals.Value.And.Column(stmtrecipient.Columns.INSTITUTION).Equals.Value.EndQuery;
        /// <summary>
        /// Five SET placeholders, then four WHERE placeholders ending with the keywords the row had
        /// before the update.
        /// </summary>
        static readonly IModifierQuery<recipientxdist> _updateRecipientXDistInfo = Meldanix.Data.Update<recipientxdist>.Set.Column(recipientxdist.Columns.IDKEYWORDS).Equals.Value
                                                                                                                              .Column(recipientxdist.Columns.DISTRIBUTIONFLAGS).Equals.Value
                                                                                                                              .Column(recipientxdist.Columns.NUMBERCOPIES).Equals.Value
                                                                                                                              .Column(recipientxdist.Columns.STMTDELIVINFONUM).Equals.Value
                                                                                                                              .Column(recipientxdist.Columns.SITECODE).Equals.Value
                                              .Where.Column(recipientxdist.Columns.RECIPIENTNUM).Equals.Value.And.Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value
                                              .And.Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Value.And.Column(recipientxdist.Columns.IDKEYWORDS).Equals.Value.EndQuery;
        static readonly IModifierQuery<stmtrecipient> _changeRecipientName = Meldanix.Data.Update<stmtrecipient>.Set.Column(stmtrecipient.Columns.RECIPIENTNAME).Equals.Value
                                                                                                                                .Where.Column(stmtrecipient.Columns.RECIPIENTNUM).Equals.Value.And
                                                                                                                                      .Column(stmtrecipient.Columns.INSTITUTION).Equals.Value.EndQuery;
        /// <summary>
        /// The SET placeholders (new process, new class) come before the WHERE placeholders (old
        /// process, old class, recipient).
        /// </summary>
        static readonly IModifierQuery<recipientxdist> _changeClassOfService = Meldanix.Data.Update<recipientxdist>.Set.Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value
                                                                                                                        .Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Value
                                                                                                                        .Where.Column(recipientxdist.Columns.DISTPROCESSNUM).Equals.Value.And
                                                                                                                              .Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.Value.And
                                                                                                                              .Column(recipientxdist.Columns.RECIPIENTNUM).Equals.Value.EndQuery;

        static readonly IQuery _getJobsForRecipient = Select.From<rrjob>().Where.Column(rrjob.Columns.RECIPIENTNUM).Equals.Value.EndQuery;
        static readonly IQuery _getHistoryForRecipient = Select.From<distributionhistory>().Where.Column(distributionhistory.Columns.RECIPIENTNUM).Equals.Value.OrderDescendingBy.Column(distributionhistory.Columns.DATESENT).EndQuery;
        /// <summary>
        /// Rows with recipient number 0 are excluded by constant, so 0 never appears in
        /// GetInUseRecipients.
        /// </summary>
        static readonly IQuery _getInUseRecipients = Select.Distinct.Columns(rrjob.Columns.RECIPIENTNUM).From<rrjob>().Where.Column(rrjob.Columns.RECIPIENTNUM).NotEquals.ConstantValue(0L).EndQuery;
        static readonly IQuery _getRegularDistributionRecipients = Select.Distinct.From<stmtrecipient>().InnerJoin<recipientxdist>().On.Column(stmtrecipient.Columns.RECIPIENTNUM).Equals.Column(recipientxdist.Columns.RECIPIENTNUM)
                                                                                                        .Where.Column(stmtrecipient.Columns.INSTITUTION).Equals.Value.And.Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.ConstantValue(0L).EndQuery;
        static readonly IQuery _getRegularDistributionRecipientXDists = Select.From<recipientxdist>().InnerJoin<stmtrecipient>().On.Column(stmtrecipient.Columns.RECIPIENTNUM).Equals.Column(recipientxdist.Columns.RECIPIENTNUM)
                                                                                                        .Where.Column(stmtrecipient.Columns.INSTITUTION).Equals.Value.And.Column(recipientxdist.Columns.PROCESSCLASSNUM).Equals.ConstantValue(0L).EndQuery;
        /// <summary>
        /// The same class column is tested by IN, NOT IN and not-zero on each row; the two lists
        /// bind in that order.
        /// </summary>
        static readonly IQuery _getNumberDiscountedRecipientsForClassOfService = Select.Distinct.Columns(recipientxdist.Columns.RECIPIENTNUM).From<recipientxdist>().Where.Column(recipientxdist.Columns.PROCESSCLASSNUM).In.Values
                                                                                                        .And.Column(recipientxdist.Columns.PROCESSCLASSNUM).NotIn.Values.And.Column(recipientxdist.Columns.PROCESSCLASSNUM).NotEquals.ConstantValue(0L).EndQuery;
        static readonly IQuery _getRecipientXDistEntriesForInstitution = Select.From<recipientxdist>().InnerJoin<stmtrecipient>().On.Column(stmtrecipient.Columns.RECIPIENTNUM).Equals.Column(recipientxdist.Columns.RECIPIENTNUM)
                                                                               .Where.Column(stmtrecipient.Columns.INSTITUTION).Equals.Value.EndQuery;
        #endregion

    }
}
