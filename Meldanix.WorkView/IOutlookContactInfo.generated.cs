namespace Meldanix.WorkView
{
    /// <summary>
    /// Property lookup by name: ContainsProperty tests for a name and GetProperty returns its value
    /// as object.
    /// </summary>
    public interface IOutlookContactInfo
    {
        bool ContainsProperty(string name);
        object GetProperty(string name);
    }
}
