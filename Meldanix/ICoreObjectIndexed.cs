namespace Meldanix
{
    /// <summary>
    /// Marks a core object that lists can look up; ICoreObjectIndexedById and
    /// ICoreObjectIndexedByName give the keys.
    /// </summary>
    public interface ICoreObjectIndexed
    {
    }
}
