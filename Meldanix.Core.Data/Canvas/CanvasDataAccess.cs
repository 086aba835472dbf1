/*
 * Reads and writes per-user canvas data: favorites and their properties, named options and their
 * properties, and grid and layout settings kept as blobs. Each method builds a WhereClause from
 * column constants and runs it through a fresh NewDataOperation, so no operation object is shared
 * between calls. Option writes first select the option row to choose between insert and update.
 * Layout writes first query the settings row, then either insert a new blob plus a row pointing at
 * it or overwrite the existing blob. The settings readers return null when no row exists.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using Meldanix.Canvas;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Drawing;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using Meldanix.Rendering.Convertors;
using FenteLor;
using Meldanix.Services;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data.Canvas
{
	/// <summary>
	/// Implements ICanvasDataAccess.
	/// </summary>
	/// <hideinheritance />
	/// <copydoc cref="ICanvasDataAccess" />
	public class CanvasDataAccess : DataAccessBase, ICanvasDataAccess
	{
		#region [ constructors ]

		/// <summary>
		/// Constructor.
		/// </summary>
		public CanvasDataAccess(string dsn)
			: base(dsn)
		{
		}

		#endregion

		#region [ Favorites and FavoritesProps database table access ]

		/// <inheritdoc/>
		public Meldanix.Core.Canvas.FavoriteList GetFavorites(long usernum)
		{
			// Favorites are filtered by user only and come back sorted by title, ascending.
			WhereClause where = new WhereClause(new Equals(cvsfavorites.Columns.USERNUM, usernum));
			OrderClause order = new OrderClause(cvsfavorites.Columns.CVSTITLE, OrderType.Ascending);
			return NewDataOperation().SelectList<Meldanix.Core.Canvas.FavoriteList>(where, order);
		}

		/// <inheritdoc/>
		public void DeleteFavorite(long favoriteid, long usernum)
		{
			// Both the favorite number and the user number must match, so a favorite owned by
			// another user is not deleted.
			WhereClause where = new WhereClause(
				new Equals(cvsfavorites.Columns.CVSFAVORITENUM, favoriteid),
				new Equals(cvsfavorites.Columns.USERNUM, usernum));
			// Properties are removed only when the favorite delete reports success. If no favorite
			// matched, its properties stay in place.
			if (NewDataOperation().Delete<Meldanix.Core.Canvas.Favorite>(where))
			{
				where = new WhereClause(new Equals(cvsfavoritesprops.Columns.CVSFAVORITENUM, favoriteid));
				// The property filter uses the favorite number alone, because the ownership check
				// was already made on the favorite row.
				NewDataOperation().Delete<Meldanix.Core.Canvas.FavoriteProperty>(where);
			}
		}

		/// <inheritdoc/>
		public void RenameFavorite(long favoriteid, string newname, long usernum)
		{
			// Only the title is set on this new row object, and CVSTITLE is the single column
			// named to Update.
			cvsfavorites favRow = new cvsfavorites();
			favRow.cvstitle = newname;

			// This is the same ownership filter as in DeleteFavorite, so renaming another user's
			// favorite matches no row.
			WhereClause where1 = new WhereClause(
				new Equals(cvsfavorites.Columns.CVSFAVORITENUM, favoriteid),
				new Equals(cvsfavorites.Columns.USERNUM, usernum));
			NewDataOperation().Update(
				favRow,
				where1,
				cvsfavorites.Columns.CVSTITLE);
		}

		/// <inheritdoc/>
		public Meldanix.Core.Canvas.FavoritePropertyList GetFavoriteProperties(long favoritenum)
		{
			// The filter is by favorite number only; the user number is not checked here.
			WhereClause where = new WhereClause(new Equals(cvsfavoritesprops.Columns.CVSFAVORITENUM, favoritenum));
			return NewDataOperation().SelectList<Meldanix.Core.Canvas.FavoritePropertyList>(where);
		}

		#endregion

		#region [ UserOptions and UserOptionsProps database table access ]

		// Select cvsuseroptions.*, cvsuseroptionsprops.* from cvsuseroptions left outer join cvsuseroptionsprops
		// on cvsuseroptions.usernum = cvsuseroptionsprops.usernum and cvsuseroptions.optionname = cvsuseroptionsprops.optionname
		// where cvsuseroptions.usernum = @usernum
		private readonly IQuery _userOptionQuery =
			Select
			.Columns(cvsuseroptionsprops.Columns.All, cvsuseroptions.Columns.All)
			.From<cvsuseroptions>()
			.LeftOuterJoin<cvsuseroptionsprops>()
			.On
			.Column(cvsuseroptions.Columns.USERNUM)
			.Equals
			.Column(cvsuseroptionsprops.Columns.USERNUM)
			.And
			.Column(cvsuseroptions.Columns.OPTIONNAME)
			.Equals
			.Column(cvsuseroptionsprops.Columns.OPTIONNAME)
			.Where
			.Column(cvsuseroptions.Columns.USERNUM)
			.Equals
			.Value
			.EndQuery;

		/// <inheritdoc/>
		public Meldanix.Core.Canvas.UserOptionList GetOptions(long usernum)
		{
			// The left outer join yields one row per option and property pair, and one row for an
			// option with no properties.
			IEnumerable<AggregateDataObject> aggregateList = _userOptionQuery.ExecuteList(NewDataOperation(), usernum);
			Meldanix.Core.Canvas.UserOptionList options = new Meldanix.Core.Canvas.UserOptionList();

			foreach (AggregateDataObject item in aggregateList)
			{
				Meldanix.Core.Canvas.UserOption option = new Meldanix.Core.Canvas.UserOption(item.GetDataObject<cvsuseroptions>());
				// An option repeats once per property row, so it is looked up by name and reused.
				// For example, an option with three properties gives three rows but one UserOption
				// holding three properties.
				Meldanix.Core.Canvas.UserOption foundOption = options.Find(option.Name);
				if (foundOption != null)
				{
					option = foundOption;
				}
				else
				{
					// A new option gets an empty property list before it is added, so later rows
					// for it can append.
					option.Properties = new Meldanix.Core.Canvas.UserOptionPropertyList();
					options.Add(option);
				}

				Meldanix.Core.Canvas.UserOptionProperty property = new Meldanix.Core.Canvas.UserOptionProperty(item.GetDataObject<cvsuseroptionsprops>());
				// Only properties with a positive Usernum are kept. Any other row still registers
				// its option but adds no property.
				if (property.Usernum > 0)
				{
					option.Properties.Add(property);
				}
			}

			return options;
		}

		/// <inheritdoc/>
		public void SetOption(Meldanix.Core.Canvas.UserOption opt, Meldanix.Core.Canvas.UserOptionPropertyList properties)
		{
			WhereClause whereOption = new WhereClause(
						new Equals(cvsuseroptions.Columns.OPTIONNAME, opt.Optionname),
						new Equals(cvsuseroptions.Columns.USERNUM, opt.Usernum));
			// A null select means no row has this name and user, so the option is inserted;
			// otherwise it is updated. The check and the write are separate operations.
			if (NewDataOperation().Select<Meldanix.Core.Canvas.UserOption>(whereOption) == null)
				this.StoreOption(opt, properties);
			else
				this.UpdateOption(opt, properties);
		}

		private void StoreOption(Meldanix.Core.Canvas.UserOption opt, Meldanix.Core.Canvas.UserOptionPropertyList properties)
		{
			// The option row is inserted first, then the whole property list.
			NewDataOperation().Insert(opt);
			NewDataOperation().Insert<Meldanix.Core.Canvas.UserOptionProperty>(properties);
		}

		private void UpdateOption(Meldanix.Core.Canvas.UserOption opt, Meldanix.Core.Canvas.UserOptionPropertyList properties)
		{
			WhereClause whereOption = new WhereClause(
						new Equals(cvsuseroptions.Columns.OPTIONNAME, opt.Optionname),
						new Equals(cvsuseroptions.Columns.USERNUM, opt.Usernum));
			// The option row is matched by name and user, the same filter used in SetOption.
			NewDataOperation().Update(opt, whereOption);

			WhereClause whereDeleteProp = new WhereClause(
					new Equals(cvsuseroptionsprops.Columns.OPTIONNAME, opt.Optionname),
					new Equals(cvsuseroptionsprops.Columns.USERNUM, opt.Usernum));
			// All existing properties for the option are deleted before the given list is
			// inserted. The stored properties then equal exactly the list passed in, and an empty
			// list clears them.
			NewDataOperation().Delete<Meldanix.Core.Canvas.UserOptionProperty>(whereDeleteProp);
			NewDataOperation().Insert<Meldanix.Core.Canvas.UserOptionProperty>(properties);
		}

		/// <inheritdoc/>
		public Meldanix.Core.Canvas.UserOptionPropertyList GetUserOptionProperties(long usernum, string optionname)
		{
			WhereClause where = new WhereClause(
				new Equals(cvsuseroptionsprops.Columns.USERNUM, usernum),
				new Equals(cvsuseroptionsprops.Columns.OPTIONNAME, optionname));

			return NewDataOperation().SelectList<Meldanix.Core.Canvas.UserOptionPropertyList>(where);
		}

		#endregion

		#region [ User grid settings ]

		/// <inheritdoc/>
		public Stream GetUserGridSettings(long usernum, string context, string contextkey)
		{
			// A blob number of 0 means there is no settings row, and the caller gets a null
			// stream.
			long settingsBlob = GetUserGridSettingsBlob(usernum, context, contextkey);

			if (settingsBlob != 0)
				return BlobAccess<cvsusrgriddata>.ReadBlob(DataSourceName, settingsBlob);

			return null;
		}

		/// <summary>
		/// Returns 0 as the "no row" value when the user, context and key match nothing.
		/// </summary>
		private long GetUserGridSettingsBlob(long usernum, string context, string contextkey)
		{
			cvsusrgridsettings row = this.QuerySettings(usernum, context, contextkey);
			if (row == null)
				return 0;

			return row.obblobnum;
		}

		private cvsusrgridsettings QuerySettings(long usernum, string context, string contextkey)
		{
			// All three keys must match, so each user can hold one setting per context and grid
			// key pair.
			WhereClause where =
					new WhereClause(
						new Equals(cvsusrgridsettings.Columns.USERNUM, usernum),
						new Equals(cvsusrgridsettings.Columns.CONTEXTNAME, context),
						new Equals(cvsusrgridsettings.Columns.GRIDCONTEXTKEY, contextkey)
					);
			return this.NewDataOperation().Select<cvsusrgridsettings>(where);
		}

		/// <inheritdoc/>
		public bool ExistSettings(long usernum, string context, string contextkey, out cvsusrgridsettings outsettings)
		{
			// The out row is the queried row or null, and the return value just reports which of
			// the two it is.
			outsettings = QuerySettings(usernum, context, contextkey);
			return (outsettings != null);
		}

		#endregion

		#region [ User Layout Settings ]

		/// <inheritdoc/>
		public Stream GetUserLayoutSettings(long usernum, string context)
		{
			// Follows the grid pattern, keyed by user and context only: 0 means no row, which
			// returns null.
			long settingsBlob = GetUserLayoutSettingsBlob(usernum, context);

			if (settingsBlob != 0)
				return BlobAccess<cvsuserlayoutdata>.ReadBlob(DataSourceName, settingsBlob);

			return null;
		}


			private long GetUserLayoutSettingsBlob(long usernum, string context)
		{
			// A missing row maps to blob number 0, the value GetUserLayoutSettings treats as
			// absent.
			cvsuserlayoutsettings row = this.QueryLayoutSettings(usernum, context);
			if (row == null)
				return 0;

			return row.obblobnum;
		}

		private cvsuserlayoutsettings QueryLayoutSettings(long usernum, string context)
		{
			WhereClause where =
					new WhereClause(
						new Equals(cvsuserlayoutsettings.Columns.USERNUM, usernum),
						new Equals(cvsuserlayoutsettings.Columns.CONTEXTNAME, context)
					);
			// Two keys identify a layout row, with no grid key.
			return this.NewDataOperation().Select<cvsuserlayoutsettings>(where);
		}

		/// <inheritdoc/>
		public bool ExistLayoutSettings(long usernum, string context, out cvsuserlayoutsettings outsettings)
		{
			outsettings = QueryLayoutSettings(usernum, context);
			return (outsettings != null);
		}

		/// <inheritdoc/>
		public void WriteLayoutSettings(long usernum, string context, Stream stream)
		{
			long blob = 0;
			cvsuserlayoutsettings row;


			// When no row exists, the blob is inserted first so that its number can be stored in
			// the new settings row.
			if (!this.ExistLayoutSettings(usernum, context, out row))
			{
				//if the usernum/context is not already in the database
				blob = BlobAccess<cvsuserlayoutdata>.InsertBlob(this.DataSourceName, stream);
				// The new row links the user and context to the blob just written.
				row = new cvsuserlayoutsettings();
				row.obblobnum = blob;
				row.usernum = usernum;
				row.contextname = context;
				// The row insert comes after the blob insert. If it fails, the blob remains with
				// no row pointing at it.
				Insert<cvsuserlayoutsettings>(row);
			}
			else
			{
				//otherwise, the existing row is updated.
				BlobAccess<cvsuserlayoutdata>.UpdateBlob(this.DataSourceName, stream, row.obblobnum);
			}
		}

		#endregion

		#region [ test data only, but not unit tests ]

		/// <summary>
		/// Insert a record to cvsFavorites table.
		/// </summary>
		/// <param name="favorite"></param>
		/// <returns></returns>
		public bool InsertCvsFavorites(Meldanix.Core.Canvas.Favorite favorite)
		{
			// Returns the Insert result directly; the favorite's own properties are not written
			// here.
			return NewDataOperation().Insert(favorite);
		}

		/// <summary>
		/// Insert a record into cvsFavoriteProps table
		/// </summary>
		/// <param name="favoriteProperty"></param>
		/// <returns></returns>
		public bool InsertCvsFavoritesProps(Meldanix.Core.Canvas.FavoriteProperty favoriteProperty)
		{
			// Inserts a single property row for an existing favorite.
			return NewDataOperation().Insert(favoriteProperty);
		}

		/// <summary>
		/// Insert a record into cvsusrgridsettings table
		/// </summary>
		/// <param name="cvsUsrGridSettings"></param>
		/// <returns></returns>
		public bool InsertcvsUsrGridSettings(cvsusrgridsettings cvsUsrGridSettings)
		{
			// Inserts a grid settings row as given, including whatever blob number it already
			// carries.
			return NewDataOperation().Insert(cvsUsrGridSettings);
		}

		#endregion
		private static readonly object _SyncObject = new object();

		private static readonly Dictionary<string, string> _ExistsTableMap = new Dictionary<string, string>();
	}
}
