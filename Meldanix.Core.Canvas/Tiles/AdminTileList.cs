/*
 * Keeps admin tile data in a tilegroupitems data object and groups such tiles by tile group id.
 * The AdminTile properties read and write fields of that data object directly, so ToElement
 * reflects them. IconId, IsValid, Flavor and CustomParameters are held on the instance only. A
 * tile comes from a tilegroupitems row, from a TileModel copied field by field, or from a model's
 * backing element. TileGroupIdToAdminTileList searches every group by tile id to find, remove or
 * replace a tile, and a replacement keeps the group and tile type of the tile it replaces.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model.Tile;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Canvas.Tiles
{
    public class AdminTileList : DataObjectList<AdminTile>
    {
        /// <summary>
        /// Creates a new <see cref="AdminTileList"/> instance
        /// </summary>
        public AdminTileList()
        { }
    }

    public class AdminTile : DataObjectContainer<tilegroupitems>, ITile
    {
        /// <summary>
        /// Creates a new <see cref="AdminTile"/> instance with the specified tile group item
        /// </summary>
        /// <param name="tile"></param>
        public AdminTile(tilegroupitems tile) : this()
        {
            // This runs after this(), so CustomParameters already exists as an empty dictionary;
            // the given row becomes the backing object as it is.
            dataObject = tile;
        }

        #region Private Fields

        private bool _isValid = true;
        private TileFlavor _flavor = TileFlavor.Default;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new <see cref="AdminTile"/> instance.
        /// </summary>
        public AdminTile()
        {
            CustomParameters = new Dictionary<string, string>();
        }

        /// <summary>
        /// Each TileModel value is copied through the properties, which write into dataObject. The
        /// tile id is taken only when copyTileId is true, and the UpdateAdminTile overload for
        /// AdminTileModel relies on that to find the tile it replaces.
        /// </summary>
        public AdminTile(TileModel tileModel, bool copyTileId = false)
        {
            if (copyTileId)
            {
                dataObject.tilegroupitemnum = tileModel.TileId;
            }
            Title = tileModel.Title;
            Description = tileModel.Description;
            TileType = tileModel.TileType;
            IconId = tileModel.IconId;
            Row = tileModel.Row;
            Column = tileModel.Column;
            Color = tileModel.Color;
            Flags = tileModel.Flags;
            Createdtime = tileModel.CreatedTime;
            CustomParameters = new Dictionary<string, string>();
            // The entries go into a new dictionary rather than tileModel.Parameters itself, so
            // adding or removing keys on this tile does not change the model's collection.
            CustomParameters.AddRange(tileModel.Parameters);
            UpdatedTime = tileModel.UpdatedTime;
        }
        #endregion

        /// <summary>
        /// TileGroupId, IsValid and Flavor are not set on the copy. CustomParameters is the same
        /// dictionary instance, so adding or removing a parameter on either tile shows in both.
        /// </summary>
        public AdminTile CreateCopy()
        {   
            // Create deep copies for string and reference fields
            return new AdminTile
            {
                // Value types
                TileId = TileId,
                // Reference types (deep copied)
                Title = Title == null ? null : string.Copy(Title),
                Description = Description == null ? null : string.Copy(Description),
                TileType = TileType,
                IconId = IconId,
                Row = Row,
                Column = Column,
                Color = Color,
                Flags = Flags,
                Createdtime = Createdtime,
                // A shallow copy, current functionality is do we modify the dictionary, or the key or the value?
                CustomParameters = CustomParameters,
                UpdatedTime = UpdatedTime
            };
        }


        #region Properties

        public long TileId
        {
            get { return dataObject.tilegroupitemnum; }
            set { dataObject.tilegroupitemnum = value; }
        }

        public long TileGroupId
        {
            get { return dataObject.tilegroupnum; }
            set { dataObject.tilegroupnum = value; }
        }
        public string Title
        {
            get { return dataObject.tiletitle; }
            set { dataObject.tiletitle = value; }
        }

        public string Description
        {
            get { return dataObject.tiledesc; }
            set { dataObject.tiledesc = value; }
        }

        public TileType TileType
        {
            // The value is stored as a long in the row, and the cast gives an enum value even when
            // the number matches no named TileType.
            get { return (TileType)dataObject.tiletype; }
            set { dataObject.tiletype = (long)value; }
        }

        public long Row
        {
            get { return dataObject.tilerow; }
            set { dataObject.tilerow = (long)value; }
        }

        public long Column
        {
            get { return dataObject.tilecol; }
            set { dataObject.tilecol = (long)value; }
        }

        public DateTime Createdtime
        {
            get { return dataObject.createtime; }
            set { dataObject.createtime = value; }
        }

        public DateTime UpdatedTime
        {
            get { return dataObject.updatedtime; }
            set { dataObject.updatedtime = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        public TileColor Color
        {
            get { return (TileColor)dataObject.tilecolor; }
            set { dataObject.tilecolor = (long)value; }
        }

        /// <summary>Token replacement should occur for the label and description</summary>
        public bool IsTitleOverridden
        {
            get
            {
                // This reads bit 1 of Flags, while IsDescriptionOverriden reads bit 2, so Flags =
                // 3 reads true in both and Flags = 2 only in the description property.
                return dataObject.flags.IsFlagSet(TileGroupFlags.IsTitleOverridden);
            }
            set
            {
                dataObject.flags = dataObject.flags.SetFlag(TileGroupFlags.IsTitleOverridden, value);
            }
        }

        public bool IsDescriptionOverriden
        {
            get
            {
                return dataObject.flags.IsFlagSet(TileGroupFlags.IsDescriptionOverriden);
            }
            set
            {
                dataObject.flags = dataObject.flags.SetFlag(TileGroupFlags.IsDescriptionOverriden, value);
            }
        }

        /// <summary>
        /// The value is held on the instance rather than in dataObject, so ToElement does not read
        /// it and FromModel does not set it.
        /// </summary>
        public long IconId { get; set; }

        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }

        public bool IsSevered
        {
            get
            {
                // the AdminTile cannot be severed
                return false;
            }
        }

        /// <summary>
        /// The setter is private, so only the constructors and CreateCopy assign the dictionary;
        /// callers can only change its contents.
        /// </summary>
        public IDictionary<string, string> CustomParameters { get; private set; }

        public TileFlavor Flavor
        {
            get { return _flavor; }
            set { _flavor = value; }
        }
        #endregion

        /// <summary>
        /// Converts the current instance to an element by using the tilegroupitems as the root of the element.
        /// </summary>
        /// <returns>The <see cref="Element"/> based on the current property values.</returns>
        public Element ToElement()
        {
            // The element is built from dataObject alone, so IconId, IsValid, Flavor and
            // CustomParameters are not part of it.
            return dataObject.ToElement();
        }

        public static AdminTile FromModel(TileModel model)
        {
            // The data object is rebuilt from the model's backing element instead of being copied
            // property by property. The parameterless constructor still runs, so CustomParameters
            // starts empty and model.Parameters is not read. A model that is not a ModelBase gives
            // null from the as-cast and throws here.
            var dataObject = (model as ModelBase).BackingElement.ToDataObject<tilegroupitems>();
            return new AdminTile { dataObject = dataObject };
        }

        /// <summary>
        /// See <see cref="TileModel.TileFlags"/>
        /// </summary>
        [Flags]
        private enum TileGroupFlags : long
        {
            /// <summary>
            /// The values are single bits within Flags, so they combine: 0 clears both overrides
            /// and 3 sets both.
            /// </summary>
            None = 0,
            IsTitleOverridden = 1,
            IsDescriptionOverriden = 2,
        }
    }

    public class TileGroupIdToAdminTileList : Dictionary<long, AdminTileList>
    {

        /// <summary>
        /// Every group is scanned in dictionary enumeration order, and the first tile with a
        /// matching id is returned, or null when no group holds it.
        /// </summary>
        public AdminTile GetTile(long tileId)
        {
            foreach (KeyValuePair<long, AdminTileList> tileGroupIdAndTileList in this)
            {
                var foundTile = tileGroupIdAndTileList.Value.FirstOrDefault(l => l.TileId == tileId);
                if (foundTile != null)
                {
                    return foundTile;
                }
            }

            return null;
        }

        public void RemoveTile(long tileId)
        {
            foreach (KeyValuePair<long, AdminTileList> tileGroupIdAndTileList in this)
            {
                // Only the first match found is removed before returning; an id that no group
                // holds leaves every list unchanged.
                var foundTile = tileGroupIdAndTileList.Value.FirstOrDefault(l => l.TileId == tileId);
                if (foundTile != null)
                {
                    tileGroupIdAndTileList.Value.Remove(foundTile);
                    return;
                }
            }
        }

        public void UpdateAdminTile(AdminTileModel adminTile)
        {
            // copyTileId is true so the new tile keeps the model's id, which the other overload
            // uses to look up the tile it replaces.
            UpdateAdminTile(new AdminTile(adminTile, copyTileId: true));
        }

        public void UpdateAdminTile(AdminTile adminTile)
        {
            // The tile must already be present, because a null oldTile throws on the next line,
            // and its TileGroupId must be a key of this dictionary.
            var oldTile = GetTile(adminTile.TileId);

            var tileGroupId = oldTile.TileGroupId;
            var tileType = oldTile.TileType;

            AdminTileList tileGroup = this[oldTile.TileGroupId];
            tileGroup.Remove(oldTile);

            // The incoming group and type are overwritten with the old ones. For example, an
            // update carrying group 9 for a tile stored in group 7 still lands in group 7 with its
            // old type.
            adminTile.TileGroupId = tileGroupId;
            adminTile.TileType = tileType;

            // The tile is added at the end of the group's list, so the replaced tile's position in
            // that list is not kept.
            tileGroup.Add(adminTile);
        }

    }
}
