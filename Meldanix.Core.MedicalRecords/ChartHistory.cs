/*
 * Wraps one charthistory data row and exposes its chart number and previous chart ID number as
 * internal properties. It also offers static lookups that resolve merged chart identifiers back to
 * current charts. Each lookup builds a new ChartHistoryDataAccess for the named data source and
 * hands the work to it.
 */
using Schema = FenteLor;
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using Meldanix.Data.Legacy;
using System.Collections.Generic;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    public class ChartHistory : CoreDataObjectContainerDataSourceBased<Schema.charthistory>
    {
        #region Internal Properties

        internal long ChartID
        {
            get
            {
                // Reads and writes go straight through to the underlying chtnum column, with no
                // checks or conversion.
                return this.dataObject.chtnum;
            }
            set
            {
                this.dataObject.chtnum = value;
            }
        }

        internal string PreviousChartIDNumber
        {
            get
            {
                return this.dataObject.prevchtidnumber;
            }
            set
            {
                this.dataObject.prevchtidnumber = value;
            }
        }

        #endregion Internal Properties

        #region Internal Public Data Retrieval Methods

        internal static IEnumerable<long> GetChartIDsForMergedChartIDNumbers(string datasourceName, IEnumerable<string> nonWildcardChartIDNumbers, IEnumerable<string> wildcardChartIDNumbers)
        {
            // Only the two identifier sequences are checked here; datasourceName is passed on to
            // the data access object unchecked.
            Guard.VerifyArgumentNotNull(nonWildcardChartIDNumbers);
            Guard.VerifyArgumentNotNull(wildcardChartIDNumbers);

            var dataAccess = new ChartHistoryDataAccess(datasourceName);
            return dataAccess.GetChartIDsForMergedChartIDNumbers(nonWildcardChartIDNumbers, wildcardChartIDNumbers);
        }

        internal static Chart GetChartFromMergedIdentifier(Session session, IChartExternalID identifer)
        {
            // Takes the data source from the session and passes the session along to the data
            // access call.
            var dataAccess = new ChartHistoryDataAccess(session.DataSourceName);
            return dataAccess.GetChartForMergedExternalID(session, identifer);
        }

        #endregion Internal Public Data Retrieval Methods
    }
}
