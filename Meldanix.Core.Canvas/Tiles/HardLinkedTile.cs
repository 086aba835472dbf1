/*
 * Wraps a personal tile with an empty class name and no initialization of its own.
 */
namespace Meldanix.Core.Canvas.Tiles
{ 
	public class HardLinkedTile : TileBase
	{
		private string _className = string.Empty;

		protected override string ClassName
		{
			get { return _className; }
		}

		public HardLinkedTile(PersonalTile personalTile) : base(personalTile)
		{
		}
	}
}
