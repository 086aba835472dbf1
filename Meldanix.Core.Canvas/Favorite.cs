using Meldanix.Data.Legacy;
using Meldanix.Core.Data.Canvas;

namespace Meldanix.Core.Canvas
{
	/// ----------------------------------------------------------------------------
	/// <summary>
    /// Canvas Favorites
	/// </summary>
	/// ----------------------------------------------------------------------------
    public class Favorite : DataObjectContainer<FenteLor.cvsfavorites>
	{
        /// <summary>
        /// Constructor
        /// </summary>
        public Favorite()
		{
		}

        #region "Properties"
        /// <summary>
        /// Favorite number
        /// </summary>
        public long Favoritenum
		{
			get
			{
				return dataObject.cvsfavoritenum;
			}
			set
			{
                dataObject.cvsfavoritenum = value;
			}
		}

        /// <summary>
        /// Group name
        /// </summary>
        public string Groupname
        {
            get
            {
                return dataObject.cvsgroupname;
            }
            set
            {
                dataObject.cvsgroupname = value;
            }
        }

        /// <summary>
        /// Title
        /// </summary>
        public string Title
        {
            get
            {
                return dataObject.cvstitle;
            }
            set
            {
                dataObject.cvstitle = value;
            }
        }

        /// <summary>
        /// Moniker
        /// </summary>
        public string Moniker
        {
            get
            {
                return dataObject.cvsmoniker;
            }
            set
            {
                dataObject.cvsmoniker = value;
            }
        }

        /// <summary>
        /// User ID
        /// </summary>
        public long Usernum
        {
            get
            {
                return dataObject.usernum;
            }
            set
            {
                dataObject.usernum = value;
            }
        }
        #endregion

        /// <summary>
        /// Returns properties appropriate for this object
        /// </summary>
        public FavoritePropertyList GetProperties(Session session)
        {
            // A new data access object is created on each call, scoped to the session's data
            // source.
            return CanvasDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetFavoriteProperties(Favoritenum);
        }

        /// <summary>
        /// Retrieves the Favorites for the current user
        /// </summary>
        public static FavoriteList GetFavorites(Session session)
        {
            // Only favourites of the session's signed-in user are returned.
            return CanvasDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetFavorites(session.User.ID);
        }

        /// <summary>
        /// Creates a new Favorite in the database
        /// </summary>
        public static Favorite Create(Session session, string title, string groupname, string moniker, FavoritePropertyList properties)
        {
            Favorite obj = new Favorite();
            obj.Usernum = session.User.ID;
            obj.Title = title;
            obj.Groupname = groupname;
            obj.Moniker = moniker;
            
            //First insert the Favorite
            var dataAccess = CanvasDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            // Must run before inserting the properties, which need the Favoritenum assigned by
            // this insert.
            dataAccess.InsertCvsFavorites(obj);

            //Now insert all the properties
            foreach (FavoriteProperty prop in properties)
            {
                // Links each property to the new favourite. The caller's property objects are
                // modified in place.
                prop.Favoritenum = obj.Favoritenum;
				// Each property is a separate insert; if one fails, the favourite and the earlier
				// properties are already stored.
				dataAccess.InsertCvsFavoritesProps(prop);
            }

            return obj;
        }

        /// <summary>
        /// Deletes a Favorite from the database
        /// </summary>
        public static void Delete(Session session, long favoriteid)
        {
            // The session user ID is passed along with the favourite ID, scoping the delete to
            // that user.
            CanvasDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).DeleteFavorite(favoriteid, session.User.ID);
        }

        /// <summary>
        /// Rename a favorite
        /// </summary>
        public static void Rename(Session session, long favoriteid, string newname)
        {
            // The session user ID is passed along with the favourite ID, scoping the rename to
            // that user.
            CanvasDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).RenameFavorite(favoriteid, newname, session.User.ID);
        }
    }

    /// <summary>
    /// Canvas Favorites List
    /// </summary>
    public class FavoriteList : DataObjectList<Favorite>
    {
    }
}
