/*
 * Declares two signature lookups: definitions by document type and its revision, and locations by
 * location number.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface ITopazSignatureContext
    {
        IEnumerable<sigdefinition> GetSignatureDefinitionByDocTypeAndDTRevision(long docTypeID, long docTypeRevisionID);

        IEnumerable<siglocations> GetSignatureLocationsBySigLocationNum(long sigLocationNum);
    }
}
