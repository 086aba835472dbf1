namespace Meldanix.WorkView
{
    /// <summary>
    /// Delineates how to view values that are serialized in a data set.
    /// </summary>
    public enum DataSetValueTypes
    {
        /// <summary>
        /// Indicates that the data value is indeed a value, and should not be 
        /// interpreted.
        /// </summary>
        NormalValue = 0,

        /// <summary>
        /// Indicates that the value was originally a "None" value sentinel, see 
        /// <see cref="AttributeDataSetDefinition.HasNoneValue"/>.
        /// </summary>
        NoneValue = 1,

        /// <summary>
        /// Indicates that the value represents a "too many results" value in 
        /// the dataset.  This occurs when the attribute has been configured to 
        /// cap the results of the data set and allow free-text.
        /// </summary>
        TooManyResultsValue = 2
    }
}
