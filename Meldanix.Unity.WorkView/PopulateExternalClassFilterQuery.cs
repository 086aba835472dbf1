namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// A PopulateExternalClassFilterQuery allows querying the filter results from external workview table.
    /// Currently only filters on external classes are populated.
    /// </summary>
    public class PopulateExternalClassFilterQuery : FilterQueryBase
    {
        /// <summary>
        /// The class adds no behaviour of its own; all querying comes from FilterQueryBase.
        /// </summary>
        internal PopulateExternalClassFilterQuery(Meldanix.Unity.Application app, Filter filter) : base(app, filter)
        {
        }
    }
}
