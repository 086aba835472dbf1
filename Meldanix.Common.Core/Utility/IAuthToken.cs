namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// A token a web service issued; kept in the user's session until it expires.
    /// </summary>
    public interface IAuthToken
    {
        bool IsExpired();

        /// <summary>The value sent as the bearer token.</summary>
        string AuthorizationToken();
    }
}
