/*
 * Wraps a stored iheassociation row so that each property reads and writes its columns directly,
 * and builds new associations from parsed registry objects. CreateAssociations loads one rule set
 * and one validation provider per call. For each registry object it then creates a row with a
 * fresh registry key, fills attributes and codes through those rules, checks the association type
 * for the relationship context, validates, and sets the status to Approved. The Populate methods
 * and SetHasMemberAssociationType turn the UUID endpoints into numeric IDs and a has-member type
 * by matching UUIDs case-insensitively against containers. Static helpers load, delete and
 * deprecate through the data-access root.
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
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Extensions;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules;
using Meldanix.Core.MedicalRecords.IHE.Processing;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE
{
  /// <summary>
  /// Keeps no state of its own besides the wrapped row and the attribute and code sequences, so two
  /// wrappers over the same row see each other's changes.
  /// </summary>
  public class IHEAssociation : IAssociation, IAvailabilityStatus
  {
    public string EntryUUID
    {
      get { return Association.iheassociationuuid; }
      set { Association.iheassociationuuid = value; }
    }

    public string SourceUUID
    {
      get { return Association.ihesourceuuid; }
      set { Association.ihesourceuuid = value; }
    }

    public string TargetUUID
    {
      get { return Association.ihetargetuuid; }
      set { Association.ihetargetuuid = value; }
    }

    /// <summary>
    /// Only CreateAssociations assigns these two properties, so they stay null on a wrapper built
    /// directly from a row. The values are deferred Select projections, so each enumeration builds
    /// new wrapper objects.
    /// </summary>
    public IEnumerable<IHEAssociationXAttribute> Attributes { get; private set; }
    public IEnumerable<IHEAssociationXCode> Codes { get; private set; }
    /// <summary>
    /// The registry object number identifies the association, and CreateAssociations stamps it onto
    /// each child attribute and code row.
    /// </summary>
    public long ID { get { return Association.iheregistryobjnum; } private set { Association.iheregistryobjnum = value; } }

    public long CommunityID
    {
      get
      { return Association.ihecommunitynum; }
      internal set
      {
        Association.ihecommunitynum = value;
      }
    }

    public long SourceID
    {
      get { return Association.ihesourcenum; }
      private set { Association.ihesourcenum = value; }
    }

    public long TargetID
    {
      get { return Association.ihetargetnum; }
      private set { Association.ihetargetnum = value; }
    }

    public AssociationType AssociationType
    {
      // The column is a long cast straight to the enum, so a stored number outside the enum gives
      // an undefined enum value rather than an error.
      get
      { return (AssociationType)Association.iheassociationtype; }
      internal set
      {
        Association.iheassociationtype = (long)value;
      }
    }

    public AvailabilityStatusType AvailabilityStatus
    {
      get
      { return (AvailabilityStatusType)Association.iheavailabilitystatus; }
      set { Association.iheavailabilitystatus = (long)value; }
    }

    public DateTime CreationDate
    {
      get
      { return Association.creationdate; }
      internal set
      {
        Association.creationdate = value;
      }
    }

    public long Flags { get { return Association.flags; } internal set { Association.flags = value; } }
    internal iheassociation Association { get; }

    public bool IsDocumentRelationshipAssociationType
    {
      get
      { return AssociationType == AssociationType.RPLC || AssociationType == AssociationType.APND || AssociationType == AssociationType.XFRM || AssociationType == AssociationType.XFRM_RPLC || AssociationType == AssociationType.TRFM || AssociationType == AssociationType.TRFM_RPLC; }
    }

    /// <summary>
    /// HasMemberOverwrite is not in this list, so an association that getHasMemberAssociationType
    /// marks as an overwrite reports false here.
    /// </summary>
    public bool IsHasMemberAssociationType
    {
      get
      { return AssociationType == AssociationType.HasMemberFolder || AssociationType == AssociationType.HasMember; }
    }

    /// <summary>
    /// Keeps the row by reference and does not check it for null.
    /// </summary>
    public IHEAssociation(iheassociation association)
    {
      Association = association;
    }

    /// <summary>
    /// Returns one association for each registry object, in input order. With empty input the rules
    /// and the validation provider are still built, and an empty collection is returned.
    /// </summary>
    public static IEnumerable<IHEAssociation> CreateAssociations(TransactionRoot root, AttributeContextType context, IEnumerable<IEntryUUIDContainer> containers, IRegistryObjectParser parser, IEnumerable<IRegistryObject> associationRegistryObject, Common.Core.MedicalRecords.IHE.Model.Interfaces.ICommunity community)
    {
      Guard.VerifyArgumentNotNull(associationRegistryObject, nameof(associationRegistryObject));

      ICollection<IHEAssociation> associations = new Collection<IHEAssociation>();
      // The rules are loaded once for the community and context and are shared by every registry
      // object in the loop.
      var associationRules = IHERule.CreateAssociationRules(root.DataAccessRoot, context, community.ID);
      // A single provider is reused for all objects, and ValidateAll runs once per object after
      // that object has been populated.
      var validationProvider = new ValidationProvider(root.DataAccessRoot, associationRules.AllRules, associationRules.AllRuleSets, new RegistryTransactionFailure(root));
      var associationProperties = new IHEDataObject.Properties
      {
        TransactionRoot = root,
        Community = community,
        RegistryObjectParser = parser,
        ValidationProvider = validationProvider
      };

      foreach (var regObj in associationRegistryObject)
      {
        // The same Properties instance is reused for every object; only RegistryObject changes
        // between iterations.
        associationProperties.RegistryObject = regObj;
        // The new row already has its community, data-source time and fresh key before any
        // attribute is filled in, so association.ID is valid when SetIDs runs below.
        var newAssociation = createNewAssociation(root.DataAccessRoot, community.ID);
        var rulesetAttributes = IHEDataObject.PopulateRuleSetAttributes<iheassociation, iheassociationxattr>(newAssociation, associationProperties, associationRules.OtherRuleSets);
        var standaloneAttributes = IHEDataObject.PopulateStandaloneRuleAttributes<iheassociation, iheassociationxattr>(newAssociation, associationProperties, associationRules.SystemRules);
        var codes = IHEDataObject.PopulateAllCodes<iheassociation, iheassociationxcode>(newAssociation, associationProperties, associationRules.CodeRuleSets);

        // Concat is deferred, so nothing is copied here.
        var allAttributes = rulesetAttributes.Concat(standaloneAttributes);

        // Only the DocumentRelationship context writes a type onto the row here. HasMember only
        // validates the type without storing it, and any other context skips both steps.
        if (context == AttributeContextType.DocumentRelationship)
        {
          IHEDataObject.PopulateDocumentRelationshipAssociationType(root.DataAccessRoot, newAssociation, parser, regObj, associationRules.AssociationTypeRule, validationProvider, community.ID);
        }
        else if (context == AttributeContextType.HasMember)
        {
          IHEDataObject.ValidateHasMemberAssociationType(root.DataAccessRoot, regObj, parser, associationRules.AssociationTypeRule, validationProvider, community.ID);
        }

        // Runs after attribute, code and type population, so every rule outcome for this object is
        // checked before the wrapper is built.
        validationProvider.ValidateAll();

        var association = new IHEAssociation(newAssociation);
        IHEDataObject.SetIDs(allAttributes, association.ID);
        IHEDataObject.SetIDs(codes, association.ID);
        association.Attributes = allAttributes.Select(a => new IHEAssociationXAttribute(a));
        association.Codes = codes.Select(c => new IHEAssociationXCode(c));
        // The status always ends up Approved. An incoming Deprecated value is first reported as a
        // non-fatal transaction event.
        association.setAvailabilityStatus(root, community.ID);
        associations.Add(association);

        containers = containers.Concat<IEntryUUIDContainer>(association);
      }

      return associations;
    }

    public static IAssociation FromID(IDataAccessRoot root, long ID)
    {
      Guard.VerifyArgumentNotNull(root, nameof(root));
      return root.AssociationDataAccess.FromID(ID);
    }

    public static IAssociation GetDocumentEntryHasMember(IDataAccessRoot root, long documentEntryID)
    {
      Guard.VerifyArgumentNotNull(root, nameof(root));
      return root.AssociationDataAccess.GetDocumentEntryHasMember(documentEntryID);
    }

    public static IAssociation GetDocumentRelationshipBySourceID(IDataAccessRoot root, long documentEntryID)
    {
      Guard.VerifyArgumentNotNull(root, nameof(root));
      return root.AssociationDataAccess.GetDocumentRelationshipBySourceID(documentEntryID);
    }

    /// <summary>
    /// Removes the association row, then its attribute and code rows, all keyed by the same ID.
    /// </summary>
    public static void Delete(IDataAccessRoot root, long ID)
    {
      Guard.VerifyArgumentNotNull(root, nameof(root));
      root.AssociationDataAccess.Delete(ID);
      root.AssociationXAttributeDataAccess.Delete(ID);
      root.AssociationXCodeDataAccess.Delete(ID);
    }

    /// <summary>
    /// Only transaction records of type Association are handled. A missing association or a missing
    /// target document is logged as a warning and skipped. Associations that do not replace a
    /// document are skipped without logging. The community is used only for messages and for the
    /// deprecator.
    /// </summary>
    public static void DeprecateIHEDocuments(IDataAccessRoot root, Common.Core.MedicalRecords.IHE.Model.Interfaces.ICommunity community, IEnumerable<Common.Core.MedicalRecords.IHE.Model.Interfaces.ITransactionRecord> transactionRecords)
    {
      Guard.VerifyArgumentNotNull(root, nameof(root));
      Guard.VerifyArgumentNotNull(transactionRecords, nameof(transactionRecords));

      // ToList evaluates the filter once, before any deprecation work begins.
      var associationRecords = transactionRecords.Where(tr => tr.RecordType == IHERecordType.Association).ToList();

      foreach (var associationRecord in associationRecords)
      {
        var association = FromID(root, associationRecord.ID);
        if (association == null)
        {
          IHEWriter.WriteWarning(System.FormattableString.Invariant($"Association with ID: {associationRecord.ID} not found. Document was not deprecated in community: [{community.ID}] ({community.CommunityName})."));
          continue;
        }
        // The provider decides from the association whether a replacement happened and which
        // document it supersedes.
        IDocumentDeprecationProvider docHandler = new DocumentDeprecationProvider(root, association);
        if (!docHandler.IsDocumentReplaced)
        {
          continue;
        }
        var docToDeprecate = docHandler.GetDocumentToDeprecate();

        if (docToDeprecate == null)
        {
          IHEWriter.WriteWarning(System.FormattableString.Invariant($"Document Entry with entry UUID: {association.TargetUUID} was not found. Document was not deprecated in community: [{community.ID}] ({community.CommunityName})."));
          continue;
        }

        // The related entry numbers go to the deprecator together with the main document, so they
        // are deprecated in the same call.
        var relatedDocEntryNumbers = docHandler.GetRelatedDocumentsToDeprecate(docToDeprecate);

        var deprecator = docHandler.GetDeprecator(community, docToDeprecate, relatedDocEntryNumbers);
        deprecator.Deprecate();
      }
    }

    public static IMetadataRelationship GetReplacedTargetID(IDataAccessRoot root, long targetID)
    {
      return root.AssociationDataAccess.GetReplacedTargetID(targetID);
    }

    /// <summary>
    /// The creation date comes from the data source's clock rather than the local clock, and the
    /// key comes from the legacy key generator.
    /// </summary>
    private static iheassociation createNewAssociation(IDataAccessRoot root, long communityID)
    {
      return new iheassociation
      {
        ihecommunitynum = communityID,
        creationdate = DataSource.GetDataSourceTime(root.Session.DataSourceName),
        iheregistryobjnum = root.CoreWrapper.GenerateLegacyKey(LegacyKeys.IHE_REGISTRY_OBJ_NUM)
      };
    }

    /// <summary>
    /// Searches the in-memory entries by case-insensitive UUID first and falls back to a stored
    /// lookup by UUID. If neither finds a match, TargetID is left unchanged and no exception is
    /// thrown, unlike PopulateHasMemberTargetID.
    /// </summary>
    public void PopulateDocumentRelationshipTargetID(IDataAccessRoot root, IEnumerable<IEntryUUIDContainer> documentEntries)
    {
      var container = documentEntries.FirstOrDefault(e => string.Equals(e.EntryUUID, TargetUUID, StringComparison.OrdinalIgnoreCase));

      if (container != null)
      {
        TargetID = container.ID;
        return;
      }

      var docEntry = IHEDocumentEntry.FromEntryUUID(root, TargetUUID);
      if (docEntry == null)
      {
        return;
      }
      TargetID = docEntry.ID;
    }

    /// <summary>
    /// Throws a RepositoryException with Failure status if TargetUUID is blank or whitespace, or if
    /// no container matches it. Unlike the document-relationship variant, it never falls back to a
    /// stored lookup.
    /// </summary>
    public void PopulateHasMemberTargetID(IEnumerable<IEntryUUIDContainer> containers)
    {
      if (string.IsNullOrWhiteSpace(TargetUUID))
      {
        throw new RepositoryException(System.FormattableString.Invariant($"TargetUUID for Submission Set [{SourceUUID}] is empty. TargetUUID is required for Has Member association but was not found."), IHEStatusType.Failure);
      }

      var container = containers.FirstOrDefault(e => string.Equals(e.EntryUUID, TargetUUID, StringComparison.OrdinalIgnoreCase));

      if (container == null)
      {
        throw new RepositoryException(System.FormattableString.Invariant($"Unable to find associated target object with targetUUID: [{TargetUUID}] for HasMember association type."), IHEStatusType.Failure);
      }
      TargetID = container.ID;
    }

    /// <summary>
    /// Follows the same rule for the source end: a blank SourceUUID or an unmatched UUID throws a
    /// RepositoryException with Failure status.
    /// </summary>
    public void PopulateSourceID(IEnumerable<IEntryUUIDContainer> containers)
    {
      if (string.IsNullOrWhiteSpace(SourceUUID))
      {
        throw new RepositoryException(System.FormattableString.Invariant($"The SourceUUID for Association Type: [{AssociationType}] is empty. The SourceUUID is required."), IHEStatusType.Failure);
      }

      var container = containers.FirstOrDefault(e => string.Equals(e.EntryUUID, SourceUUID, StringComparison.OrdinalIgnoreCase));

      if (container == null)
      {
        throw new RepositoryException(System.FormattableString.Invariant($"Unable to find associated source object with sourceUUID: [{SourceUUID}]"), IHEStatusType.Failure);
      }
      SourceID = container.ID;
    }

    public void SetHasMemberAssociationType(IEntryUUIDContainer submissionSet, IEnumerable<IEntryUUIDContainer> associations, IEnumerable<IEntryUUIDContainer> documentEntries)
    {
      AssociationType = getHasMemberAssociationType(submissionSet, associations, documentEntries);
    }

    /// <summary>
    /// Returns HasMember when the source is the submission set and the target is a document entry,
    /// and HasMemberOverwrite when the target is another association. Any other combination,
    /// including a different source, returns Other. Document entries are checked first, so a UUID
    /// present in both lists gives HasMember.
    /// </summary>
    private AssociationType getHasMemberAssociationType(IEntryUUIDContainer submissionSet, IEnumerable<IEntryUUIDContainer> associations, IEnumerable<IEntryUUIDContainer> documentEntries)
    {
      if (SourceUUID.Equals(submissionSet.EntryUUID, StringComparison.OrdinalIgnoreCase))
      {
        if (documentEntries.Any(c => string.Equals(c.EntryUUID, TargetUUID, StringComparison.OrdinalIgnoreCase)))
        {
          return AssociationType.HasMember;
        }
        else if (associations.Any(c => string.Equals(c.EntryUUID, TargetUUID, StringComparison.OrdinalIgnoreCase)))
        {
          return AssociationType.HasMemberOverwrite;
        }
      }
      return AssociationType.Other;
    }

    /// <summary>
    /// Reporting a Deprecated status overwrites the transaction's current error type and message
    /// before the event is logged.
    /// </summary>
    private void setAvailabilityStatus(TransactionRoot root, long communityID)
    {
      if (AvailabilityStatus == AvailabilityStatusType.Deprecated)
      {
        string logMessage = System.FormattableString.Invariant($"Availability Status for iheassociation with ID: [{ID}] in Community: [{communityID}] was Deprecated. Availability Status set to Approved.");
        root.Transaction.ErrorType = IHEStatusType.NonFatal;
        root.Transaction.ErrorMessage = logMessage;
        IHEEventLog.LogIHEEvent(root);
      }

      this.SetAvailabilityStatusToApproved();
    }
  }
}
