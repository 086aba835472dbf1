using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// A collection of <see cref="CompletedChartDeficiency"/> objects.
    /// </summary>
    public class CompletedChartDeficiencyList : DataObjectList<CompletedChartDeficiency>
    {
        #region Ctor
        /// <summary>Creates an instance of the CompletedChartDeficiencyList class</summary>
        public CompletedChartDeficiencyList()
        {
        }

        #endregion
    }
}
