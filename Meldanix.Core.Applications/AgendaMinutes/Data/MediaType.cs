/*
 * Wraps one mpmediatype row so that its id, name and item-type number can be read and set as typed
 * properties that go straight to the row. Two of the constructors also keep a Session in _session.
 * MediaTypeList holds raw mpmediatype rows rather than MediaType wrappers.
 */
using Meldanix.Common.Core.Minutes.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class MediaType :
        CoreDataObjectContainerSessionBased<mpmediatype>
    {
        private Session _session;

        public MediaType()
        {

        }

        public MediaType(Session session)
        {
            _session = session;
        }

        public MediaType(Session session, mpmediatype dataObject)
        {
            _session = session;
            base.dataObject = dataObject;
        }

        public long MediaTypeID
        {
            get { return dataObject.mpmediatypenum; }
            set { dataObject.mpmediatypenum = value; }
        }

        public string MediaTypeName
        {
            get { return dataObject.mpmediatypename; }
            set { dataObject.mpmediatypename = value; }
        }

        /// <summary>
        /// Backed by the row's itemtypenum column.
        /// </summary>
        public long MediaDocumentTypeID
        {
            get { return dataObject.itemtypenum; }
            set { dataObject.itemtypenum = value; }
        }
    }

    public class MediaTypeList : DataObjectList<mpmediatype>
    {
    }
}
