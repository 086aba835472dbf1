/*
 * Translates resolved rule values into availability status, object type, document availability and
 * metadata type enums. The first three methods return a fixed result on every path. Their input
 * only decides whether a configuration warning is written to the transaction and logged. The
 * metadata type lookup uses a static table of two registered values, both mapping to Limited. An
 * empty value returns Full without a warning, and any other unmatched value returns Full with a
 * warning.
 */
using System.Linq;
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
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    internal static class RuleValueTranslation
    {
        /// <summary>
        /// Ordinal comparison makes this lookup an exact, case-sensitive match, while the other
        /// Find methods compare with OrdinalIgnoreCase.
        /// </summary>
        private static readonly IDictionary<string, IHEMetadataType> _iheMetadataTypeByValue = new Dictionary<string, IHEMetadataType>(StringComparer.Ordinal);

        static RuleValueTranslation()
        {
            initializeIHEMetadataTypeValues(_iheMetadataTypeByValue);
        }

        private static void initializeIHEMetadataTypeValues(IDictionary<string, IHEMetadataType> iheMetadataType)
        {
            // Both registered values map to Limited.
            iheMetadataType.Add("urn:uuid:ab9b591b-83ab-4d03-8f5d-f93b1fb92e85", IHEMetadataType.Limited);
            iheMetadataType.Add("urn:uuid:5003a9db-8d8d-49e6-bf0c-990e34ac7707", IHEMetadataType.Limited);
        }

        /// <summary>
        /// Returns Approved whatever the input. Only a value equal to the Deprecated status string,
        /// ignoring case, writes a warning; every other value, null included, returns Approved
        /// silently.
        /// </summary>
        public static AvailabilityStatusType FindAvailabilityStatus(TransactionRoot root, IRuleValue rule)
        {
            if (string.Equals(rule.Value, "urn:oasis:names:tc:ebxml-regrep:StatusType:Deprecated", StringComparison.OrdinalIgnoreCase))
            {
                var warning = FormattableString.Invariant($"Availability Status for Rule: [{rule.Rule.ID}] and Attribute: [{rule.Rule.AttributeID}] for Community: [{rule.Rule.CommunityID}] had an unknown value of: [{rule.Value}], status set to Approved");
                // ErrorMessage and ErrorType are set on the transaction before LogIHEEvent is
                // called with the same root.
                root.Transaction.ErrorMessage = warning;
                root.Transaction.ErrorType = IHEStatusType.TranslationConfigurationWarning;
                IHEEventLog.LogIHEEvent(root);
            }
            return AvailabilityStatusType.Approved;
        }

        /// <summary>
        /// Returns Stable whatever the input; only the single listed value, matched ignoring case,
        /// writes a warning.
        /// </summary>
        public static ObjectType FindObjectType(TransactionRoot root, IRuleValue rule)
        {
            if (string.Equals(rule.Value, "urn:uuid:34268e47-fdf5-41a6-ba33-82133c465248", StringComparison.OrdinalIgnoreCase))
            {
                var warning = FormattableString.Invariant($"Object Type for Rule: [{rule.Rule.ID}] and Attribute: [{rule.Rule.AttributeID}] for Community: [{rule.Rule.CommunityID}] had an unknown value of: [{rule.Value}], object type set to Stable");
                root.Transaction.ErrorMessage = warning;
                root.Transaction.ErrorType = IHEStatusType.TranslationConfigurationWarning;
                IHEEventLog.LogIHEEvent(root);
            }
            return ObjectType.Stable;
        }

        /// <summary>
        /// Returns Online whatever the input; a warning is written only for the Offline value,
        /// matched ignoring case.
        /// </summary>
        public static DocumentAvailabilityType FindDocumentAvailabilityType(TransactionRoot root, IRuleValue rule)
        {
            if (string.Equals(rule.Value, "urn:ihe:iti:2010:DocumentAvailability:Offline", StringComparison.OrdinalIgnoreCase))
            {
                var warning = FormattableString.Invariant($"Document Availability for Rule: [{rule.Rule.ID}] and Attribute: [{rule.Rule.AttributeID}] for Community: [{rule.Rule.CommunityID}] had an unknown value of: [{rule.Value}], availability type set to Online");
                root.Transaction.ErrorMessage = warning;
                root.Transaction.ErrorType = IHEStatusType.TranslationConfigurationWarning;
                IHEEventLog.LogIHEEvent(root);
            }
            return DocumentAvailabilityType.Online;
        }

        public static IHEMetadataType FindIHELimitedMetadataType(TransactionRoot root, IRuleValue rule)
        {
            // Null or empty returns Full with no warning; a whitespace-only value is not empty, so
            // it goes on to the lookup and gets a warning.
            if (string.IsNullOrEmpty(rule.Value))
            {
                return IHEMetadataType.Full;
            }
            IHEMetadataType metadataType;
            // A value not in the table is logged as a warning and mapped to Full, so an
            // unrecognised value never stops the transaction.
            if (!_iheMetadataTypeByValue.TryGetValue(rule.Value, out metadataType))
            {
                var warning = FormattableString.Invariant(
                    $"Metadata Type for Rule: [{rule.Rule.ID}] and Attribute: [{rule.Rule.AttributeID}] for Community: [{rule.Rule.CommunityID}] had an unknown value of: [{rule.Value}], Metadata Type set to Full");
                root.Transaction.ErrorMessage = warning;
                root.Transaction.ErrorType = IHEStatusType.TranslationConfigurationWarning;
                IHEEventLog.LogIHEEvent(root);
                return IHEMetadataType.Full;
            }
            return metadataType;
        }
    }
}
