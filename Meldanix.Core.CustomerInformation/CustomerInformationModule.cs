using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.CustomerInformation;
using Meldanix.Core.License;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.CustomerInformation;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Types;
using Meldanix.Common.Core.Model.CpiSystemPreferences;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.CustomerInformation
{
    public class CustomerInformationModule
    {
        #region Private

        Session _session = null;
        ICustomerInformationDataAccess _dataAccess = null;
        #endregion

        #region Constructors

        public CustomerInformationModule(Session session)
        {
            Guard.VerifyArgumentNotNull(session);

            //throw ProductNotLicensedException if DocDist is not licensed
            LicenseManager licMgr = LicenseManager.GetLicenseManager(session.DataSourceName);

            if (!licMgr.IsProductLicensed(ProductType.DocDistribution))
            {
                throw new ProductNotLicensedException(ProductType.DocDistribution.ToString());
            }

            //throw exception if user does not have permissions
            if (!session.HasPermission(ClientPrivilege.CustomerInformationModule_View) &&
                !session.HasPermission(ClientPrivilege.CustomerInformationModule_Configure))
            {
                throw new InvalidOperationException("Insufficient Permissions");
            }

            _session = session;
            _dataAccess = CustomerInformationDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName);
        }

        #endregion

        /// <summary>
        /// Retrieves all Distribution Processes in ElementList of DistProcess elements
        /// </summary>
        /// <returns>ElementList of DistProcess elements</returns>
        public ElementList GetAllDistProcesses()
        {
            ElementList distProcs = new ElementList();

            foreach (DistProcess dp in _dataAccess.GetAllDistributionProcesses())
            {
                distProcs.Add(BuildModelFromDistProcess(dp).BackingElement);
            }

            return distProcs;
        }

        /// <summary>
        /// Retrieves all Process Class information in ElementList of ProcessClass elements
        /// </summary>
        /// <returns>ElementList of ProcessClass elements</returns>
        public ElementList GetAllProcessClasses()
        {
            ElementList processClasses = new ElementList();

            foreach (ProcessClass processClass in _dataAccess.GetAllProcessClasses())
            {
                processClasses.Add(BuildModelFromProcessClass(processClass).BackingElement);
            }

            return processClasses;
        }

        /// <summary>
        /// Returns all processes for the specified institution
        /// </summary>
        public ElementList GetProcessClassesFromInstitution(long institution)
        {
            ElementList processClasses = new ElementList();

            foreach (ProcessClass processClass in _dataAccess.GetProcessClassesFromInstitution(institution))
            {
                processClasses.Add(BuildModelFromProcessClass(processClass).BackingElement);
            }

            return processClasses;
        }

        /// <summary>
        /// Retrieves all distribution process keywords
        /// </summary>
        /// <returns>element list of Keyword elements</returns>
        public ElementList GetAllDistProcessKeywords()
        {
            return _dataAccess.GetAllDistProcessKeywords();
        }

        /// <summary>
        /// Retrieves recipients for a given distribution process
        /// </summary>
        /// <param name="distProcessNum">ID of the distribution process</param>
        /// <param name="institutions">institutions available</param>
        /// <param name="usingDisplayColumn">determines if institution display column has been set</param>
        /// <returns>elementlist of stmt recipient elements</returns>
        public ElementList GetRecipientsForDistProcess(long distProcessNum, string institutions, bool usingDisplayColumn)
        {
            ElementList recipients = new ElementList();

            foreach (StmtRecipient rxd in _dataAccess.GetRecipientsForDistProcess(distProcessNum, institutions, usingDisplayColumn))
            {
                recipients.Add(BuildModelFromStmtRecipient(rxd).BackingElement);
            }

            return recipients;
        }

        /// <summary>
        /// Retrieves recipients for a given process class
        /// </summary>
        /// <param name="processClassNum">ID of the process class</param>
        /// <param name="institutions">institutions available</param>
        /// <param name="usingDisplayColumn">determines if institution display column has been set</param>
        /// <returns>elementlist of stmt recipient elements</returns>
        public ElementList GetRecipientsForProcessClass(long processClassNum, string institutions, bool usingDisplayColumn)
        {
            ElementList recipients = new ElementList();

            foreach (StmtRecipient rxd in _dataAccess.GetRecipientsForProcessClass(processClassNum, institutions, usingDisplayColumn))
            {
                recipients.Add(BuildModelFromStmtRecipient(rxd).BackingElement);
            }

            return recipients;
        }

        /// <summary>
        /// Gets recipients based on process information
        /// </summary>
        public ElementList GetRecipientXDistInfo(long recipientNum, long distProcessNum, long processClassNum, bool usingDisplayColumn, string idKeywords)
        {
            ElementList rxd = new ElementList();

            foreach (RecipientXDist obj in RecipientXDist.GetRecipientXDistInfo(_session.DataSourceName, recipientNum, distProcessNum, processClassNum, usingDisplayColumn, idKeywords))
            {
                rxd.Add(BuildModelFromRecipientXDist(obj).BackingElement);
            }

            return rxd;
        }

        /// <summary>
        /// Retrieves all cover sheet information for an institution in a element list
        /// </summary>
        /// <param name="institution">ID of institution to gather information.</param>
        /// <returns>Element list of stmtDeliveryInfo elements</returns>
        public ElementList GetCoverSheetsForInstitution(long institution)
        {
            ElementList coverSheets = new ElementList();

            foreach (StmtDeliveryInfo stmtInfo in _dataAccess.GetCoverSheetsForInstitution(institution))
            {
                coverSheets.Add(BuildModelFromStmtDeliveryInfo(stmtInfo).BackingElement);
            }

            return coverSheets;
        }

        /// <summary>
        /// Retrieves all cover sheet information in a element list
        /// </summary>
        /// <returns>Element list of StmtDeliveryInfo elements</returns>
        public ElementList GetAllCoverSheets()
        {
            ElementList coverSheets = new ElementList();

            foreach (StmtDeliveryInfo stmtInfo in _dataAccess.GetAllCoverSheets())
            {
                coverSheets.Add(BuildModelFromStmtDeliveryInfo(stmtInfo).BackingElement);
            }

            return coverSheets;
        }

        /// <summary>
        /// Retrieves all distribution sites in a element list
        /// </summary>
        /// <returns>Element list of DistSite elements</returns>
        public ElementList GetAllDistributionSites()
        {
            ElementList distSites = new ElementList();

            foreach (AutoPubSite site in _dataAccess.GetAllDistributionSites())
            {
                distSites.Add(BuildModelFromAutoPubSite(site).BackingElement);
            }

            return distSites;
        }

        /// <summary>
        /// Retrieves all recipients that are available for cc
        /// Available recipients are all recipients of the institution except the given recipient
        /// </summary>
        /// <param name="recipientNum">recipient the cc's are for</param>
        /// <param name="institution">institution to to get recipients for</param>
        public ElementList GetRecipientsAvailableForCc(long institution, long recipientNum)
        {
            ElementList available = new ElementList();

            //get all recipients
            foreach (StmtRecipient recipient in _dataAccess.GetAllRecipientsForInstitution(institution.ToString()))
            {
                //don't add self
                if (recipient.ID != recipientNum)
                {
                    available.Add(BuildModelFromStmtRecipient(recipient).BackingElement);
                }
            }
           
            return available;
        }

        /// <summary>
        /// Retrieves cc's for a given recipient
        /// </summary>
        /// <param name="distProcessNum">the distribution process the cc recipient is a part of</param>
        /// <param name="idKeywords">the id keywords associated with</param>
        /// <param name="recipientNum">the recipient that is recieving the document</param>
        /// <returns>list of cc recipients</returns>
        public ElementList GetCCRecipients(long distProcessNum, string idKeywords, long institution, long recipientNum)
        {
            ElementList cc = new ElementList();

            foreach (StmtRecipient recipient in _dataAccess.GetCCRecipients(distProcessNum, idKeywords, institution, recipientNum))
            {
                cc.Add(BuildModelFromStmtRecipient(recipient).BackingElement);
            }

            return cc; 
        }

        /// <summary>
        /// Adds a new StmtRecipientXDist link for the reciepmt as a cc 
        /// </summary>
        /// <param name="recipientNum">Key to stmtrecipient (stmt recipient must exist)</param>
        /// <param name="distProcessNum">Key to distprocess (process must exist)</param>
        /// <param name="processClassNum">Key to processclass (process class must exist)</param>
        /// <param name="idKeywords">keywords associated with recipientnum</param>
        /// <returns>RecipientXDist created</returns>
        public Element AddCcRecipient(long recipientNum, long distProcessNum, long processClassNum, string idKeywords)
        {
            RecipientXDist result = new RecipientXDist(recipientNum, distProcessNum, processClassNum, idKeywords);
            _dataAccess.InsertRecipientXDist(result);
            return BuildModelFromRecipientXDist(result).BackingElement;
        }

        /// <summary>
        /// creates a new recipient and links the given reipient to the relevant portal and processclass
        /// </summary>
        /// <param name="stmtRecipient">stmt recipient the recipient to be create</param>
        /// <param name="recipientXDist">RXD to generate new stmtrecipientXdist with</param>
        public Element AddNewRecipientAsCc(Element stmtRecipient, Element recipientXDist)
        {
            StmtRecipientModel recipient = new StmtRecipientModel(stmtRecipient);
            RecipientXDistModel rxd = new RecipientXDistModel(recipientXDist);

            StmtRecipient recip = new StmtRecipient(_session.DataSourceName, recipient.RecipientName,
                recipient.Institution, recipient.FaxNum, recipient.Email, recipient.Address1, recipient.Address2,
                recipient.EmailCc1, recipient.Address3, recipient.PDFPassword, recipient.GreetingName,
                recipient.LastUpdate);

            _dataAccess.InsertStmtRecipient(recip);

            RecipientXDist recipXD = new RecipientXDist(recip.ID, rxd.DistProcessNum, rxd.ProcessClassNum, rxd.IDKeywords,
                rxd.DistributionFlags, rxd.SiteCode, rxd.NumberCopies, rxd.StmtDelivInfoNum);

            _dataAccess.InsertRecipientXDist(recipXD);

            //log it!
            LogCreateRecipient(recipient, rxd);

            return BuildModelFromStmtRecipient(recip).BackingElement;
        }

        /// <summary>
        /// updates recipient and recipientxdist with values 
        /// </summary>
        /// <param name="stmtRecipient">modified recipient element</param>
        /// <param name="recipientXDist">stmt recipient xdist to be modified</param>
        /// <param name="oldIDKeywords">old id keywords for audit logging</param>
        public void UpdateRecipient(Element stmtRecipient, Element recipientXDist, string oldIDKeywords)
        {
            StmtRecipientModel recipientModel = new StmtRecipientModel(stmtRecipient);
            RecipientXDistModel recipXDistModel = new RecipientXDistModel(recipientXDist);

            _dataAccess.UpdateRecipient(recipientModel, recipXDistModel, oldIDKeywords);
            //log it!
            LogAlterRecipient(recipientModel, recipXDistModel);
        }

        /// <summary>
        /// updates the recipient's name
        /// </summary>
        /// <param name="newRecipientName">new name for recipient</param>
        /// <param name="recipientNum">recipient to be renamed</param>
        /// <param name="institution">institution of recipient to rename</param>
        public void ChangeRecipientName(string newRecipientName, long recipientNum, long institution)
        {
            _dataAccess.ChangeRecipientName(newRecipientName, recipientNum, institution);
        }

        /// <summary>
        /// Attempts to add a relevant RXD link for the recipient
        /// </summary>
        /// <param name="recipientNum">recipient to get RXD for</param>
        /// <param name="distProcessNum">target process</param>
        /// <param name="processClassNum">target process class</param>
        /// <param name="originRXD">RXD used to orinigate the move command (if null, no information to copy from)</param>
        /// <param name="result">RXD resulting from this attempt</param>
        /// <returns>true if sucess, false if not</returns>
        public bool TryAddToOtherDistProcess(long recipientNum, long distProcessNum, long processClassNum, Element originRXD, out Element result)
        {
            bool success = false;
            result = null;
            if (_dataAccess.GetRecipientXDistInfoNoKeywords(recipientNum, distProcessNum, processClassNum).Count == 0)
            {
                RecipientXDist rxd;
                if (originRXD == null)
                {
                    rxd = new RecipientXDist(recipientNum, distProcessNum, processClassNum);
                }
                else
                {
                    RecipientXDistModel rxdModel = new RecipientXDistModel(originRXD);
                    rxd = new RecipientXDist(recipientNum, distProcessNum, processClassNum, rxdModel.DistributionFlags,
                        rxdModel.SiteCode, rxdModel.NumberCopies, rxdModel.StmtDelivInfoNum);
                }
                result = BuildModelFromRecipientXDist(rxd).BackingElement;
                success = _dataAccess.InsertRecipientXDist(rxd);
            }
            return success;
        }

        /// <summary>
        /// Updates a recipient's class of service
        /// </summary>
        /// <param name="recipientNum">recipient to be moved</param>
        /// <param name="originDistProcessNum">distribution process the recip currently is a part of</param>
        /// <param name="originProcessClassNum">recipients current process class</param>
        /// <param name="destinationDistProcessNum">destiation distribution process</param>
        /// <param name="destinationProcessClassNum">destiation process class</param>
        public void ChangeClassOfService(long recipientNum, long originDistProcessNum, long originProcessClassNum, long destinationDistProcessNum, long destinationProcessClassNum)
        {
            _dataAccess.ChangeClassOfService(recipientNum, originDistProcessNum, originProcessClassNum,
                destinationDistProcessNum, destinationProcessClassNum);
        }

        /// <summary>
        /// Attempts to create a new rxd and recipient for the given information
        /// </summary>
        /// <param name="recipientName">Name of new recipient</param>
        /// <param name="dt">datetime to use for new recipient</param>
        /// <param name="distProcessNum">process for rxd</param>
        /// <param name="processClassNum">processclass for rxd</param>
        /// <param name="institutionNum">institution for new recipient</param>
        /// <param name="newRecipientElement">new recipient element, returned if function succeeds</param>
        /// <param name="newRecipientXDistElement">new rxd element, returned if function succeeds</param>
        public bool TryCreateRecipient(string recipientName, DateTime dt, long distProcessNum, long processClassNum, 
            long institutionNum, out Element newRecipientElement, out Element newRecipientXDistElement, 
            string idKeywordsCopy = null)
        {
            bool success = false;
            newRecipientElement = null;
            newRecipientXDistElement = null;
            StmtRecipient recipient = new StmtRecipient(_session.DataSourceName, recipientName, institutionNum, dt);
            success = _dataAccess.InsertStmtRecipient(recipient);
            if (success)
            {
                RecipientXDist rxd;
                if (idKeywordsCopy == null)
                {
                    rxd = new RecipientXDist(recipient.ID, distProcessNum, processClassNum);
                }
                else
                {
                    rxd = new RecipientXDist(recipient.ID, distProcessNum, processClassNum, idKeywordsCopy);
                }
                success = _dataAccess.InsertRecipientXDist(rxd);
                if (success)
                {
                    StmtRecipientModel recipModel = BuildModelFromStmtRecipient(recipient);
                    RecipientXDistModel rxdModel = BuildModelFromRecipientXDist(rxd);
                    newRecipientElement = recipModel.BackingElement;
                    newRecipientXDistElement = rxdModel.BackingElement;
                    LogCreateRecipient(recipModel, rxdModel);
                }
            }
            return success;
        }

        /// <summary>
        /// Adds a new RXD for a specific recipient, optionally copying previous from data
        /// </summary>
        public Element AddNewRecipientXDist(long recipientNum, long distProcessNum, long processClassNum, Element originRxd)
        {
            RecipientXDist rxd;
            if (originRxd == null)
            {
                rxd = new RecipientXDist(recipientNum, distProcessNum, processClassNum);
            }
            else
            {
                RecipientXDistModel rxdModel = new RecipientXDistModel(originRxd);
                rxd = new RecipientXDist(recipientNum, distProcessNum, processClassNum, rxdModel.DistributionFlags,
                    rxdModel.SiteCode, rxdModel.NumberCopies, rxdModel.StmtDelivInfoNum);
            }

            _dataAccess.InsertRecipientXDist(rxd);

            return BuildModelFromRecipientXDist(rxd).BackingElement;
        }

        /// <summary>
        /// Attempts to deletes a recipient and related RXD 
        /// </summary>
        /// <param name="recipient">recipient to remove</param>
        /// <param name="distprocessNum">target distribution process</param>
        /// <param name="processClassNum">target process class</param>
        /// <param name="rxdResult">list of alternate RXDs the recipient has (when fails)</param>
        /// <returns>true if sucess, false if failure</returns>
        public bool TryDeleteRecipient(Element recipient, long distprocessNum, long processClassNum, out ElementList rxdResult)
        {
            StmtRecipientModel recipientModel = new StmtRecipientModel(recipient);
            rxdResult = null;
            //Check for this recipient being in use
            if (_dataAccess.NumTransactionsForRecipient(recipientModel.RecipientNum) == 0)
            {
                RecipientXDistList rxdList = _dataAccess.GetRecipientXDistInfoNoKeywords(recipientModel.RecipientNum,
                    distprocessNum, processClassNum);
                if (rxdList.Count == 1)
                {
                    // delete it!
                    _dataAccess.DeleteRecipientXDist(recipientModel.RecipientNum, distprocessNum, processClassNum, null);
                    // if no more RXD entries delete the stmtrecipient
                    if (_dataAccess.NumRecipientXDistEntriesForRecipient(recipientModel.RecipientNum) == 0)
                    {
                        _dataAccess.DeleteStmtRecipient(recipientModel.RecipientNum);
                    }
                    //log it!
                    LogDeleteRecipient(recipientModel);
                    return true;
                }
                else if (rxdList.Count > 1)
                {
                    rxdResult = new ElementList();
                    foreach (RecipientXDist rxdEntry in rxdList)
                    {
                        rxdResult.Add(BuildModelFromRecipientXDist(rxdEntry).BackingElement);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes the RXD for a given element, logs if requested
        /// </summary>
        public void DeleteRecipientXDist(Element recipientXDist, bool doILog)
        {
            RecipientXDistModel rxdModel = new RecipientXDistModel(recipientXDist);
            _dataAccess.DeleteRecipientXDist(rxdModel.RecipientNum, rxdModel.DistProcessNum, rxdModel.ProcessClassNum, 
                rxdModel.IDKeywords);
            if (doILog)
            {
                StmtRecipientModel recipientModel = BuildModelFromStmtRecipient(_dataAccess.GetStmtRecipient(rxdModel.RecipientNum));
                LogDeleteRecipient(recipientModel);
            }
        }

        /// <summary>
        /// Gets all distribution history for a recipient
        /// </summary>
        /// <param name="recipientNum">recipiment to find history for</param>
        /// <returns>list of doc dist history</returns>
        public ElementList GetHistoryForRecipient(long recipientNum)
        {
            DocDistributionHistoryList hist = _dataAccess.GetHistoryForRecipient(recipientNum);

            ElementList toReturn = new ElementList();

            foreach (DocDistributionHistory docHist in hist)
            {
                toReturn.Add(BuildModelFromDocDistributionHistory(docHist).BackingElement);
            }
            return toReturn;
        }

        public ElementList GetRecipientsWithUsageInfo(string institutions)
        {
            StmtRecipientList recips = _dataAccess.GetAllRecipientsForInstitution(institutions);
            HashSet<long> inUse = _dataAccess.GetInUseRecipients();

            ElementList toReturn = new ElementList();

            foreach (StmtRecipient recipient in recips)
            {
                toReturn.Add(BuildModelFromStmtRecipient(recipient, inUse.Contains(recipient.ID)).BackingElement);
            }
            return toReturn;
        }

        public void PurgeRecipients(ElementList recipients)
        {
            foreach (Element recipient in recipients)
            {
                StmtRecipientModel recipModel = new StmtRecipientModel(recipient);
                _dataAccess.PurgeRecipientXDistRecords(recipModel.RecipientNum);
                _dataAccess.DeleteStmtRecipient(recipModel.RecipientNum);
                LogDeleteRecipient(recipModel);
            }
        }

        /// <summary>
        /// Retrieves a list of all recipients with blank emails for the given institutions for process classes and distribution processes
        /// </summary>
        public ElementList GetRecipientsWithBlankEmails(string institutions)
        {
            ElementList fixRecipients = new ElementList();
            foreach (Tuple<StmtRecipient, RecipientXDist> tuple in 
                _dataAccess.GetRecipientsWithBlankEmailsForDistributionProcesses(institutions))
            {
                StmtRecipient recipient = tuple.Item1;
                RecipientXDist rxd = tuple.Item2;
                if (IsEmailNotify(rxd.DistributionFlags) || IsEmailStatement(rxd.DistributionFlags))
                {
                    fixRecipients.Add(new CombinedRecipientModel() {
                        StmtRecipient = BuildModelFromStmtRecipient(recipient, false),
                        RecipientXDist = BuildModelFromRecipientXDist(rxd)
                    }.BackingElement);
                }
            }
            foreach (Tuple<StmtRecipient, RecipientXDist, ProcessClass> tuple in
               _dataAccess.GetRecipientsWithBlankEmailsForProcessClasses(institutions))
            {
                StmtRecipient recipient = tuple.Item1;
                RecipientXDist rxd = tuple.Item2;
                ProcessClass pc = tuple.Item3;
                if (IsEmailNotify(pc.DistributionFlags) || IsEmailStatement(pc.DistributionFlags))
                {
                    fixRecipients.Add(new CombinedRecipientModel() {
                        StmtRecipient = BuildModelFromStmtRecipient(recipient, false),
                        RecipientXDist = BuildModelFromRecipientXDist(rxd)
                    }.BackingElement);
                }
            }
            return fixRecipients;
        }

        #region License
        /// <summary>
        /// Retrieves the number of recipients and the total number of DocDist licenses within the DataSource.
        /// </summary>
        public void GetLicenseInfo(out long licenseCount, out long totalLicenses)
        {
            Meldanix.Core.License.ProductInformation productInfo = Meldanix.Core.License.ProductInformationMap.GetProductInformation(_session.DataSourceName, Meldanix.ProductType.DocDistribution);
            licenseCount =  _dataAccess.GetTotalNumberOfRecipients();
            totalLicenses = _dataAccess.GetNumDocDistLicenses() * productInfo.BlockSize;
        }

        public void GetLicenseInfo(long institution, out long licenseCount, out long totalLicenses)
        {
            Meldanix.Core.License.ProductInformation productInfo = Meldanix.Core.License.ProductInformationMap.GetProductInformation(_session.DataSourceName, Meldanix.ProductType.DocDistribution);
            licenseCount = _dataAccess.GetTotalNumberOfRecipients(institution);
            totalLicenses = _dataAccess.GetNumLicensesForInst(institution) * productInfo.BlockSize;
        }
        #endregion

        #region Private Model Builders
        private DistProcessModel BuildModelFromDistProcess(DistProcess dp)
        {
            //create new model object 
            DistProcessModel toReturn = new DistProcessModel(new Meldanix.Types.Element("DistProcess"));

            toReturn.ID = dp.ID;
            toReturn.Name = dp.Name;
            toReturn.IsDefault = dp.IsDefault;
            toReturn.Flags = dp.Flags;

            return toReturn;
        }

        private ProcessClassModel BuildModelFromProcessClass(ProcessClass pc)
        {
            //create new model object 
            ProcessClassModel toReturn = new ProcessClassModel(new Meldanix.Types.Element("ProcessClass"));

            toReturn.ID = pc.ID;
            toReturn.Name = pc.Name;
            toReturn.Institution = pc.Institution;
            toReturn.DistProcessNum = pc.DistProcessNum;
            toReturn.DistributionFlags = pc.DistributionFlags;
            toReturn.StmtDelivInfoNum = pc.StmtDelivInfoNum;
            toReturn.StatementNum = pc.StatementNum;
            toReturn.StmtFormatNum = pc.StmtFormatNum;
            toReturn.ExternalClassName = pc.ExternalClassName;
            toReturn.SiteCode = pc.SiteCode;

            return toReturn;
        }

        private RecipientXDistModel BuildModelFromRecipientXDist(RecipientXDist rxd)
        {
            //create new model object 
            RecipientXDistModel toReturn = new RecipientXDistModel(new Meldanix.Types.Element("RecipientXDist"));

            toReturn.RecipientNum = rxd.RecipientNum;
            toReturn.DistProcessNum = rxd.DistProcessNum;
            toReturn.IDKeywords = rxd.IDKeywords;
            toReturn.DistributionFlags = rxd.DistributionFlags;
            toReturn.NumberCopies = rxd.NumberCopies;
            toReturn.StmtDelivInfoNum = rxd.StmtDelivInfoNum;
            toReturn.ProcessClassNum = rxd.ProcessClassNum;
            toReturn.CustomerID = rxd.CustomerID;
            toReturn.SiteCode = rxd.SiteCode;
            toReturn.Accounts = rxd.Accounts;

            return toReturn;
        }

        private StmtRecipientModel BuildModelFromStmtRecipient(StmtRecipient recip, bool inUse = false)
        {
            //create new model object 
            StmtRecipientModel toReturn = new StmtRecipientModel(new Meldanix.Types.Element("StmtRecipient"));

            toReturn.RecipientNum = recip.ID;
            toReturn.RecipientName = recip.Name;
            toReturn.StatementNum = recip.StatementNum;
            toReturn.Address1 = recip.Address1;
            toReturn.Address2 = recip.Address2;
            toReturn.Address3 = recip.Address3;
            toReturn.FaxNum = recip.FaxNum;
            toReturn.Email = recip.Email;
            toReturn.DistributionFlags = recip.DistributionFlags;
            toReturn.IDKeywords = recip.IDKeywords;
            toReturn.NumberCopies = recip.NumberCopies;
            toReturn.StmtDelivInfoNum = recip.StmtDelivInfoNum;
            toReturn.EmailCc1 = recip.EmailCc1;
            toReturn.EmailCc2 = recip.EmailCc2;
            toReturn.FaxNumCc1 = recip.FaxNumCc1;
            toReturn.DeliveryPriority = recip.DeliveryPriority;
            toReturn.DeliveryTimeFrame = recip.DeliveryTimeFrame;
            toReturn.PDFPassword = recip.PDFPassword;
            toReturn.Institution = recip.Institution;
            toReturn.GreetingName = recip.GreetingName;
            toReturn.LastUpdate = recip.LastUpdate;
            toReturn.LastDistDate = recip.LastDistDate;
            toReturn.InUse = inUse;

            return toReturn;
        }

        private StmtDeliveryInfoModel BuildModelFromStmtDeliveryInfo(StmtDeliveryInfo delivInfo)
        {
            //create new model object 
            StmtDeliveryInfoModel toReturn = new StmtDeliveryInfoModel(new Meldanix.Types.Element("StmtDeliveryInfo"));

            toReturn.StmtDelivInfoName = delivInfo.Name;
            toReturn.StmtDelivInfoNum = delivInfo.ID;

            return toReturn;
        }

        private AutoPubSiteModel BuildModelFromAutoPubSite(AutoPubSite site)
        {
            //create new model object 
            AutoPubSiteModel toReturn = new AutoPubSiteModel(new Meldanix.Types.Element("AutoPubSite"));

            toReturn.AutoPubSiteNum = site.ID;
            toReturn.SiteCode = site.Name;

            return toReturn;
        }

        private DocDistributionHistoryModel BuildModelFromDocDistributionHistory(DocDistributionHistory hist)
        {
            DocDistributionHistoryModel toReturn = new DocDistributionHistoryModel(
                new Element("DistributionHistory"));

            toReturn.DistributeJobNum = hist.DistributeJobNum;
            toReturn.JobNum = hist.JobNum;
            toReturn.RecipientNum = hist.RecipientNum;
            toReturn.JobType = hist.JobType;
            toReturn.Address1 = hist.Address1;
            toReturn.Address2 = hist.Address2;
            toReturn.Address3 = hist.Address3;
            toReturn.FaxNum = hist.FaxNum;
            toReturn.Email = hist.Email;
            toReturn.EmailCc1 = hist.EmailCc1;
            toReturn.EmailCc2 = hist.EmailCc2;
            toReturn.DateSent = hist.DateSent;
            toReturn.ItemNum = hist.ItemNum;
            toReturn.Attempt = hist.Attempt;
            toReturn.DistributionFlags = hist.DistributionFlags;
            toReturn.DeliveryInfoNum = hist.DeliveryInfoNum;
            toReturn.PDFPassword = hist.PDFPassword;
            toReturn.Flags = hist.Flags;

            return toReturn;
        }
        #endregion
        #region Logging
        private void LogDeleteRecipient(StmtRecipientModel recip)
        {
            Core.Audit.DocDistLogItem.DeleteRecipient delRecip = Audit.AuditEntry.NewEntry<Core.Audit.DocDistLogItem.DeleteRecipient>(_session);
            LogRecipientItem(recip, null, delRecip, true);
        }

        private void LogAlterRecipient(StmtRecipientModel recip, RecipientXDistModel rxd)
        {
            Core.Audit.DocDistLogItem.AlterRecipient alter = Audit.AuditEntry.NewEntry<Core.Audit.DocDistLogItem.AlterRecipient>(_session);
            LogRecipientItem(recip, rxd, alter);
        }

        private void LogCreateRecipient(StmtRecipientModel recip, RecipientXDistModel rxd)
        {
            Core.Audit.DocDistLogItem.CreateRecipient create = Audit.AuditEntry.NewEntry<Core.Audit.DocDistLogItem.CreateRecipient>(_session);
            LogRecipientItem(recip, rxd, create);
        }

        private void LogRecipientItem(StmtRecipientModel recip, RecipientXDistModel rxd, Audit.StmtRecipientLogItem logItem, bool delete = false)
        {
            logItem.RecipientName = recip.RecipientName;
            logItem.Institution = recip.Institution;
            logItem.UserName = _session.User.DisplayName;
            logItem.TraceLevel = Audit.AuditTraceLevel.Error;
            if (!delete)
            {
                logItem.RecipientNum = recip.RecipientNum;
                if (rxd != null)
                {
                    logItem.IdKeywords = rxd.IDKeywords;
                    logItem.KeyTypes = _dataAccess.GetKeywordsForDistProc(rxd.DistProcessNum);
                }
            }
            logItem.Save();
        }

        #endregion
        #region Statics

        private bool IsEmailStatement(long flags) { return FlagUtility.IsFlagSet(flags, DistributionFlags.EmailStatement); }
        private bool IsEmailNotify(long flags) { return FlagUtility.IsFlagSet(flags, DistributionFlags.EmailNotify); }

        #endregion
    }
}
