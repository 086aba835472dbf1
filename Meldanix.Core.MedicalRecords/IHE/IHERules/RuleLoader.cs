/*
 * Maps each rule MethodType to the resolver class that handles it and checks that the rule's
 * attribute type is allowed for that class. The table is filled once by the static constructor and
 * is only read afterwards. Find first rejects a MethodType with no entry. It then reads the
 * resolver's AllowedAttributeType attribute and rejects an attribute whose type is not listed.
 * Either rejection throws InvalidConfigurationException; when both checks pass, the resolver Type
 * is returned.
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
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    internal static class RuleLoader
    {
        /// <summary>
        /// Keyed by MethodType; written only during static initialization and read by Find.
        /// </summary>
        private static readonly IDictionary<MethodType, Type> _resolvedTypes = new Dictionary<MethodType, Type>();

        /// <summary>
        /// Runs once, before the first use of RuleLoader. Dictionary.Add throws on a duplicate key,
        /// which would fail type initialization, so each MethodType may be added only once.
        /// </summary>
        static RuleLoader()
        {
            LoadAllResolvers();
        }

        public static Type Find(IRuleData rule, IAttribute attribute)
        {
            // A MethodType with no registered resolver is a configuration error; the message names
            // the rule, the attribute and the community.
            if (!_resolvedTypes.Keys.Contains(rule.MethodType))
            {
                throw new InvalidConfigurationException(FormattableString.Invariant($"Rule with ID: {rule.ID} and  Attribute {attribute.DisplayName} in Community ID: {rule.CommunityID} has MethodType: {rule.MethodType} that cannot be processed."));
            }

            var resolved = _resolvedTypes[rule.MethodType];
            // Reads the AllowedAttributeType attribute from the resolver class. For example,
            // GetMimeType maps to MimeTypeResolver, which allows only ExtrinsicObject, so a Coded
            // attribute is rejected; GetKeywordValues with a Coded attribute passes.
            var allowed = ((AllowedAttributeTypeAttribute)
                    Attribute.GetCustomAttribute(resolved, typeof(AllowedAttributeTypeAttribute))).AllowedTypes.Any(
                        attr => attr == attribute.AttributeType);
            if (!allowed)
            {
                throw new InvalidConfigurationException(FormattableString.Invariant($"Combination of MethodType: [{rule.MethodType}] and Attribute {attribute.DisplayName} with AttributeType: [{attribute.AttributeType}] not allowed for rule with ID: [{rule.ID}]"));
            }
            // Only the Type is returned; no resolver instance is created here.
            return resolved;
        }

        private static IDictionary<MethodType, Type> LoadAllResolvers()
        {
            // A new resolver needs an entry here and an AllowedAttributeType attribute on its
            // class, because Find reads that attribute for every lookup.
            _resolvedTypes.Add(MethodType.GetParentID, typeof(ParentRegistryObjectIdResolver));
            _resolvedTypes.Add(MethodType.EmbeddedSourceStaticAttributeValue, typeof(EmbeddedSourceStaticAttributeValueResolver));
            _resolvedTypes.Add(MethodType.GetKeywordValues, typeof(KeywordResolver));
            _resolvedTypes.Add(MethodType.SourceId, typeof(SourceIDResolver));
            _resolvedTypes.Add(MethodType.Repository, typeof(RepositoryUniqueIdResolver));
            _resolvedTypes.Add(MethodType.GenerateOID, typeof(NewOIDResolver));
            _resolvedTypes.Add(MethodType.GeneratedId, typeof(NewGUIDResolver));
            _resolvedTypes.Add(MethodType.AvailabilityStatus, typeof(AvailabilityStatusResolver));
            _resolvedTypes.Add(MethodType.TransactionTime, typeof(TransactionTimeResolver));
            _resolvedTypes.Add(MethodType.DocumentDate, typeof(DocumentDateResolver));
            _resolvedTypes.Add(MethodType.DocumentDateStored, typeof(DocumentDateStoredResolver));
            _resolvedTypes.Add(MethodType.GetHash, typeof(DocumentHashResolver));
            _resolvedTypes.Add(MethodType.GetSize, typeof(DocumentSizeResolver));
            _resolvedTypes.Add(MethodType.Code, typeof(CodeResolver));
            _resolvedTypes.Add(MethodType.CodingScheme, typeof(CodingSchemeResolver));
            _resolvedTypes.Add(MethodType.CodeDisplayName, typeof(CodeDisplayNameResolver));
            _resolvedTypes.Add(MethodType.HomeCommunityId, typeof(HomeCommunityIdResolver));
            _resolvedTypes.Add(MethodType.GetObjectType, typeof(ObjectTypeResolver));
            _resolvedTypes.Add(MethodType.GetMimeType, typeof(MimeTypeResolver));
            _resolvedTypes.Add(MethodType.GetClassifiedObject, typeof(ClassificationNodeResolver));
            _resolvedTypes.Add(MethodType.GetAssociationType, typeof(AssociationTypeResolver));
            _resolvedTypes.Add(MethodType.FindSourceUUID, typeof(SourceUUIDResolver));
            _resolvedTypes.Add(MethodType.FindTargetUUID, typeof(TargetUUIDResolver));
            _resolvedTypes.Add(MethodType.StaticValue, typeof(StaticValueResolver));
            _resolvedTypes.Add(MethodType.GetHl7OpeningMessage, typeof(HL7TemplateResolver));
            return _resolvedTypes;
        }
    }
}
