/*
 * One tracked keyword: its value as a string and its keyword type ID.
 */
namespace Meldanix.Keywords
{
    public interface ITrackedKeyword
    {
        long KeywordTypeID { get; set; }

        string Value { get; set; }
    }
}
