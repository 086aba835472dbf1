/*
 * Marks the full-text search tile invalid, with a cleared title and the full-text search reason
 * text, unless the data source is licensed for full-text search and the user also has the search
 * privilege.
 */
using Meldanix.Core.License;
using Meldanix.Core;

namespace Meldanix.Core.Canvas.Tiles
{
	public class FullTextSearchTile : CustomTile
	{
		public FullTextSearchTile(ITile data) : base(data)
		{
		}

		protected override string ClassName
		{
			get { return "Meldanix.Canvas.Tiles.FullTextSearchTile"; }
		}

		internal override void Initialize(Session session)
		{
			base.Initialize(session);
			if (!(LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.FullTextSearch)
				&& User.AccessPermissions(session, ClientPrivilege.Search)))
			{
				MarkInvalid("STR_UC_TILE_INVALID_FULLTEXTSEARCH");
				return;
			}
		}
	}
}
