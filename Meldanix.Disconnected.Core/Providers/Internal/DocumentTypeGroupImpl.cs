/*
 * Wraps a document type group data object, taking the ID from itemtypegroupnum and the name from
 * itemtypegroupname.
 */
using Meldanix.Common.Core.API;
using Meldanix.Common.Core.Data;

namespace Meldanix.Disconnected.Core.Providers.Internal
{
    internal sealed class DocumentTypeGroupImpl : BaseCoreObject<IDocumentTypeGroupDataObject>, IDocumentTypeGroup
    {
        internal DocumentTypeGroupImpl(ICoreContext context, IDocumentTypeGroupDataObject dataObject) : base(context, dataObject)
        {
        }

        public override long ID
        {
            get { return DataObject.itemtypegroupnum; }
        }

        public string Name
        {
            get { return DataObject.itemtypegroupname; }
        }

        public string NameLocalized
        {
            // Returns the same raw itemtypegroupname as Name; no localization is applied here.
            get { return DataObject.itemtypegroupname; }
        }
    }
}
