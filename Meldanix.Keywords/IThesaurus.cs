namespace Meldanix.Keywords
{
    /// <summary>
    /// The synonyms of a keyword type's values.
    /// </summary>
    public interface IThesaurus
    {
    }
}
