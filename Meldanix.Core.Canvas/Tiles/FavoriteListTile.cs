using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Meldanix.Common.Core.Canvas;
using Meldanix.Core;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// This is the class definition for the additional/alternate of ListTile case "Favorites List".
    /// </summary>
    public class FavoriteListTile : ListTile
    {
        /// <summary>
        /// Initializes a new instance of the FavoriteListTile class. Source to create the FavoritListTile for the Favorites List.
        /// </summary>
        /// <param name="data">The ITile source to create the FavoriteListTile.</param>
        public FavoriteListTile(ITile data)
            : base(data)
        {
        }

        /// <summary>
        /// The name (including namespace) that is used to find this class when loading the XML.
        /// </summary>
        /// <remarks>
        /// This will be called behind the scenes in order to construct the class from the XML. Custom
        /// Tiles need to return their namespace qualified class name here.
        /// </remarks>
        protected override string ClassName
        {
            get
            {
                return "Meldanix.Canvas.Tiles.FavoriteListTile";
            }
        }

        /// <summary>
        /// Initialization the ListTile with the values from the session.
        /// </summary>
        /// <remarks>
        /// All initialization work can take place in here. If all you need to do is populate the title
        /// and the icon then you do not need to override <see cref="TileBase.RegisterActions"/>. For eForms,
        /// loop through all of the available FavoriteProperties and add them to the valueMap parameter in the 
        /// AddItem method.
        /// </remarks>
        /// <param name="session">The Session associated with the current operation.</param>
        internal override void Initialize(Session session)
        {
            base.Initialize(session);

            FavoriteList favorites = Favorite.GetFavorites(session);
            foreach (Favorite favorite in favorites)
            {
                NameValueCollection valueMap = new NameValueCollection();

                // Every favorite carries its number, moniker, group and title, whatever kind it
                // is.
                valueMap["FavoriteId"] = favorite.Favoritenum.ToString();
                valueMap["Uid"] = favorite.Moniker;
                valueMap["GroupName"] = favorite.Groupname;
                valueMap["Name"] = favorite.Title;

                if(isEformFavorite(favorite))
                {
                    // eForm favorites also copy every stored property into the map. A property
                    // with the same name as one of the four keys above replaces that key's value.
                    foreach (FavoriteProperty prop in favorite.GetProperties(session))
                    {
                        valueMap[prop.PropertyName] = prop.PropertyValue;
                    }
                    // eForm favorites use a separate link item class that reads those extra
                    // properties.
                    this.AddItem("Meldanix.Canvas.Tiles.FormFavoriteListTileLinkItem", valueMap);
                }
                else
                {
                    this.AddItem("Meldanix.Canvas.Tiles.FavoriteListTileLinkItem", valueMap);
                }
            }
        }

        static private bool isEformFavorite(Favorite f)
        {
            // The comparison is ordinal and case-sensitive, so only a moniker that matches exactly
            // counts as an eForm favorite.
            return string.Compare(f.Moniker, "{C92C7606-B4E0-4ca2-AC27-F203F1D5659B}") == 0;
        }
    }
}
