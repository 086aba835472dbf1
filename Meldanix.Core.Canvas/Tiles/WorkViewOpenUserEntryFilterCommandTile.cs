using Meldanix.Common.Core.Canvas;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// Represents a Canvas Tile that will open the user entry filter form for the specified <see cref="WorkView.IFilter"/>.
    /// </summary>
    class WorkViewOpenUserEntryFilterCommandTile : CommandTile
    {
        /// <summary>
        /// Creates a new instance of a <see cref="WorkViewOpenUserEntryFilterCommandTile"/> with the given <paramref name="data"/>.
        /// </summary>
        /// <param name="data">Tile to get the filter ID from.</param>
        public WorkViewOpenUserEntryFilterCommandTile(ITile data)
            : base (data)
        {
        }

        /// <summary>
        /// Gets the name of this tile used when retrieving values from client.
        /// </summary>
        protected override string ClassName
        {
            get { return "Meldanix.Canvas.Controls.Tiles.WorkViewOpenUserEntryFilterCommandTile"; }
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
            // Gets the filterid from DB.
            var filterid = GetRequiredValue<long>("filterid");
            // The filter is loaded only to supply a title; with an overridden title no lookup or
            // security check happens here.
            if (!TileData.IsTitleOverridden)
            {
                var filter = Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>().FromID(session, filterid, false);
                var securityResolver = Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.ISecurityResolverFactory>().CreateSecurityResolver(session.DataSourceName, Meldanix.WorkView.SecurityContext.None);
                // A missing or inaccessible filter leaves the stored title in place and the tile
                // is not marked invalid.
                if (filter != null && securityResolver.HasAccessToFilter(session.User, filter.ID, false, Meldanix.WorkView.ModuleType.Unspecified))
                {
                    TileData.Title = filter.NameLocalized;
                }
                    
            }            
        }
    }
}
