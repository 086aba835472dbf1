/*
 * Runs the chart search for the ChartSearch context. A search is refused unless at least one
 * identifying field carries a value. Otherwise the search runs, charts the session may not see for
 * confidentiality are removed, and the results go back in a wrapper with three counts. NewSearch
 * builds the searchable fields that a later ChartSearch call receives back as its input.
 */
using Meldanix;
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
using Meldanix.Common.Canvas;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Localization;
using ElementList = Meldanix.Types.ElementList;

namespace Meldanix.Core.MedicalRecords.Facade
{
    internal class ChartSearchModule : MRMModuleBase
    {
        /// <summary>
        /// Binds the module to the ChartSearch medical records context through the base
        /// constructor.
        /// </summary>
        internal ChartSearchModule(Session session)
            : base(session, MedicalRecordsContextType.ChartSearch) { }

        /// <summary>
        /// ChartSearch is the only UI context listed here for display columns.
        /// </summary>
        protected override UIContextType[] AllowedDisplayColumns => new[]
                                                                    {
                                                                        UIContextType.ChartSearch
                                                                    };

        /// <summary>
        /// Perform the chart search returning a SearchResultsWrapper
        /// </summary>
        /// <returns> Returns the search results as a SearchResultsWrapper </returns>
        /// <param name="fields">The search parameters</param>
        internal SearchResultsWrapper<ChartList> ChartSearch(IEnumerable<SearchField> fields)
        {
            // Validation runs before the search object is built, so a request without an
            // identifying value never reaches GetCharts.
            if (!ValidateRequiredFields(fields))
            {
                throw new Exception(Strings.GetString("STR_UC_REQUIRED_FIELD_FOR_SEARCH"));
            }

            // totalCount comes back from GetCharts separately from the returned list and can
            // differ from its size.
            ChartList charts = new ChartSearch(Session)
                .GetCharts(fields, out long totalCount);

            // Taken before filtering. For example, if 50 charts return and 3 are confidential, the
            // wrapper gets totalCount, 50 and 47.
            long searchResultCount = charts.Count;

            MRMConfidentialityHelper.FilterCharts(Session, charts);
            return new SearchResultsWrapper<ChartList>(totalCount, searchResultCount, charts.Count, charts);
        }

        /// <summary>
        /// Per SRS (QASRS.5.20), the chart search requires at least one restriction field from
        /// the provided list. 
        /// </summary>
        private bool ValidateRequiredFields(IEnumerable<SearchField> fields)
        {
            // An empty field list, or fields whose only listed types have no value, yields false.
            // Fields of any unlisted type never count, even with a value.
            return
                fields.Any(f =>
                    f.ChartMetaDataType == ChartMetaDataType.DateOfBirth ||
                    f.ChartMetaDataType == ChartMetaDataType.FirstName ||
                    f.ChartMetaDataType == ChartMetaDataType.LastName ||
                    f.ChartMetaDataType == ChartMetaDataType.InternalAccountNumber ||
                    f.ChartMetaDataType == ChartMetaDataType.SocialSecurityNumber ||
                    f.ChartMetaDataType == ChartMetaDataType.PublicPatientID ||
                    f.ChartMetaDataType == ChartMetaDataType.ProviderId ||
                    f.ChartMetaDataType == ChartMetaDataType.ExternalAccountNumber ||
                    f.ChartMetaDataType == ChartMetaDataType.ExternalPatientID ||
                    f.ChartMetaDataType == ChartMetaDataType.MedicalRecordNumber
                    ? f.HasValue()
                    : false);
        }

        /// <summary>
        /// Returns all searchable chart meta data using chart search
        /// </summary>
        /// <returns> Returns searchable chart meta data as an ElementList </returns>
        internal Meldanix.Types.ElementList NewSearch(out ChartMetaDataList searchableMetaData)
        {
            // The metadata list is handed back through the out parameter, alongside the serialized
            // fields.
            searchableMetaData = ChartMetaData.GetSearchableChartMetaData(Session.DataSourceName, UIContextType.ChartSearch);
            return SearchField.Serialize(searchableMetaData.ToSearchFields(Session, UIContextType.ChartSearch));
        }
    }
}
