/*
 * Carries the inputs for building a filter query tied to a document-type association and a single
 * document ID; both values have private setters, so they are fixed once the constructor has run.
 */
using Meldanix.WorkView.FilterQuery;

namespace Meldanix.WorkView.Core.FilterQuery
{
    public class CreateDocTypeAssocFilterQueryProps : CreateFilterQueryPropsBase, ICreateDocTypeAssocFilterQueryProps
    {
        public IDocTypeAssociation DocTypeAssociation { get; private set; }
        public long DocumentId { get; private set; }

        public CreateDocTypeAssocFilterQueryProps(Meldanix.ISession session, IDocTypeAssociation docTypeAssociation, long documentId)
            : base(session, false)
        {
            DocTypeAssociation = docTypeAssociation;
            DocumentId = documentId;
        }
    }
}
