using System;
using System.Collections.Generic;

using FenteLor;
using Meldanix.Common.Core.FullText;
using Meldanix.Common.Core;

namespace Meldanix.Core.FullText
{
	/// <summary>
	/// Represents an item registered in a <see cref="FtCatalog">FTE Catalog</see>.
	/// </summary>
	public class FtCatalogItem
	{
		#region Constructors
		/// <summary>
		/// Constructs a new instance of the FtCatalogItem class based on a given record.
		/// </summary>
		/// <param name="dataObject">The record on which to base the catalog item.</param>

		public FtCatalogItem( hscatalogitems dataObject )
		{ 
			// The record is shared, not copied, so property setters change it directly.
			_dataObject = dataObject;
		}

		/// <summary>
		/// Constructs a new instance of the FtCatalogItem class.
		/// </summary>
		public FtCatalogItem()
		{ }

		#endregion

		#region Properties
		/// <summary>
		/// Gets the record on which the catalog is based.
		/// </summary>
		public hscatalogitems DataObject
		{
			get { return _dataObject; }
		}

		/// <summary>
		/// Gets and sets the unique identifier of the registered item.
		/// </summary>
		public long ObjectId
		{
			get
			{
				return _dataObject.objectid;
			}
			set
			{
				_dataObject.objectid = value;
			}
		}

		/// <summary>
		/// Gets and sets the <see cref="Meldanix.Common.Core.FullText.ProviderType"/> that knows about and can access the item being indexed.
		/// </summary>
		public ProviderType ProviderType
		{
			get
			{
				return (ProviderType)_dataObject.providertype;
			}
			set
			{
				_dataObject.providertype = (int)value;
			}
		}

		/// <summary>
		/// Gets and sets the date and time at which the registered item was last indexed (in UTC).
		/// </summary>
		public DateTime LastUpdated
		{
			get
			{
				// Stored as given. The Engine passes FtPendingItem.LastModified unchanged.
				return _dataObject.lastupdate;
			}
			set
			{
				_dataObject.lastupdate = value;
			}
		}

		/// <summary>
		/// Gets and sets the identifier of the catalog to which the item belongs.
		/// </summary>
		public long CatalogId
		{
			get
			{
				return _dataObject.hscatalognum;
			}
			set
			{
				_dataObject.hscatalognum = value;
			}
		}

		#endregion

		/// <summary>
		/// Null after the parameterless constructor; every property then throws until a record is
		/// supplied.
		/// </summary>
		private hscatalogitems _dataObject;
	}

	/// <summary>
	/// Internal: used only inside this assembly.
	/// </summary>
	internal class FtCatalogItemList : List<FtCatalogItem>
	{ }
}
