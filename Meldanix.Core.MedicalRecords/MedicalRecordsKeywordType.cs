using Meldanix.Keywords;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The system keyword types the medical records code stores on its own documents.
    /// </summary>
    public static class MedicalRecordsKeywordType
    {
        /// <summary>
        /// The internal chart number, the chart's ID as its virtual eForm (eChart) carries it.
        /// </summary>
        public const long ChartID = (long)SystemKeywordTypes.InternalChartNumber;
    }
}
