/*
 * Pairs a keyword type ID with the keyword value to filter on.
 */
namespace Meldanix.Epic.ROI.Services.Models
{
    internal interface IFilterKey
    {
        long KeywordTypeID { get; }

        string KeywordValue { get; }
    }
}
