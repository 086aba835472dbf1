/*
 * Passes revision loading straight to DocumentDataAccess, optionally asking for minimal revision
 * information. LoadRevisions is virtual, so a subclass can supply revisions without the data
 * layer.
 */
using Meldanix.Core.Data;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class RevisionLoader
    {
        private readonly DocumentDataAccess _documentDataAccess;

        public RevisionLoader(DocumentDataAccess dda)
        {
            _documentDataAccess = dda;
        }

        public virtual RevisionList LoadRevisions(Document doc, bool loadMinimalRevisionInformation = false)
        {
            return _documentDataAccess.LoadRevisions(doc, loadMinimalRevisionInformation);
        }
    }
}
