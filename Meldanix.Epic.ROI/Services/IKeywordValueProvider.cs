/*
 * Validates and creates keyword values for a keyword type ID, and exposes the name of the data
 * source it works with.
 */
using Meldanix.Core;

namespace Meldanix.Epic.ROI.Services
{
    internal interface IKeywordValueProvider
    {
        string DataSourceName { get; }

        void ValidateKeywordValue(long keywordTypeID, string value);

        Meldanix.Core.IKeywordValue CreateKeywordValue(Meldanix.ISession session, long keywordTypeID, string value);
    }
}
