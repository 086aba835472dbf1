/*
 * Wraps one favorite-properties row as a name and value string pair, tied to a favorite by its
 * number. Every property reads or writes the wrapped record's field directly, with no checks or
 * conversion. Favorite.Create overwrites Favoritenum on each property with the new favorite's
 * number before inserting it, so a value a caller set earlier does not survive that path.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Canvas
{
	/// ----------------------------------------------------------------------------
	/// <summary>
	/// Canvas Favorite Properties
	/// </summary>
	/// ----------------------------------------------------------------------------
    public class FavoriteProperty : DataObjectContainer<FenteLor.cvsfavoritesprops>
	{
        /// <summary>
        /// Constructor
        /// </summary>
		public FavoriteProperty()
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
				// Favorite.GetProperties passes its own Favoritenum to the data layer to fetch the
				// property rows that belong to it.
				return dataObject.cvsfavoritenum;
			}
			set
			{
                dataObject.cvsfavoritenum = value;
			}
		}

        /// <summary>
        /// Property name
        /// </summary>
        public string PropertyName
        {
            get
            {
                return dataObject.cvspropname;
            }
            set
            {
                // Name and value are stored exactly as given, so null or empty strings reach the
                // record unchanged.
                dataObject.cvspropname = value;
            }
        }
        
        /// <summary>
        /// Property value
        /// </summary>
        public string PropertyValue
        {
            get
            {
                return dataObject.cvspropvalue;
            }
            set
            {
                dataObject.cvspropvalue = value;
            }
        }
        #endregion        
	}

    /// ----------------------------------------------------------------------------
    /// <summary>
    /// Canvas Favorite properties list
    /// </summary>
    /// ----------------------------------------------------------------------------
    public class FavoritePropertyList : DataObjectList<FavoriteProperty>
    {
    }
}
