namespace Meldanix.Core.Forms
{
    /// <summary>
    /// One filter of a keyword data set drop-down, as the form client posts it (JSON, in the
    /// datasetFilterList parameter): a value of another field that narrows the data set.
    /// </summary>
    public class DatasetFilter
    {
        /// <summary>What the filter is (a <see cref="FilterType"/> value).</summary>
        public long Type { get; set; }

        /// <summary>The filtering item's ID; for a keyword type filter, the keyword type's ID.</summary>
        public string ID { get; set; }

        /// <summary>The keyword record type (group) of the value; empty for none.</summary>
        public string Group { get; set; }

        /// <summary>The row of a multi-instance group the value is in.</summary>
        public string Row { get; set; }

        /// <summary>The filtering value, as the user entered it.</summary>
        public string Value { get; set; }
    }
}
