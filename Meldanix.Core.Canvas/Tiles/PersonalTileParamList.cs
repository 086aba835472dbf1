/*
 * A data object list typed to hold PersonalTileParam entries, adding no members.
 */
namespace Meldanix.Core.Canvas.Tiles
{ 
	public class PersonalTileParamList : Meldanix.Data.Legacy.DataObjectList<PersonalTileParam>
	{
		public PersonalTileParamList()
		{
		}
	}
}
