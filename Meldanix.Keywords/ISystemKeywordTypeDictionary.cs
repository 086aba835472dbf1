namespace Meldanix.Keywords
{
    /// <summary>
    /// The system keyword types of a data source, by type.
    /// </summary>
    public interface ISystemKeywordTypeDictionary
    {
    }
}
