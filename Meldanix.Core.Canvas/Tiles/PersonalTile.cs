using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Model.Tile;
using Meldanix.Core.Canvas;
using FenteLor;
using Meldanix.Common;

namespace Meldanix.Core.Canvas.Tiles
{
	/// <summary>
	/// One row of a user's tile layout; most properties read and write the underlying record
	/// directly.
	/// </summary>
	public class PersonalTile : Meldanix.Data.Legacy.DataObjectContainer<tilelayoutitems>, ITile
	{
		[Flags]
		private enum TileFlags : long
		{
			None = 0,
			IsTitleOverridden = 1,
			IsDescriptionOverriden = 2,
			IsSevered = 4
		}

		TileFlavor _tileFlavor;
		bool _isValid = true;

		public PersonalTile()
		{
			CustomParameters = new Dictionary<string, string>();
		}

		public PersonalTile(global::Meldanix.Common.Core.Model.Tile.TileModel tileModel, bool copyTileId = false)
		{
			// The tile id is copied only on request, otherwise the record keeps whatever id it
			// starts with.
			if (copyTileId)
			{
				dataObject.tilenum = tileModel.TileId;
			}
			this.Title = tileModel.Title;
			this.Description = tileModel.Description;
			this.TileType = tileModel.TileType;
			this.IconId = tileModel.IconId;
			this.Row = tileModel.Row;
			this.Column = tileModel.Column;
			this.Color = tileModel.Color;
			this.UserId = tileModel.UserId;
			this.TileLayoutId = tileModel.LayoutId;
			this.Flavor = tileModel.Flavor;
			// Parameters are copied into a new dictionary, so later changes to the model's
			// parameters do not reach this tile.
			this.CustomParameters = new Dictionary<string, string>();
			this.CustomParameters.AddRange(tileModel.Parameters);
		}

		/// <summary>
		/// Chains to the default constructor so CustomParameters is never null.
		/// </summary>
		public PersonalTile(tilelayoutitems dataObject)
			: this()
		{
			this.dataObject = dataObject;
		}

		/// <summary>
		/// Gets or sets the tile Id.
		/// </summary>
		/// <value>The Id</value>
		public long TileId
		{
			get { return dataObject.tilenum; }
			set { dataObject.tilenum = value; }
		}

		/// <summary>
		/// Gets or sets the tile layout Id.
		/// </summary>
		/// <value>The Id</value>
		public long TileLayoutId
		{
			get { return dataObject.tilelayoutnum; }
			set { dataObject.tilelayoutnum = value; }
		}

		/// <summary>
		/// Gets or sets the user Id of the owner.
		/// </summary>
		/// <value>The Id</value>
		public long UserId
		{
			get { return dataObject.usernum; }
			set { dataObject.usernum = value; }
		}

		/// <summary>
		/// Gets or sets the title of the tile.
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get { return dataObject.tiletitle; }
			set { dataObject.tiletitle = value; }
		}

		/// <summary>
		/// Gets or sets the description of the tile.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get { return dataObject.tiledesc; }
			set { dataObject.tiledesc = value; }
		}

		/// <summary>
		/// Gets or sets the type of the tile.
		/// </summary>
		/// <value>The type.</value>
		public Meldanix.Common.Core.Canvas.TileType TileType
		{
			// The stored value is a long and is narrowed to int before the enum cast; values
			// outside int range would not round-trip.
			get { return (Meldanix.Common.Core.Canvas.TileType)(int)dataObject.tiletype; }
			set { dataObject.tiletype = (long)value; }
		}

		public string ParameterString
		{
			get { return dataObject.tileparams; }
		}

		/// <summary>
		/// Gets or sets the icon Id.
		/// </summary>
		/// <value>The icon Id.</value>
		public long IconId
		{ get; set; }

		/// <summary>
		/// Gets or sets the tile row.
		/// </summary>
		/// <value>The row.</value>
		public long Row
		{
			get { return dataObject.tilerow; }
			set { dataObject.tilerow = value; }
		}

		/// <summary>
		/// Gets or sets the tile column.
		/// </summary>
		/// <value>The column.</value>
		public long Column
		{
			get { return dataObject.tilecol; }
			set { dataObject.tilecol = value; }
		}

		/// <summary>
		/// Gets or sets the color of the tile.
		/// </summary>
		/// <value>The color.</value>
		public Meldanix.Common.Core.Canvas.TileColor Color
		{
			// Same long to int narrowing as TileType.
			get { return (Meldanix.Common.Core.Canvas.TileColor)(int)dataObject.tilecolor; }
			set { dataObject.tilecolor = (long)value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is title overridden.
		/// </summary>
		/// <value>
		/// <c>True</c> if this instance is title overridden; otherwise, <c>false</c>.
		/// </value>
		public bool IsTitleOverridden
		{
			// Each flag property changes only its own bit, leaving the other flags as they are.
			get { return FlagUtility.IsFlagSet(dataObject.flags, TileFlags.IsTitleOverridden); }
			set { dataObject.flags = FlagUtility.SetFlag(dataObject.flags, TileFlags.IsTitleOverridden, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is description overridden.
		/// </summary>
		/// <value>
		/// <c>True</c> if this instance is description overridden; otherwise, <c>false</c>.
		/// </value>
		public bool IsDescriptionOverriden
		{
			get { return FlagUtility.IsFlagSet(dataObject.flags, TileFlags.IsDescriptionOverriden); }
			set { dataObject.flags = FlagUtility.SetFlag(dataObject.flags, TileFlags.IsDescriptionOverriden, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is severed.
		/// </summary>
		/// <value>
		/// <c>True</c> if this instance is severed; otherwise, <c>false</c>.
		/// </value>
		public bool IsSevered
		{
			get { return FlagUtility.IsFlagSet(dataObject.flags, TileFlags.IsSevered); }
			set { dataObject.flags = FlagUtility.SetFlag(dataObject.flags, TileFlags.IsSevered, value); }
		}

		/// <summary>
		/// Gets or sets the updated time.
		/// </summary>
		/// <value>The updated time.</value>
		public DateTime UpdatedTime
		{
			get { return dataObject.updatedtime; }
			set { dataObject.updatedtime = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the item is valid.
		/// </summary>
		public bool IsValid
		{
			// Starts true and is kept in memory only; MarkInvalid sets it false.
			get { return _isValid; }
			set { _isValid = value; }
		}

		/// <summary>
		/// Gets the custom parameters the tile has.
		/// </summary>
		public IDictionary<string, string> CustomParameters
		{
			get; private set;
		}

		/// <summary>
		/// Held in memory, not stored in the record.
		/// </summary>
		public Meldanix.Common.Core.Model.Tile.TileFlavor Flavor
		{
			get
			{
				return _tileFlavor;
			}
			set
			{
				_tileFlavor = value;
			}
		}
	}
}
