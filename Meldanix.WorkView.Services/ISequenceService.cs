/*
 * Reads sequence values, either a sequence's current database value or a value drawn through an
 * object's sequence attribute.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Services
{
    public interface ISequenceService
    {
        long GetSequenceCurrentDBValue(string dataSourceName, ISequence sequence);

        long GetSequenceValueFromObject(string dataSourceName, IClass wvClass,
            string seqAttributeName, long seqSourceObjectID, bool doNotIncrement = false);

    }
}
