using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Provides event data for the PopulateExternalFilterResults event.
    /// </summary>
    public sealed class WorkViewPopulateExternalFilterResultsEventArgs : WorkViewEventArgs
    {
        /// <summary>
        /// Gets the PopulateExternalClassFilterQuery being executed.
        /// </summary>
        public PopulateExternalClassFilterQuery FilterQuery { get; }

        /// <summary>
        /// Gets an ExternalObjectList of the results of filter query.
        /// </summary>
        public ExternalObjectList Results { get; }

        /// <summary>
        /// The class is private and is used only to build the objects returned by
        /// CreateExternalObject.
        /// </summary>
        private Class Class { get; }

        internal WorkViewPopulateExternalFilterResultsEventArgs(
            Application application, 
            Class wvClass, 
            PopulateExternalClassFilterQuery filterQuery,
            PropertyBag sessionPropertyBag) : 
            base(application, sessionPropertyBag)
        {
            // The class is stored without a null check.
            Class = wvClass;
            FilterQuery = filterQuery;
            // Results always starts as an empty list.
            Results = new ExternalObjectList();
        }

        /// <summary>
        /// Creates an ExternalObject with the specified ID.
        /// </summary>
        /// <param name="id">The ID of the ExternalObject to return.</param>
        /// <returns>The ExternalObject instance.</returns>
        public ExternalObject CreateExternalObject(long id)
        {
            // An ID of 0 is rejected; negative IDs are allowed through.
            if (id == 0)
            {
                throw new InvalidExternalObjectIdException();
            }

            // The application comes from FilterQuery, so a null FilterQuery makes this line fail.
            return new ExternalObject(FilterQuery.Application, Class, id);
        }
    }
}
