/*
 * Declares read-only lookups for cross-reference key types, template info and document type links.
 */
using System.Collections.Generic;

using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public interface ICrossReferenceContext
    {
        IEnumerable<itxrefkeytype> GetCrossReferenceInfo();
        IEnumerable<AggregateDataObject> GetCrossReferenceTemplateInfoList();
        IEnumerable<itemtypexref> GetDocumentTypeCrossReferences();
        /// <summary>
        /// Tokens are filtered by both item type and a type code.
        /// </summary>
        IEnumerable<xrefquerytokens> GetCrossReferenceTokens(long itemTypeNum, long type);
    }
}
