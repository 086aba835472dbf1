/*
 * Turns parsed registry-object metadata into database data objects, driven by rules configured per
 * community. The public methods share a Properties bag holding the transaction, validation
 * provider, registry object, parser, community and patient id provider. For each rule or rule set
 * they map rules to attributes, have the parser extract rule values from classifications, external
 * identifiers or the object itself, and register those values with the validation provider. Each
 * value is then either written onto a column of the parent data object or turned into a separate
 * child row, depending on whether its attribute has a column mapping. The nested DataObjectBuilder
 * does all writes by reflection, using column names from AttributeColumn. Home community ID and
 * HasMember association type checks, and the replacement of symbolic entry UUIDs with generated
 * GUIDs, also live here.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using Meldanix.Data;
using FenteLor;
using static System.FormattableString;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
   /// <summary>
   /// Stateless helpers; every public method is static and works only on its arguments and the
   /// Properties bag passed in.
   /// </summary>
   internal static class IHEDataObject
   {
      /// <summary>
      /// Asks the parser for direct address values across the whole object list and builds one
      /// ihesubmissionsetxattr row per value, holding the attribute number and the raw value.
      /// </summary>
      public static IEnumerable<ihesubmissionsetxattr> GetDirectAddressValues(IRegistryObjectList registryObjectList, Properties properties, IDirectAddressRules rules)
      {
         var directAddressRule = properties.RegistryObjectParser.GetDirectAddressRuleValues(registryObjectList, rules);

         // With no values the validation provider is left untouched and an empty sequence is
         // returned.
         if (!directAddressRule.Any())
            return Enumerable.Empty<ihesubmissionsetxattr>();

         properties.ValidationProvider.AddRuleValues(directAddressRule);

         ICollection<ihesubmissionsetxattr> directAddressDataObjects = new Collection<ihesubmissionsetxattr>();

         foreach (var rule in directAddressRule)
            directAddressDataObjects.Add(DataObjectBuilder.Instance.CreateDataObject<ihesubmissionsetxattr>(rule));

         return directAddressDataObjects;
      }

      /// <summary>
      /// Returns quietly when the rule is null, when the rule has no attribute mapping, or when the
      /// received value is missing or blank. It throws a RepositoryException with InvalidRequest
      /// only when a non-blank value differs from the community's external ID, ignoring case.
      /// </summary>
      public static void ValidateHomeCommunityId(IDataAccessRoot root, IRegistryObjectParser parser, IRegistryObject registryObject,
         IValidationProvider validationProvider, IRule homeCommunityIdRule, ICommunity community)
      {
         if (homeCommunityIdRule == null)
            return;

         // The helper registers the extracted values with the validation provider before the
         // comparison, so they are validated even when no exception follows.
         var rv = getSingleRuleValue(root, parser, registryObject, validationProvider, homeCommunityIdRule, community.ID);

         if (rv == null)
            return;

         var receivedHomeCommunityId = rv.Value;

         if (String.IsNullOrWhiteSpace(receivedHomeCommunityId))
            return;

         if (!(community.ExternalCommunityID.Equals(receivedHomeCommunityId, StringComparison.OrdinalIgnoreCase)))
            throw new RepositoryException(Invariant($"Received home community Id '{receivedHomeCommunityId}' does not match configured home community Id: {community.ExternalCommunityID}, ID: {community.ID}, community name: {community.CommunityName}"), IHEStatusType.InvalidRequest);
      }

      /// <summary>
      /// Walks every classification of the registry object, and every code rule set whose location
      /// rule matches it contributes values to the callback below. The callback registers the set's
      /// default rule and values for validation, then resolves the values to a coded value record.
      /// The result is stored either as a new U row or as the record ID on the parent's column.
      /// Only the U rows are returned; parent columns are changed in place.
      /// </summary>
      public static IEnumerable<U> PopulateAllCodes<T, U>(T dataObjectParent, IHEDataObject.Properties properties, IEnumerable<ILocationRuleSet> codeRuleSets)
         where T : DataObject
         where U : DataObject, new()
      {
         ICollection<U> codeDataObjects = new Collection<U>();

         // The callback closes over the result collection and the parent object, so the shared
         // findValues walker can serve every caller without knowing what gets stored.
         Action<IRule, IEnumerable<IRuleValue>> ruleValueAction = (defaultRule, values) =>
         {
            properties.ValidationProvider.AddDefaultRule(defaultRule);
            properties.ValidationProvider.AddRuleSetRuleValues(values);
            properties.ValidationProvider.AddDiscoveredSetRules(defaultRule.ID, values.Select(rv => rv.Rule));

            var csv = IHECodedValue.GetCodedValue(properties.TransactionRoot.DataAccessRoot, values, defaultRule);

            // When no coded value is found nothing is stored, but the rule and values have already
            // been registered for validation above.
            if (csv == null)
               return;

            // Cross-table means the attribute has no entry in AttributeColumn's map, so the code
            // goes into a child row holding the attribute number and coded value number instead of
            // onto a parent column.
            if (DataObjectBuilder.Instance.IsCrossTableAttribute(defaultRule.AttributeID))
            {
               var codeDataObject = DataObjectBuilder.Instance.CreateDataObject<U>(defaultRule.AttributeID, csv.ID);
               codeDataObjects.Add(codeDataObject);
            }
            else
               DataObjectBuilder.Instance.SetProperty(dataObjectParent, defaultRule.AttributeID, csv.ID);
         };

         foreach (var classificationType in properties.RegistryObject.ClassificationTypes)
         {
            findValues(properties.TransactionRoot.DataAccessRoot, classificationType, properties.RegistryObjectParser,
               codeRuleSets, ruleValueAction, properties.Community.ID);
         }

         return codeDataObjects;
      }

      /// <summary>
      /// Works like PopulateAllCodes but stores raw string values and searches both classifications
      /// and external identifiers. Each storable value for a cross-table attribute becomes its own
      /// U row, so one rule set can yield several rows. Values for a mapped attribute all target
      /// the default rule's column, so a later value overwrites an earlier one.
      /// </summary>
      public static IEnumerable<U> PopulateRuleSetAttributes<T, U>(T dataObjectParent, Properties properties, IEnumerable<ILocationRuleSet> ruleSets)
         where T : DataObject
         where U : DataObject, new()
      {
         ICollection<U> attrDataObjects = new Collection<U>();

         Action<IRule, IEnumerable<IRuleValue>> ruleValueAction = (defaultRule, values) =>
         {
            properties.ValidationProvider.AddDefaultRule(defaultRule);
            properties.ValidationProvider.AddRuleSetRuleValues(values);
            properties.ValidationProvider.AddDiscoveredSetRules(defaultRule.ID, values.Select(rv => rv.Rule));

            foreach (var ruleValue in values)
            {
               // Values whose CanStore is false are still registered for validation above but are
               // never stored.
               if (ruleValue.CanStore)
               {
                  if (DataObjectBuilder.Instance.IsCrossTableAttribute(defaultRule.AttributeID))
                  {
                     var attrDataObject = DataObjectBuilder.Instance.CreateDataObject<U>(ruleValue);
                     attrDataObjects.Add(attrDataObject);
                  }
                  else
                     DataObjectBuilder.Instance.SetProperty(dataObjectParent, defaultRule, ruleValue);
               }
            }
         };

         foreach (var classificationType in properties.RegistryObject.ClassificationTypes)
         {
            findValues(properties.TransactionRoot.DataAccessRoot, classificationType, properties.RegistryObjectParser,
               ruleSets, ruleValueAction, properties.Community.ID);
         }

         // External identifiers go through the other findValues overload, which tries each rule
         // set against the identifier in turn.
         foreach (var externalIdentifier in properties.RegistryObject.ExternalIdentifiers)
         {
            findValues(properties.TransactionRoot.DataAccessRoot, externalIdentifier, properties.RegistryObjectParser,
               ruleSets, ruleValueAction, properties.Community.ID);
         }

         return attrDataObjects;
      }

      /// <summary>
      /// Handles rules that are not grouped in sets. Each rule is mapped to its attribute and its
      /// values are read directly from the registry object, and all of them are registered for
      /// validation. Values whose rule has MustTranslateValue are converted to typed values and
      /// written to the parent. The rest are stored like rule-set attributes, keyed by each value's
      /// own rule rather than a default rule.
      /// </summary>
      public static IEnumerable<U> PopulateStandaloneRuleAttributes<T, U>(T dataObjectParent, Properties properties, IEnumerable<IRule> standaloneRules)
         where T : DataObject
         where U: DataObject, new()
      {
         ICollection<U> attrDataObjects = new Collection<U>();
         var attrLookup = IHEAttribute.MapRulesToAttributes(properties.TransactionRoot.DataAccessRoot, standaloneRules, properties.Community.ID);

         ICollection<IRuleValue> ruleValues = new Collection<IRuleValue>();

         // Each pair holds a rule as key and its attribute as value. Rules that have no attribute
         // mapping never appear here and yield no values.
         foreach (var pair in attrLookup)
            ruleValues.AddRange(properties.RegistryObjectParser.GetValueFromParent(properties.RegistryObject, pair.Value, pair.Key));

         properties.ValidationProvider.AddRuleValues(ruleValues);

         // This is a deferred query over ruleValues. Except below removes the same values, so a
         // translated value is not also stored as raw text.
         var mustTranslateValues = ruleValues.Where(r => r.Rule.MustTranslateValue);
         translateAndPopulateValues(dataObjectParent, mustTranslateValues, properties.TransactionRoot);

         foreach (var ruleValue in ruleValues.Except(mustTranslateValues))
         {
            if (ruleValue.CanStore)
            {
               if (DataObjectBuilder.Instance.IsCrossTableAttribute(ruleValue.Rule.AttributeID))
               {
                  var attrDataObject = DataObjectBuilder.Instance.CreateDataObject<U>(ruleValue);
                  attrDataObjects.Add(attrDataObject);
               }
               else
                  DataObjectBuilder.Instance.SetProperty(dataObjectParent, ruleValue);
            }
         }

         return attrDataObjects;
      }

      /// <summary>
      /// Searches only external identifiers with the single patient id rule set, and warns without
      /// changing anything when that set is missing.
      /// </summary>
      public static void PopulatePatientId<T>(T dataObject, Properties properties, ILocationRuleSet patientIdRuleSet) where T : DataObject
      {
         if (patientIdRuleSet == null)
         {
            IHEWriter.WriteWarning(Invariant($"PatientId rule set not found for community: [{properties.Community.CommunityName}]"));
            return;
         }

         Action<IRule, IEnumerable<IRuleValue>> ruleValueAction = (defaultRule, values) =>
         {
            properties.ValidationProvider.AddDefaultRule(defaultRule);
            properties.ValidationProvider.AddRuleSetRuleValues(values);
            properties.ValidationProvider.AddDiscoveredSetRules(defaultRule.ID, values.Select(rv => rv.Rule));

            // Only the first value flagged as the patient id rule is used. The other values are
            // validated but not stored.
            var ruleValue = values.FirstOrDefault(r => r.Rule.IsPatientIdRule);

            if (ruleValue != null)
            {
               // The resolved patient id is recorded on the transaction and also written to the
               // default rule's column. If several external identifiers match, each one repeats
               // this, so the last match wins.
               var patientId = properties.PatientIdProvider.GetPatientId(ruleValue);
               properties.TransactionRoot.Transaction.SetPatientIdForTransaction(patientId);

               DataObjectBuilder.Instance.SetProperty(dataObject, defaultRule, patientId);
            }
         };

         foreach (var externalIdentifier in properties.RegistryObject.ExternalIdentifiers)
         {
            findExternalIdentifierValues(properties.TransactionRoot.DataAccessRoot, externalIdentifier, properties.RegistryObjectParser, patientIdRuleSet, ruleValueAction,
               properties.Community.ID);
         }
      }

      /// <summary>
      /// Reads a single mime type value, looks up the matching mime type record for the community,
      /// and stores that record's ID in the column for the rule's attribute, which is
      /// ihemimetypenum for IHEMimeType.
      /// </summary>
      public static void PopulateMimeType(ihedocumententry documentEntry, Properties properties, IRule rule)
      {
         if (rule == null)
         {
            IHEWriter.WriteWarning($"DocumentEntry MimeType rule not found for community: [{properties.Community.CommunityName}]");
            return;
         }

         var ruleValue = getSingleRuleValue(properties.TransactionRoot.DataAccessRoot, properties.RegistryObjectParser, properties.RegistryObject, properties.ValidationProvider, rule, properties.Community.ID);

         if (ruleValue == null)
            return;

         var mimeType = IHEMimeType.GetMimeTypeByValue(properties.TransactionRoot.DataAccessRoot, ruleValue, properties.Community.ID);
         // An unknown mime type leaves the column unset without a warning.
         if (mimeType != null)
            DataObjectBuilder.Instance.SetProperty(documentEntry, ruleValue.Rule.AttributeID, mimeType.ID);
      }

      /// <summary>
      /// Stores the association type derived by the parser from the raw value. It warns only when
      /// the rule itself is missing; a missing attribute mapping logs its own warning in the
      /// helper, and a missing or blank value is skipped silently.
      /// </summary>
      public static void PopulateDocumentRelationshipAssociationType(IDataAccessRoot root, iheassociation association, IRegistryObjectParser parser,
         IRegistryObject registryObject, IRule associationTypeRule, IValidationProvider validationProvider, long communityID)
      {
         if (associationTypeRule == null)
         {
            IHEWriter.WriteWarning($"AssociationType rule not found for community [{communityID}]");
            return;
         }

         var ruleValue = getSingleRuleValue(root, parser, registryObject, validationProvider, associationTypeRule, communityID);

         if (ruleValue == null || String.IsNullOrWhiteSpace(ruleValue.Value))
            return;

         // The parser converts the received text into the stored association type. The overload of
         // SetProperty that runs depends on the static type this call returns.
         var associationType = parser.GetDocumentRelationshipAssociationType(ruleValue.Value);

         DataObjectBuilder.Instance.SetProperty(association, associationTypeRule.AttributeID, associationType);
      }

      /// <summary>
      /// Passes when the value equals the ebRIM HasMember association type URN, ignoring case, and
      /// throws RepositoryMetadataException for any other value. A missing rule only warns, and a
      /// missing value returns without a check.
      /// </summary>
      public static void ValidateHasMemberAssociationType(IDataAccessRoot root, IRegistryObject registryObject, IRegistryObjectParser parser, 
         IRule associationTypeRule, IValidationProvider validationProvider, long communityID)
      {
         if (associationTypeRule == null)
         {
            IHEWriter.WriteWarning(Invariant($"HasMember Association associationType rule not found in community: {communityID}"));
            return;
         }

         var ruleValue = getSingleRuleValue(root, parser, registryObject, validationProvider, associationTypeRule, communityID);

         if (ruleValue == null)
            return;

         const string hasMemberUrn = "urn:oasis:names:tc:ebxml-regrep:AssociationType:HasMember";

         if (!ruleValue.Value.Equals(hasMemberUrn, StringComparison.OrdinalIgnoreCase))
            throw new RepositoryMetadataException(Invariant($"Rule: {ruleValue.Rule.ID} has incorrect HasMember Association associationType value: {ruleValue.Value}"));
      }

      /// <summary>
      /// Searches classifications with the one limited metadata rule set. The first non-blank value
      /// flagged as the limited metadata rule is translated to an IHEMetadataType and written to
      /// the default rule's column.
      /// </summary>
      public static void PopulateLimitedMetadata<T>(T dataObject, Properties properties, ILocationRuleSet limitedMetadataRuleSet) where T : DataObject
      {
         if (limitedMetadataRuleSet == null)
         {
            IHEWriter.WriteWarning(Invariant($"Limited metadata rule not found for community: [{properties.Community.CommunityName}] and context: [{properties.RegistryObject.Context}]."));
            return;
         }

         Action<IRule, IEnumerable<IRuleValue>> ruleValueAction = (defaultRule, values) =>
         {
            properties.ValidationProvider.AddDefaultRule(defaultRule);
            properties.ValidationProvider.AddRuleSetRuleValues(values);
            properties.ValidationProvider.AddDiscoveredSetRules(defaultRule.ID, values.Select(rv => rv.Rule));

            var ruleValue = values.FirstOrDefault(r => r.Rule.IsLimitedMetadataRule);

            // Blank values are skipped, so a blank received value leaves the column unset instead
            // of failing translation.
            if (ruleValue != null && !String.IsNullOrWhiteSpace(ruleValue.Value))
               DataObjectBuilder.Instance.SetProperty(dataObject, defaultRule.AttributeID, translateIHEMetadataType(properties.TransactionRoot, ruleValue));
         };

         foreach (var classificationType in properties.RegistryObject.ClassificationTypes)
         {
            findValues(properties.TransactionRoot.DataAccessRoot, classificationType, properties.RegistryObjectParser,
               limitedMetadataRuleSet.AsEnumerable(), ruleValueAction, properties.Community.ID);
         }
      }

      /// <summary>
      /// Writes the parent registry object number into each child row. The column name comes from
      /// ihedocumententry, so child types need a property with that exact name; otherwise the write
      /// is skipped.
      /// </summary>
      public static void SetIDs<T>(IEnumerable<T> dataObjects, long ID) where T : DataObject
      {
         DataObjectBuilder.Instance.SetIDs(dataObjects, ID);
      }

      /// <summary>
      /// Replaces each entry UUID that the GUID creator does not accept with a newly created GUID.
      /// Every association whose source or target named the old symbolic id, compared ignoring
      /// case, is re-pointed to the new GUID. The symbolic-to-new mapping is returned for later
      /// lookup, and containers that already hold a valid GUID are left as they are.
      /// </summary>
      public static IEnumerable<ISymbolicIdRecord> UpdateSymbolicIds(IGuidCreator guidCreator, IEnumerable<IEntryUUIDContainer> containers, IEnumerable<IAssociation> associations)
      {
         ICollection<ISymbolicIdRecord> symbolicIdRecords = new Collection<ISymbolicIdRecord>();

         foreach (var entryUUIDContainer in containers)
         {
            // The container is overwritten last because both the association update and the
            // mapping record read the old symbolic id from it.
            if (!guidCreator.IsValidGuid(entryUUIDContainer.EntryUUID))
            {
               var entryUUID = guidCreator.CreateUniqueGuid();
               IHEWriter.WriteDebug($"Symbolic ID: {entryUUIDContainer.EntryUUID} has been converted to entryUUID: {entryUUID}");

               // Update the associations to point to the entryUUID
               updateAssociations(associations, entryUUIDContainer.EntryUUID, entryUUID);

               // Store the symbolicId -> new entryUUID record
               symbolicIdRecords.Add(new SymbolicIdRecord() { NewEntryUUID = entryUUID, SymbolicId = entryUUIDContainer.EntryUUID });

               // Update the data object
               entryUUIDContainer.EntryUUID = entryUUID;
            }
         }

         return symbolicIdRecords;
      }

      /// <summary>
      /// Source and target are checked separately, so an association whose source and target both
      /// name the symbolic id gets both ends rewritten.
      /// </summary>
      private static void updateAssociations(IEnumerable<IAssociation> associations, string symbolicId, string newEntryUUID)
      {
         // Replace TargetUUID with newEntryUUID
         var assoc = associations.Where(a => String.Equals(a.TargetUUID, symbolicId, StringComparison.OrdinalIgnoreCase));
         foreach (var item in assoc)
            item.TargetUUID = newEntryUUID;

         // Replace SourceUUID with newEntryUUID
         assoc = associations.Where(a => String.Equals(a.SourceUUID, symbolicId, StringComparison.OrdinalIgnoreCase));
         foreach (var item in assoc)
            item.SourceUUID = newEntryUUID;
      }

      /// <summary>
      /// Maps one rule to its attribute, reads that attribute's values from the parent object, and
      /// registers all of them for validation, but returns only the first value, or null when there
      /// is none. Callers therefore see at most one value even when the parser finds several.
      /// </summary>
      private static IRuleValue getSingleRuleValue(IDataAccessRoot root, IRegistryObjectParser parser, IRegistryObject parent,
         IValidationProvider validationProvider, IRule rule, long communityID)
      {
         var attrRules = IHEAttribute.MapRulesToAttributes(root, rule.AsEnumerable(), communityID);
         var attr = attrRules.FirstOrDefault();

         // When the rule has no attribute mapping, FirstOrDefault yields a default pair with null
         // key and value, which this comparison detects.
         if (attr.Equals(default(KeyValuePair<IRule, IAttribute>)))
         {
            IHEWriter.WriteWarning(Invariant($"Attribute: [{rule.AttributeID}] was not found for rule: [{rule.ID}]."));
            return null;
         }

         var ruleValues = parser.GetValueFromParent(parent, attr.Value, attr.Key);
         validationProvider.AddRuleValues(ruleValues);

         return ruleValues.FirstOrDefault();
      }

      /// <summary>
      /// Tries every rule set against one external identifier. The matching and extraction are
      /// shared with PopulatePatientId, which calls findExternalIdentifierValues directly with its
      /// single set.
      /// </summary>
      private static void findValues(IDataAccessRoot root, IExternalIdentifier externalIdentifier, IRegistryObjectParser parser, IEnumerable<ILocationRuleSet> ruleSets,
         Action<IRule, IEnumerable<IRuleValue>> ruleValueAction, long communityID)
      {
         // For each rule set, use the location rule to determine the object (ExternalIdentifier) being parsed

         foreach (var ruleSet in ruleSets)
         {
            findExternalIdentifierValues(root, externalIdentifier, parser, ruleSet, ruleValueAction, communityID);
         }
      }

      /// <summary>
      /// A rule set applies only when its location rule's attribute matches one of the identifier's
      /// XML attributes. The set's child rules are then mapped to attributes and their values read,
      /// and the callback runs with the set's default rule only when at least one value was found.
      /// </summary>
      private static void findExternalIdentifierValues(IDataAccessRoot root, IExternalIdentifier externalIdentifier, IRegistryObjectParser parser,
         ILocationRuleSet ruleSet, Action<IRule, IEnumerable<IRuleValue>> ruleValueAction, long communityID)
      {
         var classificationAttribute = IHEAttribute.FromID(root, ruleSet.LocationRule.AttributeID);

         if (!parser.MatchExists(externalIdentifier.XmlAttributes, classificationAttribute))
            return;

         // For each rule in the rule set, determine the rule value
         var attributes = IHEAttribute.MapRulesToAttributes(root, ruleSet.ChildRules, communityID);
         var ruleValues = parser.GetValuesFromParent(externalIdentifier, attributes);

         if (!ruleValues.Any())
            return;

         ruleValueAction.Invoke(ruleSet.DefaultRule, ruleValues);
      }

      // Evaluate the rule set to determine the value to store
      private static void findValues(IDataAccessRoot root, IClassificationType classification, IRegistryObjectParser parser, IEnumerable<ILocationRuleSet> ruleSets,
         Action<IRule, IEnumerable<IRuleValue>> ruleValueAction, long communityID)
      {
         // For each rule set, use the location rule to determine the classificationNode
         foreach (var ruleSet in ruleSets)
         {
            // Each matching set runs the callback once, so a classification that matches several
            // sets produces several callback runs. Non-matching sets are skipped without logging.
            var classificationAttribute = IHEAttribute.FromID(root, ruleSet.LocationRule.AttributeID);

            if (!parser.MatchExists(classification.XmlAttributes, classificationAttribute))
               continue;

            // For each rule in the rule set, determine the rule value
            var attributes = IHEAttribute.MapRulesToAttributes(root, ruleSet.ChildRules, communityID);
            var ruleValues = parser.GetValuesFromParent(classification, attributes);

            // The callback is never invoked with an empty value list, so the validation provider
            // only receives default rules for sets that produced values.
            if (!ruleValues.Any())
               continue;

            ruleValueAction.Invoke(ruleSet.DefaultRule, ruleValues);
         }
      }

      /// <summary>
      /// Each value is routed by its rule's flags, checked in the order availability, availability
      /// status, object type, and only the first true flag is applied. A value with none of these
      /// flags is dropped without a warning.
      /// </summary>
      private static void translateAndPopulateValues<T>(T parentDataObject, IEnumerable<IRuleValue> mustTranslateValues, TransactionRoot root) where T : DataObject
      {
         foreach (var rv in mustTranslateValues)
         {
            var rule = rv.Rule;
            var value = rv.Value;

            if (rule.IsDocumentAvailabilityRule)
               DataObjectBuilder.Instance.SetProperty(parentDataObject, rule.AttributeID, translateDocumentAvailability(root, rv));
            else if (rule.IsAvailabilityStatusRule)
               DataObjectBuilder.Instance.SetProperty(parentDataObject, rule.AttributeID, translateAvailabilityStatus(root, rv));
            else if (rule.IsObjectTypeRule)
               DataObjectBuilder.Instance.SetProperty(parentDataObject, rule.AttributeID, translateObjectType(root, rv));
         }
      }

      private static DocumentAvailabilityType translateDocumentAvailability(TransactionRoot root, IRuleValue ruleValue)
      {
         return RuleValueTranslation.FindDocumentAvailabilityType(root, ruleValue);
      }

      private static AvailabilityStatusType translateAvailabilityStatus(TransactionRoot root, IRuleValue ruleValue)
      {
         return RuleValueTranslation.FindAvailabilityStatus(root, ruleValue);
      }

      private static ObjectType translateObjectType(TransactionRoot root, IRuleValue ruleValue)
      {
         return RuleValueTranslation.FindObjectType(root, ruleValue);
      }

      private static IHEMetadataType translateIHEMetadataType(TransactionRoot root, IRuleValue ruleValue)
      {
         return RuleValueTranslation.FindIHELimitedMetadataType(root, ruleValue);
      }

      /// <summary>
      /// Context shared by the population methods. None of its properties is checked for null, so
      /// callers must set everything a method reads; PopulatePatientId, for example, also uses
      /// PatientIdProvider and TransactionRoot.Transaction.
      /// </summary>
      public sealed class Properties
      {
         public TransactionRoot TransactionRoot { get; set; }
         public IValidationProvider ValidationProvider { get; set; }
         public IRegistryObject RegistryObject { get; set; }
         public IRegistryObjectParser RegistryObjectParser { get; set; }
         public ICommunity Community { get; set; }
         public IPatientIdProvider PatientIdProvider { get; set; }
      }

      /// <summary>
      /// Holds no state apart from its single instance. Every write goes through
      /// setDataObjectProperty, which finds the target property by column name through reflection.
      /// </summary>
      private sealed class DataObjectBuilder
      {
         private static readonly DataObjectBuilder _instance = new DataObjectBuilder();

         public static DataObjectBuilder Instance { get { return _instance; } }

         private DataObjectBuilder()
         {
         }

         /// <summary>
         /// Builds a code child row by setting the attribute number and coded value number, using
         /// the column names of ihedocumententryxcode. Any T used here needs properties with those
         /// same names; missing ones are skipped without an error.
         /// </summary>
         public T CreateDataObject<T>(long attributeID, long codedValueID) where T : DataObject, new()
         {
            var dataObject = new T();

            setProperties(dataObject, attributeID, codedValueID);

            return dataObject;
         }

         // Creates an attribute data object
         public T CreateDataObject<T>(IRuleValue ruleValue) where T : DataObject, new()
         {
            var dataObject = new T();
            var attributeID = ruleValue.Rule.AttributeID;
            var attributeValue = ruleValue.Value;

            setProperties(dataObject, attributeID, attributeValue);

            return dataObject;
         }

         /// <summary>
         /// Uses the default rule's attribute rather than the value's own rule, so values from any
         /// child rule of a set land in the default rule's column.
         /// </summary>
         public void SetProperty<T>(T dataObject, IRule defaultRule, IRuleValue ruleValue) where T : DataObject
         {
            SetProperty(dataObject, defaultRule, ruleValue.Value);
         }

         public void SetProperty<T>(T dataObject, IRuleValue ruleValue) where T : DataObject
         {
            SetProperty(dataObject, ruleValue.Rule, ruleValue.Value);
         }

         /// <summary>
         /// AttributeColumn.Find throws InvalidConfigurationException for an attribute without a
         /// column mapping. The rule-set and standalone paths check IsCrossTableAttribute before
         /// calling this overload.
         /// </summary>
         public void SetProperty<T>(T dataObject, IRule rule, string value) where T : DataObject
         {
            var columnName = AttributeColumn.Find(rule.AttributeID);
            setDataObjectProperty(dataObject, value, columnName);
         }

         public void SetProperty<T>(T dataObject, long attributeID, long codedValueID) where T : DataObject
         {
            var columnName = AttributeColumn.Find(attributeID);
            setDataObjectProperty(dataObject, codedValueID, columnName);
         }

         /// <summary>
         /// The constraint also admits non-enum structs such as int, so the enum check happens at
         /// run time. A non-enum value only logs a warning and stores nothing. An enum is stored as
         /// its Int64 number, so a member whose value is 2 is written as 2L.
         /// </summary>
         public void SetProperty<T, UEnum>(T dataObject, long attributeID, UEnum value) 
            where T : DataObject
            where UEnum : struct, IConvertible, IComparable, IFormattable
         {
            if (!typeof(UEnum).IsEnum)
            {
               IHEWriter.WriteWarning($"Unable to associate the value: [{value}] with attrbute: [{attributeID}]. Verify rule and attribute configuration.");
               return;
            }

            var columnName = AttributeColumn.Find(attributeID);
            var intEnum = Convert.ToInt64(value, CultureInfo.InvariantCulture);

            setDataObjectProperty(dataObject, intEnum, columnName);
         }

         public void SetIDs<T>(IEnumerable<T> dataObjects, long ID) where T : DataObject
         {
            foreach (var d in dataObjects)
               SetID(d, ID);
         }

         /// <summary>
         /// Always uses ihedocumententry's registry object number column name, whatever the
         /// concrete type of T is.
         /// </summary>
         private void SetID<T>(T dataObject, long ID) where T : DataObject
         {
            setDataObjectProperty(dataObject, ID, (string)ihedocumententry.Columns.IHEREGISTRYOBJNUM);
         }

         /// <summary>
         /// True for every attribute ID missing from the column map, meaning its values go into
         /// separate child rows rather than onto the parent.
         /// </summary>
         public bool IsCrossTableAttribute(long attributeID)
         {
            return AttributeColumn.IsCrossTableAttribute(attributeID);
         }

         private void setProperties<T>(T dataObject, long attributeID, string attributeValue) where T : DataObject
         {
            var attributeValueString = (string)ihedocumententryxattr.Columns.IHEATTRIBUTEVALUE;
            var attributeNumString = (string)ihedocumententryxattr.Columns.IHEATTRIBUTENUM;

            setDataObjectProperty(dataObject, attributeID, attributeNumString);
            setDataObjectProperty(dataObject, attributeValue, attributeValueString);
         }

         private void setProperties<T>(T dataObject, long attributeID, long codedValueID) where T : DataObject
         {
            var codedValueString = (string)ihedocumententryxcode.Columns.IHECODEDVALUENUM;
            var attributeNumString = (string)ihedocumententryxcode.Columns.IHEATTRIBUTENUM;

            setDataObjectProperty(dataObject, attributeID, attributeNumString);
            setDataObjectProperty(dataObject, codedValueID, codedValueString);
         }

         /// <summary>
         /// The property lookup is by exact, case-sensitive name, so data object properties must
         /// match the lowercase column names. A missing or read-only property is ignored, and only
         /// DateTime, string and long properties are written; any other property type is skipped
         /// silently.
         /// </summary>
         private void setDataObjectProperty<T>(T dataObject, object value, string propertyName) where T : DataObject
         {
            var dataObjectPI = dataObject.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);

            if (dataObjectPI != null && dataObjectPI.CanWrite)
            {
               if (dataObjectPI.PropertyType == typeof(DateTime))
               {
                  DateTime dateTime;
                  // The expected date format comes from DateFormatter for this particular value
                  // text, and parsing uses the invariant culture. A value that does not match the
                  // format throws InvalidDateFormatException instead of being skipped.
                  if (DateTime.TryParseExact(value.ToString(), DateFormatter.Instance.GetDateFormat(value.ToString()), CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                     dataObjectPI.SetValue(dataObject, dateTime, null);
                  else
                     throw new InvalidDateFormatException(Invariant($"The entered date: {value} does not have a supported format."), IHEStatusType.RepositoryMetadataError);

               }

               else if (dataObjectPI.PropertyType == typeof(string))
               {
                  // A value that is not a string becomes null here, and null is what gets stored;
                  // blank and null values also skip the length check.
                  var s = value as string;
                  validateColumnLength<T>(s, propertyName);

                  dataObjectPI.SetValue(dataObject, s, null);
               }

               else if (dataObjectPI.PropertyType == typeof(long))
               {
                  // Accepts any value whose text parses as a long, such as a long ID or the string
                  // "42". Anything else logs a warning and leaves the property unchanged.
                  var s = value.ToString();
                  long longValue;
                  if (long.TryParse(s, out longValue))
                     dataObjectPI.SetValue(dataObject, longValue, null);
                  else
                     IHEWriter.WriteWarning(Invariant($"Unable to convert value: {s} to an integer type when populating column: {propertyName}"));
               }
            }
         }

         /// <summary>
         /// Looks up the column's defined length for T's table and throws RepositoryMetadataError
         /// when the value is longer. With a length of 64, a 64-character value passes and a
         /// 65-character value throws.
         /// </summary>
         private void validateColumnLength<T>(string value, string propertyName) where T : DataObject
         {
            if (String.IsNullOrWhiteSpace(value))
               return;

            var colDef = TableDefinitionManager.GetTableDefinition<T>(false).GetColumnDefinition(propertyName);
            long colLength = colDef.ColumnLength;

            if (value.Length > colLength)
               throw new RepositoryException(Invariant($"Unable to store value: [{value}]. Length of value must be less than or equal to: [{colLength}]."), IHEStatusType.RepositoryMetadataError);
         }

         /// <summary>
         /// Maps attribute types to column names on the parent tables. Several types share a column
         /// name; IHEEntryUUID and SubmissionSetIHEEntryUUID both map to iheentryuuid, and
         /// IHESubmissionTime maps to creationdate.
         /// </summary>
         private static class AttributeColumn
         {
            private static readonly IDictionary<AttributeColumnType, string> _columnNames;

            public static string Find(long attributeID)
            {
               var attribute = Enum<AttributeColumnType>.Parse(attributeID);

               if (_columnNames.ContainsKey(attribute))
                  return _columnNames[attribute];

               throw new InvalidConfigurationException(Invariant($"Unable to find attribute [{attributeID}]. Cannot map to a column name."));
            }

            public static bool IsCrossTableAttribute(long attributeID)
            {
               var attribute = Enum<AttributeColumnType>.Parse(attributeID);

               // An attribute is treated as cross-table simply because it is missing from the map,
               // so an attribute added to the enum but not to the map is stored in child rows.
               return !_columnNames.ContainsKey(attribute);
            }

            static AttributeColumn()
            {
               _columnNames = new Dictionary<AttributeColumnType, string>();
               _columnNames.Add(AttributeColumnType.IHEEntryUUID, "iheentryuuid");
               _columnNames.Add(AttributeColumnType.IHEUniqueID, "iheuniqueid");
               _columnNames.Add(AttributeColumnType.IHELogicalID, "ihelogicalid");
               _columnNames.Add(AttributeColumnType.IHEVersion, "iheversion");
               _columnNames.Add(AttributeColumnType.IHEPatientID, "ihepatientid");
               _columnNames.Add(AttributeColumnType.IHEDocAvailability, "ihedocavailability");
               _columnNames.Add(AttributeColumnType.IHEAvailabilityStatus, "iheavailabilitystatus");
               _columnNames.Add(AttributeColumnType.IHELimitedMetadata, "ihelimitedmetadata");
               _columnNames.Add(AttributeColumnType.IHEObjectType, "iheobjecttype");
               _columnNames.Add(AttributeColumnType.CreationDate, "creationdate");
               _columnNames.Add(AttributeColumnType.StartDate, "startdate");
               _columnNames.Add(AttributeColumnType.StopDate, "stopdate");
               _columnNames.Add(AttributeColumnType.IHERepositoryUniqueID, "iherepositoryuniqueid");
               _columnNames.Add(AttributeColumnType.IHEHash, "ihehash");
               _columnNames.Add(AttributeColumnType.IHESize, "ihesize");
               // The columns ending in num hold record IDs rather than raw text; PopulateMimeType,
               // for example, writes the mime type record ID into ihemimetypenum.
               _columnNames.Add(AttributeColumnType.IHEMimeType, "ihemimetypenum");
               _columnNames.Add(AttributeColumnType.IHEClassCode, "iheclasscodenum");
               _columnNames.Add(AttributeColumnType.IHEFormatCode, "iheformatcodenum");
               _columnNames.Add(AttributeColumnType.IHEFacilityTypeCode, "ihefacilitytypecodenum");
               _columnNames.Add(AttributeColumnType.IHEPracticeCode, "ihepracticecodenum");
               _columnNames.Add(AttributeColumnType.IHETypeCode, "ihetypecodenum");
               _columnNames.Add(AttributeColumnType.IHELanguageCode, "ihelanguagecode");

               _columnNames.Add(AttributeColumnType.SubmissionSetIHEAvailabilityStatus, "iheavailabilitystatus");
               _columnNames.Add(AttributeColumnType.IHEContentTypeCode, "ihecontenttypecodenum");
               _columnNames.Add(AttributeColumnType.IHESubmissionTime, "creationdate");
               _columnNames.Add(AttributeColumnType.SubmissionSetIHEEntryUUID, "iheentryuuid");
               _columnNames.Add(AttributeColumnType.SubmissionSetIHELimitedMetadata, "ihelimitedmetadata");
               _columnNames.Add(AttributeColumnType.SubmissionSetIHEPatientID, "ihepatientid");
               _columnNames.Add(AttributeColumnType.SubmissionSetIHESourceID, "ihesourceid");
               _columnNames.Add(AttributeColumnType.SubmissionSetIHEUniqueID, "iheuniqueid");

               _columnNames.Add(AttributeColumnType.IHEAssnAvailabilityStatus, "iheavailabilitystatus");
               _columnNames.Add(AttributeColumnType.IHEAssnEntryUUID, "iheassociationuuid");
               _columnNames.Add(AttributeColumnType.IHEAssnSourceUUID, "ihesourceuuid");
               _columnNames.Add(AttributeColumnType.IHEAssnTargetUUID, "ihetargetuuid");
               _columnNames.Add(AttributeColumnType.IHEAssnType, "iheassociationtype");
               _columnNames.Add(AttributeColumnType.AssnIHEAvailabilityStatus, "iheavailabilitystatus");
               _columnNames.Add(AttributeColumnType.AssnIHEEntryUUID, "iheassociationuuid");
               _columnNames.Add(AttributeColumnType.AssnIHESourceUUID, "ihesourceuuid");
               _columnNames.Add(AttributeColumnType.AssnIHETargetUUID, "ihetargetuuid");
            }
         }
      }
   }
}
