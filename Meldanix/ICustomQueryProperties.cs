namespace Meldanix
{
    /// <summary>
    /// The properties a custom query is created from.
    /// </summary>
    public interface ICustomQueryProperties
    {
    }
}
