/*
 * Looks up physicians by name through a data access object. The static SearchByName adds an
 * optional specialty filter to the query, then drops physicians without user info or with deleted
 * user info, and can keep only residents or only non-residents.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.Data;
using System;
using System.Linq;
namespace Meldanix.Core.MedicalRecords
{
	public class PhysicianSearch
	{
		private Session _session;

		public PhysicianSearch(Session session)
		{
			_session = session;
		}

		/// <summary>
		/// Still callable, but the attribute makes callers get a compiler warning.
		/// </summary>
		[Obsolete("Do not use. Use SearchByName", false)]
		public PhysicianList Search(PhysicianSearchProperties properties)
		{
			PhysicianSearchDataAccess physicianSearchDataAccess = new PhysicianSearchDataAccess(_session);
			return physicianSearchDataAccess.Search(properties);
		}

		public static PhysicianList SearchByName(Session session, string lastName, string firstName, long? specialtyID, bool? isSecondary)
		{
			// The specialty filter applies only when specialtyID is 1 or more. Null, 0 and
			// negative values search by name alone.
			PhysicianList physicianList = ((!specialtyID.HasValue || specialtyID < 1) ? SearchByName(session, new PhysicianSearchProperties(session)
			{
				LastName = lastName,
				FirstName = firstName
			}) : SearchByName(session, new PhysicianSearchProperties(session)
			{
				LastName = lastName,
				FirstName = firstName,
				SpecialtyID = specialtyID
			}));
			// When isSecondary is given, only physicians whose IsResident equals it are kept. In
			// both branches, a null UserInfo counts as deleted, through the ?? true, so such
			// physicians are dropped.
			if (isSecondary.HasValue)
			{
				return new PhysicianList(from physician in physicianList
					where physician.IsResident == isSecondary.GetValueOrDefault() && isSecondary.HasValue && !(physician.UserInfo?.IsDeleted ?? true)
					select physician);
			}
			return new PhysicianList(from physician in physicianList
				where !(physician.UserInfo?.IsDeleted ?? true)
				select physician);
		}

		/// <summary>
		/// Private overload that does the actual query. Filtering is left to the public overload.
		/// </summary>
		private static PhysicianList SearchByName(Session session, PhysicianSearchProperties properties)
		{
			PhysicianSearchDataAccess physicianSearchDataAccess = new PhysicianSearchDataAccess(session);
			return physicianSearchDataAccess.SearchByName(properties);
		}
	}
}
