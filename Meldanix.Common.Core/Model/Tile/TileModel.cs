using System;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Common.Core.Canvas;
using Meldanix.Types;

namespace Meldanix.Common.Core.Model.Tile
{
    /// <summary>
    /// A dashboard tile as handed between the tile services and the core: its place on the grid,
    /// its look and the custom parameters of its type.
    /// </summary>
    public class TileModel : ModelBase
    {
        public TileModel()
        {
        }

        public TileModel(Element backingElement)
            : base(backingElement)
        {
        }

        public TileModel(long tileId, TileType tileType)
        {
            TileId = tileId;
            TileType = tileType;
        }

        public long TileId
        {
            get { return GetValue<long>("TileId"); }
            set { SetValue("TileId", value); }
        }

        public TileType TileType
        {
            get { return GetValue<TileType>("TileType"); }
            set { SetValue("TileType", value); }
        }

        public string Title
        {
            get { return GetValue<string>("Title"); }
            set { SetValue("Title", value); }
        }

        public string Description
        {
            get { return GetValue<string>("Description"); }
            set { SetValue("Description", value); }
        }

        public long IconId
        {
            get { return GetValue<long>("IconId"); }
            set { SetValue("IconId", value); }
        }

        public long Row
        {
            get { return GetValue<long>("Row"); }
            set { SetValue("Row", value); }
        }

        public long Column
        {
            get { return GetValue<long>("Column"); }
            set { SetValue("Column", value); }
        }

        public TileColor Color
        {
            get { return GetValue<TileColor>("Color"); }
            set { SetValue("Color", value); }
        }

        public bool IsValid
        {
            get { return GetValue<bool>("IsValid"); }
            set { SetValue("IsValid", value); }
        }

        public TileFlavor Flavor
        {
            get { return GetValue<TileFlavor>("Flavor"); }
            set { SetValue("Flavor", value); }
        }

        public DateTime CreatedTime
        {
            get { return GetValue<DateTime>("CreatedTime"); }
            set { SetValue("CreatedTime", value); }
        }

        public DateTime UpdatedTime
        {
            get { return GetValue<DateTime>("UpdatedTime"); }
            set { SetValue("UpdatedTime", value); }
        }

        public long UserId
        {
            get { return GetValue<long>("UserId"); }
            set { SetValue("UserId", value); }
        }

        public long LayoutId
        {
            get { return GetValue<long>("LayoutId"); }
            set { SetValue("LayoutId", value); }
        }

        public long Flags
        {
            get { return GetValue<long>("Flags"); }
            set { SetValue("Flags", value); }
        }

        /// <summary>
        /// The custom parameters of the tile's type, by name; kept in the backing element.
        /// </summary>
        public IDictionary<string, string> Parameters
        {
            get
            {
                var parameters = GetValue<IDictionary<string, string>>("Parameters");
                if (parameters == null)
                {
                    parameters = new Dictionary<string, string>();
                    SetValue("Parameters", parameters);
                }
                return parameters;
            }
        }

        /// <summary>
        /// A value of the tile's backing element by name, such as the items a list tile shows.
        /// </summary>
        public object this[string name]
        {
            get { return GetValue<object>(name); }
            set { SetValue(name, value); }
        }

        public void SetCustomParameter(string name, string value)
        {
            Parameters[name] = value;
        }

        /// <summary>
        /// The custom parameter of that name converted to T, or defaultValue when the tile has no
        /// such parameter.
        /// </summary>
        public T GetCustomParameter<T>(string name, T defaultValue)
        {
            string value;
            if (!Parameters.TryGetValue(name, out value) || value == null)
            {
                return defaultValue;
            }
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
