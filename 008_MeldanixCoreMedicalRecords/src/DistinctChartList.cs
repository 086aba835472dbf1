namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// List data object of type chart, that does not allow use of duplicate chart entries
    /// </summary>
    public class DistinctChartList : ChartList
    {
        /// <summary>
        /// Adds the chart specified to this Distinct List.
        /// A chart that is already in the list is not added again.
        /// </summary>
        /// <param name="item">Chart object to add to the ChartList</param>
        public override void Add(Chart item)
        {
            if (item == null)
            {
                throw new MedicalRecordsException("Cannot add a null Chart to a DistinctChartList.");
            }

            // Duplicates are detected with Contains, which relies on the Chart equality in use.
            // Adding a duplicate is ignored rather than raising an error.
            if (Contains(item) == false)
            {
                base.Add(item);
            }
        }
    }
}
