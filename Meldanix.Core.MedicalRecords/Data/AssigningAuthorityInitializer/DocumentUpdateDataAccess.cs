/*
 * Finds the ITEMNUM bounds and chunk boundaries for the itemdata rows of one document type, for
 * the chunked processing interface. GetIDRanges passes the type to the shared base chunking query
 * as a filter. The minimum and maximum lookups each run a prebuilt static aggregate query, with
 * the type bound as its single value.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data.AssigningAuthorityInitializer
{
    /// <summary>
    /// Chunks and bounds documents (itemdata) of one document type by ITEMNUM.
    /// </summary>
    internal class DocumentUpdateDataAccess : AssigningAuthorityInitializerDataAccess, IProcessingChunkDataAccessor
    {
        public DocumentUpdateDataAccess(string dataSourceName) : base(dataSourceName)
        {
        }

        /// <summary>
        /// The filter becomes an ITEMTYPENUM equality condition. The base class writes its value
        /// into the SQL text rather than binding it as a parameter.
        /// </summary>
        public IList<long> GetIDRanges(long primaryID, long minID, long chunkSize)
        {
            // primaryID is the document type, so ranges only count items of that type.
            return getIDRanges(itemdata.TableName, itemdata.Columns.ITEMNUM, minID, chunkSize, new[] { new WhereItem() { ColumnName = itemdata.Columns.ITEMTYPENUM, ColumnValue = primaryID } });
        }

        /// <summary>
        /// Built once and shared by all instances. Its one Value placeholder receives
        /// documentTypeID on each call.
        /// </summary>
        private static readonly IQuery _selectMaxDocumentIDForDocumentType =
            Select.Columns(itemdata.Columns.ITEMNUM.SQLMaxOf())
                  .From<itemdata>()
                  .Where.Column(itemdata.Columns.ITEMTYPENUM).Equals.Value
                  .EndQuery;

        /// <summary>
        /// Returns 0 when the type has no documents; the minimum lookup behaves the same way.
        /// </summary>
        public long GetMaximumIDForDocumentType(long documentTypeID)
        {
            var result = Meldanix.Data.Legacy.StaticQueryExt.Execute(_selectMaxDocumentIDForDocumentType, NewDataOperation(), documentTypeID) as AggregateDataObject;
            decimal? resultValue = Convert.ToDecimal(result.GetSqlMax(itemdata.Columns.ITEMNUM));

            return resultValue.HasValue ? Convert.ToInt64(resultValue) : 0;
        }

        /// <summary>
        /// This mirrors the maximum query but uses SQLMinOf, so the two lookups bound the same
        /// document type's ITEMNUM values.
        /// </summary>
        private static readonly IQuery _selectMinDocumentIDForDocumentType =
            Select.Columns(itemdata.Columns.ITEMNUM.SQLMinOf())
                  .From<itemdata>()
                  .Where.Column(itemdata.Columns.ITEMTYPENUM).Equals.Value
                  .EndQuery;

        public long GetMinimumIDForDocumentType(long documentTypeID)
        {
            // Each call uses a fresh data operation, matching the maximum lookup.
            var result = Meldanix.Data.Legacy.StaticQueryExt.Execute(_selectMinDocumentIDForDocumentType, NewDataOperation(), documentTypeID) as AggregateDataObject;
            decimal? resultValue = Convert.ToDecimal(result.GetSqlMin(itemdata.Columns.ITEMNUM));

            return resultValue.HasValue ? Convert.ToInt64(resultValue) : 0;
        }
    }
}
