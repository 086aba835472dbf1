using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.Healthcare.QueryFields
{
    /// <summary>
    /// Helpers shared by the query screen search fields.
    /// </summary>
    public static class QueryFieldUtility
    {
        /// <summary>
        /// The chart metadata type a field number stands for: field numbers are the
        /// ChartMetaDataType values, as ChartMetaData.Type reads them.
        /// </summary>
        public static ChartMetaDataType GetChartMetaDataType(long fieldNum)
        {
            return (ChartMetaDataType)fieldNum;
        }
    }
}
