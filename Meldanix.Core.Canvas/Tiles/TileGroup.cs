/*
 * Wraps a tilegroup data row as a tile group, exposing its id and title, a translated title for
 * the group's data source, and an API Element built from the id and title.
 */
using System;
using Meldanix.Common.Core.Model.Tile;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Public;

namespace Meldanix.Core.Canvas.Tiles
{
    public class TileGroup : DataObjectContainer<tilegroup>, INameLocalized
    {
        /// <summary>
        /// Must be set before NameLocalized can look up a translation; TileGroupRepository sets it
        /// before reading the name.
        /// </summary>
        public string DatasourceName;
        public long TileGroupId { get { return dataObject.tilegroupnum; } }
        public string Name { get { return dataObject.tilegrouptitle; } set { dataObject.tilegrouptitle = value; } }
        public string NameLocalized
        {
            get
            {
                // A translation is sought only when a data source is known, and the plain title is
                // used when none is found.
                if (StringUtils.IsNotNullOrEmpty(DatasourceName))
                {
                    var localizedName = LocalizedConfigItem.GetLocalizedName(DatasourceName, ConfigurationItemType.TileGroup, TileGroupId);
                    if (localizedName != null)
                        return localizedName.TranslatedValue;
                }

                return Name;
            }
        }

        public TileGroup()
        {

        }

        /// <summary>
        /// Fills the data row from the model's backing element keys "TileGroupId" and
        /// "tileGroupTitle".
        /// </summary>
        internal TileGroup(AdminTileGroupModel adminTileGroupModel)
        {
            var backingElement = adminTileGroupModel.BackingElement;
            dataObject.tilegroupnum = Convert.ToInt64(backingElement["TileGroupId"]);
            dataObject.tilegrouptitle = backingElement["tileGroupTitle"].ToString();
        }

        internal TileGroup(String dsn, tilegroup ug)
        {
            dataObject = ug;
        }

        /// <summary>Converts the TileGroup into an API Element</summary>
        public Element ToElement()
        {
            // TileGroupRepository.InsertTileGroup wraps this element into the AdminTileGroupModel
            // it returns.
            var element = new Element("TileGroup");
            element.SetProperty("TileGroupId", TileGroupId);
            element.SetProperty("TileGroupTitle", Name);
            return element;
        }
    }
}
