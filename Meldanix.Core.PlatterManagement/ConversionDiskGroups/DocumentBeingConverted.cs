/*
 * A CoreDocument variant whose revisions load lazily through DocumentDataAccess and whose FromID
 * returns this type.
 */
using Schema = FenteLor;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    using Data;

    internal class DocumentBeingConverted : CoreDocument
    {
        internal DocumentBeingConverted(Session session, Schema.itemdata it)
            : base(session, it)
        {
        }

        public override RevisionList Revisions
        {
            get
            {
                // Revisions load on first access using the inherited
                // LoadMinimalRevisionInformation setting, and the cached list is reused
                // afterwards.
                if (_revisions == null)
                {
                    var da = new DocumentDataAccess(Session);
                    _revisions = da.LoadRevisions(this, LoadMinimalRevisionInformation);
                }
                return _revisions;
            }
        }

        public static new DocumentBeingConverted FromID(Session session, long id)
        {
            var da = new DocumentDataAccess(session);
            return da.GetDocumentBeingConvertedByID(id);
        }
    }
}
