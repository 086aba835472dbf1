/*
 * Named list of DocumentCorrectionActionModel items, created empty or copied from an existing
 * sequence, with no behaviour added to List.
 */
using System.Collections.Generic;

namespace Meldanix.Controls.Web.DocumentCorrection
{
    public class DocumentCorrectionActionModelList : List<DocumentCorrectionActionModel>
    {
        public DocumentCorrectionActionModelList()
            : base()
        {
        }

        public DocumentCorrectionActionModelList(IEnumerable<DocumentCorrectionActionModel> collection)
            : base(collection)
        {
        }
    }
}
