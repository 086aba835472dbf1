/*
 * Command tile that sets its default color to lime after the base initialization and reports its
 * own client class name.
 */
using Meldanix.Core;
using Meldanix.Common.Core.Canvas;

namespace Meldanix.Core.Canvas.Tiles
{
	public class ReportingDashboardCommandTile : CommandTile
	{
		public ReportingDashboardCommandTile(ITile data)
			: base(data)
		{
		}

		protected override string ClassName
		{ 
			get { return "Meldanix.Canvas.Tiles.ReportingDashboardItemCommandTile"; }
		}

		internal override void Initialize(Session session)
		{
			base.Initialize(session);
			DefaultColor = TileColor.Lime;
		}
	}
}
