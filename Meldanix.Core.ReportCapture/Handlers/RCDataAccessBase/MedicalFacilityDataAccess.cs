/*
 * Looks up medical facility records by name or by number, and chart metadata rows by field number,
 * through a database context opened on the session's data source. Each lookup runs one of the
 * static prebuilt queries at the end of the class and uses only the first returned row. A facility
 * row is wrapped in a MedicalFacility; a chart metadata row supplies its keytypenum. A missing row
 * yields null for facilities and 0 for the keyword type.
 */
using System.Data.Common;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;

using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase
{
    internal class MedicalFacilityDataAccess
    {
        #region Fields

        /// <summary>
        /// Created once per instance from the session and used by every lookup.
        /// </summary>
        private readonly DatabaseContext _dbContext;

        #endregion

        #region Constructor
        public MedicalFacilityDataAccess(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            _dbContext = new DatabaseContext(session.DataSourceName);
        }
        
        #endregion

        #region Public Methods

        internal MedicalFacility GetFacility(string facilityName)
        {
            // Blank or whitespace names return null before any query runs.
            if (string.IsNullOrWhiteSpace(facilityName))
                return null;

            // The name is passed twice, once for each Value slot in _getFacilitybyName, so a row
            // matches on either its facility name or its HL7 facility name; if several match, only
            // the first returned is used.
            medfacility facilityDataObject = _dbContext.Execute(_getFacilitybyName, facilityName, facilityName).FirstOrDefault()?.GetDataObject<medfacility>();
            if (facilityDataObject != null)
                return new MedicalFacility(facilityDataObject);

            return null;
        }

        internal MedicalFacility GetFacility(long id)
        {
            medfacility facilityDataObject = _dbContext.Execute(_getFacilitybyID, id).FirstOrDefault()?.GetDataObject<medfacility>();
            if (facilityDataObject != null)
                return new MedicalFacility(facilityDataObject);

            return null;
        }

        internal long GetKeywordTypeIDFromChartMappings(ChartMetaDataType fieldNum)
        {
            chartmetadata chartMappingData = _dbContext.Execute(_getChartKeywordMapping,fieldNum).FirstOrDefault()?.GetDataObject<chartmetadata>();
            // No mapping row for the field gives 0 instead of throwing.
            if (chartMappingData == null)
                return 0;
            return chartMappingData.keytypenum;
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Built once and shared by all instances; its two Value placeholders are filled from the
        /// arguments given to Execute.
        /// </summary>
        static private readonly IQuery _getFacilitybyName =
           Select.From<medfacility>()
                .Where
                    .Column(medfacility.Columns.FACILITYNAME)
                    .Equals.Value
                .Or
                    .Column(medfacility.Columns.FACILITYNAMEHL7)
                    .Equals.Value
                .EndQuery;

        static private readonly IQuery _getFacilitybyID =
           Select.From<medfacility>()
                .Where
                    .Column(medfacility.Columns.FACILITYNUM)
                    .Equals.Value
                .EndQuery;

        static private readonly IQuery _getChartKeywordMapping =
            Select.From<chartmetadata>()
                .Where
                    .Column(chartmetadata.Columns.FIELDNUM)
                    .Equals.Value
                .EndQuery;


        #endregion
    }
}
