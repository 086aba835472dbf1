using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// IReverseKeysetLookupContext. This interface is used to abstract OpenContext's reverse keyset lookup data access down to a series of static queries.
    /// </summary>
    public interface IReverseKeysetLookupContext
    {
        /// <summary>
        /// Returns the reverse keyset lookup configurations.
        /// </summary>
        IEnumerable<sqlookupconfig> GetConfigurationsQuery();

        IEnumerable<sqlookupexclude> GetExclusionQuery();

        IEnumerable<sqlookupcolumns> GetKeysetColumnsQuery();

        IEnumerable<sqlookupctxexclude> GetContextExclusionQuery();

        /// <summary>
        /// Screen info is keyed by screen name, workstation and user together.
        /// </summary>
        userenvscreen GetScreenInfoQuery(string evrscrname, long WorkstationID, long UserId);

        /// <summary>
        /// Removes the stored screen info for that name, workstation and user.
        /// </summary>
        long DeleteReverseKeysetLookupInfoQuery(string evrscrname, long WorkstationID, long UserId);

        /// <summary>
        /// Callers can delete the old screen info before inserting it again so that only one row
        /// exists per key.
        /// </summary>
        bool InsertReverseKeysetLookupInfoQuery(userenvscreen userEnvScreen);
    }
}
