using Meldanix.Core;
using System;

namespace Meldanix.Epic.Authentication.AuthenticationTime
{
    /// <summary>
    /// Retrieves UTC timestamps from the data source.
    /// </summary>
    internal sealed class AuthenticationTimeProvider : IAuthenticationTimeProvider
    {
        /// <summary>
        /// Retrieves a current UTC timestamp.
        /// </summary>
        /// <param name="datasource">The OnBase DataSource.</param>
        /// <returns>A UTC timestamp.</returns>
        public DateTime GetCurrentUTCTime(string datasource)
        {
            // The time comes from the data source, so the timestamp matches the server's clock.
            return DataSource.GetUTCDataSourceTime(datasource);
        }
    }
}
