using Meldanix.Core.Canvas;
using FenteLor;

namespace Meldanix.Core.Canvas.Tiles
{
	/// <summary>
	/// One stored name and value parameter belonging to a tile, linked by tile id.
	/// </summary>
	public class PersonalTileParam : Meldanix.Data.Legacy.DataObjectContainer<tilelayoutitemsparams>
	{
		/// <summary>
		/// Gets or sets the tileId.
		/// </summary>
		/// <value>Id</value>
		public  long TileId
		{
			get { return dataObject.tilenum; }
			set { dataObject.tilenum = value; }
		}

		/// <summary>
		/// Gets or sets the key.
		/// </summary>
		/// <value>The key.</value>
		public  string Key
		{
			get { return dataObject.tilelayoutparamname; }
			set { dataObject.tilelayoutparamname = value; }
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public  string Value
		{
			get { return dataObject.tilelayoutparamvalue; }
			set { dataObject.tilelayoutparamvalue = value; }
		}

		/// <summary>
		/// Gets or sets the blob Id.
		/// </summary>
		/// <value>Id</value>
		public  long BlobId
		{
			get { return dataObject.obblobnum; }
			set { dataObject.obblobnum = value; }
		}

		public PersonalTileParam()
		{
		}

		/// <summary>
		/// Wraps an existing record; the default constructor leaves the record as the container
		/// sets it.
		/// </summary>
		public PersonalTileParam(tilelayoutitemsparams tilegroupitemsparam)
		{
			dataObject = tilegroupitemsparam;
		}
	}
}
