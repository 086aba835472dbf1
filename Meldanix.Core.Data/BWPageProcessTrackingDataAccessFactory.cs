using Meldanix.Data;

namespace Meldanix.Core.Data
{
    // Default factory that the Registry will return if none is provided.
    internal class BWPageProcessTrackingDataAccessFactory : IBWPageProcessTrackingDataAccessFactory
    {
        /// <summary>
        /// Hands the caller's context straight to the data access, so the transaction and data
        /// source come from that context.
        /// </summary>
        public IBWPageProcessTrackingDataAccess Create(DatabaseContext context)
        {
            return new BWPageProcessTrackingDataAccess(context);
        }
    }
}
