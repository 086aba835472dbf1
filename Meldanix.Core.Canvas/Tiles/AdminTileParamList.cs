using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Canvas.Tiles
{
    public class AdminTileParamList : DataObjectList<AdminTileParam>
    {
        /// <summary>
        /// Creates a new <see cref="AdminTileParamList"/> instance
        /// </summary>
        public AdminTileParamList()
        { }
    }

    /// <summary>
    /// One named parameter row for an admin tile; AdminTileId links it to the tile's
    /// tilegroupitemnum.
    /// </summary>
    public class AdminTileParam : DataObjectContainer<tilegroupitemsparams>
    {
        public long AdminTileId
        {
            get { return dataObject.tilegroupitemnum; }
            set { dataObject.tilegroupitemnum = value; }
        }

        public string Key
        {
            get { return dataObject.tilelayoutparamname; }
            set { dataObject.tilelayoutparamname = value; }
        }

        public string Value
        {
            get { return dataObject.tilelayoutparamvalue; }
            set { dataObject.tilelayoutparamvalue = value; }
        }

        /// <summary>
        /// Refers to a stored blob by number; its meaning depends on the row.
        /// </summary>
        public long BlobId
        {
            get { return this.dataObject.obblobnum; }
            set { this.dataObject.obblobnum = value; }
        }

        /// <summary>
        /// Creates a new <see cref="AdminTileParam"/> instance with the specified data object
        /// </summary>
        public AdminTileParam() : base() { }

        /// <summary>
        /// Creates a new <see cref="AdminTileParam"/> instance with the specified data object
        /// </summary>
        /// <param name="tilegroupitemsparam"></param>
        public AdminTileParam(tilegroupitemsparams tilegroupitemsparam)
        {
            this.dataObject = tilegroupitemsparam;
        }
    }
}
