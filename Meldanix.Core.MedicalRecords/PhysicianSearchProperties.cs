/*
 * Holds the name, first name, last name and specialty filters for a physician search, on top of
 * the session-bound base search properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
namespace Meldanix.Core.MedicalRecords
{
	public class PhysicianSearchProperties : AbstractSearchProperties
	{
		private string _name;

		public string Name
		{
			get
			{
				return _name;
			}
			// Null or empty values are ignored, so once a name is set it cannot be cleared.
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					_name = value;
				}
			}
		}

		public string FirstName
		{
			get;
			set;
		}

		public string LastName
		{
			get;
			set;
		}

		/// <summary>
		/// SearchByName in PhysicianSearch sets this only when the ID is 1 or more, so null here
		/// means no specialty filter.
		/// </summary>
		public long? SpecialtyID
		{
			get;
			set;
		}

		public PhysicianSearchProperties(Session session)
			: base(session)
		{
		}
	}
}
