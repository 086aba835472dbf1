/*
 * Adapts the static Document.FromID lookup to IDocumentProvider. GetDocumentCollection is lazy,
 * resolving each id in input order, duplicates included, only as the sequence is enumerated.
 */
using System.Collections.Generic;

namespace Meldanix.Disconnected.Core
{
    internal sealed class DocumentProvider :
        IDocumentProvider
    {

        #region IDocumentProvider Members

        public IDocument FromID(long id)
        {
            return Document.FromID(id);
        }

        public IEnumerable<IDocument> GetDocumentCollection(IEnumerable<long> ids)
        {
            foreach (long id in ids)
            {
                yield return Document.FromID(id);
            }
        }

        #endregion
    }
}
