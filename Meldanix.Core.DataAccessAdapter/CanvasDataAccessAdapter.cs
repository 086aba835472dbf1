/*
 * Stores and reads per-user canvas data: favorites and their properties, named options with
 * property lists, and grid and layout settings. Row-level work goes through an ICanvasContext,
 * while grid and layout payloads live in two blob stores. A settings control row holds the blob
 * number, so reads look up the row first and then read the blob. Writes choose between insert and
 * update by first checking whether a matching row exists.
 */
using System.Collections.Generic;
using System.IO;

using Meldanix.Core.Canvas;
using Meldanix.Core.Data.Canvas;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    public class CanvasDataAccessAdapter : ICanvasDataAccess
    {
        private string _dataSourceName;

        private ICanvasContext _context;

        /// <summary>
        /// Blob store for grid settings payloads, read by the blob number held in the grid settings
        /// control row.
        /// </summary>
        private IBlobDataAccess<cvsusrgriddata> _cvsUsrGridDataBlob;

        /// <summary>
        /// Blob store for layout settings payloads; WriteLayoutSettings both inserts into it and
        /// overwrites it.
        /// </summary>
        private IBlobDataAccess<cvsuserlayoutdata> _cvsUserLayoutDataBlob;

        internal CanvasDataAccessAdapter(
            string dataSourceName,
            ICanvasContext context,
            IBlobDataAccess<cvsusrgriddata> cvsUsrGridDataBlob,
            IBlobDataAccess<cvsuserlayoutdata> cvsUserLayoutDataBlob)
        {
            _dataSourceName = dataSourceName;
            _context = context;
            _cvsUsrGridDataBlob = cvsUsrGridDataBlob;
            _cvsUserLayoutDataBlob = cvsUserLayoutDataBlob;
        }

        public FavoriteList GetFavorites(long usernum)
        {
            return _context.GetFavorites(usernum).ConvertTo<cvsfavorites, FavoriteList>(_dataSourceName);
        }

        /// <summary>
        /// Properties are deleted only when the context reports at least one favorite row removed.
        /// When no row matches both favoriteid and usernum, the properties stay in place.
        /// </summary>
        public void DeleteFavorite(long favoriteid, long usernum)
        {
            if (_context.DeleteFavorite(favoriteid, usernum) > 0)
                _context.DeleteFavoriteProperties(favoriteid);
        }

        public void RenameFavorite(long favoriteid, string newname, long usernum)
        {
            _context.RenameFavorite(favoriteid, newname, usernum);
        }

        public FavoritePropertyList GetFavoriteProperties(long favoritenum)
        {
            return _context.GetFavoriteProperties(favoritenum).ConvertTo<cvsfavoritesprops, FavoritePropertyList>(_dataSourceName);
        }

        /// <summary>
        /// Each result row carries an option and a property. Rows are grouped by option name: the
        /// first row with a name adds the option with an empty property list, and later rows reuse
        /// that option. A property is kept only when its Usernum is above zero. For example, rows
        /// (A,p1), (A,p2) and (B, property with Usernum 0) give A with p1 and p2, then B with no
        /// properties.
        /// </summary>
        public UserOptionList GetOptions(long usernum)
        {
            var results = _context.GetOptions(usernum);

            var list = new UserOptionList();

            foreach (var result in results)
            {
                var cvsUserOptions = result.GetDataObject<cvsuseroptions>();

                UserOption opt = new UserOption(cvsUserOptions);

                // If we find a previous UserOption add the new prop to it
                UserOption find = list.Find(opt.Name);
                if(find != null)
                {
                    opt = find;
                }
                else
                {
                    opt.Properties = new UserOptionPropertyList();
                    list.Add(opt);
                }

                var cvsUserOptionsProperties = result.GetDataObject<cvsuseroptionsprops>();

                UserOptionProperty prop = new UserOptionProperty(cvsUserOptionsProperties);

                if (prop.Usernum > 0)
                {
                    opt.Properties.Add(prop);
                }
            }

            return list;
        }

        /// <summary>
        /// A new option is inserted from opt together with its properties. For an existing option,
        /// the record passed on is the one just read, so UpdateOption gets the stored values rather
        /// than opt's, and the property set is replaced.
        /// </summary>
        public void SetOption(UserOption opt, UserOptionPropertyList properties)
        {
            // See if there's an existing option
            cvsuseroptions cvsUserOptions = _context.GetCVSUserOptions(opt.Optionname, opt.Usernum);
            if (cvsUserOptions == null)
            {
                storeOption(opt.As<UserOption, cvsuseroptions>(), properties);
            }
            else
            {
                updateOption(cvsUserOptions, properties);
            }
        }

        public UserOptionPropertyList GetUserOptionProperties(long usernum, string optionname)
        {
            return _context.GetUserOptionProperties(usernum, optionname).ConvertTo<cvsuseroptionsprops, UserOptionPropertyList>(_dataSourceName);            
        }

        /// <summary>
        /// A blob number of 0 means there is no grid settings row, and the method then returns null
        /// instead of a stream.
        /// </summary>
        public Stream GetUserGridSettings(long userNum, string context, string contextKey)
        {
            long blobNum = getUserGridSettingsBlob(userNum, context, contextKey);

            if (blobNum != 0)
            {
                return _cvsUsrGridDataBlob.ReadBlob(blobNum);
            }

            return null;
        }

        /// <summary>
        /// outSettings is the matching row or null, and the return value only says which.
        /// </summary>
        public bool ExistSettings(long userNum, string context, string contextKey, out cvsusrgridsettings outSettings)
        {            
            outSettings = querySettings(userNum, context, contextKey);

            return (outSettings != null);
        }

        public Stream GetUserLayoutSettings(long userNum, string context)
        {
            long blobNum = getUserLayoutSettingsBlob(userNum, context);

            if (blobNum != 0)
            {
                return _cvsUserLayoutDataBlob.ReadBlob(blobNum);
            }

            return null;
        }

        public bool ExistLayoutSettings(long userNum, string context, out cvsuserlayoutsettings outSettings)
        {
            outSettings = queryLayoutSettings(userNum, context);

            return (outSettings != null);
        }

        /// <summary>
        /// Without a layout row, the payload is stored first so that its blob number can go into
        /// the new control row. With an existing row, the blob is overwritten in place and the
        /// control row is left as it is.
        /// </summary>
        public void WriteLayoutSettings(long userNum, string context, Stream stream)
        {
            long blobNum = 0;
            cvsuserlayoutsettings record;

            if (!ExistLayoutSettings(userNum, context, out record))
            {
                // insert the data content into blob table and retrieve the index
                blobNum = _cvsUserLayoutDataBlob.InsertBlob(stream);

                // save the info as a record in the control table
                record = new cvsuserlayoutsettings();
                record.obblobnum = blobNum;
                record.usernum = userNum;
                record.contextname = context;
                _context.InsertCVSUserLayoutSettings(record);
            }
            else
            {
                _cvsUserLayoutDataBlob.UpdateBlob(stream, record.obblobnum);
            }
        }


        #region ICanvasDataAccessBase methods
        /// <summary>
        /// Converts the favorite to its row type and returns the context's result.
        /// </summary>
        public bool InsertCvsFavorites(Favorite favorite)
        {            
            return _context.InsertCvsFavorites(favorite.As<Favorite, cvsfavorites>());            
        }

        public bool InsertCvsFavoritesProps(FavoriteProperty favoriteProperty)
        {           
            return _context.InsertCvsFavoritesProps(favoriteProperty.As<FavoriteProperty, cvsfavoritesprops>());
        }

        public bool InsertcvsUsrGridSettings(cvsusrgridsettings cvsUsrGridSettings)
        {            
            return _context.InsertcvsUsrGridSettings(cvsUsrGridSettings);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Returns the layout row's blob number, or 0 when no row exists.
        /// </summary>
        private long getUserLayoutSettingsBlob(long userNum, string context)
        {
            long blobNum = 0;
            cvsuserlayoutsettings record = queryLayoutSettings(userNum, context);

            if (record != null)
            {
                blobNum = record.obblobnum;
            }

            return blobNum;
        }

        private cvsuserlayoutsettings queryLayoutSettings(long userNum, string context)
        {
            return _context.GetLayoutSettings(userNum, context);
        }

        private long getUserGridSettingsBlob(long userNum, string context, string contextKey)
        {
            long blobNum = 0;
            cvsusrgridsettings record = querySettings(userNum, context, contextKey);

            if (record != null)
            {
                blobNum = record.obblobnum;
            }

            return blobNum;
        }

        private cvsusrgridsettings querySettings(long userNum, string context, string contextKey)
        {            
            return _context.GetGridSettings(userNum, context, contextKey);          
        }

        /// <summary>
        /// The option row is inserted before its properties. An empty property list still reaches
        /// InsertOption, as an empty collection.
        /// </summary>
        private void storeOption(cvsuseroptions cvsUserOptions, UserOptionPropertyList properties)
        {
            _context.InsertCVSUserOptions(cvsUserOptions);

            List<cvsuseroptionsprops> propsColl = new List<cvsuseroptionsprops>();

            foreach (UserOptionProperty prop in properties)
            {
                propsColl.Add(prop.As<UserOptionProperty, cvsuseroptionsprops>());
            }

            // No prop? I guess its okay. Leave it empty.
            _context.InsertOption(propsColl);
        }

        /// <summary>
        /// Properties are converted before the old ones are deleted, and then the new set is
        /// inserted, so the stored properties end up exactly matching the supplied list.
        /// </summary>
        private void updateOption(cvsuseroptions cvsUserOptions, UserOptionPropertyList properties)
        {
            // update the option
            _context.UpdateOption(cvsUserOptions);

            List<cvsuseroptionsprops> propsColl = new List<cvsuseroptionsprops>();

            foreach (UserOptionProperty prop in properties)
            {
                propsColl.Add(prop.As<UserOptionProperty, cvsuseroptionsprops>());
            }

            // Deleting by option name and user number clears every property of the option, not
            // only the ones being replaced.
            _context.DeleteOption(cvsUserOptions.optionname, cvsUserOptions.usernum);

            // No prop? I guess its okay. Leave it empty.
            _context.InsertOption(propsColl);
        }
        #endregion
    }
}
