/*
 * Four providers each fill PrimaryID, AssigningAuthority and IdentifierType once, in the
 * constructor, and keep them fixed afterwards. Three of them copy an ID and an authority from a
 * patient index, chart or medical record, and each accepts only one metadata type, throwing
 * IDTypeNotAllowedException for any other. The document provider reads keyword values through a
 * session instead and accepts any type. The ExternalMedicalIdentifier subclasses consume these
 * providers and check the type again, so a provider's type must match the identifier class it is
 * passed to.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Logging;
using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier
{
    /// <summary>
    /// Reads the patient index number and its authority, and accepts only MRN-type metadata.
    /// </summary>
    internal sealed class LoadExternalIDFromMPI : IExternalIDProvider
    {
        public string PrimaryID { get; }
        public string AssigningAuthority { get; }
        public IChartMetaData IdentifierType { get; }

        internal LoadExternalIDFromMPI(MasterPatientIndex mpi, ChartMetaData metaData)
        {
            Guard.VerifyArgumentNotNull(mpi);
            Guard.VerifyArgumentNotNull(metaData);
            // MRN is the same type MasterPatientIndexExternalIdentifier demands, so a provider
            // built here passes that class's check as well.
            if (metaData.Type != ChartMetaDataType.MRN)
            {
                throw new IDTypeNotAllowedException($"{metaData.DisplayName} is not an allowed identifier type for Chart Identifiers.");
            }
            IdentifierType = metaData;
            // Values are copied as given, and blank ones are not rejected here. They show up later
            // when IsValidID is called on the identifier built from this provider.
            PrimaryID = mpi.MasterPatientIndexNumber;
            AssigningAuthority = mpi.MasterPatientIndexAssigningAuthority;
        }
    }
    /// <summary>
    /// Reads the chart's ID number and authority, and accepts only ChartID metadata, which is the
    /// one type ChartExternalIdentifier allows.
    /// </summary>
    internal sealed class LoadExternalIDsFromChart : IExternalIDProvider
    {
        public string PrimaryID { get; }
        public string AssigningAuthority { get; }
        public IChartMetaData IdentifierType { get; }

        internal LoadExternalIDsFromChart(Chart chart, ChartMetaData metaData)
        {
            Guard.VerifyArgumentNotNull(chart);
            Guard.VerifyArgumentNotNull(metaData);
            if (metaData.Type != ChartMetaDataType.ChartID)
            {
                throw new IDTypeNotAllowedException($"{metaData.DisplayName} is not an allowed identifier type for Chart Identifiers.");
            }

            // The authority is taken whether or not the type uses one. The
            // ExternalMedicalIdentifier constructor stores it only when UsesAssigningAuthority is
            // true.
            IdentifierType = metaData;
            PrimaryID = chart.ChartIDNumber;
            AssigningAuthority = chart.ChartAssigningAuthority;
        }
    }

    /// <summary>
    /// Reads the ID and authority from document keywords. A value is set only when exactly one
    /// keyword exists, so zero or several leave it null and write a trace line.
    /// </summary>
    internal sealed class LoadExternalIDsFromDocument : IExternalIDProvider
    {
        public string PrimaryID { get; }
        public string AssigningAuthority { get; }
        public IChartMetaData IdentifierType { get; }

        /// <summary>
        /// The identifier type is not restricted here. A type other than ChartID, CSN or MRN throws
        /// only once this provider reaches the ExternalMedicalIdentifier constructor.
        /// </summary>
        internal LoadExternalIDsFromDocument(ChartMetaData identiferType, Document doc, Session session)
        {
            Guard.VerifyArgumentNotNull(identiferType);
            Guard.VerifyArgumentNotNull(doc);
            Guard.VerifyArgumentNotNull(session);
            IdentifierType = identiferType;
            // The count is taken per metadata type. For example, a count of 2 leaves PrimaryID
            // null and writes the "Found multiple" trace line.
            long keywordCount = doc.GetKeywordMetaDataValueCount(session, identiferType.Type);
            if (keywordCount == 1)
            {
                // If several keywords are found, PrimaryID stays null and the identifier built
                // from it fails IsValidID.
                PrimaryID = doc.GetKeywordMetaDataValueAsString(session, identiferType.Type);
            }
            else if (keywordCount > 1)
            {
                TraceLogWriter.Write($"Found multiple keywords for datafield {identiferType.DisplayName} on document {doc.ID}");
            }
            else
            {
                TraceLogWriter.Write($"Could not find keywords for datafield {identiferType.DisplayName} on document {doc.ID}");
            }

            // The authority is read only for types that use one, since ExternalMedicalIdentifier
            // ignores it for the rest.
            if (identiferType.UsesAssigningAuthority)
            {
                // The authority is counted separately from the ID. A single ID with no authority
                // leaves a half-filled provider, which IsPopulated accepts but IsValidID rejects.
                long assigningAuthorityCount = doc.GetKeywordMetaDataAssigningAuthorityValueCount(session, identiferType.Type);
                if (assigningAuthorityCount == 1)
                {
                    AssigningAuthority = doc.GetKeywordMetaDataAssigningAuthorityValueAsString(session, identiferType.Type);
                }
                else if (assigningAuthorityCount > 1)
                {
                    TraceLogWriter.Write($"Found multiple keywords for datafield {identiferType.DisplayName} Assigning authority on document {doc.ID}");
                    // The constructor ends here with the authority still null.
                    return;
                }
                else
                {
                    TraceLogWriter.Write($"Could not find keywords for datafield {identiferType.DisplayName} Assigning authority on document {doc.ID}");
                }
            }
        }
    }

    /// <summary>
    /// Reads the record number and its authority, and accepts only CSN-type metadata.
    /// </summary>
    internal sealed class LoadExternalIDFromMRN : IExternalIDProvider
    {
        public string PrimaryID { get; }
        public string AssigningAuthority { get; }
        public IChartMetaData IdentifierType { get; }

        /// <summary>
        /// CSN is the one type MedRecExternalIdentifier allows, so the two match.
        /// </summary>
        internal LoadExternalIDFromMRN(MedicalRecord mrn, ChartMetaData metaData)
        {
            Guard.VerifyArgumentNotNull(mrn);
            Guard.VerifyArgumentNotNull(metaData);
            if (metaData.Type != ChartMetaDataType.CSN)
            {
                throw new IDTypeNotAllowedException($"{metaData.DisplayName} is not an allowed identifier type for Chart Identifiers.");
            }

            // As with the chart provider, the authority is copied regardless of type and dropped
            // later when the type does not use one.
            IdentifierType = metaData;
            PrimaryID = mrn.MedicalRecordNumber;
            AssigningAuthority = mrn.MedicalRecordAssigningAuthority;
        }
    }
}
