/*
 * Works out which keyword types must be given values to search a medical keyset by its primary
 * value. It starts from the keyset's primary keyword type, which it gets through IKeysetWrapper.
 * It looks up the chart metadata for that type in the data source named by IDataSource. When the
 * metadata says the type uses an assigning authority, it adds the assigning-authority keyword type
 * if the keyset contains it. AutofillKeywordService queries a keyset only when the input supplies
 * values for every type returned here.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords;
using Meldanix.Keywords;
using Microsoft.Owin.Logging;

namespace Meldanix.Core.FHIR.Wrappers
{
    /// <summary>
    /// A wrapper around the ChartMetaData class found in Meldanix.Core.MedicalRecords.dll
    /// The methods here are additionally wrapped in an interface
    /// </summary>
    internal sealed class MedicalRecordsWrapper : IMedicalRecordsWrapper
    {
        private readonly IDataSource _dataSource;
        private readonly ILogger _logger;
        private readonly IKeysetWrapper _keysetWrapper;

        public MedicalRecordsWrapper(ILoggerFactory loggerFactory, IDataSource dataSource, IKeysetWrapper keysetWrapper)
        {
            _logger = loggerFactory?.Create(typeof(MedicalRecordsWrapper).FullName);
            Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
            Guard.VerifyArgumentNotNull(dataSource, nameof(dataSource));
            Guard.VerifyArgumentNotNull(keysetWrapper, nameof(keysetWrapper));

            _dataSource = dataSource;
            _keysetWrapper = keysetWrapper;
        }

        public IEnumerable<IKeywordType> GetPrimaryKeywordTypesForMedicalKeyset(IKeyset keyset)
        {
            Guard.VerifyArgumentNotNull(keyset, nameof(keyset));

            IKeywordType primary = _keysetWrapper.GetPrimaryKeywordType(keyset);
            // With no primary keyword type the result is empty, and AutofillKeywordService then
            // skips this keyset.
            if (primary == null)
            {
                return Enumerable.Empty<IKeywordType>();
            }

            return getPrimaryKeywordTypesForMedicalKeyset(keyset, primary);
        }

        /// <summary>
        /// Gets the list of keyword types representing any keywords that should be used to search for a primary value
        /// </summary>
        /// <param name="keyset">Keyset under examination</param>
        /// <param name="primaryKeywordType">Primary keyword type of the keyset</param>
        /// <returns>Enumerable list of KeywordTypes</returns>
        private IEnumerable<IKeywordType> getPrimaryKeywordTypesForMedicalKeyset(IKeyset keyset, IKeywordType primaryKeywordType)
        {
            // The primary type is always first and present in any non-empty result.
            var primaryKeywordTypes = new List<IKeywordType> { primaryKeywordType };
            // Metadata is looked up by keyset.PrimaryKeywordTypeID, not by the ID of the
            // primaryKeywordType argument.
            ChartMetaData primaryMetaData = ChartMetaData.GetChartMetaData(_dataSource.Name)
                .GetMetaDataForKeywordType(keyset.PrimaryKeywordTypeID);
            // With no metadata, or with metadata that uses no assigning authority, the search
            // needs the primary value alone.
            if (primaryMetaData == null || !primaryMetaData.UsesAssigningAuthority)
            {
                return primaryKeywordTypes;
            }

            // The assigning-authority type is looked up only among the keyset's own keyword types.
            IKeywordType assigningAuthorityKeywordType = keyset.KeywordTypes.Find(primaryMetaData.AssigningAuthorityKeywordTypeID);
            if (assigningAuthorityKeywordType != null)
            {
                primaryKeywordTypes.Add(assigningAuthorityKeywordType);
            }
            else
            {
                // When that type is not on the keyset, only a warning is written and the primary
                // type alone is returned, so the search still runs on the primary value.
                _logger.WriteWarningFormattable($"Assigning Authority keyword type ID [{primaryMetaData.AssigningAuthorityKeywordTypeID}] could not be found on keyset [{keyset.Name}({keyset.ID})].");
            }

            return primaryKeywordTypes;
        }
    }
}
