/*
 * Wraps one hspendingitems record so callers work with typed properties, with every read and write
 * going straight through to the wrapped record. Integer columns are cast to and from the
 * ProviderType, HandlerType and IndexStatus enums, so numbers outside those enums pass through the
 * cast unchanged. The parameterless constructor starts from a new record, the other wraps one the
 * caller already holds.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.FullText;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.FullText
{
    public class FtPendingItem
    {
        /// <summary>
        /// The backing record; DataObject returns this same instance, so changes made through
        /// either side are shared.
        /// </summary>
        private hspendingitems _dataObject;

        public FtPendingItem(hspendingitems dataObject)
        {
            _dataObject = dataObject;
        }

        public FtPendingItem()
        {
            _dataObject = new hspendingitems();
        }

        public hspendingitems DataObject
        {
            get { return _dataObject; }
        }

        public Int64 ObjectId
        {
            get { return _dataObject.objectid; }
            set { _dataObject.objectid = value; }
        }

        public ProviderType ProviderType
        {
            get { return (ProviderType)_dataObject.providertype; }
            set { _dataObject.providertype = (int)value; }
        }

        public HandlerType HandlerType
        {
            get { return (HandlerType)_dataObject.handlertype; }
            set { _dataObject.handlertype = (int)value; }
        }

        public Int64 HandlerAuxID
        {
            get { return _dataObject.handlerauxid; }
            set { _dataObject.handlerauxid = value; }
        }

        public DateTime LastModified
        {
            get { return _dataObject.lastmodified; }
            set { _dataObject.lastmodified = value; }
        }

        public Int64 WorkstationId
        {
            get { return _dataObject.workstationnum; }
            set { _dataObject.workstationnum = value; }
        }

        public Int64 CatalogId
        {
            // The catalog number is cast to long on read, while the setter assigns the value
            // directly.
            get { return (long)_dataObject.hscatalognum; }
            set { _dataObject.hscatalognum = value; }
        }

        public IndexStatus Status
        {
            get { return (IndexStatus)_dataObject.status; }
            set { _dataObject.status = (int)value; }
        }

        public Boolean IsDirty
		{
			// The dirty and new flags belong to the record itself, so setting them here changes
			// the record's own state.
			get { return _dataObject.IsDirty; }
			set { _dataObject.IsDirty = value; }
		}

		public Boolean IsNew
		{
			get { return _dataObject.IsNew; }
			set { _dataObject.IsNew = value; }
		}
    }
}
