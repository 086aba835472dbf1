namespace Meldanix
{
    /// <summary>
    /// Supplies the credentials of a session apart from its authentication properties.
    /// </summary>
    public interface ISessionCredentialsProvider
    {
    }
}
