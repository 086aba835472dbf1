/*
 * Defines per-project plan privilege bits with helpers that test them, and a project-person-role
 * link row whose existence check queries by all three IDs through a session-bound data access
 * class.
 */
namespace Meldanix.Applications.PlanReview.Data
{
	public class PlanProjectPrivileges
	{
		[System.Flags]
		public enum Privilege : long
		{
			/// <summary>
			/// All 64 bits are set, so every check against Full passes.
			/// </summary>
			Full = -1, // 0xFFFFFFFFFFFFFFFFuL
			None = 0x0L,
			ViewProject = 0x1L,
			ViewPlanDocuments = 0x2L,
			ViewReviewDocuments = 0x4L,
			ViewApprovedDocuments = 0x8L,
			/// <summary>
			/// Union of the four view bits, 0x1 through 0x8.
			/// </summary>
			ViewOnly = 0xFL,
			UploadPlanDocuments = 0x10L,
		}

		public static bool CanUpload(long projectAccess) => CanUpload((Privilege)projectAccess);

		public static bool CanUpload(Privilege projectAccess) => HasPrivilege(projectAccess, Privilege.UploadPlanDocuments);

		/// <summary>
		/// True when any bit of privilegeToCheck is present: 0x11 passes for UploadPlanDocuments, a
		/// mask of only 0x2 passes for ViewOnly, and None is never granted.
		/// </summary>
		public static bool HasPrivilege(Privilege projectAccess, Privilege privilegeToCheck) => ((long)projectAccess & (long)privilegeToCheck) != 0;
	}

	public class PlanProjectxPerson : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.eplanprojectxperson>
	{
		public long ProjectID
		{
			get => base.dataObject.epprojectnum;
			set => base.dataObject.epprojectnum = value;
		}

		public long PersonID
		{
			get => base.dataObject.eppersonnum;
			set => base.dataObject.eppersonnum = value;
		}

		public long RoleID
		{
			get => base.dataObject.eprolenum;
			set => base.dataObject.eprolenum = value;
		}

		public static bool DoesRoleExist(Meldanix.Core.Session session, long projectID, long personID, long roleID)
		{
			PlanProjectxPersonDataAccess dataAccess = new PlanProjectxPersonDataAccess(session);
			return dataAccess.DoesRoleExist(projectID, personID, roleID);
		}
	}

	public class PlanProjectxPersonList : Meldanix.Data.Legacy.DataObjectList<Meldanix.Applications.PlanReview.Data.PlanProjectxPerson>
	{
	}

	public class PlanProjectxPersonDataAccess : Meldanix.Data.Legacy.DataAccessBase
	{
		private Meldanix.Core.Session _session;

		public PlanProjectxPersonDataAccess(Meldanix.Core.Session session) : base(session.DataSourceName)
		{
			_session = session;
		}

		/// <summary>
		/// Attaches the stored session to each session-aware object the base class passes in; with
		/// no session, the object is left untouched.
		/// </summary>
		protected internal override void OnSessionAttach(Meldanix.Data.Legacy.ISessionState obj)
		{
			if (_session != null)
			{
				obj.SessionObject = _session;
			}
		}

		public bool DoesRoleExist(long projectID, long personID, long roleID)
		{
			Meldanix.Data.Legacy.WhereClause whereClause = new Meldanix.Data.Legacy.WhereClause();
			whereClause.Add(FenteLor.eplanprojectxperson.Columns.EPPROJECTNUM, projectID);
			whereClause.Add(FenteLor.eplanprojectxperson.Columns.EPPERSONNUM, personID);
			whereClause.Add(FenteLor.eplanprojectxperson.Columns.EPROLENUM, roleID);

			// A row matching project, person and role means the role exists; the row's contents
			// are not used.
			FenteLor.eplanprojectxperson row = NewDataOperation().Select<FenteLor.eplanprojectxperson>(whereClause);

			if (row == null)
				return false;
			else

				return true;
		}


	}
}
