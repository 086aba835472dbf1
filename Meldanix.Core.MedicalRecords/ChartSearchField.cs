/*
 * Wraps one search field configuration row and exposes its field number, UI context, sequence and
 * enabled flag as typed values. A list type and a loader fetch the fields configured for a data
 * source and UI context. An extension maps those fields to their data source's chart metadata
 * entries.
 */
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Healthcare;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    public class ChartSearchField : DataObjectContainer<chtsearchfieldcfg>
    {
        public static ChartSearchFieldList GetSearchFieldList(string datasource, UIContextType context)
        {
            Data.ChartSearchFieldDataAccess da = new Data.ChartSearchFieldDataAccess(datasource);
            return da.GetSearchFields(context);
        }

        public ChartMetaDataType Type
        {
            // Enum.ToObject does not check that fieldnum is a defined ChartMetaDataType value, so
            // undefined numbers pass through as they are.
            get { return (ChartMetaDataType)Enum.ToObject(typeof(ChartMetaDataType), dataObject.fieldnum); }
        }

        public UIContextType Context
        {
            get { return (UIContextType)Enum.ToObject(typeof(UIContextType), dataObject.uicontext); }
        }

        public long Sequence
        {
            get { return dataObject.seqnum; }
        }

        public bool Enabled
        {
            // Any nonzero stored value counts as enabled, not only 1.
            get { return dataObject.chtsrchfldenabled != 0; }
        }

        public ChartSearchField()
            : base() { }
    }

    public class ChartSearchFieldList : DataObjectList<ChartSearchField>
    {
        public ChartSearchFieldList()
            : base() { }
    }

    internal static class ChartSearchFieldExtensions
    {
        internal static ChartMetaDataList AsChartMetaData(this IEnumerable<ChartSearchField> searchFields, string datasourceName)
        {
            // All metadata for the data source is loaded once, and each field's Type then picks
            // its entry in input order, so duplicate fields give duplicate entries.
            ChartMetaDataList allMetaData = ChartMetaData.GetChartMetaData(datasourceName);
            ChartMetaDataList results = new ChartMetaDataList();

            foreach (ChartSearchField searchField in searchFields)
            {
                results.Add(allMetaData[searchField.Type]);
            }

            return results;
        }
    }
}
