using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Guard = Meldanix.Common.Guard;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.Meditech
{
    /// <summary>
    /// Utility methods for retrieving information from the Meditech System Database
    /// </summary>
    public class MeditechSystemData
    {
        private static readonly IQuery _getCurrentFacilityCount = Select.Columns(medfacility.Columns.FACILITYNAMEHL7.SQLDistinctCountOf()).From<medfacility>().EndQuery;

        /// <summary>
        /// Only external systems numbered above 100 count as configured instances. Rows at or below
        /// 100 are excluded by this filter.
        /// </summary>
        private static readonly IQuery _getExternalSystemInstances = Select.From<externalsystem>()
                                                                           .Where.Column(externalsystem.Columns.EXTSYSTEMNUM).GreaterThan.ConstantValue(100)
                                                                        .EndQuery;

        /// <summary>
        /// One parameterised query serves both the facility-name and the account-number lookups.
        /// The field number bound to it decides which metadata row is read.
        /// </summary>
        private static readonly IQuery _chartmetadataQuery = Select.From<chartmetadata>()
                                                                   .Where.Column(chartmetadata.Columns.FIELDNUM).Equals.Value
                                                                   .EndQuery;

        private static readonly IQuery _getMeditechSystemIDs = Select.From<extsystemdef>()
                                                                     .Where.Column(extsystemdef.Columns.FACILITYNUM).Equals.Value
                                                                     .EndQuery;

        /// <summary>
        /// The caller binds the same facility name twice, so a match on either the display name or
        /// the HL7 name is found.
        /// </summary>
        private static readonly IQuery _getFacilityIDbyFacilityName = Select.From<medfacility>()
                                                                            .Where.Column(medfacility.Columns.FACILITYNAME).Equals.Value
                                                                            .Or.Column(medfacility.Columns.FACILITYNAMEHL7).Equals.Value
                                                                           .EndQuery;

        /// <summary>
        /// Matches on the chart ID number, which here is the account number taken from the
        /// document's keyword.
        /// </summary>
        private static readonly IQuery _getFacilityIDbyChartID = Select.From<chart>()
                                                                       .Where.Column(chart.Columns.CHTIDNUMBER).Equals.Value
                                                                     .EndQuery;

        private static readonly IQuery _getMeditechSystemIDbyURLNUM = Select.From<exteventurlconfig>()
                                                                            .Where.Column(exteventurlconfig.Columns.EXTEVENTURLNUM).Equals.Value
                                                                            .EndQuery;
        private readonly Session _session;
        private readonly DatabaseContext _dbContext;

        /// <summary>
        /// The session must not be null. The context is opened on the session's datasource name, so
        /// every query in this class runs against that datasource.
        /// </summary>
        public MeditechSystemData(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            _session = session;
            _dbContext = new DatabaseContext(_session.DataSourceName);
        }

        /// <summary>
        /// Gets the FacilityNUM from the system DB that is mapped to this facility name
        /// </summary>
        /// <param name="facilityName"></param>
        /// <returns>The Facility ID or 0 if a mapping can't be found</returns>
        public long GetFacilityID(string facilityName)
        {
            // 0 is the "no mapping" result. Callers treat anything below 1 as not found.
            long facilityNum = 0;

            if (string.IsNullOrEmpty(facilityName))
            {
                return 0;
            }
            // Only the first returned row is used. If several facilities share the name, row order
            // decides which facility is returned.
            foreach (var aggregateDataObject in _dbContext.Execute(_getFacilityIDbyFacilityName, facilityName, facilityName))
            {
                var row = aggregateDataObject.GetDataObject<medfacility>();
                facilityNum = row.facilitynum;
                break;
            }
            return facilityNum;
        }

        /// <summary>
        /// Gets the FacilityNUM from the system DB that is mapped to the last part of this account number
        /// </summary>
        /// <param name="accountNumber"></param>
        /// <returns>The Facility ID or 0 if a mapping can't be found or -1 if more than one row is found</returns>
        internal long GetFacilityIDFromAccountNumber(string accountNumber)
        {
            // An empty account number returns -1, the same value as an ambiguous match, so callers
            // see both cases as "do not resolve".
            if (string.IsNullOrEmpty(accountNumber))
            {
                return -1;
            }

            long facilityNum = 0;
            IEnumerable<AggregateDataObject> result = _dbContext.Execute(_getFacilityIDbyChartID, accountNumber);
            // No chart row means no mapping, so the result is 0 rather than -1.
            if (result == null || !result.HasItems())
            {
                return facilityNum;
            }

            // More than one chart with this ID is ambiguous. It returns -1 so that no arbitrary
            // facility is picked.
            if (result.Count() > 1)
            {
                return -1;
            }

            // A missing data object or facility number collapses to 0, the same as no match.
            facilityNum = result.FirstOrDefault()?.GetDataObject<chart>()?.facilitynum ?? 0;
            return facilityNum;
        }

        /// <summary>
        /// Checks if instances are properly set in External System Def
        /// </summary>
        /// <returns>true if there is at least one instance in external system tbl and def tbl are set up</returns>
        public bool InstanceDefinitionsExist()
        {
            // True when at least one external system numbered above 100 exists.
            IEnumerable<AggregateDataObject> result = _dbContext.Execute(_getExternalSystemInstances);
            return result != null && result.HasItems();
        }

        /// <summary>
        /// Checks the chart meta table for a mapped keyword for the passed number
        /// </summary>
        /// <param name="facilityFieldNum"></param>
        /// <returns></returns>
        public long GetMappedFacilityKeywordTypeFromChartMetaData(ChartMetaDataType facilityFieldNum)
        {
            long keytypenum = 0;
            // Only the first metadata row is read. If the field is not mapped, the result is 0,
            // and callers skip this lookup path when it is 0.
            foreach (var aggregateDataObject in _dbContext.Execute(_chartmetadataQuery, facilityFieldNum))
            {
                var row = aggregateDataObject.GetDataObject<chartmetadata>();
                keytypenum = row.keytypenum;
                break;
            }
            return keytypenum;
        }

        /// <summary>
        /// Checks the chart meta table for a mapped keyword for the passed number
        /// </summary>
        /// <param name="chartIDFieldNum"></param>
        /// <returns></returns>
        public long GetMappedAccountKeywordTypeFromChartMetaData(long chartIDFieldNum)
        {
            long keytypenum = 0;
            // Same query as the facility lookup, bound to the account-number field number instead.
            foreach (var aggregateDataObject in _dbContext.Execute(_chartmetadataQuery, chartIDFieldNum))
            {
                var row = aggregateDataObject.GetDataObject<chartmetadata>();
                keytypenum = row.keytypenum;
                break;
            }
            return keytypenum;
        }

        /// <summary>
        /// Gets a list of possible meditech mapped system extsystemnums that are associated with the passed in FacilityNUM
        /// </summary>
        /// <param name="facilityNum"></param>
        /// <returns>List of system extsystemnums or an empty list</returns>
        public List<long> GetMappedMeditechSystemIDs(long facilityNum)
        {
            var extsystemIDs = new List<long>();
            // Collects every matching definition in query order. A facility with no definitions
            // yields an empty list.
            foreach (var result in _dbContext.Execute(_getMeditechSystemIDs, facilityNum))
            {
                long syssystem = result.GetDataObject<extsystemdef>().extsystemnum;
                extsystemIDs.Add(syssystem);
            }
            return extsystemIDs;
        }

        /// <summary>
        /// Finds the release details object for the meditech system for the document
        /// </summary>
        /// <param name="document">Document to find the meditech config for</param>
        /// <returns>Release to meditech system or null</returns>
        public ExternalSystem GetReleaseToMeditechSystemForDocument(Document document) 
        {
            if (document == null)
            {
                return null;
            }
            long facilityNum = 0;
            // First step: resolve the facility from the document's facility-name keyword, if that
            // keyword type is mapped.
            long keytypenum = GetMappedFacilityKeywordTypeFromChartMetaData(ChartMetaDataType.FacilityName);
            if (keytypenum > 0)
            {
                string facilityName = string.Empty;
                // The keyword type is resolved against the session's datasource. A missing or null
                // keyword leaves the name empty, and the account-number step runs instead.
                if (document.TryGetFirstKeyword(KeywordType.FromID(_session.DataSourceName, keytypenum), out var keyword) && keyword != null)
                {
                    facilityName = keyword.GetNormalizedString();
                }
                if (!string.IsNullOrEmpty(facilityName))
                {
                    facilityNum = GetFacilityID(facilityName);
                }
            }

            // Second step, run only when the name gave no facility: look the facility up through
            // the chart matching the document's account number. Any unmapped or missing value
            // along the way returns null.
            if (facilityNum < 1) //try to search chart with account number
            {
                long chartIdKeytype = GetMappedAccountKeywordTypeFromChartMetaData((long)ChartMetaDataType.AccountNumber);
                if (chartIdKeytype <= 0) 
                {
                    return null;
                }
                if (!document.TryGetFirstKeyword(KeywordType.FromID(_session.DataSourceName, chartIdKeytype), out var keyword))
                {
                    return null;
                }
                string accountNumber = keyword?.GetNormalizedString() ?? null;
                if (string.IsNullOrEmpty(accountNumber))
                {
                    return null;
                }
                facilityNum = GetFacilityIDFromAccountNumber(accountNumber);
                // When several charts share the account number, the result is null rather than a
                // guess.
                if (facilityNum == -1)
                {
                    return null;
                }
            }

            // A 0 at this point means no facility could be tied to the document. In that case the
            // general Meditech configuration is used instead of a facility-specific one. For
            // example, an unmapped name plus an account matching one chart at facility 7 gives
            // facility 7's systems.
            FacilityExternalSystems facilityExternalSystem =  facilityNum == 0 
                ? FacilityExternalSystems.GetFacilityExternalSystems(_session, ExternalSystemType.Meditech)
                : FacilityExternalSystems.GetFacilityExternalSystems(_session, facilityNum);

            // Null when no configuration exists for the facility or for the system type.
            return facilityExternalSystem?.ReleaseToMeditechSystem;
        }

        /// <summary>
        /// Gets a single possible meditech mapped system extsystemnums that is associated with the passed in URLConfigNUM
        /// </summary>
        /// <param name="urlConfigNum"></param>
        /// <returns>extsystemnum or 0</returns>
        public long GetMappedMeditechSystemIDFromURLConfigNum(long urlConfigNum)
        {
            // Only the first matching URL config row is used; no match gives 0.
            long extsystemnum = 0;
            foreach (var result in _dbContext.Execute(_getMeditechSystemIDbyURLNUM, urlConfigNum))
            {
                extsystemnum = result.GetDataObject<exteventurlconfig>().extsystemnum;
                break;
            }
            return extsystemnum;
        }
    }
}
