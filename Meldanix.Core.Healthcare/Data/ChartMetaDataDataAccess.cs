/*
 * Reads chart metadata definitions through three static queries that are built once and shared by
 * every instance. The first returns each metadata row together with its extension row. The second
 * returns the enabled search fields for one UI context in configured order. The third returns the
 * rows for one field number. Each method opens a fresh data operation from the base class, so
 * calls share nothing beyond the data source name.
 */
using System.Data.SqlClient;

using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor; // Required for the query strings.

using static Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Core.Healthcare.Data
{
    public class ChartMetaDataDataAccess : DataAccessBase
    {
        /// <summary>
        /// Compared against CHTSRCHFLDENABLED, so only search field rows flagged 1 are returned.
        /// </summary>
        private const long Enabled = 1L;


        public ChartMetaDataDataAccess(string dataSourceName) : base(dataSourceName) { }


        public ChartMetaDataList GetChartMetaData()
        {
            ChartMetaDataList chartMetaDataList = new ChartMetaDataList();

            // The left outer join keeps metadata rows that have no extension row, and each
            // result's two table objects are paired into one ChartMetaData.
            foreach (AggregateDataObject dataObject in _getChartMetaData.ExecuteList(NewDataOperation()))
            {
                chartMetaDataList.Add(new ChartMetaData(dataObject.GetDataObject<chartmetadata>(),
                                                        dataObject.GetDataObject<chartmetadataext>()));
            }

            return chartMetaDataList;
        }

        internal ChartMetaDataList GetSearchableChartMetaData(UIContextType uiContextType)
        {
            ChartMetaDataList chartMetaDataList = new ChartMetaDataList();

            foreach (AggregateDataObject dataObject in _getSearchFieldSettings.ExecuteList(NewDataOperation(), uiContextType))
            {
                chtsearchfieldcfg searchFieldConfig = dataObject.GetDataObject<chtsearchfieldcfg>();

                // Each row's fieldnum is cast to ChartMetaDataType and resolved through a separate
                // ChartMetaData lookup, so the list keeps the query's SEQNUM order; for example,
                // rows with SEQNUM 2 and 1 are added as the SEQNUM 1 entry first, then the SEQNUM
                // 2 entry.
                chartMetaDataList.Add(ChartMetaData.GetChartMetaData(base.DataSourceName, (ChartMetaDataType)searchFieldConfig.fieldnum));
            }

            return chartMetaDataList;
        }

        public ChartMetaData GetChartMetaDataByFieldNum(long fieldNum)
        {
            return _getChartMetaDataByFieldNum.ExecuteAs<ChartMetaData>(NewDataOperation(), fieldNum);
        }


        private static IQuery _getChartMetaData =
            Columns(chartmetadata.Columns.All, chartmetadataext.Columns.All)
               .From<chartmetadata>()
               .LeftOuterJoin<chartmetadataext>()
               .On.Column(chartmetadata.Columns.FIELDNUM).Equals.Column(chartmetadataext.Columns.FIELDNUM).EndQuery;

        private static IQuery _getSearchFieldSettings =
            From<chtsearchfieldcfg>()
               .Where.Column(chtsearchfieldcfg.Columns.UICONTEXT).Equals.Value
               .And.Column(chtsearchfieldcfg.Columns.CHTSRCHFLDENABLED).Equals.ConstantValue(Enabled)
               .OrderAscendingBy.Column(chtsearchfieldcfg.Columns.SEQNUM).EndQuery;

        private static IQuery _getChartMetaDataByFieldNum =
            From<chartmetadata>()
               .Where.Column(chartmetadata.Columns.FIELDNUM).Equals.Value
               .OrderAscendingBy.Column(chartmetadata.Columns.FIELDNUM).EndQuery;
    }
}
