/*
 * A data object list typed to hold PersonalTile entries, adding no members.
 */
namespace Meldanix.Core.Canvas.Tiles
{
	public class PersonalTileList : Meldanix.Data.Legacy.DataObjectList<PersonalTile>
	{
		public PersonalTileList()
		{
		}
	}
}
