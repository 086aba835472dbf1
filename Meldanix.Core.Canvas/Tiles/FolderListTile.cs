/*
 * Builds a list tile from the session's file cabinets. After the base initialization, each cabinet
 * from the folder manager is added as a link item with its localized name and ID, and
 * ListTile.ToModel later turns these into the tile's items.
 */
using Meldanix.Core;
using Meldanix.Public;
using Meldanix.Types;
using System.Collections.Specialized;

namespace Meldanix.Core.Canvas.Tiles
{
	public class FolderListTile : ListTile
	{
		public FolderListTile(ITile data)
			: base(data)
		{
		}

		protected override string ClassName
		{
			get { return "Meldanix.Canvas.Tiles.FolderListTile"; }
		}

		internal override void Initialize(Session session)
		{
			base.Initialize(session);
			foreach (Folder folder in FolderManager.GetFolderManager(session).FileCabinets)
			{
				NameValueCollection parameters = new NameValueCollection();
				parameters["Name"] = folder.NameLocalized;
				parameters["FolderId"] = folder.ID.ToString();
				AddItem("Meldanix.Canvas.Tiles.FolderListTileLinkItem", parameters);
			}
		}

	}
}
