using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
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
