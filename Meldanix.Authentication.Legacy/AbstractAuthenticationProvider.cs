namespace Meldanix.Authentication.Legacy;

/// <summary>
/// Defines the base functionality of custom authentication providers.
/// </summary>
public abstract class AbstractAuthenticationProvider : IAuthenticationProvider
{
    /// <summary>
    /// Defines the base constructor for implementations of the AbstractAuthenticationProvider.
    /// </summary>
    public AbstractAuthenticationProvider()
    {
    }

    /// <summary>
    /// Defines the base AuthenticateUser implementation that custom authentication providers must override.
    /// </summary>
    /// <param name="userName">The name of the user to be authenticated.</param>
    /// <returns>Returns an instance of SingleSignOnStatus.</returns>
    public abstract SingleSignOnStatus AuthenticateUser(out string userName);

    /// <summary>
    /// Indicates that any additional information about the authenticated user should be returned by the GetProperty call.
    /// </summary>
    /// <param name="propertyName">The name of the property to return.</param>
    /// <returns>Returns a string.</returns>
    public virtual object GetProperty(string propertyName)
    {
        // Default reports no extra properties; providers override to supply them.
        return null;
    }
}
