namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Contains UPOP action generators for a Unity Custom Query.
    /// </summary>
    public class CustomQueryUpopActions
    {
        private readonly CustomQuery _query;

        internal CustomQueryUpopActions(CustomQuery cq)
        {
            _query = cq;
        }

        /// <summary>
        /// Creates and returns a <see cref="CustomQueryGenerator"/>
        /// based upon the current object.
        /// </summary>
        public CustomQueryGenerator CustomQueryGenerator()
        {
            // The query's default date range is copied, and callers can overwrite it because the
            // date setters are public.
            return new CustomQueryGenerator
            {
                ID = _query.ID,
                Name = _query.Name,
                FromDate = _query.DefaultDateRangeStart,
                ToDate = _query.DefaultDateRangeEnd
            };
        }
    }
}
