using System;

namespace Meldanix.Epic.Authentication.AuthenticationTime
{
    /// <summary>
    /// The interface used to retrieve a given UTC timestamp.
    /// Included to allow for mocking.
    /// </summary>
    public interface IAuthenticationTimeProvider
    {
        /// <summary>
        /// Retrieves a current UTC timestamp.
        /// </summary>
        /// <param name="datasource">The OnBase DataSource.</param>
        /// <returns>A UTC timestamp.</returns>
        DateTime GetCurrentUTCTime(string datasource);
    }
}
