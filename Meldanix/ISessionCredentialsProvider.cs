namespace Meldanix
{
    /// <summary>
    /// Gives the credentials that a session was authenticated with.
    /// </summary>
    public interface ISessionCredentialsProvider
    {
    }
}
