namespace Meldanix
{
    /// <summary>
    /// A keyword of a user-defined custom query.
    /// </summary>
    public interface IUserDefinedQueryKeyword
    {
    }
}
