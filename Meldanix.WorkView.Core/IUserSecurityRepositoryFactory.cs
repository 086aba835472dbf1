using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core;

/// <summary>
/// Defines a factory to create user security repository objects
/// </summary>
internal interface IUserSecurityRepositoryFactory
{
    /// <summary>
    /// Creates a user security repository object
    /// </summary>
    /// <param name="dataSourceName">Data source name</param>
    /// <returns>IUserSecurityRepository object</returns>
    IUserSecurityRepository CreateUserSecurityRepository(string dataSourceName);
}
