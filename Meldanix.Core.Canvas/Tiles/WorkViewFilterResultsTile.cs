using System;
using System.Collections.Specialized;
using Meldanix.Common.Core.Canvas;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// Represents a Canvas Tile that displays WorkView Filter results.
    /// </summary>
    class WorkViewFilterResultsTile : ListTile
    {
        /// <summary>
        /// Creates a new instance of the <see cref="WorkViewFilterResultsTile"/> class with the given <paramref name="data"/>.
        /// </summary>
        /// <param name="data">Tile to get the filter ID from.</param>
        public WorkViewFilterResultsTile(ITile data)
            : base(data)
        {
        }

        /// <summary>
        /// Gets the name of this tile for retrieving values from the client.
        /// </summary>
        protected override string ClassName
        {
            get { return "Meldanix.Canvas.Tiles.WorkViewListTile"; }
        }

        /// <summary>
        /// Does the main initialization logic of the tile, given a user <paramref name="session"/>.
        /// </summary>
        internal override void Initialize(Session session)
        {
            base.Initialize(session);
            //Gets default color for tile class.
            //****NOTE****
            //Non-Unity tile classes cannot be wholly Hard linked, so they must set the default color of the tile wihtin the code-behind of the tile.
            DefaultColor = TileColor.TodoList;
            // Gets the filterid from DB
            var filterid = GetRequiredValue<long>("filterid");
            //Takes a filterid and return a Filter object with all the filter query names.
            var filter = Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>().FromID(
                session, filterid, false);
            //Initializes a security resolver with the provided data source and a context of none.
            var securityResolver = Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.ISecurityResolverFactory>().CreateSecurityResolver(
                session.DataSourceName,
                Meldanix.WorkView.SecurityContext.None);
            //Checks to see the user has access to the query.
            if (filter != null && securityResolver.HasAccessToFilter(session.User, filterid, false,
                                                                    Meldanix.WorkView.ModuleType.Unspecified))
            {
                //Creates and executes the query and returns all the view objects that belong to the query.
                var filterQuery = Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>().CreateFilterQuery(
                    new global::Meldanix.WorkView.Core.FilterQuery.CreateFilterQueryProps(session,
                                                                                           filter));

                // The ODBC and EIS WorkView modules only support view attributes so we shouldn't add the DisplayName
                // null and empty. WorkView 6.2 has a new design and allows null columns to assign column names.
                if (!filter.IsOdbcExternalFilter && !filter.IsEISSourcedFilter && !filter.IsUnityScriptSourcedFilter
                    && !filter.IsLOBSourcedFilter && !filter.IsWCFSourcedFilter)
                {
                    // Address "2" is requested with an empty name and read back below as each
                    // record's display name.
                    filterQuery.AddViewAttribute(2L.ToString(),
                        string.Empty, true);
                }

                // At most 50 records are fetched, so the tile never lists more than that.
                foreach (var viewRecord in filterQuery.Execute(50, false))
                {
                    // Convert.ToString is safe against nulls and empty strings
                    // See
                    // http://www.ondotnet.com/pub/a/dotnet/2005/06/27/tipsandtricksforcsharpprogrammers_part2.html
                    // for details
                    var columnName = Convert.ToString(viewRecord.GetFieldValueBy(2L.ToString()));
                    // setup the attribut name if it is null.
                    if (string.IsNullOrEmpty(columnName))
                    {
                        // With no display name, the first view attribute is used, or the first two
                        // joined by " - ", as in "Smith - 1042".
                        if (filter.ViewAttributes.Count == 1)
                        {
                            columnName = $"{viewRecord.GetFieldValueBy(filter.ViewAttributes[0].DataAddress)}";
                        }
                        else if (filter.ViewAttributes.Count > 1)
                        {
                            columnName =
                                $"{viewRecord.GetFieldValueBy(filter.ViewAttributes[0].DataAddress)} - {viewRecord.GetFieldValueBy(filter.ViewAttributes[1].DataAddress)}";
                        }
                    }

                    var openValues = new NameValueCollection();
                    // As a last resort the name becomes class name and record ID, for example
                    // "Invoice (77)".
                    openValues["Name"] = StringUtils.IsNullOrEmpty(columnName)
                        ? $"{filter.Class.Name} ({viewRecord.ID})"
                        : columnName;
                    openValues["objectid"] = viewRecord.DisplayObjectID.ToString();
                    openValues["classid"] = viewRecord.DisplayClassID.ToString();
                    //Key required for external filters.
                    openValues["compositekey"] = viewRecord.CompositeKey;
                    AddItem("Meldanix.Canvas.Tiles.WorkViewListTileLinkItem", openValues);
                }

                if (!TileData.IsTitleOverridden)
                    TileData.Title = filter.NameLocalized;
            }

            else
            {
                MarkInvalid("STR_UC_TILE_INVALID_FILTER");
            }
        }
    }
}
