/*
 * Keeps medical records unique by ID.
 */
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
	/// Summary description for MedicalRecordList.
	/// </summary>
	public class MedicalRecordList : DataObjectList< MedicalRecord >
	{
		public override void Add( MedicalRecord item )
		{
			// A record whose ID is already present is skipped without error, so the first one
			// added stays; for example, adding two records with ID 5 keeps the first.
			if( this.Find( item.ID ) == null )
			{
				base.Add( item );
			}
		}
	}
}
