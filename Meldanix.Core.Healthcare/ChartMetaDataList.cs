using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// List of chart metadata entries, with helpers that look up entries by their type.
    /// </summary>
    public class ChartMetaDataList : DataObjectList<ChartMetaData>
    {
        public bool HasChartMetaData(ChartMetaDataType type)
        {
            return this.FirstOrDefault(chartMetaData => chartMetaData.Type == type) != null;
        }

        /// <summary>
        /// Function returns the Keyword Type ID associated with the passed in Chart meta data type
        /// </summary>
        /// <param name="type">The type of Chart Meta data to retrieve</param>
        public long GetKeywordTypeID(ChartMetaDataType type)
        {
            // 0 is returned both when the type is absent and when it is present but unmapped.
            long keywordTypeId = 0;
            ChartMetaData chartMetaData = this.FirstOrDefault(cmd => cmd.Type == type);
            if (chartMetaData != null)
            {
                keywordTypeId = chartMetaData.KeywordTypeID;
            }
            return keywordTypeId;
        }
    }
}
