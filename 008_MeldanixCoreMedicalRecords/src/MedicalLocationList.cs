using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Summary description for MedicalLocationList.
	/// </summary>
	public class MedicalLocationList : DataObjectList< MedicalLocation >
	{
		public override void Add( MedicalLocation item )
		{
			if( this.Find( item.ID ) == null )
			{
				// locations are unique by id.
				// do not add this item to the list
				// if an item with the same id
				// already exists.
				base.Add( item );
			}
		}
	}
}
