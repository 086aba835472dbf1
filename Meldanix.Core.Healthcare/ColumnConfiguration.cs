/*
 * Reads each data source's stored column settings, caches them grouped by UI context, and turns
 * them into display columns or default-sort lists. One loader groups the stored rows by context
 * and orders each group by Sequence. A second loader builds on the first loader's cached result
 * and keeps only the columns with a nonzero default sort sequence, ordered by that value. A row's
 * fieldnum is a keyword type ID when the keyword flag is set and a chart metadata type otherwise,
 * so callers check IsKeyword before reading either property. The fixed-list methods build short
 * column sets without reading stored settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;

namespace Meldanix.Core.Healthcare
{
    public class ColumnConfiguration : CoreDataObjectContainerDataSourceBased<medpopcolconfig>
    {
        /// <summary>
        /// For a keyword column this yields enum value 0 instead of casting fieldnum, because
        /// fieldnum then holds a keyword type ID.
        /// </summary>
        public ChartMetaDataType ChartMetaDataType { get { return IsKeyword ? 0 : (ChartMetaDataType)dataObject.fieldnum; } }
        public long DefaultSortSequence { get { return dataObject.defsortseqnum; } }
        public bool IsDefaultSortSequenceAscending { get { return Convert.ToBoolean(dataObject.defsortdirection); } }
        public bool IsKeyword { get { return dataObject.iskeyword != 0; } }
        public long KeywordTypeID
        {
            get
            {
                // Throws for chart-metadata columns, whose fieldnum holds a chart metadata type
                // rather than a keyword type ID.
                if (IsKeyword == false)
                {
                    throw new InvalidOperationException(
                        "PatientWindowColumnConfiguration.KeywordTypeID for ChartMetaData based column");
                }
                return dataObject.fieldnum;
            }
        }
        public long Sequence { get { return dataObject.seqnum; } }
        public UIContextType UIContextType { get { return (UIContextType)dataObject.uicontext; } }

        public static ColumnConfigurationList GetColumnConfiguration(string dataSourceName, UIContextType contextType)
        {
            // Returns the cached map for this data source and runs _displayColumnDataSourceLoader
            // to build it when nothing is cached yet.
            var completeColumnMapCollection = CoreUtility.GetDatasourceCollection<Dictionary<UIContextType, ColumnConfigurationList>>(
                dataSourceName, _displayColumnDataSourceLoader,
                CacheKey.PatientWindowDisplayColumnList);

            ColumnConfigurationList columnMap;
            // A context with no stored columns gets a new empty list added to the cached map, so
            // later calls for that context return that same list instance.
            if (!completeColumnMapCollection.TryGetValue(contextType, out columnMap))
            {
                columnMap = new ColumnConfigurationList();
                completeColumnMapCollection.Add(contextType, columnMap);
            }
            return columnMap;
        }

        public static ColumnConfigurationList GetColumnConfigurationForDefaultSort(string dataSourceName, UIContextType contextType)
        {
            // This result is cached under its own key, apart from the full column map, although
            // its loader reads from that map.
            var completeCollection = CoreUtility.GetDatasourceCollection<Dictionary<UIContextType, ColumnConfigurationList>>(
                dataSourceName, _displayColumnInitialSortDataSourceLoader,
                CacheKey.PatientWindowDisplayColumnListForInitialSort);

            ColumnConfigurationList columnMap;
            if (!completeCollection.TryGetValue(contextType, out columnMap))
            {
                columnMap = new ColumnConfigurationList();
                completeCollection.Add(contextType, columnMap);

            }
            return columnMap;
        }

        internal static DisplayColumnCollection GetDisplayColumns(string dataSourceName, UIContextType contextType)
        {
            var columnConfiguration = GetColumnConfiguration(dataSourceName, contextType);
            var displayColumns = new DisplayColumnCollection();
            for (var idx = 0; idx < columnConfiguration.Count; idx++)
            {
                DisplayColumn displayColumn;
                if (columnConfiguration[idx].IsKeyword)
                {
                    displayColumn = DisplayColumn.FromKeywordType(dataSourceName, columnConfiguration[idx].KeywordTypeID);
                }
                else
                {
                    displayColumn = DisplayColumn.FromChartMetaDataType(columnConfiguration[idx].ChartMetaDataType,
                        ChartMetaData.GetChartMetaData(dataSourceName, columnConfiguration[idx].ChartMetaDataType).DisplayName);
                }

                // DisplayOrder is the zero-based position in the Sequence-sorted list, not the
                // stored Sequence; for example, sequences 10, 20 and 40 give orders 0, 1 and 2.
                displayColumn.DisplayOrder = idx;
                displayColumns.Add(displayColumn);
            }
            return displayColumns;
        }

        internal static DisplayColumnCollection GetDisplayColumnsForCorrectionsDocumentList(string dataSourceName)
        {
            var displayColumns = new DisplayColumnCollection();
            var displayColumn = DisplayColumn.FromChartMetaDataType(ChartMetaDataType.DocumentDescription, ChartMetaData.GetChartMetaData(dataSourceName, ChartMetaDataType.DocumentDescription).DisplayName);
            // These two columns take orders 1 and 2, while the patient notice and patient lists
            // start at 0.
            displayColumn.DisplayOrder = 1;
            displayColumns.Add(displayColumn);

            displayColumn = DisplayColumn.FromChartMetaDataType(ChartMetaDataType.DocumentTypeName, ChartMetaData.GetChartMetaData(dataSourceName, ChartMetaDataType.DocumentTypeName).DisplayName);
            displayColumn.DisplayOrder = 2;
            displayColumns.Add(displayColumn);

            return displayColumns;
        }

        internal static DisplayColumnCollection GetDisplayColumnsForPatientNoticeList(string dataSourceName)
        {
            var displayColumns = new DisplayColumnCollection();
            // The name and description headers come from localized strings, while the chart number
            // header uses its chart metadata display name.
            var displayColumn = DisplayColumn.FromChartMetaDataType(ChartMetaDataType.PatientRestrictionName, Strings.GetString("STR_RC_NAME"));
            displayColumn.DisplayOrder = 0;
            displayColumns.Add(displayColumn);

            displayColumn = DisplayColumn.FromChartMetaDataType(ChartMetaDataType.PatientRestrictionDescription, Strings.GetString("STR_RC_DESCRIPTION"));
            displayColumn.DisplayOrder = 1;
            displayColumns.Add(displayColumn);

            displayColumn = DisplayColumn.FromChartMetaDataType(ChartMetaDataType.ChartNumber, ChartMetaData.GetChartMetaData(dataSourceName, ChartMetaDataType.ChartNumber).DisplayName);
            displayColumn.DisplayOrder = 2;
            displayColumns.Add(displayColumn);

            return displayColumns;
        }

        internal static DisplayColumnCollection GetDisplayColumnsForPatientList(string dataSourceName)
        {
            var displayColumns = new DisplayColumnCollection();
            // A single name column with a localized header, independent of stored settings.
            var displayColumn = DisplayColumn.FromChartMetaDataType(ChartMetaDataType.PatientName, Strings.GetString("STR_RC_NAME"));
            displayColumn.DisplayOrder = 0;
            displayColumns.Add(displayColumn);

            return displayColumns;
        }

        private static DatasourceLoader<Dictionary<UIContextType, ColumnConfigurationList>>
            _displayColumnDataSourceLoader = (dataSource =>
            {
                // Builds one list per UI context from all stored rows; contexts without rows get
                // no entry here.
                var columnMapCollection = new Dictionary<UIContextType, ColumnConfigurationList>();
                var dataAccess = new ColumnConfigurationDataAccess(dataSource);
                foreach (var configuration in dataAccess.GetColumnConfiguration())
                {
                    ColumnConfigurationList contextSpecificList;
                    if (!columnMapCollection.TryGetValue(configuration.UIContextType, out contextSpecificList))
                    {
                        contextSpecificList = new ColumnConfigurationList();
                        columnMapCollection.Add(configuration.UIContextType, contextSpecificList);
                    }
                    contextSpecificList.Add(configuration);
                }
                foreach (var contextType in columnMapCollection.Keys)
                {
                    // Sorts ascending by Sequence, so stored sequences 30, 10, 20 come out as 10,
                    // 20, 30.
                    columnMapCollection[contextType].Sort(
                        (x, y) => x.Sequence.CompareTo(y.Sequence));
                }
                return columnMapCollection;
            });
        private static DatasourceLoader<Dictionary<UIContextType, ColumnConfigurationList>>
            _displayColumnInitialSortDataSourceLoader = (dataSource =>
            {
                // Goes through the cache, so the first default-sort request also loads and caches
                // the full map if it is absent; the other loader field is read when this lambda
                // runs, not when the field is initialized.
                var completeColumnMapCollection = CoreUtility.GetDatasourceCollection<Dictionary<UIContextType, ColumnConfigurationList>>(
                dataSource, _displayColumnDataSourceLoader,
                CacheKey.PatientWindowDisplayColumnList);
                var mapCollectionForInitialSort = new Dictionary<UIContextType, ColumnConfigurationList>();
                var columnMapForInitialSort = new ColumnConfigurationList();

                foreach (var contextType in completeColumnMapCollection.Keys)
                {
                    columnMapForInitialSort = new ColumnConfigurationList();
                    // A DefaultSortSequence of 0 leaves the column out of the default sort; for
                    // example, values 0, 2 and 1 leave two columns, ordered 1 then 2.
                    columnMapForInitialSort.AddRange(completeColumnMapCollection[contextType].Where(c => c.DefaultSortSequence != 0));
                    columnMapForInitialSort.Sort((x, y) => x.DefaultSortSequence.CompareTo(y.DefaultSortSequence));

                    // Every context in the full map gets an entry here, and it is an empty list
                    // when no column qualifies.
                    mapCollectionForInitialSort[contextType] = columnMapForInitialSort;
                }

                return mapCollectionForInitialSort;
            });
    }
}
