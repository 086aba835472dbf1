/*
 * Wraps one stored document entry row (ihedocumententry) so that its columns read and write as
 * typed properties, and keeps the entry's attribute and code rows in two in-memory lists.
 * CreateDocumentEntries turns parsed registry objects into new entries. For each one it creates a
 * keyed row, fills it through the community's rule sets, validates it, wraps it, and links its
 * attribute and code rows to the new ID. It then fills repository, hash and size from the matching
 * streamed document, rejects conflicting unique IDs and applies default values. Static helpers
 * load, delete and change availability through the IDataAccessRoot data-access objects. Equality
 * compares the scalar metadata together with the attribute and code sets.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Extensions;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules;
using Meldanix.Core.MedicalRecords.IHE.Processing;
using Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval;
using Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers;
using Guard = Meldanix.Common.Guard;
namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Defines an object that stores the DocumentEntry and its related properties. The following interfaces follow the DocumentEntry.cs mapping located in the OB Schema Library
    /// IDocumentEntry
    /// ICodeContainer
    /// IAttributeContainer
    /// IEntryUUIDContainer
    /// IUniqueId
    /// IAvailabilityStatus
    /// ILimitedMetadata
    /// </summary>
    public class IHEDocumentEntry : IDocumentEntry,
        ICodeContainer<IHEDocumentEntryXCode, ihedocumententryxcode>,
        IAttributeContainer<IHEDocumentEntryXAttribute, ihedocumententryxattr>,
        IEntryUUIDContainer,
        IUniqueId,
        IAvailabilityStatus,
        ILimitedMetadata,
        IEquatable<IDocumentEntry>
    {
        #region Properties
        /// <summary>
        /// The methods in this class only append to this list and never clear it:
        /// CreateDocumentEntries adds the rows built from rules, and
        /// RetrieveDocumentAttributesAndCode adds rows loaded from storage.
        /// </summary>
        private readonly ICollection<IHEDocumentEntryXAttribute> _attributes = new Collection<IHEDocumentEntryXAttribute>();
        /// <summary>
        /// The attributes of the DocumentEntry.
        /// </summary>
        public IEnumerable<IHEDocumentEntryXAttribute> Attributes
        {
            get { return _attributes; }
        }

        /// <summary>
        /// Holds the code rows in the same way as the attribute list, appended by
        /// CreateDocumentEntries or RetrieveDocumentAttributesAndCode. These are separate from the
        /// single code-ID columns below, and Equals compares both.
        /// </summary>
        private readonly ICollection<IHEDocumentEntryXCode> _codes = new Collection<IHEDocumentEntryXCode>();
        /// <summary>
        /// The codes of the DocumentEntry.
        /// </summary>
        public IEnumerable<IHEDocumentEntryXCode> Codes
        {
            get { return _codes; }
        }

        /// <summary>
        /// The original DocumentEntry class of the Onbase internally generated DocumentEntry.cs
        /// </summary>
        internal ihedocumententry DocumentEntry { get; }

        #endregion

        #region Properties constructed from IDocumentEntry

        /// <summary>
        /// The registry object number is set by createNewDocumentEntry from a generated legacy key.
        /// CreateDocumentEntries passes it to SetIDs so the attribute and code rows point at this
        /// entry.
        /// </summary>
        public long ID
        {
            get { return DocumentEntry.iheregistryobjnum; }
        }

        public long CommunityID
        {
            get { return DocumentEntry.ihecommunitynum; }
        }

        public string LogicalId
        {
            get { return DocumentEntry.ihelogicalid; }
            set { DocumentEntry.ihelogicalid = value; }
        }

        /// <summary>
        /// New entries start at version 1 (see createNewDocumentEntry).
        /// </summary>
        public long Version
        {
            get { return DocumentEntry.iheversion; }
        }

        public string PatientId
        {
            get { return DocumentEntry.ihepatientid; }
        }

        /// <summary>
        /// The value is stored as a long and cast to the enum. The private setter is used only by
        /// SetModifyByteData, which also writes the value to storage.
        /// </summary>
        public DocumentAvailabilityType DocAvailability
        {
            get { return (DocumentAvailabilityType)DocumentEntry.ihedocavailability; }
            private set { DocumentEntry.ihedocavailability = (long)value; }
        }

        /// <summary>
        /// This and IsDocumentOffline are both false when the stored value is neither Online nor
        /// Offline.
        /// </summary>
        public bool IsDocumentOnline
        {
            get { return DocAvailability == DocumentAvailabilityType.Online; }
        }

        public bool IsDocumentOffline
        {
            get { return DocAvailability == DocumentAvailabilityType.Offline; }
        }

        /// <summary>
        /// setDefaultValues sets this to Stable on every entry built by CreateDocumentEntries.
        /// </summary>
        public ObjectType ObjectType
        {
            get { return (ObjectType)DocumentEntry.iheobjecttype; }
            private set { DocumentEntry.iheobjecttype = (long)value; }
        }

        public bool IsStable
        {
            get { return ObjectType == ObjectType.Stable; }
        }

        /// <summary>
        /// This value, Hash, Size and LogicalId are overwritten by PopulateEmptyMetaData from the
        /// metadata validation result.
        /// </summary>
        public string RepositoryUniqueId
        {
            get { return DocumentEntry.iherepositoryuniqueid; }
            private set { DocumentEntry.iherepositoryuniqueid = value; }
        }

        public string Hash
        {
            get { return DocumentEntry.ihehash; }
            private set { DocumentEntry.ihehash = value; }
        }

        public long Size
        {
            get { return DocumentEntry.ihesize; }
            private set { DocumentEntry.ihesize = value; }
        }

        public long MimeTypeID
        {
            get { return DocumentEntry.ihemimetypenum; }
        }

        public string LanguageCode
        {
            get { return DocumentEntry.ihelanguagecode; }
        }

        public long Flags
        {
            get { return DocumentEntry.flags; }
            internal set { DocumentEntry.flags = value; }
        }

        #endregion

        #region Properties constructed from ICodeContainer

        /// <summary>
        /// The code-ID columns (class, format, facility type, practice, type) are each compared one
        /// by one in Equals and each mixed into GetHashCode.
        /// </summary>
        public long ClassCodeID
        {
            get { return DocumentEntry.iheclasscodenum; }
        }

        public long FormatCodeID
        {
            get { return DocumentEntry.iheformatcodenum; }
        }

        public long FacilityTypeCodeID
        {
            get { return DocumentEntry.ihefacilitytypecodenum; }
        }

        public long PracticeCodeID
        {
            get { return DocumentEntry.ihepracticecodenum; }
        }

        public long TypeCodeID
        {
            get { return DocumentEntry.ihetypecodenum; }
        }

        #endregion

        #region Date Properties

        /// <summary>
        /// None of the three dates has a setter here. Equals compares them with DateTime.Equals,
        /// which compares ticks only and ignores DateTimeKind.
        /// </summary>
        public DateTime CreationDate
        {
            get { return DocumentEntry.creationdate; }
        }

        public DateTime StartDate
        {
            get { return DocumentEntry.startdate; }
        }

        public DateTime StopDate
        {
            get { return DocumentEntry.stopdate; }
        }

        #endregion

        #region Properties constructed from IEntryUUIDContainer and IUniqueId

        /// <summary>
        /// PopulateEmptyMetaData uses this value as the key to find both the matching streamed
        /// document and the matching registry object, so it must already be on the row when that
        /// method runs.
        /// </summary>
        public string EntryUUID
        {
            get { return DocumentEntry.iheentryuuid; }
            set { DocumentEntry.iheentryuuid = value; }
        }

        /// <summary>
        /// CreateDocumentEntries checks this value's format and checks it for conflicts with stored
        /// entries. The transaction also records it as the current document unique ID.
        /// </summary>
        public string UniqueId
        {
            get { return DocumentEntry.iheuniqueid; }
            set { DocumentEntry.iheuniqueid = value; }
        }

        #endregion

        #region Properties constructed from IAvailabilityStatus and ILimitedMetadata

        /// <summary>
        /// The public setter writes straight to the row. setDefaultValues logs a near-miss when the
        /// value is Deprecated, and its log message states that the value is changed to Approved.
        /// </summary>
        public AvailabilityStatusType AvailabilityStatus
        {
            get { return (AvailabilityStatusType)DocumentEntry.iheavailabilitystatus; }
            set { DocumentEntry.iheavailabilitystatus = (long)value; }
        }

        public IHEMetadataType LimitedMetadataType
        {
            get { return (IHEMetadataType)DocumentEntry.ihelimitedmetadata; }
            set { DocumentEntry.ihelimitedmetadata = (long)value; }
        }

        #endregion

        /// <summary>
        /// Because the attribute is marked as an error, any compile-time call to this constructor
        /// fails. An instance made here would have no backing row, so every property would fail on
        /// access.
        /// </summary>
        [Obsolete("Do not use", true)]
        public IHEDocumentEntry()
        {
        }
        /// <summary>
        /// Retrieve the IHE Document Entry
        /// </summary>
        public IHEDocumentEntry(ihedocumententry documentEntry)
        {
            // The row is held by reference, not copied, so the property setters change the
            // caller's ihedocumententry object.
            DocumentEntry = documentEntry;
        }
        #region Public Methods

        /// <summary>
        /// Creates a document entry from an registry object
        /// </summary>
        public static IEnumerable<IHEDocumentEntry> CreateDocumentEntries(TransactionRoot root,
            IRegistryObjectParser parser,
            IEnumerable<IRegistryObject> docEntryRegistryObjects,
            IEnumerable<IIHEStreamedDocument> documents,
            ICommunity community)
        {
            // An empty sequence returns an empty collection, but the rule sets and the validation
            // provider are still built first.
            Guard.VerifyArgumentNotNull(docEntryRegistryObjects, nameof(docEntryRegistryObjects));

            ICollection<IHEDocumentEntry> returnValue = new Collection<IHEDocumentEntry>();

            // The rule sets are loaded once for the community and shared by every registry object
            // in the loop.
            IDocumentEntryRules documentEntryRuleSets =
                IHERule.CreateDocumentEntryRules(root.DataAccessRoot, community.ID);

            // One provider serves the whole loop. Its ValidateAll call below runs once for each
            // entry.
            ValidationProvider validationProvider = new ValidationProvider(
                root.DataAccessRoot,
                documentEntryRuleSets.AllStandaloneRules,
                documentEntryRuleSets.AllRuleSets, new RegistryTransactionFailure(root));

            // A single properties object is shared by all population helpers. Only RegistryObject
            // changes between iterations.
            IHEDataObject.Properties properties = new IHEDataObject.Properties
            {
                TransactionRoot = root,
                Community = community,
                RegistryObjectParser = parser,
                ValidationProvider = validationProvider,
                PatientIdProvider = new PatientIdProvider(root)
            };

            foreach (IRegistryObject registryObject in docEntryRegistryObjects)
            {
                // This reassignment must come before the population calls so that each helper
                // reads the current registry object.
                properties.RegistryObject = registryObject;

                // The fresh row gets a generated key, the community number and version 1 before
                // any rule fills it.
                var documentEntry = createNewDocumentEntry(root.DataAccessRoot, community.ID);

                var validatedRuleSetAttributes =
                    IHEDataObject.PopulateRuleSetAttributes<ihedocumententry, ihedocumententryxattr>(documentEntry, properties,
                        documentEntryRuleSets.OtherRuleSets);

                // The unique ID is read after rule-set attribute population, so the transaction
                // records whatever value that step left on the row.
                root.Transaction.AddAndSetCurrentDocumentUniqueId(documentEntry.iheuniqueid);

                IHEDataObject.PopulatePatientId(documentEntry, properties, documentEntryRuleSets.PatientIdRuleSet);

                IHEDataObject.PopulateMimeType(documentEntry, properties, documentEntryRuleSets.MimeTypeRule);

                IHEDataObject.PopulateLimitedMetadata(documentEntry, properties, documentEntryRuleSets.LimitedMetadataRuleSet);

                var codeAttr = IHEDataObject.PopulateAllCodes<ihedocumententry, ihedocumententryxcode>(documentEntry, properties, documentEntryRuleSets.CodeRuleSets);

                var standaloneRuleAttributes =
                    IHEDataObject.PopulateStandaloneRuleAttributes<ihedocumententry, ihedocumententryxattr>(documentEntry, properties,
                        documentEntryRuleSets.SystemRules);

                // Concat is deferred, so each later consumer enumerates the combined sequence
                // again: first SetIDs, then the wrapping Select.
                var attributes = validatedRuleSetAttributes.Concat(standaloneRuleAttributes);

                IHEDataObject.ValidateHomeCommunityId(root.DataAccessRoot, parser, registryObject, validationProvider,
                    documentEntryRuleSets.HomeCommunityIdRule, community);

                // Runs after every rule-driven population step for this entry and before the entry
                // is wrapped and its child rows get their IDs.
                validationProvider.ValidateAll();

                var iheDocumentEntry = new IHEDocumentEntry(documentEntry);

                // This links each attribute and code row to the new entry by stamping them with
                // the generated registry object number.
                IHEDataObject.SetIDs(attributes, iheDocumentEntry.ID);
                IHEDataObject.SetIDs(codeAttr, iheDocumentEntry.ID);

                iheDocumentEntry._attributes.AddRange(attributes.Select(da => new IHEDocumentEntryXAttribute(da)));
                iheDocumentEntry._codes.AddRange(codeAttr.Select(dc => new IHEDocumentEntryXCode(dc)));

                // This fills repository, hash, size and logical ID from the streamed document that
                // shares this entry's EntryUUID. ValidateAll is then called on the returned
                // validator.
                iheDocumentEntry.PopulateEmptyMetaData(root.DataAccessRoot, documentEntryRuleSets.AllStandaloneRules,
                    documents, docEntryRegistryObjects, community.ID).ValidateAll();

                iheDocumentEntry.ValidateUniqueIdFormat();

                // A conflict throws DuplicateUIDException out of the whole call, so entries built
                // earlier in the loop are not returned.
                if (isConflictingUniqueId(root.DataAccessRoot, iheDocumentEntry))
                {
                    throw new DuplicateUIDException(iheDocumentEntry.UniqueId);
                }

                // Defaults are applied last, only to entries that passed every earlier check.
                iheDocumentEntry.setDefaultValues(root, community.ID);

                returnValue.Add(iheDocumentEntry);
            }
            return returnValue;
        }


        /// <summary>
        /// Finds the community, and finds the document and registry object whose EntryUUID matches
        /// this entry. A missing registry object throws RepositoryMetadataException, and a missing
        /// document throws RepositoryException with status 9001. It then checks the document bytes
        /// and builds validation properties from the document's hash and size, the registry object
        /// and the community's repository ID. It runs UpdateInvalidMetaData against the given rules
        /// and copies the four resulting values onto the row. The validator is returned so the
        /// caller can run ValidateAll.
        /// </summary>
        internal IDocumentEntryMetaDataValidation PopulateEmptyMetaData(IDataAccessRoot root, 
            IEnumerable<IRule> hashSizeRepoRules,
            IEnumerable<IIHEStreamedDocument> documents,
            IEnumerable<IRegistryObject> registryObjects,
            long communityID)
        {
            IAttributeSearch attSearch = new AttributeSearch();

            var community = IHECommunity.GetCommunityByID(root, communityID);

            var document = attSearch.FindDocumentsByEntryUUID(documents, EntryUUID);

            var registryObject = attSearch.FindDocumentEntryRegistryObjectByEntryUUID(registryObjects, EntryUUID);

            if (registryObject == null)
                throw new RepositoryMetadataException(FormattableString.Invariant(
                    $"Document Entry with EntryUUID: [{EntryUUID}] was not found."));

            if (document == null)
                throw new RepositoryException(FormattableString.Invariant(
                        $"Document with EntryUUID: [{EntryUUID}] was not found."),
                    IHEStatusType.XDSDocEntryPatientIDMismatch_9001);

            // The byte data is checked before its hash and size are used to build the validation
            // properties.
            document.ValidateByteData();

            IDocumentEntryValidationProperties docEntryValidationProperties =
                new DocumentEntryValidationProperties(new SlotCreator(), document.HashSize,
                    registryObject, community.RepositoryId);

            IDocumentEntryMetaDataValidation docMetaData = new DocumentEntryMetaDataValidation(this);

            //Step 1 Update null RepID, Hash, Size
            var validationResult = docMetaData.UpdateInvalidMetaData(hashSizeRepoRules, docEntryValidationProperties).Result;

            //Step 2 Set Values
            RepositoryUniqueId = validationResult.RepositoryUniqueId;
            Hash = validationResult.Hash;
            Size = validationResult.Size;
            LogicalId = validationResult.LogicalId;

            return docMetaData;

        }

        public static IDocumentEntry FromID(IDataAccessRoot root, long ID)
        {
            return root.DocumentEntryDataAccess.FromID(ID);
        }

        public static IDocumentEntry FromUniqueID(IDataAccessRoot root, string documentUniqueID)
        {
            return root.DocumentEntryDataAccess.FromUniqueID(documentUniqueID);
        }

        public static IDocumentEntry FromEntryUUID(IDataAccessRoot root, string entryUUID)
        {
            return root.DocumentEntryDataAccess.FromEntryUUID(entryUUID);
        }

        /// <summary>
        /// The attribute, code and repository document rows keyed by this ID are deleted before the
        /// entry row itself.
        /// </summary>
        public static void HardDelete(IDataAccessRoot root, long ID)
        {
            root.DocumentEntryXAttributeDataAccess.Delete(ID);
            root.DocumentEntryXCodeDataAccess.Delete(ID);
            root.RepositoryDocumentDataAccess.Delete(ID);
            root.DocumentEntryDataAccess.Delete(ID);
        }

        /// <summary>
        /// The rows stay in storage, and only the availability is set to Offline.
        /// </summary>
        public static void SoftDelete(IDataAccessRoot root, long ID)
        {
            updateDocumentAvailability(root, DocumentAvailabilityType.Offline, ID);
        }

        /// <summary>
        /// Only records of type IHEDocument are handled. Each one is set Online unless no entry is
        /// found or the entry is already Offline, so soft-deleted entries stay offline.
        /// </summary>
        public static void UpdateDocumentAvailability(IDataAccessRoot root, IEnumerable<ITransactionRecord> transactionRecords)
        {
            Guard.VerifyArgumentNotNull(transactionRecords, nameof(transactionRecords));

            foreach (var transactionRecord in transactionRecords)
            {
                if (transactionRecord.RecordType == IHERecordType.IHEDocument)
                {
                    var documentEntry = FromID(root, transactionRecord.ID);

                    if (documentEntry != null && !documentEntry.IsDocumentOffline)
                    {
                        updateDocumentAvailability(root, DocumentAvailabilityType.Online, transactionRecord.ID);
                    }
                }
            }
        }

        /// <summary>
        /// This changes only the stored status, so an IHEDocumentEntry instance already in memory
        /// keeps its old AvailabilityStatus.
        /// </summary>
        public static void DeprecateDocumentEntry(IDataAccessRoot root, long ID)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            root.DocumentEntryDataAccess.UpdateAvailabiltyStatus(ID, AvailabilityStatusType.Deprecated);
        }

        /// <summary>
        /// Builds the retrieval settings and records the repository ID, home community ID, read
        /// event and document unique ID on the transaction before retrieval. Failures become error
        /// responses instead of propagating. A RepositoryException keeps its own status, while any
        /// other exception, including a failed guard on an empty ID or a null community, is wrapped
        /// with status XDSIDNotFound_9005.
        /// </summary>
        internal static IIHEDocumentResponse GetIHEDocumentDataByUniqueID(TransactionRoot root, ICommunity community, string documentUID)
        {
            IResponseCreator responseCreator = new ResponseCreator();

            var properties = new DocumentUIDRetrievalProperties
            {
                StreamingProvider = new StreamingProvider(),
                Community = community,
                UniqueId = documentUID,
                ResponseCreator = responseCreator,
                DocumentEntryLoader = new DocumentEntryByUniqueIdLoader(root.DataAccessRoot, documentUID)
            };

            IRetrievalProvider retrievalProvider = new RetrievalProvider(root);

            try
            {
                // The guards are inside the try block, so their exceptions reach the general catch
                // below and are returned as an error response.
                Guard.StringIsNotNullOrEmpty(documentUID, nameof(documentUID));
                Guard.VerifyArgumentNotNull(community, nameof(community));
                root.Transaction.ATNAEvent.RepositoryUniqueId = community.RepositoryId;
                root.Transaction.ATNAEvent.HomeCommunityId = community.ExternalCommunityID;
                root.Transaction.SetIHETransactionEvent(IHEEventAction.ReadRead);
                root.Transaction.AddAndSetCurrentDocumentUniqueId(documentUID);
                return retrievalProvider.RetrieveDocumentByUniqueId(properties).ResultItem;
            }
            catch (RepositoryException repositoryException)
            {
                IHEWriter.WriteError("An error occurred while processing the request for document: [" + documentUID + "]. " + repositoryException.Message);
                return responseCreator.CreateErrorResponse(root, repositoryException);
            }
            catch (Exception e)
            {
                var message = "An error occurred while processing the request for document: [" + documentUID + "]. " + e.Message;
                IHEWriter.WriteError(message);
                return responseCreator.CreateErrorResponse(root, new RepositoryException(message, IHEStatusType.XDSIDNotFound_9005));
            }
        }

        #endregion

        #region Public Override Methods

        public override bool Equals(object obj)
        {
            // A non-IHEDocumentEntry argument makes documentEntry null, and Equals(IDocumentEntry)
            // returns false for null.
            IHEDocumentEntry documentEntry = obj as IHEDocumentEntry;
            return obj != null && Equals(documentEntry);
        }

        public override int GetHashCode()
        {
            // The scalar hashes are combined with XOR. The loops below fold in every attribute and
            // code the same way, so their order does not matter and two equal items cancel each
            // other out. The result changes whenever either list gains items.
            int hashCode = AvailabilityStatus.GetHashCode() ^
                           ClassCodeID.GetHashCode() ^
                           CommunityID.GetHashCode() ^
                           FacilityTypeCodeID.GetHashCode() ^
                           FormatCodeID.GetHashCode() ^
                           LanguageCode.GetHashCode() ^
                           MimeTypeID.GetHashCode() ^
                           PatientId.GetHashCode() ^
                           PracticeCodeID.GetHashCode() ^
                           StartDate.GetHashCode() ^
                           StopDate.GetHashCode() ^
                           TypeCodeID.GetHashCode();

            foreach (IHEDocumentEntryXAttribute attribute in _attributes)
            {
                hashCode ^= attribute.GetHashCode();
            }

            foreach (IHEDocumentEntryXCode code in _codes)
            {
                hashCode ^= code.GetHashCode();
            }

            return hashCode;
        }

        /// <summary>
        /// Compares list sizes first, then the scalar metadata. LanguageCode and PatientId are
        /// compared ignoring case. Attributes are paired by AttributeID and their values compared
        /// ignoring case. Every code here needs a counterpart with the same CodedValueID and
        /// AttributeID. For example, attribute 7 with value "ABC" matches attribute 7 with value
        /// "abc". If the other entry has no attribute 7 but the counts are equal, that attribute
        /// causes no mismatch.
        /// </summary>
        public bool Equals(IDocumentEntry existingDocumentEntry)
        {
            if (existingDocumentEntry == null)
                return false;

            if (_attributes.Count() != existingDocumentEntry.Attributes.Count())
                return false;

            if (_codes.Count() != existingDocumentEntry.Codes.Count()) 
                return false;

            if (AvailabilityStatus != existingDocumentEntry.AvailabilityStatus) 
                return false;

            if (ClassCodeID != existingDocumentEntry.ClassCodeID) 
                return false;

            if (CommunityID != existingDocumentEntry.CommunityID) 
                return false;

            if (FacilityTypeCodeID != existingDocumentEntry.FacilityTypeCodeID) 
                return false;

            if (FormatCodeID != existingDocumentEntry.FormatCodeID) 
                return false;

            if (!string.Equals(LanguageCode, existingDocumentEntry.LanguageCode, StringComparison.OrdinalIgnoreCase))
                return false;

            if (MimeTypeID != existingDocumentEntry.MimeTypeID) 
                return false;

            if (!string.Equals(PatientId, existingDocumentEntry.PatientId, StringComparison.OrdinalIgnoreCase))
                return false;

            if (PracticeCodeID != existingDocumentEntry.PracticeCodeID) 
                return false;

            if (!DateTime.Equals(StartDate, existingDocumentEntry.StartDate)) 
                return false;

            if (!DateTime.Equals(StopDate, existingDocumentEntry.StopDate)) 
                return false;

            if (TypeCodeID != existingDocumentEntry.TypeCodeID) 
                return false;

            foreach (IHEDocumentEntryXAttribute att in _attributes)
            {
                IHEDocumentEntryXAttribute existingAtt = existingDocumentEntry.Attributes.FirstOrDefault(a => a.AttributeID == att.AttributeID);
                if (existingAtt != null && !string.Equals(existingAtt.AttributeValue, att.AttributeValue, StringComparison.OrdinalIgnoreCase))
                    return false;
            }

            foreach (IHEDocumentEntryXCode code in _codes)
            {
                if (existingDocumentEntry.Codes.FirstOrDefault(c => c.CodedValueID == code.CodedValueID && c.AttributeID == code.AttributeID) == null)
                    return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Marks the entry Offline both in memory and in storage, records the unique ID, a
        /// RepositoryError_3000 status and a message on the transaction, and then logs the event.
        /// </summary>
        public void SetModifyByteData(TransactionRoot root)
        {
            DocAvailability = DocumentAvailabilityType.Offline; //Marking as the Onbase *Document* to Offline is on purpose.
            updateDocumentAvailability(root.DataAccessRoot, DocAvailability, ID);
            root.Transaction.CurrentDocumentUniqueId = UniqueId;
            root.Transaction.ErrorType = IHEStatusType.RepositoryError_3000;
            root.Transaction.ErrorMessage = FormattableString.Invariant($"DocumentEntry with ID ['{ID}'] has modified byte data and will be marked as Offline");
            IHEEventLog.LogIHEEvent(root);
        }

        /// <summary>
        /// Takes a snapshot of the current Hash and Size. Later changes to the entry do not change
        /// the returned model.
        /// </summary>
        public IHashSize GenerateHashSize()
        {

            return new IHEDocHashSizeModel(Hash, Size);

        }

        /// <summary>
        /// The stored rows are appended to what is already in the lists, so on an entry from
        /// CreateDocumentEntries they add to the rule-built rows.
        /// </summary>
        public void RetrieveDocumentAttributesAndCode(IDataAccessRoot root)
        {
            _attributes.AddRange(IHEDocumentEntryXAttribute.FromID(root, ID));
            _codes.AddRange(IHEDocumentEntryXCode.FromID(root, ID));
        }

        #region Private Methods
        /// <summary>
        /// Logs a near-miss when the status is Deprecated and another when the object type is
        /// OnDemand. It then always applies the approval and limited-metadata updates and sets
        /// Stable. An entry with both values logs two events.
        /// </summary>
        private void setDefaultValues(TransactionRoot root, long communityID)
        {
            if (AvailabilityStatus == AvailabilityStatusType.Deprecated)
            {
                var message = FormattableString.Invariant(
                    $"Availability Status for documenEntryID: [{ID}] in Community: [{communityID}] was Deprecated. Changed to Approved.");
                logChangingToDefaultValues(root, message);
            }
            if (ObjectType == ObjectType.OnDemand)
            {
                var message = FormattableString.Invariant(
                    $"DocumentEntry ObjectType for documentEntryID: [{ID}] in Community: [{communityID}] had an unsupported value of 'On-Demand'. Changed to Stable.");
                logChangingToDefaultValues(root, message);
            }
            this.SetAvailabilityStatusToApproved();
            this.UpdateLimitedMetadata();
            ObjectType = ObjectType.Stable;
        }
        private void logChangingToDefaultValues(TransactionRoot root, string message)
        {
            // Each call overwrites the transaction's ErrorType and ErrorMessage before logging, so
            // after two calls the transaction holds only the second message.
            root.Transaction.ErrorType = IHEStatusType.RegistryMetadataNearMiss_6017;
            root.Transaction.ErrorMessage = message;
            IHEEventLog.LogIHEEvent(root);
        }

        private static void updateDocumentAvailability(IDataAccessRoot root,
            DocumentAvailabilityType availabilityType, long documentEntryID)
        {
            root.DocumentEntryDataAccess.UpdateDocumentAvailability(documentEntryID, availabilityType);
        }

        private static bool isConflictingUniqueId(IDataAccessRoot root, IHEDocumentEntry documentEntry)
        {
            // The conflict test is left entirely to the data-access layer, which receives the
            // whole entry, not just its unique ID.
            return root.DocumentEntryDataAccess.IsConflictingUniqueId(documentEntry);
        }

        private static ihedocumententry createNewDocumentEntry(IDataAccessRoot root, long communityID)
        {
            return new ihedocumententry
            {
                iheregistryobjnum = root.CoreWrapper.GenerateLegacyKey(LegacyKeys.IHE_RegistryObject),
                ihecommunitynum = communityID,
                iheversion = 1
            };
        }

        #endregion
    }
}
