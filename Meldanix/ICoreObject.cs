namespace Meldanix
{
    /// <summary>
    /// Marks a class as one of the core objects of the API.
    /// </summary>
    public interface ICoreObject
    {
    }
}
