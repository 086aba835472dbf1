using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a filter document type association
    /// </summary>
    public class WVFilterDocTypeAssociation
    {
        private rmdoctypeassociation _dataObject;

        /// <summary>
        /// Constructor for the WVFilterDocTypeAssociation class.
        /// </summary>
        /// <param name="repository">The Repository that this item will belong to.</param>
        /// <param name="dbObject">The data object for this item.</param>
        public WVFilterDocTypeAssociation(Repository repository, rmdoctypeassociation dbObject)
        {
            // The repository argument is not used; this wrapper only reads the data object passed
            // in.
            _dataObject = dbObject;
        }

        internal rmdoctypeassociation dataObject
        {
            get
            {
                return _dataObject;
            }
        }

        /// <summary>
        /// ID of WVFilterDocTypeAssociation, System.Int64
        /// </summary>
        public long ID
        {
            get
            {
                return _dataObject.doctypeassocid;
            }
        }

        /// <summary>
        /// Name of WVFilterDocTypeAssociation, System.String
        /// </summary>
        public string Name
        {
            get
            {
                return _dataObject.rmname;
            }
        }

        /// <summary>
        /// DocumentTypeID of WVFilterDocTypeAssociation, System.Int64
        /// </summary>
        public long DocumentTypeID
        {
            get
            {
                // Read straight from itemtypenum; no lookup or validation is done here.
                return _dataObject.itemtypenum;
            }
        }

        /// <summary>
        /// KeywordTypeMapID of WVFilterDocTypeAssociation, System.Int64
        /// </summary>
        public long KeywordTypeMapID
        {
            get
            {
                return _dataObject.keymapid;
            }
        }
    }
}
