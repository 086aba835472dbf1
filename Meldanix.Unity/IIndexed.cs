namespace Meldanix.Unity
{
    /// <summary>
    /// Marks the Unity objects that are kept in indexed lists.
    /// </summary>
    public interface IIndexed
    {
    }
}
