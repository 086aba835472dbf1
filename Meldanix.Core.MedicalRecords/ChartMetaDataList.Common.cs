using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{
    using Meldanix.Common;
    using Meldanix.Common.Core.Healthcare;
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Data.Legacy;

    /// <summary>
    /// List of ChartMetaData objects.
    /// </summary>
    
    public class ChartMetaDataList : DataObjectList<ChartMetaData>
    {
        /// <summary>
        /// Gets the ChartMetaData for the specified Keyword Type ID.
        /// </summary>
        /// <param name="keywordTypeID">The keyword type ID.</param>
        /// <returns>The associated ChartMetaData.</returns>
        public ChartMetaData GetMetaDataForKeywordType(long keywordTypeID)
        {
            // Stays null when no entry matches, so callers get null rather than an exception.
            ChartMetaData metaData = null;
            foreach (ChartMetaData meta in this)
            {
                // Only entries flagged as chart metadata count; a medical record identifier entry
                // with the same keyword type ID is skipped.
                if (meta.KeywordTypeID == keywordTypeID && meta.IsChartMetaDataType)
                {
                    metaData = meta;
                    break;
                }
            }

            return metaData;
        }

        /// <summary>
        /// Gets the ChartMetaData for a Medical Record Identifier for the specified Keyword Type ID.
        /// Consolidates metadata for record identifiers of different types (medical, ect).
        /// </summary>
        /// <param name="keywordTypeID">The keyword type ID.</param>
        /// <returns>The associated ChartMetaData.</returns>
        public ChartMetaData GetMedicalRecordMetaDataForKeywordType(long keywordTypeID)
        {
            // Returns the first match in list order, or null when none matches.
            return this.FirstOrDefault(meta => meta.KeywordTypeID == keywordTypeID && meta.IsMedicalRecordDataType);
        }

        /// <summary>
        /// Returns the autofill valid ChartMetaData for an autofill field.
        /// </summary>
        /// <param name="keywordTypeID">The keyword type ID.</param>
        /// <param name="keyset">The keyset.</param>
        /// <returns>The enumerable of autofill valid ChartMetaData.</returns>
        internal IEnumerable<ChartMetaData> GetAutoFillMetaDataForKeywordType(long keywordTypeID, IMedicalKeyset keyset)
        {
            // Evaluated lazily, so the keyset is consulted each time the result is enumerated, not
            // when this method is called.
            return this.Where(meta => meta.KeywordTypeID == keywordTypeID && keyset.IsValidAutoFillField(meta.Type));
        }

        /// <summary>
        /// Gets the ChartMetaData for the specified assigning authority keyword type ID.
        /// </summary>
        /// <param name="aaKeywordTypeID">The assigning authority keyword type ID.</param>
        /// <returns>The associated ChartMetaData.</returns>
        public ChartMetaData GetAssigningAuthorityMetaDataForKeywordType(long aaKeywordTypeID)
        {
            // Matches on the assigning authority keyword type only; no metadata type flag is
            // checked, unlike the keyword type lookups above.
            return this.FirstOrDefault(meta => meta.AssigningAuthorityKeywordTypeID == aaKeywordTypeID);
        }

        /// <summary>
        /// Returns the autofill valid ChartMetaData for an assigning authority autofill field.
        /// </summary>
        /// <param name="aaKeywordTypeId">The assigning authority keyword type ID.</param>
        /// <param name="keyset">The keyset.</param>
        /// <returns>The enumerable of autofill valid ChartMetaData.</returns>
        internal IEnumerable<ChartMetaData> GetAutoFillAssigningAuthorityMetaDataForKeywordType(long aaKeywordTypeId, IMedicalKeyset keyset)
        {
            // Lazy like the keyword type variant; the keyset check runs on enumeration.
            return this.Where(meta => meta.AssigningAuthorityKeywordTypeID == aaKeywordTypeId && keyset.IsValidAutoFillField(meta.Type));
        }

        /// <summary>
        /// Gets the <see cref="Meldanix.Core.MedicalRecords.ChartMetaData"/> with the specified type.
        /// </summary>
        /// <value>The enum type of the <see cref="Meldanix.Core.MedicalRecords.ChartMetaData"/> to get.</value>
        public ChartMetaData this[ChartMetaDataType type] => this.Find((long)type);
    }
}
