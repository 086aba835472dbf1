using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core;

namespace Meldanix.Integrations.MessageBroker
{
	/// <summary>
	/// MessageTypeMapping is a CO for the mapping xml used with mapping one xml resource to another
	/// </summary>
	public class MessageTypeMapping
        : DataObjectContainer<eismbmsgtypemapping>, IDataIndexedById, ICoreObjectIndexedById
    {

		/// <summary>
		/// Default message type mapping constructor
		/// </summary>
        public MessageTypeMapping()
        {
        }

		/// <summary>
		/// database key for object
		/// </summary>
        public long ID
		{
			get
			{
				// This is the mapping row's own key. MessageTypeID links it to its owning message
				// type.
				return dataObject.eismbmsgtypmapnum;
			}
		}

		/// <summary>
		/// The name of the mapping object
		/// </summary>
		public String MapName
		{
			get
			{
				return dataObject.mappingname;
			}
		}

		/// <summary>
		/// The message definition that the mapping is contained within
		/// </summary>
		public long MessageTypeID
		{
			get
			{
				return dataObject.eismsgtypenum;
			}
		}
		/// <summary>
		/// the blob record that contains the data
		/// </summary>
		public long MapDataBlobNum
		{
			get
			{
				return dataObject.mapdatablobnum;
			}
		}

    }
}
